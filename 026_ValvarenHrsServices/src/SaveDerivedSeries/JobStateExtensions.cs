namespace Valvaren.Hrs.Services.SaveDerivedSeries
{
  public static class JobStateExtensions
  {
    public static bool IsFinished(this JobState state)
    {
      // Completed, Failed and Canceled are the terminal states, and every other state counts as
      // still running.
      return state == JobState.Completed || state == JobState.Failed || state == JobState.Canceled;
    }
  }
}
