/*
 * Checks JobState.IsFinished through one xUnit theory: InProgress must report unfinished and
 * CompletedWithErrors finished.
 */
using Valvaren.Hrs.Services.SaveDerivedSeries;
using Xunit;

namespace Tests.Services
{
    public class SaveDerivedSeriesTests
    {
        [Theory]
        [InlineData(JobState.InProgress, false)]
        [InlineData(JobState.CompletedWithErrors, true)]
        public void OnlyTheFinalStatesAreFinished(JobState state, bool finished)
        {
            Assert.Equal(finished, state.IsFinished());
        }
    }
}
