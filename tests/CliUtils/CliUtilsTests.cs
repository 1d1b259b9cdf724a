/*
 * Checks MtaThread, ReentranceCheck and ModuleUninitializer from the CliUtils assembly. The
 * MtaThread cases start from an STA thread through OnStaThread, so that the callback has to be
 * handed to another thread. The uninitializer case loads a second AppDomain and counts how often
 * its handler fires when that domain is unloaded.
 */
using System;
using System.Threading;
using CrtImplementationDetails;
using Valvaren.Hrs.CliUtils;
using Xunit;

namespace Tests.CliUtils
{
    public class CliUtilsTests
    {
        /// <summary>Runs the action on an STA thread, where MtaThread has to hand the callback over.</summary>
        private static void OnStaThread(Action action)
        {
            Exception failure = null;
            // An exception thrown on this thread would not reach xUnit, so it is kept here and,
            // after Join, rethrown on the test thread wrapped in a new Exception.
            Thread thread = new Thread(() => { try { action(); } catch (Exception e) { failure = e; } });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (failure != null)
            {
                throw new Exception("on the STA thread", failure);
            }
        }

        [Fact]
        public void MtaThreadRunsTheCallbackSynchronouslyAndRethrowsItsException()
        {
            OnStaThread(() =>
            {
                object seen = null;
                // The 50 ms sleep delays the assignment, so seen would still be null at the assert
                // if Execute returned before the callback had finished.
                MtaThread.Execute(true, state => { Thread.Sleep(50); seen = state; }, "state");
                Assert.Equal("state", seen);

                // The overload without the bool must also wait for the callback, and it must
                // rethrow the callback's own exception type and message.
                InvalidOperationException thrown = Assert.Throws<InvalidOperationException>(() => MtaThread.Execute(state => { throw new InvalidOperationException("callback"); }, null));
                Assert.Equal("callback", thrown.Message);
            });
        }

        [Fact]
        public void MtaThreadReturnsBeforeAnAsynchronousCallbackRuns()
        {
            using (ManualResetEvent release = new ManualResetEvent(false))
            using (ManualResetEvent done = new ManualResetEvent(false))
            {
                // The callback blocks on release, so done cannot be set before OnStaThread
                // returns; that shows Execute came back without waiting.
                OnStaThread(() => MtaThread.Execute(false, state => { release.WaitOne(); done.Set(); }, null));
                Assert.False(done.WaitOne(0));
                release.Set();
                // Once released, the callback gets up to 5000 ms to finish.
                Assert.True(done.WaitOne(5000));
            }
        }

        [Fact]
        public void ReentranceCheckRefusesReentryUntilTheOuterCallEnds()
        {
            ReentranceGuard guard = new ReentranceGuard();
            using (ReentranceCheck outer = new ReentranceCheck(guard))
            {
                outer.VerifyAccess();
                // A second check on the same guard, made while the outer one is still undisposed,
                // counts as reentry and refuses access.
                using (ReentranceCheck inner = new ReentranceCheck(guard))
                {
                    Assert.True(inner.Reentering);
                    Assert.Throws<InvalidOperationException>(() => inner.VerifyAccess());
                }
            }
            // Both checks have been disposed by now, so the guard counts as free again.
            using (ReentranceCheck again = new ReentranceCheck(guard))
            {
                Assert.False(again.Reentering);
            }
        }

        /// <summary>
        /// MarshalByRefObject makes the child domain call this instance through a proxy, so Calls
        /// counts in the test's domain, which outlives the unload.
        /// </summary>
        public class Counter : MarshalByRefObject
        {
            public int Calls;

            public void Hit()
            {
                Calls++;
            }
        }

        /// <summary>
        /// Runs inside the child domain through DoCallBack; it is static, so the delegate carries
        /// no instance across the domain boundary.
        /// </summary>
        private static void RegisterCounter()
        {
            Counter counter = (Counter)AppDomain.CurrentDomain.GetData("counter");
            ModuleUninitializer._ModuleUninitializer.AddHandler((sender, e) => counter.Hit());
        }

        [Fact]
        public void ModuleUninitializerRunsItsHandlersOnceWhenTheDomainUnloads()
        {
            // ApplicationBase is the test's own directory, so the child domain can load this test
            // assembly and the library it calls.
            AppDomain domain = AppDomain.CreateDomain("uninitializer", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
            Counter counter = new Counter();
            domain.SetData("counter", counter);
            domain.DoCallBack(RegisterCounter);

            AppDomain.Unload(domain);

            Assert.Equal(1, counter.Calls);
        }
    }
}
