/*
 * Wraps a System.Timers.Timer as a one-shot timer: Start arms a single countdown, and when it
 * elapses the timer stops itself before raising Tick, so a handler that wants repeated ticks must
 * call Start again. Interval can only be changed while the timer is stopped. The Elapsed callback
 * runs on a thread-pool thread, so the running flag is shared across threads. Exceptions thrown
 * while raising Tick are logged as fatal and rethrown.
 */
using System;
using System.Timers;
using log4net;

namespace Valvaren.Hrs.Common.Control.Tools
{
   /// <summary>
   /// Making the BasicTimer as simple as the name suggests,
   /// without considering it for reusage/publishing as library,
   /// especially not to be used as drop in replacement for System.Timers.Timer or similar things.
   /// Interval is clamped at [1ms..2^30ms]
   /// </summary>
   public class BasicTimer : ITimer, IDisposable
   {
      #region Constructor

      public BasicTimer()
      {
         _timer = new System.Timers.Timer();
         _timer.Elapsed += (s, e) => TimerElapsed();
         // With AutoReset off, each Start yields at most one Elapsed callback.
         _timer.AutoReset = false;
      }

      ~BasicTimer()
      {
         Dispose(false);
      }

      #endregion

      #region Properties

      public event EventHandler Tick;
      
      public bool Running
      {
         get { return _running; }
      }

      public TimeSpan Interval
      {
         get
         {
            return _interval;
         }
         set
         {
            TimeSpan clamped = value.Clamp(_MinimumInterval, _MaximumInterval);
            // While running, the clamped value is discarded rather than kept for later, so the
            // countdown already armed is not affected.
            if (!_running)
            {
               _interval = clamped;
               _timer.Interval = Interval.TotalMilliseconds;
            }
         }
      }
      
      #endregion
      #region Methods

      public void Start()
      {
         _running = true;
         _timer.Interval = Interval.TotalMilliseconds;
         _timer.Start();
      }
      
      
      public void Stop()
      {
         _running = false;
         _timer.Stop();
      }
      
      #endregion
      #region Events
      
      public void Dispose()
      {
         Dispose(true);
         GC.SuppressFinalize(this);
      }

      private void TimerElapsed()
      {
         try
         {
            if (_running)
            {
               // Stopping first clears _running before the handlers run, so a handler that calls
               // Start re-arms the timer instead of having it stopped again afterwards.
               Stop();

               if (Tick != null)
               {
                  Tick.RaiseEvent(this, EventArgs.Empty);
                  _timer.Interval = Interval.TotalMilliseconds;
               }
            }
         }
         catch(Exception x)
         {
            _Log.Fatal("Unhandled exception in BasicTimer.TimerElapsed:"); _Log.Fatal(x); 
            throw;
         }
      }

      #endregion

      #region Fields

      private static readonly ILog _Log                 = LogManager.GetLogger(typeof(BasicTimer));
      private static readonly TimeSpan _MinimumInterval = TimeSpan.FromMilliseconds(1.0);
      /// <summary>
      /// 2^30 ms is 1,073,741,824 ms, roughly 12.4 days.
      /// </summary>
      private static readonly TimeSpan _MaximumInterval = TimeSpan.FromMilliseconds(Math.Pow(2.0, 30.0));
      private readonly Timer _timer;
      /// <summary>
      /// Volatile because Elapsed reads it on a thread-pool thread while Start and Stop write it
      /// from the callers' threads.
      /// </summary>
      private volatile bool _running;
      private TimeSpan _interval;
      private bool _disposed;

      #endregion

      #region Helper

      private void Dispose(bool disposing)
      {
         if (!_disposed)
         {
            // A call from the finalizer passes false and skips the managed timer, which may
            // already have been finalized.
            if (disposing)
            {
               _timer.Dispose();
            }
         }

         _disposed = true;
      }
      #endregion


   }
}
