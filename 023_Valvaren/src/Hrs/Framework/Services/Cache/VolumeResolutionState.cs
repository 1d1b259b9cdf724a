/*
 * Derived boolean state that is true whenever the volume resolution input is anything other than
 * Resolution.Full. The constructor rejects a null input and registers it under "Resolution".
 */
using System;

using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Primitives;

namespace Valvaren.Hrs.Framework.Services.Cache
{
    public class VolumeResolutionState : SimpleDerivedStateCache<bool>
    {
        private readonly IReadOnlyState<Resolution> _volumeResolution;

        public VolumeResolutionState(IReadOnlyState<Resolution> volumeResolution)
        {
            if (volumeResolution == null)
            {
                throw new ArgumentNullException("volumeResolution");
            }

            _volumeResolution = volumeResolution;
            AcceptInput("Resolution", _volumeResolution);
        }

        protected override bool DoComputation()
        {
            return _volumeResolution.Value != Resolution.Full;
        }
    }
}
