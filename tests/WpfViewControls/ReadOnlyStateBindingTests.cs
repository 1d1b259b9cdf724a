/*
 * Two adapters share one update target. A handler on the first adapter writes the second state
 * while the target is running its step. SerialNumber is read as the count of values each adapter
 * has passed on, so the test shows that a change made mid-step is passed on by the next step.
 */
using Valvaren.Hrs;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.WpfViewControls;
using Xunit;

namespace Tests.WpfViewControls
{
    public class ReadOnlyStateBindingTests
    {
        [Fact]
        public void AStateChangedWhileTheQueueRunsIsPassedOnByTheNextStep()
        {
            var target = new ReadOnlyStateBindingUpdateTarget();
            var first = new ReadWriteState<int>(0);
            var second = new ReadWriteState<int>(0);
            var firstAdapter = new ReadOnlyStateBindingAdapter<int>(first, target);
            var secondAdapter = new ReadOnlyStateBindingAdapter<int>(second, target);
            // A binding of the first adapter that writes the second state, as a bound control may.
            firstAdapter.PropertyChanged += (s, e) => second.Value = firstAdapter.Value * 10;

            first.Value = 1;
            // During this step the handler sets the second state to 10, yet the second adapter has
            // not passed anything on yet.
            target.ForegroundUpdateStep(Resolution.Full, false);
            Assert.Equal(1, firstAdapter.SerialNumber);
            Assert.Equal(0, secondAdapter.SerialNumber);

            // The second step passes on the change queued during the first one; the first adapter
            // has nothing new, so it stays at 1.
            target.ForegroundUpdateStep(Resolution.Full, false);
            Assert.Equal(1, firstAdapter.SerialNumber);
            Assert.Equal(1, secondAdapter.SerialNumber);
        }
    }
}
