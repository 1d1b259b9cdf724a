/*
 * Represents a user-chosen orientation as a rotation plus horizontal and vertical flip flags. As a
 * value type it compares by content, and Equals, the hash code and both operators use the same
 * three fields.
 */
namespace Valvaren.Hrs.Common.Model
{
    public struct UserOrientationInfo
    {
        private readonly InitialRotation _rotation;
        private readonly bool _flipHorizontally;
        private readonly bool _flipVertically;

        public UserOrientationInfo(InitialRotation rotation, bool flipHorizontally, bool flipVertically)
        {
            _rotation = rotation;
            _flipHorizontally = flipHorizontally;
            _flipVertically = flipVertically;
        }

        public InitialRotation Rotation
        {
            get { return _rotation; }
        }

        public bool FlipHorizontally
        {
            get { return _flipHorizontally; }
        }

        public bool FlipVertically
        {
            get { return _flipVertically; }
        }

        /// <summary>
        /// Weights each field by a different prime. Since a bool hashes to 1 or 0, a horizontal
        /// flip alone gives 11 plus 13 times the rotation hash plus 17, and a vertical flip alone
        /// adds 23 instead.
        /// </summary>
        public override int GetHashCode()
        {
            return 11 + 13 * _rotation.GetHashCode() +  17 * _flipHorizontally.GetHashCode() + 23 * _flipVertically.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            // Null or any other type is unequal.
            if (!(obj is UserOrientationInfo))
            {
                return false;
            }

            var otherInfo = (UserOrientationInfo)obj;
            return (otherInfo.Rotation == this.Rotation && otherInfo.FlipHorizontally == FlipHorizontally && otherInfo.FlipVertically == FlipVertically);
        }

        public static bool operator ==(UserOrientationInfo left, UserOrientationInfo right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(UserOrientationInfo left, UserOrientationInfo right)
        {
            return !left.Equals(right);
        }

    }
}
