#region Namespaces

using System;
using System.Diagnostics;
using System.Timers;

using log4net;
using Valvaren.Hrs;

#endregion

namespace Valvaren.Hrs.Mpr.Control.Tools
{
    // This GUIDELINE has been followed to implement this class:
    //      http://msdn.microsoft.com/en-us/library/b1yfkh5e.aspx
    internal class VelocityScrollTimer : ITimer, IDisposable
    {
        #region Constructors

        public VelocityScrollTimer()
        {
            _timer = new Timer();
            _timer.Elapsed += (s, e) => { TimerElapsed(); };
            // One-shot: each Start fires at most once.
            _timer.AutoReset = false;

            _stopwatch = new Stopwatch();
        }

        // Destructor
        ~VelocityScrollTimer()
        {
            Dispose(false);
        }

        #endregion

        #region Events

        public event EventHandler Tick;

        #endregion

        #region Properties

        public bool Running
        {
            get { return _running; }
        }

        public TimeSpan Interval
        {
            get { return _interval; }
            set
            {
                // Kept between 1 ms and 2^30 ms (about 12.4 days), a range that
                // System.Timers.Timer accepts as an interval.
                TimeSpan actual = Valvaren.Hrs.Helpers.Clamp(value, _MinimumInterval,
                    _MaximumInterval);

                if (_running)
                {
                    _timer.Stop();

                    TimeSpan remainingInterval = actual - _stopwatch.Elapsed;
                    // Less than 1 ms is left, or the new interval has already passed, so Tick is
                    // raised at once on a thread-pool thread. For example, with 40 ms elapsed, a
                    // new value of 30 ms gives -10 ms and fires now, while 100 ms reschedules the
                    // timer for 60 ms.
                    if (remainingInterval < _MinimumInterval)
                    {
                        Action action = TimerElapsed;
                        action.BeginInvoke(action.EndInvoke, null);
                    }
                    else
                    {
                        _timer.Interval = remainingInterval.TotalMilliseconds;
                        _timer.Start();
                    }
                }

                _interval = actual;
            }
        }

        #endregion

        #region Public methods

        public void Start()
        {
            _running = true;
            _timer.Interval = Interval.TotalMilliseconds;
            _timer.Start();
            // Measures time since this Start, which the Interval setter subtracts to find the
            // remaining delay.
            _stopwatch.Reset();
            _stopwatch.Start();
        }

        public void Stop()
        {
            _running = false;
            _timer.Stop();
            _stopwatch.Stop();
        }

        #endregion

        #region IDispose implementation

        // Implement IDisposable.
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        // Dispose(bool disposing) executes in two distinct scenarios.
        // If disposing equals true, the method has been called directly
        // or indirectly by a user's code. Managed and unmanaged resources
        // can be disposed.
        // If disposing equals false, the method has been called by the
        // runtime from inside the finalizer and you should not reference
        // other objects. Only unmanaged resources can be disposed.
        private void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (!_disposed)
            {
                // If disposing equals true, dispose all managed
                // and unmanaged resources.
                if (disposing)
                {
                    // Dispose managed resources.
                    _timer.Dispose();
                }
            }

            _disposed = true;
        }

        #endregion

        #region Handlers

        private void TimerElapsed()
        {
            try
            {
                // A late elapsed callback after Stop is ignored, so a stopped timer never raises
                // Tick.
                if (_running)
                {
                    // Stopping before raising Tick lets a handler call Start again for the next
                    // step.
                    this.Stop();
                    Tick.RaiseEvent(this, EventArgs.Empty);
                }
            }
            catch (Exception Ex)
            {
                _Log.Fatal("Unhandled exception in VelocityScrollTimer.TimerElapsed:");
                _Log.Fatal(Ex);
                throw;
            }
        }

        #endregion

        #region Private fields

        private static readonly ILog _Log = LogManager.GetLogger( typeof( VelocityScrollTimer ) );

        private static readonly TimeSpan _MinimumInterval = TimeSpan.FromMilliseconds(1);
        private static readonly TimeSpan _MaximumInterval =
            TimeSpan.FromMilliseconds(Math.Pow(2, 30));

        private readonly Stopwatch _stopwatch;
        private readonly Timer _timer;

        /// <summary>
        /// Written by callers and read on the timer's thread.
        /// </summary>
        private volatile bool _running;
        private TimeSpan _interval;
        private bool _disposed;

        #endregion
    }
}
