/*
 * Keeps running statistics over timed samples measured in ticks: total, count, last, minimum and
 * maximum, each with a millisecond view derived from a tick frequency. A subclass passes that
 * frequency to the protected constructor and reports every measurement through
 * RecordResultInTicks; Reset puts all statistics back to their empty state.
 */
using System;

namespace Valvaren.Hrs
{
   public abstract class StopwatchBase
   {
      protected StopwatchBase()
      {
      }

      protected StopwatchBase(long ticksPerSecond)
      {
         // Zero or negative rates are rejected because every millisecond property divides by
         // Frequency.
         if (ticksPerSecond <= 0)
         {
            throw new ArgumentException("ticksPerSecond is <= 0");
         }

         // Frequency is static, so each construction with a rate replaces it for all instances;
         // the parameterless constructor leaves it unchanged.
         Frequency = ticksPerSecond;
      }

      #region methods

      public virtual void Reset()
      {
         TotalTicks = 0;
         Samples = 0;
         LastTicks = 0;
         // These extreme starting values let the first recorded sample replace both, through
         // Math.Max and Math.Min.
         MaximumTicks = long.MinValue;
         MinimumTicks = long.MaxValue;
      }

      #endregion
      public static long Frequency { get; private set; }

      public long AverageTicks
      {
         get
         {
            long result;
            if (Samples > 0)
            {
               // Integer division truncates: 10 ticks over 3 samples gives 3, and with no samples
               // the result is 0 rather than a divide by zero.
               result = TotalTicks / Samples;
            }
            else
            {
               result = 0;
            }
            return result;
         }
      }

      public long AverageMilliseconds
      {
         get
         {
            // The value is converted through double and then truncated: at 10,000,000 ticks per
            // second an average of 25,000 ticks is 2.5 ms, reported as 2.
            return (long)((double)AverageTicks / (double)Frequency * 1000d);
         }
      }

      public long MinimumTicks
      {
         get
         {
            long result;
            // While Samples is 0, the long.MaxValue starting value stays hidden and 0 is reported
            // instead.
            if (Samples > 0)
            {
               result = _minimumTicks;
            }
            else
            {
               result = 0;
            }
            return result;
         }

         private set
         {
            _minimumTicks = value;
         }
      }

      public long MinimumMilliseconds
      {
         get
         {
            return (long)((double)MinimumTicks / (double)Frequency * 1000d);
         }
      }

      public long MaximumTicks
      {
         get
         {
            long result;
            if (Samples > 0)
            {
               result = _maximumTicks;
            }
            else
            {
               result = 0;
            }
            return result;
         }

         private set
         {
            _maximumTicks = value;
         }
      }

      public long MaximumMilliseconds
      {
         get
         {
            return (long)((double)MaximumTicks / (double)Frequency * 1000d);
         }
      }

      public long LastTicks { get; private set; }

      public long LastMilliseconds
      {
         get
         {
            return (long)((double)LastTicks / (double)Frequency * 1000d);
         }
      }

      public long TotalTicks { get; private set; }

      public long TotalMilliseconds
      {
         get
         {
            return (long)((double)TotalTicks / (double)Frequency * 1000d);
         }
      }

      public long Samples { get; private set; }

      protected void RecordResultInTicks(long timeInTicks)
      {
         TotalTicks += timeInTicks;
         Samples += 1;
         MaximumTicks = Math.Max(timeInTicks, MaximumTicks);
         MinimumTicks = Math.Min(timeInTicks, MinimumTicks);
         LastTicks = timeInTicks;
      }

      #region member data

      private long _maximumTicks = long.MinValue;
      private long _minimumTicks = long.MaxValue;

      #endregion
   }
}
