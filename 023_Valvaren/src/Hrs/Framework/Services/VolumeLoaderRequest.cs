/*
 * Bundles the settings for one volume load: a volume-information state that can become invalid, a
 * volume id, a segmentation thread count, an anatomical-region state and a dimming interval.
 * LoadImages pushes the settings into a volume service session and then starts the load, doing
 * nothing while the volume information has no value. Changes in either state are forwarded as a
 * PropertyChanged with an empty property name. Equality and hashing read the current volume
 * information, so their results can change as that state changes.
 */
using System;
using System.ComponentModel;
using Valvaren.Hrs.Core.EventHandlers;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Framework.Services
{
    public class VolumeLoaderRequest : INotifyPropertyChanged, IEquatable<VolumeLoaderRequest>
    {
        private readonly IInvalidatingReadOnlyState<VolumeInformation> _volumeInformation;
        private readonly int _segmentationThreadCount;
        private readonly IReadOnlyState<AnatomicalRegion> _segmentationAnatomicalRegion;
        private readonly Range _dimmingInterval;
        /// <summary>
        /// Keeping the delegate in a field keeps it reachable for the request's lifetime, which
        /// matters if the listener collection references it only weakly.
        /// </summary>
        private readonly EventHandler<PropertyChangedEventArgs> _eventHandler;
        private readonly WeakPropertyChangedEventListeners _eventListeners = new WeakPropertyChangedEventListeners();

        public VolumeLoaderRequest(IInvalidatingReadOnlyState<VolumeInformation> volumeInformation, string volumeId,
            int segmentationThreadCount, IReadOnlyState<AnatomicalRegion> segmentationAnatomicalRegion,
            Range dimmingInterval)
        {
            _volumeInformation = PreconditionHelper.CheckNotNull(volumeInformation, "volumeInformation");
            VolumeId = PreconditionHelper.CheckNotNull(volumeId, "volumeId");
            _segmentationThreadCount = segmentationThreadCount;
            _segmentationAnatomicalRegion = segmentationAnatomicalRegion;
            _dimmingInterval = dimmingInterval;

            _eventHandler = OnInputChanged;

            _eventListeners.AddListener(_volumeInformation, _eventHandler);
            _eventListeners.AddListener(_segmentationAnatomicalRegion, _eventHandler);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string VolumeId { get; private set; }

        public void LoadImages(IVolumeServiceClient volumeServiceSession)
        {
            // Read once into a local so the null check and the load use the same value even if the
            // state is invalidated in between.
            VolumeInformation volumeInformation = VolumeInformation;
            if (volumeInformation != null)
            {
                // The session settings are pushed before LoadImages so they are in place when the
                // load starts.
                volumeServiceSession.SetSegmentationThreadCount(_segmentationThreadCount);
                // The region is read at load time, so it reflects the state's current value, not
                // the one at construction.
                volumeServiceSession.SetBoneSegmentationAnatomicalRegion(_segmentationAnatomicalRegion.Value);
                volumeServiceSession.SetDimmingInterval(_dimmingInterval);

                volumeServiceSession.LoadImages(volumeInformation);
            }
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as VolumeLoaderRequest);
        }

        public virtual bool Equals(VolumeLoaderRequest other)
        {
            // The volume information is compared by its current value, but the region state is
            // compared as an object, so two requests with equal regions in separate state
            // instances are equal only if that state type overrides Equals.
            return (other != null)
                   && (Object.Equals(VolumeInformation, other.VolumeInformation))
                   && (Object.Equals(VolumeId, other.VolumeId))
                   && (Object.Equals(_segmentationThreadCount, other._segmentationThreadCount))
                   && (Object.Equals(_segmentationAnatomicalRegion, other._segmentationAnatomicalRegion))
                   && (Object.Equals(_dimmingInterval, other._dimmingInterval));
        }

        public override int GetHashCode()
        {
            VolumeInformation volumeInformation = VolumeInformation;
            // Example: with no volume information the first term is 0, giving 13 + 19*idHash +
            // 23*threads + 29*regionHash + 31*intervalHash; in an unchecked context the sum wraps
            // on overflow.
            return 13 + 17 * (volumeInformation != null ? volumeInformation.GetHashCode() : 0)
                   + 19 * VolumeId.GetHashCode()
                   + 23 * _segmentationThreadCount.GetHashCode()
                   + 29 * _segmentationAnatomicalRegion.GetHashCode()
                   + 31 * _dimmingInterval.GetHashCode();
        }

        private VolumeInformation VolumeInformation
        {
            get
            {
                VolumeInformation volumeInformation;
                // An invalid state maps to null, which LoadImages skips and GetHashCode counts as
                // 0.
                return _volumeInformation.TryGetValue(out volumeInformation) ? volumeInformation : null;
            }
        }

        private void OnInputChanged(object sender, PropertyChangedEventArgs args)
        {
            // An empty property name tells listeners that every property may have changed; the
            // sender is this request, not the state that changed.
            PropertyChanged.RaiseEvent(this, new PropertyChangedEventArgs(String.Empty));
        }
    }
}
