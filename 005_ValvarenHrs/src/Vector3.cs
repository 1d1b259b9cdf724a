using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Valvaren.Hrs
{
    /// <summary>
    /// A vector in 3D Euclidean space.
    /// </summary>
    [DataContract(Name = "Vector3", Namespace = "http://www.mig.synolin.com/Valvaren.Hrs/2009/08")]
    public struct Vector3 : IEquatable<Vector3>, IExtensibleDataObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Vector3" /> class.
        /// </summary>
        /// <param name="vector">A <see cref="Vector2"/> to form the <see cref="Vector3"/>.</param>
        /// <param name="z">The z value.</param>
        public Vector3(Vector2 vector, double z)
            : this(vector.X, vector.Y, z)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Vector3" /> class.
        /// </summary>
        /// <param name="x">The x coordinate.</param>
        /// <param name="y">The y coordinate.</param>
        /// <param name="z">The z coordinate.</param>
        public Vector3(double x, double y, double z)
        {
            _x = x;
            _y = y;
            _z = z;
            // A struct constructor must assign every field, so the extension data starts empty.
            // Derived vectors never carry extension data.
            _extensionDataObject = null;
        }

        #region IExtensibleDataObject Members

        /// <inheritdoc/>
        public ExtensionDataObject ExtensionData
        {
            // Holds members from a newer contract version so they survive a round trip. Values
            // built through the constructor start without it.
            get { return _extensionDataObject; }
            set { _extensionDataObject = value; }
        }

        #endregion

        /// <summary>
        /// Gets the value of the element at the specified index.
        /// </summary>
        /// <param name="index">The coordinate index used to retrieve the element.</param>
        /// <returns>The value of the element at the specified index.</returns>
        /// <exception cref="ArgumentOutOfRangeException">
        /// Thrown if the index is &lt; 0 or &gt; 2.
        /// </exception>
        [SuppressMessage(
            "Microsoft.Globalization",
            "CA1303:DoNotPassLiteralsAsLocalizedParameters",
            MessageId = "System.IndexOutOfRangeException.#ctor(System.String)")]
        public double this[int index]
        {
            get
            {
                switch (index)
                {
                    // Only 0, 1 and 2 are valid. Any other index throws
                    // ArgumentOutOfRangeException naming "index".
                    case 0: return _x;
                    case 1: return _y;
                    case 2: return _z;
                    default: throw new ArgumentOutOfRangeException("index");
                }
            }
        }

        /// <summary>
        /// Returns a vector with the z value removed.
        /// </summary>
        /// <param name="vector">The vector to construct the vector from.</param>
        /// <returns>A vector with the z value removed.</returns>
        public static explicit operator Vector2(Vector3 vector)
        {
            // Explicit because the z component is discarded: (1,2,3) becomes (1,2).
            return new Vector2(vector._x, vector._y);
        }

        /// <summary>
        /// Returns a vector with a z value of zero.
        /// </summary>
        /// <param name="point">The point to construct the point from.</param>
        /// <returns>A vector with a z value of zero.</returns>
        public static implicit operator Vector3(Vector2 point)
        {
            // Implicit because nothing is lost. It also means that a Vector2 combined with a
            // Vector3 in +, - or == resolves to the Vector3 operator, with z taken as 0.
            return new Vector3(point.X, point.Y, 0);
        }

        /// <summary>
        /// Returns a vector with a different x value.
        /// </summary>
        /// <param name="x">The new value of the x coordinate.</param>
        /// <returns>A vector with a different x value.</returns>
        public Vector3 WithX(double x)
        {
            return new Vector3(x, Y, Z);
        }

        /// <summary>
        /// Returns a vector with a different y coordinate.
        /// </summary>
        /// <param name="y">The new value of the y coordinate.</param>
        /// <returns>A vector with a different y coordinate.</returns>
        public Vector3 WithY(double y)
        {
            return new Vector3(X, y, Z);
        }

        /// <summary>
        /// Returns a vector with a different z coordinate.
        /// </summary>
        /// <param name="z">The new value of the z coordinate.</param>
        /// <returns>A vector with a different z coordinate.</returns>
        public Vector3 WithZ(double z)
        {
            return new Vector3(X, Y, z);
        }

        /// <summary>
        /// Returns the dot product of this vector with another.
        /// </summary>
        /// <param name="vector">The vector to take the dot product with.</param>
        /// <returns>
        /// The dot product of this vector with another.
        /// </returns>
        public double DotProduct(Vector3 vector)
        {
            return _x * vector._x + _y * vector._y + _z * vector._z;
        }

        /// <summary>
        /// Returns whether the angle of this vector with respect to another is a valid angle.
        /// </summary>
        /// <param name="vector">The vector to use to determine the validity of the angle.</param>
        /// <returns>
        /// <value>True</value> if the angle will be valid; otherwise <value>false</value>.
        /// </returns>
        public bool AngleInRadiansIsValid(Vector3 vector)
        {
            // The tolerance passed is Double.Epsilon, the smallest positive double, not
            // Helpers.DoubleEpsilon as in IsZero. Vector2 uses the default tolerance of
            // Helpers.IsEqual here instead.
            return !Helpers.IsEqual(Magnitude() * vector.Magnitude(), 0, Double.Epsilon);
        }

        /// <summary>
        /// Returns the number of radians between this vector and another.
        /// </summary>
        /// <param name="vector">The vector to use to determine the number of radians.</param>
        /// <returns>The number of radians between this vector and another.</returns>
        /// <exception cref="ArgumentException">Thrown if the angle is not valid.</exception>
        [SuppressMessage(
            "Microsoft.Globalization", 
            "CA1303:DoNotPassLiteralsAsLocalizedParameters", 
            MessageId = "System.ArgumentException.#ctor(System.String,System.String)")]
        public double AngleInRadians(Vector3 vector)
        {
            if (!AngleInRadiansIsValid(vector))
            {
                // Both vectors are written into the message through ToString, to show which
                // operand is zero.
                throw new ArgumentException("Vector3: AngleInRadians: Zero magnitude: " + this + " " + vector, "vector");
            }

            // Rounding can push the ratio just past ±1, where Math.Acos returns NaN, so it is
            // clamped. The result lies in [0, π]; for example (1,0,0) and (0,0,3) give π/2.
            double cosAngle = DotProduct(vector) / (Magnitude() * vector.Magnitude());
            cosAngle = Helpers.Clamp(cosAngle, -1, 1);

            return Math.Acos(cosAngle);
        }

        /// <summary>
        /// Returns the magnitude (length) of the vector.
        /// </summary>
        /// <returns>The magnitude (length) of the vector.</returns>
        public double Magnitude()
        {
            return Math.Sqrt(DotProduct(this));
        }

        /// <summary>
        /// Returns the squared magnitude (length) of the vector.
        /// </summary>
        /// <returns>The squared magnitude (length) of the vector.</returns>
        public double MagnitudeSquared()
        {
            return DotProduct(this);
        }

        /// <summary>
        /// Returns whether the vector's magnitude is zero.
        /// </summary>
        /// <returns>
        /// <value>True</value> if the vector can be normalized; otherwise <value>false</value>.
        /// </returns>
        public bool CanNormalize()
        {
            // Tests the squared magnitude against Double.Epsilon. Vector2.CanNormalize tests the
            // magnitude with the default tolerance instead.
            return !Helpers.IsEqual(MagnitudeSquared(), 0, Double.Epsilon);
        }

        /// <summary>
        /// Returns a unit vector of the same direction and orientation.
        /// </summary>
        /// <returns>
        /// A unit vector of the same direction and orientation.
        /// </returns>
        [SuppressMessage(
            "Microsoft.Globalization",
            "CA1303:DoNotPassLiteralsAsLocalizedParameters",
            MessageId = "System.InvalidOperationException.#ctor(System.String)")]
        public Vector3 Normalize()
        {
            // Same test as CanNormalize. A vector that fails it throws InvalidOperationException
            // instead of being scaled by a huge or infinite factor.
            if (!CanNormalize())
            {
                throw new InvalidOperationException("Vector3: Cannot normalize the zero vector ");
            }

            return ScalarMultiply(1 / Magnitude());
        }

        /// <summary>
        /// Returns a scaled vector.
        /// </summary>
        /// <param name="scalar">The amount by which to scale the vector.</param>
        /// <returns>The product of this vector and a scalar.</returns>
        public Vector3 ScalarMultiply(double scalar)
        {
            return new Vector3(_x * scalar, _y * scalar, _z * scalar);
        }

        /// <summary>
        /// Returns the product of two vectors, applied member-wise.
        /// </summary>
        /// <param name="vector">The vector to multiple this vector with.</param>
        /// <returns>The product of two vectors.</returns>
        public Vector3 MemberMultiply(Vector3 vector)
        {
            return new Vector3(_x * vector._x, _y * vector._y, _z * vector._z);
        }

        /// <summary>
        /// Returns the 3D cross product of this vector with another.
        /// </summary>
        /// <param name="vector">The vector to take the cross product with.</param>
        /// <returns>
        /// The 3D cross product of this vector with another.
        /// </returns>
        public Vector3 CrossProduct(Vector3 vector)
        {
            // Right-handed: (1,0,0) × (0,1,0) = (0,0,1). Swapping the operands negates the result,
            // and parallel vectors give the zero vector.
            return new Vector3(
                _y * vector._z - _z * vector._y,
                _z * vector._x - _x * vector._z,
                _x * vector._y - _y * vector._x);
        }

        /// <summary>
        /// Returns the distance between this vector and another.
        /// </summary>
        /// <param name="vector">The vector to compute the distance with.</param>
        /// <returns>The distance between this vector and another.</returns>
        public double Distance(Vector3 vector)
        {
            double dx = Math.Abs(vector.X - _x);
            double dy = Math.Abs(vector.Y - _y);
            double dz = Math.Abs(vector.Z - _z);
            // Example: the distance from (0,0,0) to (1,2,2) is 3.
            return Math.Sqrt(dx * dx + dy * dy + dz * dz);
        }

        /// <summary>
        /// Returns the extent of this vector in a given direction.
        /// </summary>
        /// <param name="vector">The direction from which to compute the extent.</param>
        /// <returns>The extent of this vector in a given direction.</returns>
        public double ExtentInDirection(Vector3 vector)
        {
            // A zero direction throws ArgumentException rather than dividing by zero.
            if (!vector.CanNormalize())
            {
                throw new ArgumentException("Magnitude of vector must be non-zero.", "vector");
            }

            // Scalar projection, so the direction need not be a unit vector. Example: (1,2,3) onto
            // (0,0,2) gives 6 / 2 = 3.
            return DotProduct(vector) / vector.Magnitude();
        }

        /// <summary>
        /// Returns the vector sum of two vectors, applied component wise.
        /// </summary>
        /// <param name="vector">The vector to add to this one.</param>
        /// <returns>The vector sum of this vector and another.</returns>
        public Vector3 Add(Vector3 vector)
        {
            return new Vector3(_x + vector._x, _y + vector._y, _z + vector._z);
        }

        /// <summary>
        /// Returns the vector difference between this vector and another, applied component wise.
        /// </summary>
        /// <param name="vector">The vector to subtract from this vector.</param>
        /// <returns>
        /// The vector difference between this vector and another.
        /// </returns>
        public Vector3 Subtract(Vector3 vector)
        {
            return new Vector3(_x - vector._x, _y - vector._y, _z - vector._z);
        }

        /// <summary>
        /// Returns the sum of two vectors using the + operator.
        /// </summary>
        /// <param name="lhs">The left hand side of the summation operation.</param>
        /// <param name="rhs">The right hand side of the summation operation.</param>
        /// <returns>
        /// The summation of the two vectors.
        /// </returns>
        public static Vector3 operator +(Vector3 lhs, Vector3 rhs)
        {
            return lhs.Add(rhs);
        }

        /// <summary>
        /// Returns the subtraction of one vector from another using the - operator.
        /// </summary>
        /// <param name="lhs">The left hand side of the subtraction operation.</param>
        /// <param name="rhs">The right hand side of the subtraction operation.</param>
        /// <returns>
        /// The subtraction of the two vectors.
        /// </returns>
        public static Vector3 operator -(Vector3 lhs, Vector3 rhs)
        {
            return lhs.Subtract(rhs);
        }

        /// <summary>
        /// Returns the negation of a vector.
        /// </summary>
        /// <param name="vector">The vector to negate.</param>
        /// <returns>The negated vector.</returns>
        public static Vector3 operator -(Vector3 vector)
        {
            return vector.Negate();
        }

        /// <summary>
        /// Returns a 3D vector with each component set to a specified value.
        /// </summary>
        /// <param name="value">The value to use for each component in the vector.</param>
        /// <returns>
        /// A vector whose x, y, and z components are all set to the specified value.
        /// </returns>
        public static Vector3 Fill(double value)
        {
            // Example: Fill(1) gives (1,1,1).
            return new Vector3(value, value, value);
        }

        /// <summary>
        /// Returns a vector with the opposite direction and an equal magnitude of this vector.
        /// </summary>
        /// <returns>A vector with the opposite direction and an equal magnitude of this vector.</returns>
        public Vector3 Negate()
        {
            return new Vector3(-_x, -_y, -_z);
        }

        /// <summary>
        /// Compares this vector against an object for equality.
        /// </summary>
        /// <param name="obj">The object to compare this vector against.</param>
        /// <returns>
        /// <value>True</value> if the <see cref="T:System.Object" /> equals this vector;
        /// otherwise <value>false</value>.
        /// </returns>
        public override bool Equals(Object obj)
        {
            return obj is Vector3 && Equals((Vector3)obj);
        }

        /// <summary>
        /// Compares this vector against another for equality.
        /// </summary>
        /// <param name="other">The vector to compare this vector against.</param>
        /// <returns>
        /// <value>True</value> if another vector equals this vector; otherwise <value>false</value>.
        /// </returns>
        public bool Equals(Vector3 other)
        {
            // Exact comparison through double.Equals, which treats NaN as equal to NaN. Computed
            // values usually need the tolerance overload.
            return _x.Equals(other._x) && _y.Equals(other._y) && _z.Equals(other._z);
        }

        /// <summary>
        /// Returns whether this vector is equal to another given a tolerance.
        /// </summary>
        /// <param name="vector">The vector to compare this vector to.</param>
        /// <param name="tolerance">The tolerance to use for the comparison.</param>
        /// <returns>
        /// <value>True</value> if this vector equals another; otherwise <value>false</value>.
        /// </returns>
        public bool Equals(Vector3 vector, double tolerance)
        {
            // The tolerance applies to each component separately, a cube rather than a sphere
            // around the other vector.
            return Helpers.IsEqual(_x, vector._x, tolerance) &&
                   Helpers.IsEqual(_y, vector._y, tolerance) &&
                   Helpers.IsEqual(_z, vector._z, tolerance);
        }

        /// <summary>
        /// Compares two vectors for equality using the == operator.
        /// </summary>
        /// <param name="lhs">The left hand side of the equals operation.</param>
        /// <param name="rhs">The right hand side of the equals operation.</param>
        /// <returns>
        /// <value>True</value> if the two vectors are equal; otherwise <value>false</value>.
        /// </returns>
        public static bool operator ==(Vector3 lhs, Vector3 rhs)
        {
            return lhs.Equals(rhs);
        }

        /// <summary>
        /// Compares two vectors for equality using the != operator.
        /// </summary>
        /// <param name="lhs">The left hand side of the not equals operation.</param>
        /// <param name="rhs">The right hand side of the not equals operation.</param>
        /// <returns>
        /// <value>True</value> if the two vectors are not equal; otherwise <value>false</value>.
        /// </returns>
        public static bool operator !=(Vector3 lhs, Vector3 rhs)
        {
            return !lhs.Equals(rhs);
        }

        /// <summary>
        /// Gets the hash code for this vector.
        /// </summary>
        /// <returns>The hash code for this vector.</returns>
        public override int GetHashCode()
        {
            // Uses the same exact values as Equals, so equal vectors hash equally. Vectors that
            // are equal only within a tolerance may not. ExtensionData is ignored.
            return 13 +
                   17 * _x.GetHashCode() +
                   19 * _y.GetHashCode() +
                   23 * _z.GetHashCode();
        }

        /// <summary>
        /// Returns a text representation of the vector.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // The components are formatted with the current culture, unlike Vector2.ToString,
            // which uses the invariant culture.
            return @"Vector3(" + _x + @"," + _y + @"," + _z + @")";
        }

        /// <summary>
        /// Returns the scalar triple product of three vectors.
        /// </summary>
        /// <param name="first">The first vector.</param>
        /// <param name="second">The second vector.</param>
        /// <param name="third">The third vector.</param>
        /// <returns>The scalar triple product of two vectors.</returns>
        public static double ScalarTripleProduct(Vector3 first, Vector3 second, Vector3 third)
        {
            // This is the signed volume of the parallelepiped spanned by the three vectors. It is
            // zero when they are coplanar and positive when they form a right-handed set. Example:
            // (1,0,0), (0,1,0), (0,0,1) give 1. Rotating the argument order cyclically leaves the
            // value unchanged.
            return first.DotProduct(second.CrossProduct(third));
        }

        /// <summary>
        /// Returns if the vector is the zero vector.
        /// </summary>
        /// <returns>
        /// <value>True</value> if the vector is the zero vector; otherwise <value>false</value>.
        /// </returns>
        public bool IsZero()
        {
            // Each component is tested against Helpers.DoubleEpsilon, which is a different test
            // from CanNormalize.
            return Helpers.IsEqual(_x, 0, Helpers.DoubleEpsilon) &&
                   Helpers.IsEqual(_y, 0, Helpers.DoubleEpsilon) &&
                   Helpers.IsEqual(_z, 0, Helpers.DoubleEpsilon);
        }

        /// <summary>
        /// Returns the a point that is an evenly weighted average of the provided points.
        /// </summary>
        /// <param name="vectors">The vectors from which to compute the centroid.</param>
        /// <returns>
        /// The centroid of the cloud of points.
        /// </returns>
        public static Vector3 Centroid(IEnumerable<Vector3> vectors)
        {
            Vector3 sum = new Vector3();
            int count = 0;

            // The sequence is enumerated only once, so a lazy sequence is not evaluated twice.
            foreach (Vector3 vector in vectors)
            {
                sum += vector;
                count++;
            }

            // Without this check an empty sequence would divide by zero and give NaN components.
            if (count == 0)
            {
                throw new InvalidOperationException("Cannot calculate the centroid of an empty enumeration.");
            }

            return sum.ScalarMultiply(1.0 / count);
        }

        /// <summary>
        /// The centroid of the points given one by one.
        /// </summary>
        public static Vector3 Centroid(params Vector3[] vectors)
        {
            return Centroid((IEnumerable<Vector3>)vectors);
        }

        /// <summary>
        /// Returns whether two vectors are parallel, within a given tolerance.
        /// </summary>
        /// <param name="a">The first vector.</param>
        /// <param name="b">The second vector.</param>
        /// <param name="angleToleranceInRadians">The angle tolerance.</param>
        /// <returns>
        /// <value>True</value> if the vectors are parallel; otherwise <value>false</value>.
        /// </returns>
        public static bool AreParallel(Vector3 a, Vector3 b, double angleToleranceInRadians)
        {
            // A near-zero vector has no direction. It is reported as not parallel rather than
            // passed to Normalize, which throws for a zero vector.
            if (a.Magnitude() < Helpers.DoubleEpsilon || b.Magnitude() < Helpers.DoubleEpsilon)
            {
                return false;
            }

            // Math.Abs makes opposite directions count as parallel. Comparing 1 - |cos| with 1 -
            // cos(tolerance) avoids Math.Acos, and for a tolerance in [0, π/2] it matches an angle
            // of at most the tolerance. Example: a tolerance of 0.1 gives about 0.0050, while
            // vectors 0.05 apart give about 0.0012 and count as parallel.
            double actual = 1 - Math.Abs(a.Normalize().DotProduct(b.Normalize()));
            double expected = 1 - Math.Cos(angleToleranceInRadians);
            return actual <= expected;
        }

        /// <summary>
        /// Gets the x coordinate.
        /// </summary>
        /// <value>The x coordinate.</value>
        public double X
        {
            get { return _x; }
        }

        /// <summary>
        /// Gets the y coordinate.
        /// </summary>
        /// <value>The y coordinate.</value>
        public double Y
        {
            get { return _y; }
        }

        /// <summary>
        /// Gets the z coordinate.
        /// </summary>
        /// <value>The z coordinate.</value>
        public double Z
        {
            get { return _z; }
        }

        /// <summary>
        /// The x value of the vector.
        /// </summary>
        [DataMember(Name = "XValue")]
        private double _x;

        /// <summary>
        /// The y value of the vector.
        /// </summary>
        [DataMember(Name = "YValue")]
        private double _y;

        /// <summary>
        /// The z value of the vector.
        /// </summary>
        [DataMember(Name = "ZValue")]
        private double _z;

        #region Private Members

        /// <summary>
        /// Holds the extension data object.
        /// </summary>
        private ExtensionDataObject _extensionDataObject;

        #endregion
    }
}
