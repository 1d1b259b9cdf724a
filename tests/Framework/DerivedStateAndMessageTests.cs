/*
 * Checks that a derived state caches its value until its input really changes, and that a
 * broadcast message reaches only receivers of the same clinical logic whose filters accept it. The
 * broadcaster is built without its constructor, filled in by reflection, installed as
 * MessageBroadcaster.Instance for the test and reset afterwards.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows.Threading;
using Valvaren.Hrs;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.PresentationModel;
using Xunit;

namespace Tests.Framework
{
    public class DerivedStateAndMessageTests
    {
        [Fact]
        public void ADerivedStateRecomputesOnlyWhenItsInputChanges()
        {
            var input = new ReadWriteState<int>(2);
            var computations = 0;
            // The counter records each time the function actually runs.
            IDerivedState<int> squared = input.Derived(value => { computations++; return value * value; });

            Assert.Equal(4, squared.Value);
            Assert.Equal(4, squared.Value);
            // The second read is served from the cached value, so the function has run only once.
            Assert.Equal(1, computations);

            var serial = squared.SerialNumber;
            input.Value = 3;
            Assert.Equal(9, squared.Value);
            Assert.Equal(2, computations);
            // Recomputing to a new value also gives the state a new serial number.
            Assert.NotEqual(serial, squared.SerialNumber);

            // Setting the value it already has is no change, so nothing is recomputed.
            input.Value = 3;
            Assert.Equal(9, squared.Value);
            Assert.Equal(2, computations);
        }

        [Fact]
        public void AMessageReachesOnlyTheReceiversItsFiltersSelect()
        {
            // The broadcaster takes the WPF application's dispatcher, which Mono lacks; the same
            // broadcaster is set up on this thread's dispatcher instead.
            var broadcaster = (MessageBroadcaster)FormatterServices.GetUninitializedObject(typeof(MessageBroadcaster));
            // The constructor was skipped, so each private field the broadcaster uses has to be
            // set by hand.
            SetField(broadcaster, "_dispatcher", Dispatcher.CurrentDispatcher);
            // A List of the field's own generic arguments is built, so the test never names the
            // receiver element type.
            SetField(broadcaster, "_receivers", Activator.CreateInstance(typeof(List<>).MakeGenericType(
                typeof(MessageBroadcaster).GetField("_receivers", Flags).FieldType.GetGenericArguments())));
            // It is installed before any receiver is made, and the finally block sets it back to
            // null so later tests do not find it.
            MessageBroadcaster.Instance = broadcaster;
            try
            {
                var clinicalLogic = Guid.NewGuid();
                var accepting = new MessageReceiver(clinicalLogic);
                var rejecting = new MessageReceiver(clinicalLogic);
                // This receiver has a different clinical logic id, so it never gets the message
                // even though its filter is true.
                var otherClinicalLogic = new MessageReceiver(Guid.NewGuid());
                var received = new List<string>();
                var yes = new ReadWriteState<bool>(true);
                accepting.AddMessageHandler<TestMessage>(new IsTrueMessageFilter(yes), (TestMessage message) => received.Add("accepting"));
                // NotMessageFilter inverts the same state, so exactly one of the first two
                // receivers accepts at any time.
                rejecting.AddMessageHandler<TestMessage>(new NotMessageFilter(new IsTrueMessageFilter(yes)), (TestMessage message) => received.Add("rejecting"));
                otherClinicalLogic.AddMessageHandler<TestMessage>(new IsTrueMessageFilter(yes), (TestMessage message) => received.Add("other"));

                broadcaster.Broadcast(new TestMessage(new TestSource(clinicalLogic)));
                // The list is checked right after Broadcast with no dispatcher pumping, so
                // delivery is expected before Broadcast returns.
                Assert.Equal(new[] { "accepting" }, received);

                // Setting the state to false flips both filters, so the second broadcast adds only
                // "rejecting" to the list.
                yes.Value = false;
                broadcaster.Broadcast(new TestMessage(new TestSource(clinicalLogic)));
                Assert.Equal(new[] { "accepting", "rejecting" }, received);
            }
            finally
            {
                MessageBroadcaster.Instance = null;
            }
        }

        /// <summary>
        /// The same flags serve both the field lookup for _receivers and SetField.
        /// </summary>
        private const System.Reflection.BindingFlags Flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;

        private static void SetField(object target, string name, object value)
        {
            // The field is looked up on MessageBroadcaster whatever the target's type.
            typeof(MessageBroadcaster).GetField(name, Flags).SetValue(target, value);
        }

        private sealed class TestSource : MessageSource
        {
            /// <summary>
            /// The ViewLinkId's first Guid is the clinical logic id the receivers are compared
            /// with.
            /// </summary>
            public TestSource(Guid clinicalLogic)
                : base(Guid.NewGuid(), typeof(TestSource), new ViewLinkId(clinicalLogic, Guid.NewGuid(), 0), null, null)
            {
            }
        }

        private sealed class TestMessage : IMainMessage
        {
            public TestMessage(MessageSource source)
            {
                Source = source;
            }

            public MessageSource Source { get; private set; }
        }
    }
}
