using System;
using System.Linq;

using Valvaren.Hrs.Common.Cache;
using Valvaren.Hrs.Common.Policies;
using Valvaren.Hrs.Core;

using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Services;
using Valvaren.Hrs.Framework.Tools;
using log4net;

namespace Valvaren.Hrs.Common.Cache
{
    /// <summary>
    /// Derived state that validates the images of a volume against gantry tilt settings and yields
    /// a volume image sequence, or an invalid state when validation fails.
    /// </summary>
    public class ValidatedVolumeImageSequenceState : SimpleDerivedStateCache<VolumeImageSequence>
    {
        #region Private Fields

        private readonly IReadOnlyState<IVolume3d> _volume;
        private readonly IReadOnlyState<ImmutableCollection<IImage>> _images;
        private readonly IReadOnlyState<bool> _tiltSupported;
        private readonly IReadOnlyState<double> _maximumSupportedTiltInDegrees;
        private readonly IReadOnlyState<double> _minimumSupportedTiltInDegrees;
        private readonly IReadOnlyState<double> _acquisitionDirectionVarianceToleranceInDegrees;
        private readonly IReadOnlyState<double?> _volumeRescaleIntercept;
        private readonly IReadOnlyState<double?> _volumeRescaleSlope;

        #endregion

        #region Private Constructors

        private ValidatedVolumeImageSequenceState(
            IReadOnlyState<IVolume3d> volume,
            IReadOnlyState<ImmutableCollection<IImage>> volumeImages,
            IReadOnlyState<double?> volumeRescaleIntercept,
            IReadOnlyState<double?> volumeRescaleSlope,
            IReadOnlyState<bool> tiltSupported,
            IReadOnlyState<double> maximumSupportedTiltInDegrees,
            IReadOnlyState<double> minimumSupportedTiltInDegrees,
            IReadOnlyState<double> acquisitionDirectionVarianceToleranceInDegrees)
        {
            // All eight inputs must be non-null; each is registered as an input so a change in any
            // of them recomputes the validation.
            PreconditionHelper.CheckNotNull(volume, "volume");
            PreconditionHelper.CheckNotNull(volumeImages, "volumeImages");
            PreconditionHelper.CheckNotNull(volumeRescaleIntercept, "volumeRescaleIntercept");
            PreconditionHelper.CheckNotNull(volumeRescaleSlope, "volumeRescaleSlope");
            PreconditionHelper.CheckNotNull(tiltSupported, "tiltSupported");
            PreconditionHelper.CheckNotNull(maximumSupportedTiltInDegrees, "maximumSupportedTiltInDegrees");
            PreconditionHelper.CheckNotNull(minimumSupportedTiltInDegrees, "minimumSupportedTiltInDegrees");
            PreconditionHelper.CheckNotNull(acquisitionDirectionVarianceToleranceInDegrees, "acquisitionDirectionVarianceToleranceInDegrees");

            _volume = volume;
            _images = volumeImages;
            _volumeRescaleIntercept = volumeRescaleIntercept;
            _volumeRescaleSlope = volumeRescaleSlope;
            _tiltSupported = tiltSupported;
            _maximumSupportedTiltInDegrees = maximumSupportedTiltInDegrees;
            _minimumSupportedTiltInDegrees = minimumSupportedTiltInDegrees;
            _acquisitionDirectionVarianceToleranceInDegrees = acquisitionDirectionVarianceToleranceInDegrees;

            AcceptInput("Volume", _volume);
            AcceptInput("Volume.Images", _images);
            AcceptInput("Volume.RescaleIntercept", _volumeRescaleIntercept);
            AcceptInput("Volume.RescaleSlope", _volumeRescaleSlope);
            AcceptInput("TiltSupported", _tiltSupported);
            AcceptInput("MaximumSupportedTiltInDegrees", _maximumSupportedTiltInDegrees);
            AcceptInput("MinimumSupportedTiltInDegrees", _minimumSupportedTiltInDegrees);
            AcceptInput("AcquisitionDirectionVarianceToleranceInDegrees", _acquisitionDirectionVarianceToleranceInDegrees);
        }
        #endregion
                
        #region Public Methods
        /// <summary>
        /// Creates a <see cref="ValidatedVolumeImageSequenceState"/> with the given dependencies.
        /// </summary>
        /// <param name="volume">The <see cref="IVolume3d"/> to hold images from.</param>
        /// <param name="gantryTiltValidationSettings">Operational settings related to frame of reference validation.</param>
        /// <returns>A <see cref="IReadOnlyState{VolumeImageSequence}"/> with the given dependencies.</returns>
        public static IReadOnlyState<VolumeImageSequence> Create(IVolume3d volume, GantryTiltValidationSettings gantryTiltValidationSettings)
        {
            // A fixed volume is wrapped in a constant state so both overloads share one
            // construction path.
            return Create(ConstantState.Create(volume), gantryTiltValidationSettings);
        }

        /// <summary>
        /// Creates a <see cref="ValidatedVolumeImageSequenceState"/> with the given dependencies.
        /// </summary>
        /// <param name="volume">The <see cref="IVolume3d"/> to hold images from.</param>
        /// <param name="gantryTiltValidationSettings">Operational settings related to frame of reference validation.</param>
        /// <returns>A <see cref="IReadOnlyState{VolumeImageSequence}"/> with the given dependencies.</returns>
        public static IReadOnlyState<VolumeImageSequence> Create(IReadOnlyState<IVolume3d> volume, GantryTiltValidationSettings gantryTiltValidationSettings)
        {
            // A rescale intercept or slope that cannot be read from the volume becomes null rather
            // than invalidating the whole sequence. The result is eager, so validation runs as
            // soon as its inputs change.
            return new ValidatedVolumeImageSequenceState(volume, StateAdapters.ImagesFromVolume(volume),
                StateAdapters.RescaleInterceptFromVolume(volume).DefaultValueIfInvalid(default(double?)), StateAdapters.RescaleSlopeFromVolume(volume).DefaultValueIfInvalid(default(double?)),
                gantryTiltValidationSettings.EnableGantryTilt, gantryTiltValidationSettings.MaxGantryTiltAngle, gantryTiltValidationSettings.MinGantryTiltAngle,
                gantryTiltValidationSettings.MaxGantryTiltSpreadAngle).EagerDerived();
        }

        /// <summary>
        /// Creates a <see cref="VolumeLoaderRequest"/> associated with the <see cref="VolumeInformation"/>
        /// of the given validated volume images.
        /// </summary>
        /// <param name="volume">The <see cref="IVolume3d"/> to load.</param>
        /// <param name="validatedVolumeImages">The validated volume images.</param>
        /// <param name="segmentationThreadCount">The maximum number of segmentation threads.</param>
        /// <param name="segmentationAnatomicalRegion">The <see cref="AnatomicalRegion"/> to segment.</param>
		/// <param name="dimmingInterval">Dimming interval.</param>
        /// <returns>
        /// A <see cref="VolumeLoaderRequest"/> that contains the <see cref="VolumeInformation"/> of the given 
        /// <see cref="VolumeImageSequence"/>.
        /// </returns>
        public static VolumeLoaderRequest CreateVolumeLoaderRequest(IVolume3d volume, IReadOnlyState<VolumeImageSequence> validatedVolumeImages, int segmentationThreadCount, IReadOnlyState<AnatomicalRegion> segmentationAnatomicalRegion, Range dimmingInterval)
        {
			// Volume information is derived from the validated sequence, so the request follows
			// later revalidation instead of a one-time snapshot.
			return new VolumeLoaderRequest(validatedVolumeImages.Derived(o => o.CreateVolumeInformation()), volume.Id, segmentationThreadCount, segmentationAnatomicalRegion, dimmingInterval);
        }
        #endregion
        
        #region Overrides of SimpleDerivedStateCache<VolumeImageSequence>
        /// <summary>
        ///     Computes <see cref="VolumeImageSequence"/> from <see cref="IVolume3d"/> and volume images.
        /// </summary>
        /// <param name="value">
        ///     When this method completes, contains the validated volume images.
        /// </param>
        /// <returns>
        ///     <c>true</c> if validation succeeds and value is not null; Otherwise,
        ///     <c>false</c> and <paramref name="value"/> is set to <c>null</c>.
        /// </returns>
        protected override bool TryDoComputation(out VolumeImageSequence value)
        {
            // Rescale intercept and slope are inputs but are not passed to validation; their
            // changes only cause a recompute.
            var volume = _volume.Value;

            value = ValidatedVolumeImageSequence.LogAndCreate(volume, _images.Value, _tiltSupported.Value, 
                                                              _maximumSupportedTiltInDegrees.Value, _minimumSupportedTiltInDegrees.Value, 
                                                              _acquisitionDirectionVarianceToleranceInDegrees.Value);
            
            // A null result from validation is reported as a failed computation, leaving this
            // state invalid rather than holding null.
            return value != null;
        }
        #endregion

    }
}
