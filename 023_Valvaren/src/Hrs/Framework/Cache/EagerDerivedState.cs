/*
 * Wraps a derived state and keeps two copies of its output. The current copy is refreshed from the
 * wrapped state, and the cached copy is frozen when the update manager starts an update cycle.
 * While a cycle runs, reads of the value, serial number and status return the frozen copy, so
 * consumers see a stable result; outside a cycle, reads refresh the current copy first. An input
 * change during a cycle aborts the background update. A change outside a cycle, or a serial number
 * that moved by the end of a cycle, raises PropertyChanged for Value. One lock object guards all
 * shared fields.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Services;
using Valvaren.Hrs.Framework.Tools;
using Resolution = Valvaren.Hrs.Framework.Primitives.Resolution;

namespace Valvaren.Hrs.Framework.Cache
{
    /// <summary>
    /// Decorator that makes the result of any derived state update during a background update cycle.
    /// </summary>
    /// <typeparam name="TOutput">
    /// The output type that the derived state produces.
    /// </typeparam>
    public class EagerDerivedState<TOutput> : DerivedStateInputs, IDerivedState<TOutput>
    {
        #region Member Variables

        private readonly IDerivedState<TOutput> _derivedState;

        /// <summary>
        /// Every read and write of the current and cached fields happens under this lock. The
        /// nested locks in CacheCurrentValue and UpdateInternal re-enter it on the same thread.
        /// </summary>
        private readonly object _lockObject = new object();

        // cached value
        private TOutput _cachedValue;
        /// <summary>
        /// Cached copy: filled from the current copy when a cycle starts and served while the cycle
        /// runs.
        /// </summary>
        private bool _cachedValueValid;
        private StatusCode _cachedStatusCode;
        private long _cachedSerialNumber;

        // current value
        private TOutput _currentValue;
        /// <summary>
        /// Current copy: overwritten by UpdateInternal from the wrapped state's serial number,
        /// TryGetValue result and input status.
        /// </summary>
        private bool _currentValueValid;
        private StatusCode _currentStatusCode;
        private long _currentSerialNumber;

        // update event listeners
        private readonly WeakUpdateCycleStartsEventListeners _updateCycleStartListeners;
        private readonly WeakUpdateCycleEndsEventListeners _updateCycleEndListeners;
        private readonly EventHandler<EventArgs> _updateCycleStartHandler;
        private readonly EventHandler<EventArgs> _updateCycleEndHandler;

        // miscellaneous
        private readonly IUpdateManager _updateManager;

        #endregion

        #region Constructor

        public EagerDerivedState(IDerivedState<TOutput> derivedState)
        {
            PreconditionHelper.CheckNotNull(derivedState, "derivedState");

            _derivedState = derivedState;

            // Both copies start invalid, with a failed status and the invalid serial number, so
            // reads before the first refresh report no value.
            _currentSerialNumber = InstanceHelper.InvalidSerialNumber;
            _currentValueValid = false;
            _currentStatusCode = StatusCode.Failed;

            _cachedSerialNumber = _currentSerialNumber;
            _cachedValueValid = _currentValueValid;
            _cachedStatusCode = _currentStatusCode;

            //
            // Setup update cycle start/end events:
            //
            _updateManager = ApplicationServices.Instance.UpdateManager;

            _updateCycleStartListeners = new WeakUpdateCycleStartsEventListeners();
            _updateCycleEndListeners = new WeakUpdateCycleEndsEventListeners();

            _updateCycleStartHandler = (s, e) => OnUpdateCycleStarted();
            _updateCycleEndHandler = (s, e) => OnUpdateCycleEnded();

            _updateCycleStartListeners.AddListener(_updateManager, _updateCycleStartHandler);
            _updateCycleEndListeners.AddListener(_updateManager, _updateCycleEndHandler);

            // Registers the wrapped state as an input of this object, which UpdateInternal then
            // updates through UpdateInputs.
            AcceptInput("derivedState", _derivedState);

            // Runs the first refresh on the dispatcher thread, filling the current copy and
            // notifying if the serial number moved.
            Application.Current.Dispatcher.ExecuteOnDispatcherThread(OnInputChanged);

            // If a cycle is already running, its start event has already passed, so the cached
            // copy is taken now. Otherwise it would keep the invalid initial values for the whole
            // cycle.
            if (_updateManager.CycleStarted)
            {
                OnUpdateCycleStarted();
            }
        }

        #endregion

        #region Implementation of IUpdateableState

        public double GetEstimatedUpdateTime(Resolution resolution)
        {
            return 0;
        }

        public StatusCode Update(IAborter aborter, Resolution resolution, out Resolution updatedResolution)
        {
            // Only the full resolution exists, so the updated resolution is always Full.
            updatedResolution = Resolution.Full;

            lock (_lockObject)
            {
                // During a cycle the wrapped state is not touched, and the status captured at
                // cycle start is returned.
                if (_updateManager.CycleStarted)
                {
                    return _cachedStatusCode;
                }

                return UpdateInternal(aborter);
            }
        }

        #endregion

        #region Implementation of IReadOnlyState classes

        public long SerialNumberForResolution(Resolution resolution)
        {
            return SerialNumber;
        }

        public bool DoesResolutionNeedUpdate(Resolution resolution)
        {
            lock (_lockObject)
            {
                // During a cycle nothing needs an update, because reads are served from the cached
                // copy.
                if (_updateManager.CycleStarted)
                {
                    return false;
                }

                // Outside a cycle, an update is needed whenever the wrapped state's serial number
                // differs from the one last copied into the current copy.
                return _currentSerialNumber != _derivedState.SerialNumber;
            }
        }

        public IEnumerable<Resolution> GetResolutionEnumerator(bool lowestResolutionFirst)
        {
            return new[] { Resolution.Full };
        }

        public TOutput GetValueForResolution(Resolution resolution)
        {
            TOutput value;

            if (!TryGetValueForResolution(resolution, out value))
            {
                throw new InvalidDerivedStateException(resolution);
            }
            return value;
        }

        public bool TryGetValueForResolution(Resolution resolution, out TOutput value)
        {
            // Any resolution other than Full has no value.
            if (resolution != Resolution.Full)
            {
                value = default(TOutput);
                return false;
            }

            lock (_lockObject)
            {
                // Inside a cycle, only a valid cached copy yields a value; an invalid one falls
                // through to the default return below.
                if (_updateManager.CycleStarted)
                {
                    if (_cachedValueValid)
                    {
                        value = _cachedValue;
                        return true;
                    }
                }
                else
                {
                    // updates with dummy aborter should never abort.
                    UpdateInternal(new DummyAborter());

                    // The current copy was refreshed just above, so it reflects the wrapped state
                    // at this moment.
                    value = _currentValue;
                    return _currentValueValid;
                }
            }

            value = default(TOutput);

            return false;
        }

        #endregion

        #region Implementation of IInvalidatingReadOnlyState<out TOutput>

        public bool TryGetValue(out TOutput value)
        {
            return TryGetValueForResolution(DefaultResolution, out value);
        }

        #endregion

        #region Implementation of INotifyPropertyChanged

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Implementation of IReadOnlyState<out TOutput>

        public TOutput Value
        {
            get { return GetValueForResolution(DefaultResolution); }
        }

        public long SerialNumber
        {
            get
            {
                lock (_lockObject)
                {
                    if (_updateManager.CycleStarted)
                    {
                        return _cachedSerialNumber;
                    }
                    return _currentSerialNumber;
                }
            }
        }

        #endregion

        #region Implementation of IState

        public UpdateType UpdateType
        {
            get { return UpdateType.SingleResolutionOnly; }
        }

        #endregion

        #region Implementation of IMultiResolutionReadOnlyState<out T>

        public Resolution DefaultResolution
        {
            get { return Resolution.Full; }
        }

        #endregion

        #region Private Methods and Operators

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged.RaiseEvent( this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Refreshes the current copy and compares serial numbers before and after to tell whether
        /// the wrapped state's output changed.
        /// </summary>
        protected sealed override void OnInputChanged()
        {
            bool valueChanged;

            long oldSerialNumber;
            lock (_lockObject)
            {
                oldSerialNumber = _currentSerialNumber;
                UpdateInternal(new DummyAborter());
                valueChanged = oldSerialNumber != _currentSerialNumber;
            }

            if (valueChanged)
            {
                // A change during a cycle leaves the frozen copy stale, so the background update
                // is aborted instead of notifying. The notification then comes from
                // OnUpdateCycleEnded, which compares the cached and current serial numbers.
                if (_updateManager.CycleStarted)
                {
                    _updateManager.AbortBackgroundUpdate( true );
                }
                else
                {
                    OnPropertyChanged( NotifyProperty.Value );
                }
            }
        }

        /// <summary>
        /// Freezes the current copy as the cached one for the duration of the cycle.
        /// </summary>
        private void OnUpdateCycleStarted()
        {
            lock (_lockObject)
            {
                CacheCurrentValue();
            }
        }

        private void CacheCurrentValue()
        {
            lock (_lockObject)
            {
                _cachedSerialNumber = _currentSerialNumber;
                _cachedValue = _currentValue;
                _cachedValueValid = _currentValueValid;
                _cachedStatusCode = _currentStatusCode;
            }
        }

        private void OnUpdateCycleEnded()
        {
            bool valueChanged;

            lock (_lockObject)
            {
                // For example, a cached serial 5 and a current serial 7 after a change during the
                // cycle raise PropertyChanged for Value; equal numbers raise nothing.
                valueChanged = _cachedSerialNumber != _currentSerialNumber;
            }

            if (valueChanged)
            {
                OnPropertyChanged( NotifyProperty.Value );
            }
        }

        /// <summary>
        /// Updates the inputs, then copies the wrapped state's serial number, value and validity
        /// into the current copy, and returns the status from UpdateInputs. Update passes its
        /// caller's aborter; the other callers pass a DummyAborter.
        /// </summary>
        private StatusCode UpdateInternal(IAborter aborter)
        {
            bool resolutionChanged;

            lock (_lockObject)
            {
                _currentStatusCode = UpdateInputs(aborter, DefaultResolution, DefaultResolution, out resolutionChanged);

                // The serial number is taken after UpdateInputs, so it matches the refreshed
                // output read on the next line.
                _currentSerialNumber = _derivedState.SerialNumber;
                _currentValueValid = _derivedState.TryGetValue(out _currentValue);

                return _currentStatusCode;
            }
        }

        #endregion
    }
}
