/*
 * Exposes the volume service's state as observable state objects whose change notifications are
 * raised on one WPF dispatcher thread. Each state is built lazily on first read: it pairs a
 * per-name notifier from a shared dictionary with the service state fetched through the supplied
 * function. Service callbacks arrive in NotifyStatesChanged on any thread. The current adapter
 * passes them to the dispatcher, where the matching notifier marks its states dirty. Suspend swaps
 * adapters under a lock, and the forced paths use a fresh adapter so that suspension cannot block
 * them.
 */
using Valvaren.Hrs.DomainObjects.Dicom;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Services.Cache;
using Valvaren.Hrs.Framework.Tools;
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Windows.Threading;

namespace Valvaren.Hrs.Framework.Services
{
    /// <summary>
    /// Owns its own instance of the volume service, and provides properties for accessing that service’s state.
    /// Designed to be thread-safe.
    /// </summary>
    [CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class VolumeServiceStateClient : IVolumeEvents
    {
        #region Private Fields

        /// <summary>
        /// Guards reads and swaps of _eventsAdapter in Suspend, since callbacks may run on several
        /// threads at once.
        /// </summary>
        private readonly object _lockObject = new object();
        /// <summary>
        /// Not readonly because lifting suspension replaces the adapter rather than clearing its
        /// flag.
        /// </summary>
        private VolumeEventsClientAdapter _eventsAdapter;
        private readonly Action _releaseProcessAndInvalidateState;
        private readonly Dispatcher _dispatcher;
        /// <summary>
        /// One dictionary instance is shared with every adapter, so notifiers registered earlier
        /// survive adapter swaps; it is written only in GetOrCreateNotifier, which checks
        /// dispatcher access.
        /// </summary>
        private readonly IDictionary<string, IStateNotifier> _stateMethodNotifiers;
        /// <summary>
        /// Passed to every client state and read by IsAvailable and
        /// HasBeenReleasedDueToInsufficientResources; a null value here makes IsAvailable true.
        /// </summary>
        private readonly ReadWriteState<VolumeServiceAvailabilityException> _serviceAvailabilityException;
        /// <summary>
        /// These Lazy fields use the nested Lazy&lt;T&gt; below, not System.Lazy, because the
        /// nested type name takes precedence inside this class.
        /// </summary>
        private readonly Lazy<IReadOnlyState<int>> _imagesToLoad;
        private readonly Lazy<IReadOnlyState<int>> _imagesLoaded;
        private readonly Lazy<IInvalidatingReadOnlyState<int>> _volumeDataCookie;
        private readonly Lazy<IInvalidatingReadOnlyState<IntegerRange>> _dataRange;
        private readonly Lazy<IInvalidatingReadOnlyState<bool>> _originalPixelDataIsSigned;
        private readonly Lazy<IReadOnlyState<ResourcesStatus>> _resourcesAvailableForVolume;
        private readonly Lazy<IInvalidatingReadOnlyState<CompressionInfo?>> _worstImageCompression;
        private readonly Lazy<IReadOnlyState<SegmentationStatus>> _bodyDomainStatus;
        private readonly Lazy<IReadOnlyState<bool>> _bodyDomainAvailable;
        private readonly Lazy<IReadOnlyState<SegmentationStatus>> _boneDomainStatus;
        private readonly Lazy<IReadOnlyState<bool>> _boneDomainAvailable;
        private readonly Lazy<IReadOnlyState<bool>> _serviceIsAvailable;
        private readonly Lazy<IReadOnlyState<bool>> _serviceHasBeenReleasedDueToInsufficientResources;
        #endregion

        #region Construction

        /// <summary>
        /// Nothing is fetched or registered here; getVolumeStates is only captured by the factories
        /// and used when a state is first read.
        /// </summary>
        public VolumeServiceStateClient(Func<IVolumeStates> getVolumeStates, Action releaseProcessAndInvalidateState, Dispatcher dispatcher)
        {
            _releaseProcessAndInvalidateState = releaseProcessAndInvalidateState;
            _dispatcher = dispatcher;
            _stateMethodNotifiers = new Dictionary<string, IStateNotifier>();
            _serviceAvailabilityException = new ReadWriteState<VolumeServiceAvailabilityException>();
            _imagesToLoad = Lazy.Create<IReadOnlyState<int>>(() => Create<int>(this, VolumeLoadingStateMethodIds.ImagesToLoad, getVolumeStates, GetOrCreateNotifier, 0, _dispatcher, _serviceAvailabilityException));
            _imagesLoaded = Lazy.Create<IReadOnlyState<int>>(() => Create<int>(this, VolumeLoadingStateMethodIds.ImagesLoaded, getVolumeStates, GetOrCreateNotifier, 0, _dispatcher, _serviceAvailabilityException));
            _volumeDataCookie = Lazy.Create<IInvalidatingReadOnlyState<int>>(() => Create<int>(this, VolumeLoadingStateMethodIds.VolumeDataCookie, getVolumeStates, GetOrCreateNotifier, _dispatcher, _serviceAvailabilityException));
            // The range is treated as invalid whenever it is empty, so readers never see an empty
            // range as a valid value.
            _dataRange = Lazy.Create<IInvalidatingReadOnlyState<IntegerRange>>(() => InvalidatingDerivedState.InvalidWhen(Create<IntegerRange>(this, VolumeLoadingStateMethodIds.DataRange, getVolumeStates, GetOrCreateNotifier, _dispatcher, _serviceAvailabilityException), o => o.IsEmpty));
            _originalPixelDataIsSigned = Lazy.Create<IInvalidatingReadOnlyState<bool>>(() => Create<bool>(this, VolumeLoadingStateMethodIds.OriginalPixelDataIsSigned, getVolumeStates, GetOrCreateNotifier, _dispatcher, _serviceAvailabilityException));
            // Its name comes from VolumeServiceStateMethodIds at the end of this file, unlike the
            // loading and segmentation ids.
            _resourcesAvailableForVolume = Lazy.Create<IReadOnlyState<ResourcesStatus>>(() => Create<ResourcesStatus>(this, VolumeServiceStateMethodIds.ResourcesAvailableForVolume, getVolumeStates, GetOrCreateNotifier, ResourcesStatus.None, _dispatcher, _serviceAvailabilityException));
            _worstImageCompression = Lazy.Create<IInvalidatingReadOnlyState<CompressionInfo?>>(() => Create<CompressionInfo?>(this, VolumeLoadingStateMethodIds.WorstImageCompression, getVolumeStates, GetOrCreateNotifier, _dispatcher, _serviceAvailabilityException));
            _bodyDomainStatus = Lazy.Create<IReadOnlyState<SegmentationStatus>>(() => Create(this, VolumeSegmentationStateMethodIds.BodyDomainStatus, getVolumeStates, GetOrCreateNotifier, SegmentationStatus.None, _dispatcher, _serviceAvailabilityException));
            _boneDomainStatus = Lazy.Create<IReadOnlyState<SegmentationStatus>>(() => Create(this, VolumeSegmentationStateMethodIds.BoneDomainStatus, getVolumeStates, GetOrCreateNotifier, SegmentationStatus.None, _dispatcher, _serviceAvailabilityException));
            // True only for Completed; None and every other status give false.
            _bodyDomainAvailable = Lazy.Create<IReadOnlyState<bool>>(() => BodyDomainStatus.Derived(o => o == SegmentationStatus.Completed));
            _boneDomainAvailable = Lazy.Create<IReadOnlyState<bool>>(() => BoneDomainStatus.Derived(o => o == SegmentationStatus.Completed));
            // Reading ImagesToLoad here forces that state, and its notifier, to be created first.
            _serviceIsAvailable = Lazy.Create<IReadOnlyState<bool>>(() => CreateServiceIsAvailable(ImagesToLoad, _serviceAvailabilityException));
            _serviceHasBeenReleasedDueToInsufficientResources = Lazy.Create<IReadOnlyState<bool>>(() => CreateServiceHasBeenReleasedDueToInsufficientResources(ImagesToLoad, _serviceAvailabilityException));

            // A new adapter starts with Suspend false, so callbacks are delivered until someone
            // suspends it.
            _eventsAdapter = new VolumeEventsClientAdapter(_dispatcher, _stateMethodNotifiers);
        }
        #endregion

        #region Public Members
        /// <summary>
        /// Notifies the state client that states have changed, usually from state on the service.
        /// Must be on the dispatcher thread
        /// </summary>
        /// <param name="stateNames">The states that changed</param>
        public void NotifyStatesChanged(string[] stateNames)
        {
            // This notification is raised by the service and handled on the client.

            _eventsAdapter.NotifyStatesChanged(stateNames);
        }

        /// <summary>
        /// Forces notification of state changes without first observing state on the service.
        /// Must be called on the dispatcher thread.
        /// </summary>
        public void ForceNotifyStatesChanged()
        {
            // A null name list means that every registered notifier fires, not none of them.
            ForceNotifyStatesChanged(null);
        }

        /// <summary>
        /// Forces state to unavailable. Releases any resources held by the client.
        /// Must be called on the dispatcher thread.
        /// </summary>
        public void ForceUnavailable()
        {
            // The release action runs before the notifications are issued, so any re-read they
            // prompt happens after it.
            _releaseProcessAndInvalidateState();

            ForceNotifyStatesChanged();
        }

        /// <summary>
        /// Returns the number of images to load on the service. Notifies listeners when the value changes.
        /// </summary>
        public IReadOnlyState<int> ImagesToLoad
        {
            // The first read runs the factory, which calls GetOrCreateNotifier and so must happen
            // on the dispatcher thread, or VerifyAccess throws; later reads return the cached
            // state from any thread.
            get { return _imagesToLoad.Value; }
        }

        /// <summary>
        /// Returns the number of images loaded on the service. Notifies listeners when the value changes.
        /// </summary>
        public IReadOnlyState<int> ImagesLoaded
        {
            get { return _imagesLoaded.Value; }
        }

        /// <summary>
        /// Returns the volume data cookie from the service. Notifies listeners when the value changes.
        /// </summary>
        public IInvalidatingReadOnlyState<int> VolumeDataCookie
        {
            get { return _volumeDataCookie.Value; }
        }

        /// <summary>
        /// Returns the range of volume data.
        /// </summary>
        public IInvalidatingReadOnlyState<IntegerRange> DataRange
        {
            get { return _dataRange.Value; }
        }

        /// <summary>
        /// True if the volume pixel data is signed, false if unsigned
        /// </summary>
        public IInvalidatingReadOnlyState<bool> OriginalPixelDataIsSigned
        {
            get { return _originalPixelDataIsSigned.Value; }
        }

        public IReadOnlyState<ResourcesStatus> ResourcesAvailableForVolume
        {
            get { return _resourcesAvailableForVolume.Value; }
        }

        public IReadOnlyState<bool> HasBeenReleasedDueToInsufficientResources
        {
            // True only while the stored exception is a
            // VolumeServiceInsufficientResourcesException; a null or any other exception gives
            // false.
            get { return _serviceHasBeenReleasedDueToInsufficientResources.Value; }
        }

        public IReadOnlyState<bool> IsAvailable
        {
            // Depends only on the stored exception; see CreateServiceIsAvailable.
            get { return _serviceIsAvailable.Value; }
        }

        public IReadOnlyState<CompressionInfo?> WorstImageCompression
        {
            get { return _worstImageCompression.Value; }
        }

        public IReadOnlyState<bool> BodyDomainAvailable
        {
            get { return _bodyDomainAvailable.Value; }
        }

        public IReadOnlyState<bool> BoneDomainAvailable
        {
            get { return _boneDomainAvailable.Value; }
        }

        public IReadOnlyState<SegmentationStatus> BodyDomainStatus
        {
            get { return _bodyDomainStatus.Value; }
        }

        public IReadOnlyState<SegmentationStatus> BoneDomainStatus
        {
            get { return _boneDomainStatus.Value; }
        }

        /// <summary>
        /// Property to have an explicit lock contract
        /// </summary>
        public bool Suspend
        {
            get
            {
                lock (_lockObject)
                {
                    // Reports the flag of whichever adapter is current under the lock.
                    return _eventsAdapter.Suspend;
                }
            }
            set
            {
                lock (_lockObject)
                {
                    // Example: with Suspend true, setting false installs a fresh adapter and
                    // notifies all states. Callbacks already handed to the dispatcher by the old
                    // adapter still check the old adapter's flag, which stays true, so they are
                    // dropped and the full notification covers them. Any other combination, such
                    // as false to true or true to true, only sets the flag.
                    if (_eventsAdapter.Suspend && !value)
                    {
                        _eventsAdapter = new VolumeEventsClientAdapter(_dispatcher, _stateMethodNotifiers);
                        _eventsAdapter.NotifyStatesChanged(null);
                    }
                    else
                    {
                        _eventsAdapter.Suspend = value;
                    }
                }
            }
        }
        #endregion

        #region Private Members
        /// <summary>
        /// Returns one notifier per state name: repeated lookups with the same name yield the same
        /// instance, so all states with that name share notifications.
        /// </summary>
        private IStateNotifier GetOrCreateNotifier(string stateName)
        {
            _dispatcher.VerifyAccess();

            if (_stateMethodNotifiers.ContainsKey(stateName))
                return _stateMethodNotifiers[stateName];

            IStateNotifier notifier = new StateNotifier(_dispatcher);
            _stateMethodNotifiers[stateName] = notifier;

            return notifier;
        }

        private static IReadOnlyState<bool> CreateServiceIsAvailable<T>(IReadOnlyState<T> volumeServiceState, IReadOnlyState<VolumeServiceAvailabilityException> exception)
        {
            // The ImagesToLoad value is discarded by the lambda; only whether the exception is
            // null decides the result.
            return DelegateDerivedState.Create(volumeServiceState, exception, (_, o) => o == null);
        }

        private static IReadOnlyState<bool> CreateServiceHasBeenReleasedDueToInsufficientResources<T>(IReadOnlyState<T> volumeServiceState, IReadOnlyState<VolumeServiceAvailabilityException> exception)
        {
            // The is test also matches subclasses and gives false for null.
            return DelegateDerivedState.Create(volumeServiceState, exception, (_, o) => o is VolumeServiceInsufficientResourcesException);
        }

        private void ForceNotifyStatesChanged(string[] stateNames)
        {
            // Uses a throwaway adapter whose Suspend is false, so forced notifications are
            // delivered even while the current adapter is suspended.
            var adapter = new VolumeEventsClientAdapter(_dispatcher, _stateMethodNotifiers);
            adapter.NotifyStatesChanged(stateNames);
        }

        private static IInvalidatingReadOnlyState<T> Create<T>(object parent, string stateName, Func<IVolumeStates> volumeStates, Func<string, IStateNotifier> notifierLookup, Dispatcher dispatcher, IReadWriteState<VolumeServiceAvailabilityException> exception)
        {
            // Resolves the notifier at creation time, so the name is registered in the shared
            // dictionary from then on.
            return VolumeServiceClientState<T>.Create(parent, stateName, volumeStates, notifierLookup(stateName), dispatcher, exception);
        }

        private static IReadOnlyState<T> Create<T>(object parent, string stateName, Func<IVolumeStates> volumeStates, Func<string, IStateNotifier> notifierLookup, T defaultValue, Dispatcher dispatcher, IReadWriteState<VolumeServiceAvailabilityException> exception)
        {
            // Wraps the invalidating state so that readers get the default while it is invalid;
            // for example, ImagesToLoad reads 0 instead of an invalid value.
            return Create<T>(parent, stateName, volumeStates, notifierLookup, dispatcher, exception).DefaultValueIfInvalid(defaultValue);
        }

        #endregion

        #region Nested Types

        private static class Lazy
        {
            public static Lazy<T> Create<T>(Func<T> createValue)
            {
                return new Lazy<T>(createValue);
            }
        }

        /// <summary>
        /// Creates the value at most once, using a check before and inside the lock so that reads
        /// after creation skip locking.
        /// </summary>
        private class Lazy<T>
        {
            private readonly object _lockObject = new object();
            private readonly Func<T> _createValue;
            private bool _isValueCreated;
            private T _value;

            public Lazy(Func<T> createValue)
            {
                _createValue = createValue;
            }

            public T Value
            {
                get
                {
                    if (!_isValueCreated)
                    {
                        lock (_lockObject)
                        {
                            // Re-checked inside the lock because another thread may have created
                            // the value while this one waited.
                            if (!_isValueCreated)
                            {
                                _value = _createValue();
                                // Set only after _value is assigned; if the factory throws, the
                                // flag stays false and the next read tries again.
                                _isValueCreated = true;
                            }
                        }
                    }
                    return _value;
                }
            }
        }

        /// <summary>
        /// This class transfers a notification from a WCF callback thread to a WPF dispatcher thread.
        /// </summary>
        private class VolumeEventsClientAdapter : IVolumeEvents, IDispatcherObject
        {
            /// <summary>
            /// Notifications are handed to this dispatcher; the notifiers they reach require that
            /// thread.
            /// </summary>
            private readonly Dispatcher _dispatcher;
            private readonly IDictionary<string, IStateNotifier> _stateNotifiers;

            public VolumeEventsClientAdapter(Dispatcher dispatcher, IDictionary<string, IStateNotifier> stateNotifiers)
            {
                PreconditionHelper.CheckNotNull(dispatcher, "dispatcher");
                PreconditionHelper.CheckNotNull(stateNotifiers, "stateNotifiers");
                _dispatcher = dispatcher;
                _stateNotifiers = stateNotifiers;
            }

            /// <summary>
            /// Each name in the list is dispatched separately, so a name listed twice notifies
            /// twice.
            /// </summary>
            public void NotifyStatesChanged(string[] stateNames)
            {
                if (stateNames == null)
                {
                    _dispatcher.ExecuteOnDispatcherThread(OnAllStatesChanged);
                    return;
                }

                foreach (var stateName in stateNames)
                {
                    // Gives each closure its own name to pass to OnStateChanged.
                    var stateNameForLambda = stateName;
                    _dispatcher.ExecuteOnDispatcherThread(() => OnStateChanged(stateNameForLambda));
                }
            }

            public Dispatcher Dispatcher
            {
                get { return _dispatcher; }
            }

            public bool Suspend { get; set; }
            #region Private Members

            private void OnAllStatesChanged()
            {
                // The flag is checked when the dispatched call runs, not when it was scheduled, so
                // suspending in between drops the notification.
                if (!Suspend)
                {
                    foreach (IStateNotifier notifier in _stateNotifiers.Values)
                        notifier.Notify();
                }
            }

            private void OnStateChanged(string stateName)
            {
                IStateNotifier notifier;
                // Names that no state has registered yet are ignored, so a change reported before
                // a state is first read fires nothing.
                if (!Suspend && _stateNotifiers.TryGetValue(stateName, out notifier))
                    notifier.Notify();
            }

            #endregion
        }
        // This class needs to be driveable by the client in order for states to work on the dispatcher thread.
        private class StateNotifier : IStateNotifier
        {
            #region Private Fields

            private readonly Dispatcher _dispatcher;
            /// <summary>
            /// Starts from a fresh number and moves forward on each Notify, so observers can
            /// compare numbers to spot changes.
            /// </summary>
            private long _serialNumber;

            #endregion

            #region Construction

            public StateNotifier(Dispatcher dispatcher)
            {
                _dispatcher = dispatcher;
                _serialNumber = InstanceHelper.NewSerialNumber;
            }


            #endregion

            #region Public Members

            public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

            public void Notify()
            {
                // Throws unless it is called on the dispatcher thread, which the adapter ensures
                // by routing its calls there.
                _dispatcher.VerifyAccess();
                _serialNumber = InstanceHelper.IncrementSerialNumber(_serialNumber);

                // Raises a single dirty property, not a named one, so listeners treat every state
                // tied to this notifier as changed.
                PropertyChanged.RaiseEvent(this, new System.ComponentModel.PropertyChangedEventArgs(NotifyProperty.Dirty));
            }

            public Dispatcher Dispatcher
            {
                get { return _dispatcher; }
            }

            public long SerialNumber
            {
                get { return _serialNumber; }
            }

            #endregion
        }
        #endregion
    }
        /// <summary>
        /// Holds the state name used as the dictionary key for ResourcesAvailableForVolume.
        /// </summary>
        internal static class VolumeServiceStateMethodIds
        {
            public static string ResourcesAvailableForVolume
            {
                get { return "ResourcesAvailableForVolume"; }
            }
        }
}
