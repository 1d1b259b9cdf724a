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
                MtaThread.Execute(true, state => { Thread.Sleep(50); seen = state; }, "state");
                Assert.Equal("state", seen);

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
                OnStaThread(() => MtaThread.Execute(false, state => { release.WaitOne(); done.Set(); }, null));
                Assert.False(done.WaitOne(0));
                release.Set();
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
                using (ReentranceCheck inner = new ReentranceCheck(guard))
                {
                    Assert.True(inner.Reentering);
                    Assert.Throws<InvalidOperationException>(() => inner.VerifyAccess());
                }
            }
            using (ReentranceCheck again = new ReentranceCheck(guard))
            {
                Assert.False(again.Reentering);
            }
        }

        // ChangeLayout.Execute asks 029's layout presenter through the WPF dispatcher (not here) and
        // hands the native tool its answer: the grid picked, stretch-to-next with no grid, and no
        // choice for a grid with no rows or columns (the presenter's size after a cancel).
        [Fact]
        public void ChangeLayoutAnswersTheGridPickedStretchOrNoChoice()
        {
            ChangeLayout.ChangeLayoutResult grid = new ChangeLayout.ChangeLayoutResult(2, 3);
            Assert.True(grid._bRowColumnSelected);
            Assert.Equal(2, grid._nRow);
            Assert.Equal(3, grid._nColumn);

            ChangeLayout.ChangeLayoutResult stretch = new ChangeLayout.ChangeLayoutResult(true);
            Assert.True(stretch._stretchToNextSelected);
            Assert.False(stretch._bRowColumnSelected);

            Assert.False(new ChangeLayout.ChangeLayoutResult(0, 0)._bRowColumnSelected);
        }

        public class Counter : MarshalByRefObject
        {
            public int Calls;

            public void Hit()
            {
                Calls++;
            }
        }

        private static void RegisterCounter()
        {
            Counter counter = (Counter)AppDomain.CurrentDomain.GetData("counter");
            ModuleUninitializer._ModuleUninitializer.AddHandler((sender, e) => counter.Hit());
        }

        [Fact]
        public void ModuleUninitializerRunsItsHandlersOnceWhenTheDomainUnloads()
        {
            AppDomain domain = AppDomain.CreateDomain("uninitializer", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
            Counter counter = new Counter();
            domain.SetData("counter", counter);
            domain.DoCallBack(RegisterCounter);

            AppDomain.Unload(domain);

            Assert.Equal(1, counter.Calls);
        }
    }
}
