using System;

namespace Valvaren.Hrs
{
   /// <summary>
   /// This class can be used to time sections of code.
   /// 
   /// It also maintains aggregate statistics. Call the Reset() method to clear these.
   /// </summary>
   public class Stopwatch : StopwatchBase
   {
      /// <summary>
      /// Uses the frequency of the system stopwatch, so ticks recorded from it convert correctly to
      /// milliseconds.
      /// </summary>
      public Stopwatch()
         : base(System.Diagnostics.Stopwatch.Frequency)
      {
      }

      #region methods

      /// <summary>
      /// Resets the time to 0 and starts the stopwatch running.
      /// </summary>
      public void Start()
      {
         // Reset before Start discards the previous run, so each recorded sample is a single
         // interval rather than an accumulated one.
         _stopwatch.Reset();
         _stopwatch.Start();
      }

      /// <summary>
      /// Stops the stopwatch and adds its run time to the aggregate times.
      /// </summary>
      /// <remarks>
      /// This is the same as Stop(true);
      /// </remarks>
      public void Stop()
      {
         Stop(true);
      }

      /// <summary>
      /// Stops the stopwatch and optionally adds its run time to the aggregate times.
      /// </summary>
      /// <param name="keepResults">
      /// If true, the run time is added to the aggregate times.
      /// </param>
      public void Stop(bool keepResults)
      {
         // ElapsedTicks is read after stopping, so the recorded value matches what Elapsed reports
         // afterward.
         _stopwatch.Stop();
         if (keepResults)
         {
            // Calling Stop again without a Start records the same elapsed time a second time.
            RecordResultInTicks(_stopwatch.ElapsedTicks);
         }
      }

      /// <summary>
      /// Resets both the stopwatch and the aggregate times
      /// 
      /// It also stops the stopwatch if it is running.
      /// </summary>
      public override void Reset()
      {
         // Stops the inner timer but does not zero it, so Elapsed still shows the last run until
         // the next Start.
         _stopwatch.Stop();
         base.Reset();
      }

      /// <summary>
      /// Starts a new instance of the Stopwatch object.
      /// 
      /// This is the same as creating a Stopwatch and then calling Start().
      /// </summary>
      /// <returns></returns>
      public static Stopwatch StartNew()
      {
         Stopwatch result = new Stopwatch();
         result.Start();
         return result;
      }

      /// <summary>
      /// Raw system stopwatch timestamp, in units of Frequency.
      /// </summary>
      public static long GetTimestamp()
      {
         return System.Diagnostics.Stopwatch.GetTimestamp();
      }

      #endregion

      #region properties

      public TimeSpan Elapsed
      {
         get
         {
            return _stopwatch.Elapsed;
         }
      }

      public long ElapsedMilliseconds
      {
         get
         {
            return _stopwatch.ElapsedMilliseconds;
         }
      }

      public long ElapsedTicks
      {
         get
         {
            return _stopwatch.ElapsedTicks;
         }
      }

      public bool IsRunning
      {
         get
         {
            return _stopwatch.IsRunning;
         }
      }

      #endregion

      #region member data

      private System.Diagnostics.Stopwatch _stopwatch = new System.Diagnostics.Stopwatch();

      #endregion
   }
}
