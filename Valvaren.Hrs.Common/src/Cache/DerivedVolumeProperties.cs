/*
 * Produces volume properties from a validated volume image sequence state. Two convenience
 * constructors take a bare volume or a volume state. They build the validated sequence using
 * gantry tilt validation settings, then chain to the constructor that takes the sequence directly.
 */
using Valvaren.Hrs.Common.Policies;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Common.Cache
{
    public class DerivedVolumeProperties : SimpleDerivedStateCache<VolumeProperties>
    {
        private readonly IReadOnlyState<VolumeImageSequence> _validatedVolumeImages;

        /// <summary>
        /// For testing purposes
        /// </summary>
        public DerivedVolumeProperties(IVolume3d volume, GantryTiltValidationSettings gantryTiltValidationSettings)
            : this(new ReadWriteState<IVolume3d>(volume), gantryTiltValidationSettings)
        {
            // EMPTY
        }

        /// <summary>
        /// For testing purposes
        /// </summary>
        public DerivedVolumeProperties(IReadOnlyState<IVolume3d> volume, GantryTiltValidationSettings gantryTiltValidationSettings)
            : this(ValidatedVolumeImageSequenceState.Create(volume, gantryTiltValidationSettings))
        {
            // EMPTY
        }

        /// <summary>
        /// For release
        /// </summary>
        public DerivedVolumeProperties(IReadOnlyState<VolumeImageSequence> validatedVolumeImages)
        {
            // A null sequence state is rejected here, before it is registered as the cache input.
            PreconditionHelper.CheckNotNull(validatedVolumeImages, nameof(validatedVolumeImages));

            _validatedVolumeImages = validatedVolumeImages;
            AcceptInput("ValidatedVolumeImages", _validatedVolumeImages);
        }

        /// <summary>
        /// This overrides the Try form rather than DoComputation and always reports success. Any
        /// exception thrown by CreateVolumeProperties propagates to the caller.
        /// </summary>
        protected override bool TryDoComputation(out VolumeProperties value)
        {
            value = _validatedVolumeImages.Value.CreateVolumeProperties();
            return true;
        }
    }
}
