using System.Collections.Generic;
using System.Collections.Specialized;
using Valvaren.Hrs.LinqTracking;
using Valvaren.Hrs.LinqTracking.Internal;
using Xunit;

namespace Tests.Hrs
{
    // Tracked expressions over plain objects (the collection trackers need WPF's weak event
    // managers, which Mono's WindowsBase does not implement).
    public class StateTrackingTests
    {
        public class Reading
        {
            public string Unit { get; set; }
        }

        public class Label
        {
            public string Text;

            public static implicit operator Label(string text)
            {
                return new Label { Text = text };
            }
        }

        [Fact]
        public void ACoalesceThroughAConversionGivesItsValue()
        {
            var label = StateTracking.Track(new Reading(), r => r.Unit ?? (Label)"mm");
            Assert.Equal("mm", label.Value.Text);
            Assert.Equal("cm", StateTracking.Track(new Reading { Unit = "cm" }, r => r.Unit ?? (Label)"mm").Value.Text);
        }

        private static string UnitOr(string fallback)
        {
            return StateTracking.Track(new Reading(), r => r.Unit ?? (Label)fallback).Value.Text;
        }

        [Fact]
        public void ALambdaWithACapturedLocalUsesTheValueOfItsOwnCall()
        {
            Assert.Equal("mm", UnitOr("mm"));
            Assert.Equal("cm", UnitOr("cm"));
        }

        [Fact]
        public void AnAggregateCountsAnItemAddedWhileNothingListens()
        {
            // Plain lists, so no weak event manager is needed; the change is handed over as the
            // manager would hand it over.
            var inner = new List<int> { 1, 2 };
            var aggregate = new AggregateCollection<int>(new[] { new List<int> { 0 }, inner });
            inner.Add(3);
            aggregate.ReceiveWeakEvent(typeof(CollectionChangedEventManager), inner, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, 3, 2));
            Assert.Equal(4, aggregate.Count);
        }
    }
}
