/*
 * Computes the centre of the clipped volume bounds in patient coordinates. The bounds are in
 * volume space, so their Center is mapped through the volume-to-patient matrix. Both inputs are
 * required at construction, and the computation always reports success.
 */
using System;

using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Primitives;

namespace Valvaren.Hrs.VR.Cache
{
    public class DerivedClippedVolumeBoundsCenter : DerivedStateCache<Vector3>
    {
        private readonly IReadOnlyState<Matrix44> _volumeToPatient;
        private readonly IReadOnlyState<Bounds3> _clippedVolumeBounds;

        public DerivedClippedVolumeBoundsCenter(IReadOnlyState<Matrix44> volumeToPatient,
            IReadOnlyState<Bounds3> clippedVolumeBounds) 
        {
            if (volumeToPatient == null)
            {
                throw new ArgumentNullException("volumeToPatient");
            }
            if (clippedVolumeBounds == null)
            {
                throw new ArgumentNullException("clippedVolumeBounds");
            }

            _volumeToPatient = volumeToPatient;
            _clippedVolumeBounds = clippedVolumeBounds;

            AcceptInput("VolumeToPatient", _volumeToPatient);
            AcceptInput("ClippedVolumeBounds", _clippedVolumeBounds);
        }

        protected override bool TryDoComputation(IAborter aborter, Resolution resolution, bool freshStart, out Vector3 value)
        {
            var volumeBounds = _clippedVolumeBounds.Value;
            // Only the centre point is transformed, not the box. If Center is the box midpoint and
            // the matrix is affine, the result is also the midpoint of the transformed box.
            value = _volumeToPatient.Value.Transform(volumeBounds.Center);
            
            return true;
        }
    }
}
