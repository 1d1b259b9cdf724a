namespace Valvaren.Hrs.Services.SaveDerivedSeries
{
  /// <summary>
  /// State of an upload job of a derived series: waiting, running, then one of the three final
  /// states the dialogs show (CompletedSuccessfully, CompletedWithErrors, Canceled).
  /// </summary>
  public enum JobState
  {
    Pending,
    InProgress,
    CompletedSuccessfully,
    CompletedWithErrors,
    Canceled
  }
}
