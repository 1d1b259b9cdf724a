using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Mpr.Cache
{
    /// <summary>
    /// A cache object that produces the default pan for the given PlaneOrientation using the specified VolumeProperties
    /// </summary>
    public class DerivedDefaultPan : SimpleDerivedStateCache<Vector3>
    {
        // State Objects
        private readonly IInvalidatingReadOnlyState<Vector3> _defaultIntersectionPoint;

        private readonly IReadOnlyState<VolumeProperties> _volumeProperties;
        private readonly IReadOnlyState<Matrix44> _planeOrientation;

        /// <summary>
        /// Creates a DerivedDefaultPan
        /// </summary>
        /// <param name="defaultIntersectionPoint">The default intersection point</param>
        /// <param name="volumeProperties">Volume properties for a series</param>
        /// <param name="planeOrientation">The orientation matrix used by the DerivedDefaultPan cache object to produce the default pan point</param>
        public DerivedDefaultPan(IInvalidatingReadOnlyState<Vector3> defaultIntersectionPoint, IReadOnlyState<VolumeProperties> volumeProperties, IReadOnlyState<Matrix44> planeOrientation)
        {
            PreconditionHelper.CheckNotNull(defaultIntersectionPoint, "defaultIntersectionPoint");
            PreconditionHelper.CheckNotNull(volumeProperties, "VolumeProperties");
            PreconditionHelper.CheckNotNull(planeOrientation, "PlaneOrientation");

            // Set state object references
            _defaultIntersectionPoint = defaultIntersectionPoint;
            _volumeProperties = volumeProperties;
            _planeOrientation = planeOrientation;

            AcceptInput("DefaultIntersectionPoint", _defaultIntersectionPoint);
            AcceptInput("VolumeProperties", _volumeProperties);
            AcceptInput("PlaneOrientation", _planeOrientation);
        }

        /// <summary>
        /// The computation routine for the DerivedDefaultPan
        /// </summary>
        /// <returns>The computed value of the DerivedDefaultPan</returns>
        protected override bool TryDoComputation(out Vector3 value)
        {
            // The offset is taken from the volume centre, so a point at the centre gives zero pan.
            Vector3 defaultIntersectionPointFromCenterOfVolume = _defaultIntersectionPoint.Value - _volumeProperties.Value.VolumeCenterInPatientSpace;

            // Only the in-plane rotation is applied, not a translation. Z is dropped because pan
            // lies in the view plane. For example, an offset of (10, 0, 5) under identity gives
            // (10, 0, 0).
            value = _planeOrientation.Value.Transform33(defaultIntersectionPointFromCenterOfVolume).WithZ(0);
            
            return true;
        }
    }
}
