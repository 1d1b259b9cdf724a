using System;
using System.Windows.Threading;
using Valvaren.Hrs.Framework.Services.UIResponsivenessLogging;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Framework.Services
{
  /// <summary>
  /// This strategy will reset after a minimum amount of time has past
  /// since the last readiness.  It always return false, unless the the 
  /// Arm method has been called later than the last access time 
  /// plus a the milliseconds passed into the constructor.
  /// </summary>
  public class TimeSinceLastAccessGateStrategy : IReadOnlyValue<bool>
  {
    /// <summary>
    /// Starts at construction time, so the first true occurs only after a full period.
    /// </summary>
    private long _lastAccessMillis;
    private long _periodBetweenAccessMillis;

    /// <summary>
    /// The constructor to TimeSinceLastAccessGateStrategy
    /// </summary>
    /// <param name="periodBetweenAccessMillis">The minimum amount of time
    /// that must elapse between access</param>
    public TimeSinceLastAccessGateStrategy(long periodBetweenAccessMillis)
    {
      // Zero is allowed and makes every read return true.
      if (periodBetweenAccessMillis < 0)
        throw new ArgumentException("Milliseconds between access cannot be negative",
          "periodBetweenAccessMillis");

      _periodBetweenAccessMillis = periodBetweenAccessMillis;
      _lastAccessMillis = Ticks.TickCountInMilliseconds;
    }

    /// <summary>
    /// The value of the strategy
    /// </summary>
    public bool Value
    {
      get
      {
        long nowMillis = Ticks.TickCountInMilliseconds;

        // Reading Value has a side effect: a true result restarts the period, so the next read is
        // false until another full period passes.
        if (nowMillis - _lastAccessMillis >= _periodBetweenAccessMillis)
        {
          _lastAccessMillis = nowMillis;
          return true;
        }

        return false;
      }
    }
  }
}
