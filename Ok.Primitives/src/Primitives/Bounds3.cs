using System;
using System.Globalization;

namespace Ok.Primitives
{
    /// <summary>
    ///     Describes a 3-dimensional bounding volume.
    /// </summary>
    public class Bounds3 : IEquatable<Bounds3>
    {
        /// <summary>
        /// Stores a corner plus extents; the far faces are sums. For example, corner (1,2,3) and
        /// dimensions (4,5,6) give Right 5, Bottom 7 and Back 9.
        /// </summary>
        private readonly Vector3 _topLeftFront;
        private readonly Vector3 _dimensions;

        /// <summary>
        ///     Constructs a new <see cref="Bounds3" /> instance.
        /// </summary>
        /// <param name="topLeftFront">The topleft-front point defining the corner of the <see cref="Bounds3" /> instance.</param>
        /// <param name="dimensions">Measured (width,height,depth)-triplets starting from <paramref name="topLeftFront" />.</param>
        public Bounds3(Vector3 topLeftFront, Vector3 dimensions)
        {
            _topLeftFront = topLeftFront;
            _dimensions = dimensions;
        }

        /// <summary>
        ///     Gets the left-most value.
        /// </summary>
        public double Left { get { return _topLeftFront.X; } }
        /// <summary>
        ///     Gets the right-most value.
        /// </summary>
        public double Right { get { return _topLeftFront.X + _dimensions.X; } }
        /// <summary>
        ///     Gets the top-most value.
        /// </summary>
        public double Top { get { return _topLeftFront.Y; } }
        /// <summary>
        ///     Gets the bottom-most value.
        /// </summary>
        public double Bottom { get { return _topLeftFront.Y + _dimensions.Y; } }
        /// <summary>
        ///     Gets the front-most value.
        /// </summary>
        public double Front { get { return _topLeftFront.Z; } }
        /// <summary>
        ///     Gets the back-most value.
        /// </summary>
        public double Back { get { return _topLeftFront.Z + _dimensions.Z; } }
        /// <summary>
        ///     Gets the dimensions of the <see cref="Bounds3" /> instance.
        /// </summary>
        public Vector3 Dimensions { get { return _dimensions; } }

        /// <summary>
        ///     Gets the string representation of the <see cref="Bounds3" /> instance.
        /// </summary>
        /// <returns>The string representation of the <see cref="Bounds3" /> instance.</returns>
        public override string ToString()
        {
            // The invariant culture keeps the decimal separator a dot under every locale, so the
            // commas between values stay unambiguous. The text lists the two opposite corners, not
            // the dimensions.
            return string.Format(CultureInfo.InvariantCulture,
                "Bounds3({0},{1},{2})({3},{4},{5})",
                Left, Top, Front, Right, Bottom, Back);
        }

        /// <summary>
        ///     Compares the instance of <see cref="Bounds3" /> with the given <see cref="object" />.
        /// </summary>
        /// <param name="obj">The instance to compare with.</param>
        /// <returns><c>True</c> if the instances are equal; <c>false</c> otherwise.</returns>
        public override bool Equals(object obj)
        {
            // For null or any non-Bounds3 object, the as cast yields null, so the typed overload
            // returns false.
            return Equals(obj as Bounds3);
        }

        /// <summary>
        ///     Compares the current <see cref="Bounds3" /> instance with the provided <paramref name="other" />
        ///     instance.
        /// </summary>
        /// <param name="other">The instance to compare with.</param>
        /// <returns><c>True</c> if the instances are equal; <c>false</c> otherwise.</returns>
        public bool Equals(Bounds3 other)
        {
            // Bounds3 does not overload ==, so this is a reference check and cannot recurse into
            // Equals.
            return other != null
                   && other._topLeftFront.Equals(_topLeftFront)
                   && other._dimensions.Equals(_dimensions);
        }

        /// <summary>
        ///     Returns a hash code for the current <see cref="Bounds3" /> instance.
        /// </summary>
        /// <returns>The hash code for the current instance.</returns>
        public override int GetHashCode()
        {
            // Hashes the same two fields that Equals compares, so instances that compare equal get
            // equal hashes.
            return 11
                   + 17 * _dimensions.GetHashCode()
                   + 19 * _topLeftFront.GetHashCode();
        }
    }
}
