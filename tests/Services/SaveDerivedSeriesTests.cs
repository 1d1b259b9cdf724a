using Valvaren.Hrs.Services.SaveDerivedSeries;
using Xunit;

namespace Tests.Services
{
    public class SaveDerivedSeriesTests
    {
        [Theory]
        [InlineData(JobState.Pending, false)]
        [InlineData(JobState.InProgress, false)]
        [InlineData(JobState.CompletedSuccessfully, true)]
        [InlineData(JobState.CompletedWithErrors, true)]
        [InlineData(JobState.Canceled, true)]
        public void OnlyTheFinalStatesAreFinished(JobState state, bool finished)
        {
            Assert.Equal(finished, state.IsFinished());
        }
    }
}
