namespace Valvaren.Hrs.Common.Cache
{
    using System;

    using Framework.Cache;

    /// <summary>
    ///     Represents a volume bounding box state based on the given volume properties.
    /// </summary>
    public class VolumeBoundsFromProperties : SimpleDerivedStateCache<Bounds3> 
    {
        /// <summary>
        /// Volume properties state.
        /// </summary>
        private IReadOnlyState<VolumeProperties> _volumeProperties;

        /// <summary>
        /// Erosion state.
        /// </summary>
        private IReadOnlyState<double> _erosion;

        /// <summary>
        /// Initializes a new instance of the <see cref="VolumeBoundsFromProperties"/> class.
        /// </summary>
        /// <param name="volumeProperties">Volume properties state.</param>
        public VolumeBoundsFromProperties(IReadOnlyState<VolumeProperties> volumeProperties)
            : this(volumeProperties, new ReadWriteState<double>(0.0))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VolumeBoundsFromProperties"/> class.
        /// </summary>
        /// <param name="volumeProperties">Volume properties state.</param>
        /// <param name="erosion">Erosion state.</param>
        public VolumeBoundsFromProperties(IReadOnlyState<VolumeProperties> volumeProperties, IReadOnlyState<double> erosion)
        {
            // Both inputs are required; the single-argument constructor supplies a constant
            // erosion of zero.
            if (volumeProperties == null)
            {
                throw new ArgumentNullException("volumeProperties");
            }

            if (erosion == null)
            {
                throw new ArgumentNullException("erosion");
            }

            _volumeProperties = volumeProperties;
            _erosion = erosion;

            this.AcceptInput("VolumeProperties", _volumeProperties);
            this.AcceptInput("Erosion", _erosion);
        }

        /// <summary>
        /// Computes the value for this state.
        /// </summary>
        /// <returns>The volume bounds.</returns>
        protected override Bounds3 DoComputation()
        {
            var properties = _volumeProperties.Value;

            var volumeBoundsInVolumeSpace = properties.VolumeBoundsInVolumeSpace;
            // Zero erosion returns the original bounds without calling Deflated. Any other value,
            // including a negative one, is passed straight to Deflated.
            if (_erosion.Value != 0.0)
            {
                volumeBoundsInVolumeSpace = volumeBoundsInVolumeSpace.Deflated(_erosion.Value);
            }

            return volumeBoundsInVolumeSpace;
        }
    }
}
