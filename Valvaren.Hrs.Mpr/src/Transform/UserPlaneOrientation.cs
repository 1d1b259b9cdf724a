using Valvaren.Hrs.Common.Model;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Mpr.Transform
{
    /// <summary>
    /// The plane orientation as the user sees it: the plane orientation followed by the flips and
    /// the rotation that bring the plane's standard labels to the ones it actually shows.
    /// </summary>
    public class UserPlaneOrientation : SimpleDerivedStateCache<Matrix44>, IMultiResolutionReadOnlyState<Matrix44>
    {
        private readonly IReadOnlyState<Matrix44> _planeOrientation;
        private readonly IReadOnlyState<UserOrientationInfo> _userOrientation;

        public UserPlaneOrientation(IReadOnlyState<Matrix44> planeOrientation, IReadOnlyState<UserOrientationInfo> userOrientation)
        {
            PreconditionHelper.CheckNotNull(planeOrientation, "planeOrientation");
            PreconditionHelper.CheckNotNull(userOrientation, "userOrientation");
            _planeOrientation = planeOrientation;
            _userOrientation = userOrientation;
            AcceptInput("PlaneOrientation", _planeOrientation);
            AcceptInput("UserOrientation", _userOrientation);
        }

        protected override Matrix44 DoComputation()
        {
            var userOrientation = _userOrientation.Value;
            // A horizontal flip swaps top and bottom (the Y axis), a vertical one left and right.
            var flip = Matrix44.Scale(new Vector3(userOrientation.FlipVertically ? -1 : 1, userOrientation.FlipHorizontally ? -1 : 1, 1));
            var rotation = Matrix44.RotateZ((int)userOrientation.Rotation * System.Math.PI / 180.0);
            return Matrix44.ConnectSpaces(_planeOrientation.Value, flip, rotation);
        }
    }
}
