using Valvaren.Hrs.Framework.Cache;

namespace Valvaren.Hrs.VR.Transform
{
    /// <summary>
    /// A derived transform state that holds a volume centric rotation matrix as its value
    /// </summary>
    public class VRPatientToImageTransform : DerivedTransformState
    {
        private readonly IReadOnlyState<Matrix44> _rotation;
        private readonly IReadOnlyState<Vector3> _volumeCenter;

        /// <summary>
        /// Initializes a new instance of the <see cref="VRPatientToImageTransform"/> class.
        /// </summary>
        /// <param name="rotation">The orientation state to build the rotation matrix from</param>
        /// <param name="volumeCenter">The volume center (required to rotate around the center of the volume)</param>
        public VRPatientToImageTransform(IReadOnlyState<Matrix44> rotation, IReadOnlyState<Vector3> volumeCenter)
        {
            _rotation = rotation;
            _volumeCenter = volumeCenter;

            // Registering both states as inputs makes the derived matrix recompute whenever the
            // rotation or the volume center changes.
            AcceptInput("Rotation", _rotation);
            AcceptInput("VolumeCenter", _volumeCenter);
        }

        /// <summary>
        /// Derives the transform, a rotation matrix, associated with volume and view rotation
        /// </summary>
        /// <returns>The derived rotation matrix</returns>
        protected override Matrix44 DoComputation()
        {
            // The volume center is translated to the origin before the rotation is applied, so the
            // volume turns about its own center rather than about the patient origin. For example,
            // with the center at (100, 50, 0), that point maps to the origin and then stays fixed
            // under the rotation.
            return Matrix44.ConnectSpaces(
                Matrix44.Translate(_volumeCenter.Value.Negate()),
                _rotation.Value);
        }
    }
}
