namespace Valvaren.Hrs.Services.SaveDerivedSeries
{
  public static class JobStateExtensions
  {
    public static bool IsFinished(this JobState state)
    {
      // CompletedSuccessfully, CompletedWithErrors and Canceled are the terminal states, and every
      // other state counts as still running.
      return state == JobState.CompletedSuccessfully || state == JobState.CompletedWithErrors || state == JobState.Canceled;
    }
  }
}
