using System;
using System.Diagnostics.CodeAnalysis;
using Valvaren.Hrs.Common.Cache;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Reference;
using Valvaren.Hrs.Framework.Services;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Common.Tools;

namespace Valvaren.Hrs.Common.Policies
{
    /// <summary>
    /// Captures all the external resources and services to provide access and sequencing related to manipulating a Volume.
    /// </summary>
    public class VolumePropertiesAndServices : IEquatable<VolumePropertiesAndServices>
    {
        // Functional Note: In its current from this class does not interpret or parse the request through the service after
        //      construction. If there are future changes where we end up parsing the request after construction and have validation
        //      issues, we should have the constructor raise the various exceptions that would be produced by starting the
        //      request service.

        private readonly GantryTiltValidationSettings _gantryTiltValidationSettings;
        private readonly int _segmentationThreadCount;
        private readonly IPrimaryState<AnatomicalRegion> _segmentationAnatomicalRegion;
        private readonly Range _dimmingInterval;
        private readonly Reference<IVolume3d> _volume;
        private readonly Reference<ISequence> _sequence;
        private IReadOnlyState<VolumeImageSequence> _validatedVolumeImageSequence;
        private VolumeLoaderRequest _volumeLoaderRequest;

        /// <summary>
        /// Initializes a new instance of the VolumePropertiesAndServices class.
        /// </summary>
        /// <param name="volume">The (dose) volume to use.</param>
        /// <param name="sequence">The sequence associated with the monitored volume.</param>
        /// <param name="gantryTiltValidationSettings">Tolerances on gantey tilt matching.</param>
        /// <param name="segmentationThreadCount">Number of threads to use for segmentation regeneration.</param>
        /// <param name="segmentationAnatomicalRegion">Region to use for segmentation.</param>
        /// <param name="dimmingInterval">Threshold related information for the reconstruction service volume dimming.</param>
        private VolumePropertiesAndServices(IVolume3d volume, ISequence sequence, GantryTiltValidationSettings gantryTiltValidationSettings, int segmentationThreadCount, IPrimaryState<AnatomicalRegion> segmentationAnatomicalRegion, Range dimmingInterval)
        {
            // dimmingInterval is not checked, and any thread count is accepted.
            PreconditionHelper.CheckNotNull(volume, "volume");
            PreconditionHelper.CheckNotNull(sequence, "sequence");
            PreconditionHelper.CheckNotNull(gantryTiltValidationSettings, "gantryTiltValidationSettings");
            PreconditionHelper.CheckNotNull(segmentationAnatomicalRegion, "segmentationAnatomicalRegion");

            _volume = new Reference<IVolume3d>(volume);
            _sequence = new Reference<ISequence>(sequence);

            _gantryTiltValidationSettings = gantryTiltValidationSettings;
            _segmentationThreadCount = segmentationThreadCount;
            _segmentationAnatomicalRegion = segmentationAnatomicalRegion;
            _dimmingInterval = dimmingInterval;
        }

        /// <summary>
        /// Factory method to create a VolumePropertiesAndServices
        /// </summary>
        /// <param name="volume">The volume to use; can be null if volumes are not available but sequence is.</param>
        /// <param name="sequence">The selected sequence to use.</param>
        /// <param name="gantryTiltValidationSettings">The gantry tilt validation settings.</param>
        /// <param name="segmentationThreadCount">The segmentation thread count.</param>
        /// <param name="dimmingInterval">Threshold related information for the reconstruction service volume dimming.</param>
        /// <returns>A new VolumePropertiesAndServices instance.</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        public static VolumePropertiesAndServices CreateForSelectedVolume(IVolume3d volume, ISequence sequence, GantryTiltValidationSettings gantryTiltValidationSettings, int segmentationThreadCount, Range dimmingInterval)
        {
            PreconditionHelper.CheckNotNull(sequence, "sequence");
            PreconditionHelper.CheckNotNull(gantryTiltValidationSettings, "gantryTiltValidationSettings");

            // The volume argument may be null; SelectedVolume picks the volume from the
            // sequence's volumes, preferring the given one.
            var selectedVolume = sequence.Volumes.GetSelectedVolume(volume);
            // Fails here when no volume can be resolved, so an instance always holds a volume.
            if (selectedVolume == null)
                throw new ArgumentException("Unable to determine a volume from the given volume and sequence parameters.");

            // The region comes from the resolved volume, not the volume argument, which may be
            // null.
            var anatomicalRegionOnActiveVolume = new PrimaryState<AnatomicalRegion>(selectedVolume.AnatomicalRegion);
            return new VolumePropertiesAndServices(selectedVolume, sequence, gantryTiltValidationSettings, segmentationThreadCount, anatomicalRegionOnActiveVolume, dimmingInterval);
        }
        
        /// <summary>
        /// Equality operand.
        /// </summary>
        /// <param name="obj">The other object to compare to</param>
        /// <returns>True if this object equals obj; otherwise false.</returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as VolumePropertiesAndServices);
        }

        /// <summary>
        /// Checks equality against another VolumePropertiesAndServices
        /// </summary>
        /// <param name="other">The other object to which this object is compared.</param>
        /// <returns>True if this object is equal to other; otherwise false.</returns>
        public bool Equals(VolumePropertiesAndServices other)
        {
            // Anatomical region and dimming interval take no part in equality, so two instances
            // differing only in those compare equal.
            return other != null &&
                Equals(_volume, other._volume) &&
                Equals(_sequence, other._sequence) && 
                Equals(_gantryTiltValidationSettings, other._gantryTiltValidationSettings) &&
                Equals(_segmentationThreadCount, other._segmentationThreadCount);
        }

        /// <summary>
        /// Gets the hash code.
        /// </summary>
        /// <returns>The hash code.</returns>
        public override int GetHashCode()
        {
            // Combines the same four fields that Equals compares, so equal instances hash equally.
            // Add any field joining Equals here too. With a thread count of 4 that term adds 29 *
            // 4 = 116. In the default unchecked context the sum wraps on overflow rather than
            // throwing.
            return 13 + 17 * _volume.GetHashCode() + 19 * _sequence.GetHashCode() +
                23 * _gantryTiltValidationSettings.GetHashCode() + 29 * _segmentationThreadCount.GetHashCode();
        }

        /// <summary>
        /// Gets the volume.
        /// </summary>
        public IVolume3d Volume
        {
            get
            {
                var volume = _volume.RefersTo;
                // Throws rather than returning null, so callers never receive a null volume.
                if (volume == null)
                    throw new InvalidOperationException("Volume was not kept alive.");

                return volume;
            }
        }

        /// <summary>
        /// Gets the sequence.
        /// </summary>
        public ISequence Sequence
        {
            get
            {
                var sequence = _sequence.RefersTo;
                // Throws rather than returning null, so callers never receive a null sequence.
                if (sequence == null)
                    throw new InvalidOperationException("Volume sequence was not kept alive.");

                return sequence;
            }
        }

        /// <summary>
        /// Gets the validated volume image sequence state.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification="breaking in progress")]
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification = "Volume could go away, but this is not expected by design.")]
        public IReadOnlyState<VolumeImageSequence> ValidatedVolumeImageSequence
        {
             get
            {
                if (_validatedVolumeImageSequence == null)
                {
                    // Validation runs once and is cached. Later reads no longer touch Volume, so
                    // they never throw, even if the volume is no longer available.
                    _validatedVolumeImageSequence = ValidatedVolumeImageSequenceState.Create(Volume, _gantryTiltValidationSettings);
                }

                return _validatedVolumeImageSequence;
            }
        }

        /// <summary>
        /// Gets the anatomical region used for segmentation.
        /// </summary>
        public IPrimaryState<AnatomicalRegion> AnatomicalRegion { get { return _segmentationAnatomicalRegion; } }

        /// <summary>
        /// Gets the service state.
        /// </summary>
        public VolumeServiceStateClient ServiceState 
        {
            get
            {
                // Looked up on each read; only the loader request is reused between calls.
                return ApplicationServices.Instance.VolumeServices.GetVolumeServiceState(GetOrCreateVolumeLoaderRequest());
            }
        }

        /// <summary>
        /// Gets the client service.
        /// </summary>
        public IVolumeServicesClient Services
        {
            get
            {
                // Runs the helper on each read; only the loader request is reused between calls.
                return VolumeStateHelper.CreateVolumeServices(GetOrCreateVolumeLoaderRequest());
            }
        }

        private VolumeLoaderRequest GetOrCreateVolumeLoaderRequest()
        {
            if (_volumeLoaderRequest == null)
            {
                // Reading ValidatedVolumeImageSequence first runs or reuses the cached gantry tilt
                // validation, so the request is always built from validated state. Thread count,
                // region state and dimming interval are captured at the first call; later calls
                // return this same request.
                _volumeLoaderRequest = ValidatedVolumeImageSequenceState.CreateVolumeLoaderRequest(Volume, ValidatedVolumeImageSequence, _segmentationThreadCount, _segmentationAnatomicalRegion, _dimmingInterval);
            }

            return _volumeLoaderRequest;
        }
    }
}
