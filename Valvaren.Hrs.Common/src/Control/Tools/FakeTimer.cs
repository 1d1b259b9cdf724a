namespace Valvaren.Hrs.Common.Control.Tools
{
  using System;

  /// <summary>
  /// An implementation of a timer which allows easier testing.
  /// </summary>
  public sealed class FakeTimer : ITimer
  {
    /// <summary>
    /// Gets or sets a value indicating the interval between ticks.
    /// </summary>
    public TimeSpan Interval { get; set; }

    /// <summary>
    /// Gets a value indicating whether or not the timer is running.
    /// </summary>
    public bool Running { get; private set; }

    /// <summary>
    /// Gets a value indicating whether or not the object has been disposed.
    /// </summary>
    public bool Disposed { get; private set; }

    /// <summary>
    /// Explicitly sets the timer to be running.
    /// </summary>
    public void Start()
    {
      this.Running = true;
    }

    /// <summary>
    /// Explicitly sets the timer to NOT be running.
    /// </summary>
    public void Stop()
    {
      this.Running = false;
    }
    
    /// <summary>
    /// Sends an artificial timer "Tick" event, as could be done with a real timer.
    /// </summary>
    public void SendTick()
    {
      // This is the same check used for real timers.
      if (this.Running)
      {
        // Tick is raised only while Running is true; a stopped timer ignores SendTick, and
        // Interval has no effect here.
        EventHelper.RaiseEvent(this.Tick, this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// Explicitly sets the timer to be disposed.
    /// </summary>
    public void Dispose()
    {
      // Dispose only records the flag; the timer can still be started and ticked afterwards.
      this.Disposed = true;
    }
    
    /// <summary>
    /// Occurs when the <see cref="Interval"/> elapses.
    /// </summary>
    public event EventHandler Tick;
  }
}
