namespace Ok.Rendering
{
  /// <summary>
  /// Outcome of a render.
  /// </summary>
  public enum StatusCode
  {
    Success = 0,

    NoOperation = 1,

    Aborted = 2,

    Error = 3,
  }
}
