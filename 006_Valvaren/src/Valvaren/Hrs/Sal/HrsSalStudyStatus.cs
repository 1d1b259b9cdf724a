namespace Valvaren.Hrs.Sal
{
  /// <summary>
  /// Enumeration of study statuses.
  /// </summary>
  public enum HrsSalStudyStatus
  {
    /// <summary>
    /// Scheduled
    /// </summary>
    Scheduled,

    /// <summary>
    /// Live
    /// </summary>
    Live,

    /// <summary>
    /// Performed
    /// </summary>
    Performed,

    /// <summary>
    /// Reviewed
    /// </summary>
    Reviewed,

    /// <summary>
    /// Overread
    /// </summary>
    Overread,

    /// <summary>
    /// Dictated
    /// </summary>
    Dictated,

    /// <summary>
    /// Transcribed
    /// </summary>
    Transcribed,

    /// <summary>
    /// Reported
    /// </summary>
    Reported,

    /// <summary>
    /// Teaching
    /// </summary>
    Teaching,

    /// <summary>
    /// Unknown
    /// </summary>
    Unknown
  }
}
