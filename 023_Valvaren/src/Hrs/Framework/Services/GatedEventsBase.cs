/*
 * Buffers events of a derived class and passes them to RelayEvents in batches, but only when the
 * gate value reads true or after a suspension ends. QueueEvent adds an event and runs
 * ProcessEvents asynchronously. While the gate is closed, ProcessEvents arms a one-shot timer
 * whose Elapsed handler calls ProcessEvents again, so the gate is checked again each timeout until
 * it opens or the queue empties. Suspend and Resume keep a nesting count; events queued while it
 * is above zero wait for the Resume that brings it back down. The event list doubles as the lock
 * for the timer and the disposed flag.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using log4net;
using Timer = System.Timers.Timer;

namespace Valvaren.Hrs.Framework.Services
{
    /// <summary>
    /// Provides a mechanism that controls firing a list of generic buffered events.
    /// </summary>
    public abstract class GatedEventsBase<TEventData> : IDisposable
    {
        #region Construction and Destruction

        protected GatedEventsBase(IReadOnlyValue<bool> gateStrategy, long timerTimeoutMS)
        {
            _gateStrategy = gateStrategy;
            _timerTimeoutMS = timerTimeoutMS;

            // _handler is the one delegate added to and removed from every timer, so the
            // RemoveListener calls in Dispose and ProcessEvents match the AddListener call.
            _handler += (s, e) => ProcessEvents();
        }

        /// <summary>
        /// Finalizer
        /// </summary>
        ~GatedEventsBase()
        {
            Dispose(false);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Releases all resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Suspends sending of buffered messages (until Resume() is called).
        /// </summary>
        public void Suspend()
        {
            lock (_suspensionLock)
            {
                _suspensionCount++;
            }
        }

        /// <summary>
        /// Resumes sending of buffered messages that were suspended.
        /// </summary>
        public void Resume()
        {
            lock (_suspensionLock)
            {
                // Nested Suspend calls need as many Resume calls; only the call that brings the
                // count to zero or below can flush postponed events.
                if (--_suspensionCount > 0)
                    return;

                // ProcessEvents runs synchronously on this thread while _suspensionLock is held,
                // which it re-enters. The postponed flag makes it relay even with the gate closed,
                // and any exception it rethrows reaches the caller of Resume.
                if (_eventsWerePostponedDueToSuspension)
                    ProcessEvents();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// After Dispose, new events are dropped without any error. Each event schedules its own
        /// ProcessEvents on the thread pool; an exception that call raised is logged there and
        /// dropped in the callback, so it does not end the process.
        /// </summary>
        protected void QueueEvent(TEventData eventData)
        {
            if (_disposed)
                return;

            lock (_queuedEvents)
            {
                _queuedEvents.Add(eventData);
            }
            var callback = (Action)ProcessEvents;
            // Each event starts its own asynchronous ProcessEvents, so several passes can overlap;
            // the locks below keep the list and the timer consistent between them.
            callback.BeginInvoke(ar =>
            {
                try
                {
                    // EndInvoke rethrows whatever ProcessEvents threw.
                    callback.EndInvoke(ar);
                }
                catch (Exception)
                {
                    // ProcessEvents has already logged the exception.
                }
            }, null);
        }

        /// <summary>
        /// Releases all resources used by this container. (disposing == true)  or by the finalizer (disposing==false)
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                // The finalizer path does nothing here and does not set _disposed.
                if (disposing)
                {
                    lock (_queuedEvents)
                    {
                        // The flag is set under the lock ProcessEvents takes, so a later pass sees
                        // it and neither relays nor creates a new timer.
                        _disposed = true;

                        if (_timer != null)
                        {
                            _listeners.RemoveListener(_timer, _handler);
                            _timer.Dispose();
                            _timer = null;
                        }
                        _queuedEvents.Clear();
                    }
                }
            }
        }

        /// <summary>
        /// Throws ObjectDisposedException if this object has been disposed.
        /// </summary>
        protected void ThrowIfDisposed()
        {
            if (_disposed)
                throw new ObjectDisposedException("GatedEventsBase");
        }

        #endregion

        #region Implementation

        private void ProcessEvents()
        {
            try
            {
                lock (_queuedEvents)
                {
                    // An empty queue leaves nothing to retry, so a pending timer is stopped and
                    // released; after Dispose the same cleanup ends further ticks.
                    if (_disposed || _queuedEvents.Count == 0)
                    {
                        if (_timer != null)
                        {
                            _timer.Stop();
                            _listeners.RemoveListener(_timer, _handler);
                            _timer.Dispose();
                            _timer = null;
                        }
                        return;
                    }
                }

                bool processEvenWhileSuspended = false;

                lock (_suspensionLock)
                {
                    if (_suspensionCount > 0)
                    {
                        // Events stay in the list, and the flag tells Resume to flush them.
                        _eventsWerePostponedDueToSuspension = true;
                        return;
                    }
                    if (_eventsWerePostponedDueToSuspension)
                    {
                        // Events held back by a suspension are relayed at once, whatever the gate
                        // reads.
                        processEvenWhileSuspended = true;
                    }
                    _eventsWerePostponedDueToSuspension = false;
                }

                if (processEvenWhileSuspended || _gateStrategy.Value)
                {
                    TEventData[] events;
                    lock (_queuedEvents)
                    {
                        // The list is copied and cleared under the lock, and RelayEvents runs
                        // outside it. Another pass may have taken the events since the check
                        // above, so the array can be empty.
                        events = _queuedEvents.ToArray();
                        _queuedEvents.Clear();
                    }
                    RelayEvents(events);
                }
                else
                {
                    lock (_queuedEvents)
                    {
                        if (!_disposed)
                        {
                            // Example with a 500 ms timeout and a closed gate: an event at 0 ms
                            // creates the timer, and an event at 200 ms stops and restarts it, so
                            // the next check is at 700 ms. If the gate is still closed then, the
                            // timer runs again until 1200 ms.
                            if (_timer == null)
                            {
                                _timer = new Timer();
                                _timer.Interval = _timerTimeoutMS;
                                // The timer fires once; each re-arm is an explicit Stop and Start.
                                _timer.AutoReset = false;
                                _listeners.AddListener(_timer, _handler);
                            }
                            else
                                _timer.Stop();

                            _timer.Start();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                _Log.Fatal("Unhandled exception in GatedEventsBase.ProcessEvents:");
                _Log.Fatal(e);
                // The exception is rethrown after logging. QueueEvent's callback swallows it,
                // while a call through Resume passes it on.
                throw;
            }
        }

        /// <summary>
        /// Receives each batch in the order QueueEvent added the events, with the queue lock not
        /// held.
        /// </summary>
        protected abstract void RelayEvents(IEnumerable<TEventData> events);

        #endregion

        #region Fields

        /// <summary>
        /// Read on each pass; true lets queued events through at once.
        /// </summary>
        private IReadOnlyValue<bool> _gateStrategy;

        /// <summary>
        /// Delay in milliseconds before a closed gate is checked again.
        /// </summary>
        private long _timerTimeoutMS;

        private List<TEventData> _queuedEvents = new List<TEventData>();

        #pragma warning disable 414
        private static readonly ILog _Log = LogManager.GetLogger(typeof(GatedEventsBase<>));
        #pragma warning restore 414

        /// <summary>
        /// Null whenever no retry is pending.
        /// </summary>
        private Timer _timer;

        private bool _disposed;

        /// <summary>
        /// Nesting depth of Suspend; above zero, delivery is held back.
        /// </summary>
        private int _suspensionCount;

        private readonly object _suspensionLock = new object();

        /// <summary>
        /// Set when a pass was skipped because of suspension, and cleared by the next pass that is
        /// not suspended.
        /// </summary>
        private bool _eventsWerePostponedDueToSuspension;

        private readonly WeakTimerElapsedEventListeners _listeners = new WeakTimerElapsedEventListeners();

        /// <summary>Generated anonymous delegate. Used in the Timer.Elapsed event handler.</summary>
        private readonly EventHandler<ElapsedEventArgs> _handler;

        #endregion
    }
}
