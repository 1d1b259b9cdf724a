using System;

namespace Ok.Primitives
{
    /// <summary>
    ///     Describes a structure used to represent 3-component mathematical vectors.
    /// </summary>
    [Serializable]
    public struct Vector3 : IEquatable<Vector3>
    {
        private readonly double _x;
        private readonly double _y;
        private readonly double _z;

        /// <summary>
        ///     Constructs a new <see cref="Vector3" /> instance from its three components.
        /// </summary>
        public Vector3(double x, double y, double z) { _x = x; _y = y; _z = z; }

        /// <summary>Gets the x-coordinate.</summary>
        public double X { get { return _x; } }
        /// <summary>Gets the y-coordinate.</summary>
        public double Y { get { return _y; } }
        /// <summary>Gets the z-coordinate.</summary>
        public double Z { get { return _z; } }

        /// <summary>
        /// The cross product this × vector.
        /// </summary>
        public Vector3 CrossProduct(Vector3 vector)
        {
            return new Vector3(Y * vector.Z - Z * vector.Y, Z * vector.X - X * vector.Z, X * vector.Y - Y * vector.X);
        }

        public bool Equals(Vector3 other)
        {
            return _x == other._x && _y == other._y && _z == other._z;
        }

        public override bool Equals(object obj)
        {
            return obj is Vector3 && Equals((Vector3)obj);
        }

        public override int GetHashCode()
        {
            return 13 + 17 * _x.GetHashCode() + 19 * _y.GetHashCode() + 23 * _z.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}, {1}, {2}", _x, _y, _z);
        }
    }
}
