using Valvaren.Hrs.LinqTracking;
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
    }
}
