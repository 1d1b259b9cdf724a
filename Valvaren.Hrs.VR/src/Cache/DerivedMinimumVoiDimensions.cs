/*
 * Computes a size for each axis of a volume of interest: on each axis it takes the smaller of 20
 * and the volume's extent in volume space. A volume at least 20 long on every axis gives (20, 20,
 * 20).
 */
using System;

using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Primitives;

namespace Valvaren.Hrs.VR.Cache
{
    public class DerivedMinimumVoiDimensions : DerivedStateCache<Vector3>
    {
        /// <summary>
        /// Serves as the cap for each axis in TryDoComputation.
        /// </summary>
        private const int _MinimumLengthInVoxels = 20;

        private readonly IReadOnlyState<VolumeProperties> _volumeProperties;

        public DerivedMinimumVoiDimensions(IReadOnlyState<VolumeProperties> volumeProperties)
        {
            if (volumeProperties == null)
            {
                throw new ArgumentNullException("volumeProperties");
            }

            _volumeProperties = volumeProperties;

            AcceptInput("VolumeProperties", _volumeProperties);
        }

        protected override bool TryDoComputation(IAborter aborter, Resolution resolution, bool freshStart, out Vector3 value)
        {
            var volumeProperties = _volumeProperties.Value;
            var volumeBoundsInvolumeSpace = volumeProperties.VolumeBoundsInVolumeSpace;
            var voiDimensions = volumeBoundsInvolumeSpace.Dimensions;

            var maximumLengthInVoxels = _MinimumLengthInVoxels;

            // Example: dimensions (512, 512, 8) give (20, 20, 8). A thin axis keeps its own extent
            // and is not raised to 20.
            var voiX = Helpers.Min(maximumLengthInVoxels, voiDimensions.X);
            var voiY = Helpers.Min(maximumLengthInVoxels, voiDimensions.Y);
            var voiZ = Helpers.Min(maximumLengthInVoxels, voiDimensions.Z);

            value = new Vector3(voiX, voiY, voiZ);

            return true;
        }


    }
}
