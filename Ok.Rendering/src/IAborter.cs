namespace Ok.Rendering
{
  /// <summary>
  /// Lets a caller stop a long render; the renderer polls it between rows.
  /// </summary>
  public interface IAborter
  {
    void Abort();

    void Reset();

    bool HasAborted();

    /// <summary>
    /// Milliseconds left before the aborter aborts by itself (long.MaxValue: never).
    /// </summary>
    long TimeLeft();
  }
}
