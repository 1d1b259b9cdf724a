using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;

namespace Valvaren.Hrs
{
    /// <summary>
    /// A vector in 2D Euclidean space.
    /// </summary>
    [DataContract(Name = "Vector2", Namespace = "http://www.mig.synolin.com/Valvaren.Hrs/2009/08")]
    public struct Vector2 : IEquatable<Vector2>, IExtensibleDataObject
    {
        /// <summary>
        ///  Initializes a new instance of the <see cref="Vector2" /> class.
        /// </summary>
        /// <param name="x">The x coordinate.</param>
        /// <param name="y">The y coordinate.</param>
        public Vector2(double x, double y)
        {
            _x = x;
            _y = y;
            // A struct constructor must assign every field before it returns, so the extension
            // data is cleared here too. Every vector built in code therefore starts with no
            // extension data.
            _extensionDataObject = null;
        }

        /// <summary>
        /// Gets the value of the element at the specified index.
        /// </summary>
        /// <param name="index">The coordinate index used to retrieve the element.</param>
        /// <returns>The value of the element at the specified index.</returns>
        /// <exception cref="ArgumentOutOfRangeException">
        /// Thrown if the index is &lt; 0 or &gt; 1.
        /// </exception>
        [SuppressMessage(
            "Microsoft.Globalization",
            "CA1303:DoNotPassLiteralsAsLocalizedParameters",
            MessageId = "System.IndexOutOfRangeException.#ctor(System.String)")]
        public double this[int index]
        {
            get
            {
                // Only 0 (x) and 1 (y) are valid. Any other index throws
                // ArgumentOutOfRangeException naming "index".
                switch (index)
                {
                    case 0: return _x;
                    case 1: return _y;
                    default: throw new ArgumentOutOfRangeException("index");
                }
            }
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

        #region IExtensibleDataObject Members

        /// <inheritdoc/>
        public ExtensionDataObject ExtensionData
        {
            // Holds members from a newer contract version that this type does not declare, so they
            // survive being deserialized and serialized again. Vectors produced by arithmetic or
            // by WithX and WithY go through the constructor and carry none of it.
            get { return _extensionDataObject; }
            set { _extensionDataObject = value; }
        }

        #endregion

        /// <summary>
        /// Returns the dot product of this vector with another.
        /// </summary>
        /// <param name="vector">The vector to take the dot product with.</param>
        /// <returns>
        /// The dot product of this vector with another.
        /// </returns>
        public double DotProduct(Vector2 vector)
        {
            return _x * vector._x + _y * vector._y;
        }

        /// <summary>
        /// Returns the 3D cross product of this vector with another.
        /// </summary>
        /// <param name="vector">The vector to take the cross product with.</param>
        /// <returns>The 3D cross product of this vector with another.</returns>
        public Vector3 CrossProduct(Vector2 vector)
        {
            // Both inputs lie in the xy plane, so only z can be nonzero; it is the signed area
            // x1*y2 - y1*x2. Example: (1,0) with (0,1) gives (0,0,1), and swapping the operands
            // gives (0,0,-1).
            return new Vector3(0, 0, _x * vector.Y - _y * vector.X);
        }

        /// <summary>
        /// Returns whether the angle of this vector with respect to another is a valid angle.
        /// </summary>
        /// <param name="vector">The vector to use to determine the validity of the angle.</param>
        /// <returns>
        /// <value>True</value> if the angle will be valid; otherwise <value>false</value>.
        /// </returns>
        public bool AngleInRadiansIsValid(Vector2 vector)
        {
            // The product of the magnitudes is near zero when either vector is, and the angle is
            // then undefined. The default tolerance of Helpers.IsEqual applies.
            return !Helpers.IsEqual(Magnitude() * vector.Magnitude(), 0);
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
        public double AngleInRadians(Vector2 vector)
        {
            // Checked first so that a zero vector raises ArgumentException instead of dividing by
            // zero.
            if (!AngleInRadiansIsValid(vector))
            {
                throw new ArgumentException("Vector2: AngleInRadians: Zero magnitude", "vector");
            }

            // Example: (1,0) and (0,2) have dot product 0 and magnitudes 1 and 2, so the cosine is
            // 0 and the result is π/2. The result is never negative; SignedAngleInRadians gives
            // the direction.
            double cosAngle = DotProduct(vector) / (Magnitude() * vector.Magnitude());
            // Rounding can put the ratio slightly outside [-1, 1], where Math.Acos returns NaN.
            // Clamping keeps nearly parallel or opposite vectors at 0 or π.
            cosAngle = Helpers.Clamp(cosAngle, -1, 1);

            return Math.Acos(cosAngle);
        }

        /// <summary>
        /// Returns the polar angle of this vector.
        /// </summary>
        /// <returns>The polar angle.</returns>
        public double PolarAngle()
        {
            // y is negated, so the angle grows as y decreases: (1,0) gives 0, (0,-1) gives π/2 and
            // (0,1) gives -π/2. The range is that of Math.Atan2, [-π, π], and SignedAngleInRadians
            // depends on this convention.
            return Math.Atan2(-_y, _x);
        }

        /// <summary>
        /// Returns the number of steps around a circle based on the angle and total steps.
        /// </summary>
        /// <param name="total">The total steps in the circle.</param>
        /// <returns>The number of steps around the circle.</returns>
        public int Step(int total)
        {
            // Atan2 takes x before y here, so theta is measured from the +y axis toward +x: (0,1)
            // gives 0 and (1,0) gives π/2.
            double theta = Math.Atan2(_x, _y);
            // Floor(0.5 + v) rounds halves upward. Example with total 4: (0,1) gives 4 - 0 = 4,
            // (1,0) gives 4 - Floor(2.5) = 2, and (-1,0) gives 4 - Floor(-1.5) = 6. The zero
            // vector gives theta 0 and so returns total.
            return (int)(total - Math.Floor(0.5 + total * theta / Math.PI));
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
        /// Returns a unit vector of the same direction and orientation.
        /// </summary>
        /// <returns>
        /// A unit vector of the same direction and orientation.
        /// </returns>
        [SuppressMessage(
            "Microsoft.Globalization",
            "CA1303:DoNotPassLiteralsAsLocalizedParameters",
            MessageId = "System.InvalidOperationException.#ctor(System.String)")]
        public Vector2 Normalize()
        {
            // Uses the same test as CanNormalize, so a near-zero vector throws instead of being
            // scaled by a huge or infinite factor.
            if (!CanNormalize())
            {
                throw new InvalidOperationException("Vector2: Cannot normalize zero vector");
            }

            return ScalarMultiply(1 / Magnitude());
        }

        /// <summary>
        /// Returns whether the vector's magnitude is zero.
        /// </summary>
        /// <returns>
        /// <value>True</value> if the vector can be normalized; otherwise <value>false</value>.
        /// </returns>
        public bool CanNormalize()
        {
            // Tests the magnitude itself against the default tolerance of Helpers.IsEqual. IsZero
            // instead tests each component against Helpers.DoubleEpsilon.
            return !Helpers.IsEqual(Magnitude(), 0);
        }

        /// <summary>
        /// Returns the product of two vectors, applied member-wise.
        /// </summary>
        /// <param name="vector">The vector to multiple this vector with.</param>
        /// <returns>The product of two vectors.</returns>
        public Vector2 MemberMultiply(Vector2 vector)
        {
            return new Vector2(_x * vector._x, _y * vector._y);
        }

        /// <summary>
        /// Returns a scaled vector.
        /// </summary>
        /// <param name="scalar">The amount by which to scale the vector.</param>
        /// <returns>The product of this vector and a scalar.</returns>
        public Vector2 ScalarMultiply(double scalar)
        {
            return new Vector2(_x * scalar, _y * scalar);
        }

        /// <summary>
        /// Returns a vector with the opposite direction and an equal magnitude of this vector.
        /// </summary>
        /// <returns>A vector with the opposite direction and an equal magnitude of this vector.</returns>
        public Vector2 Negate()
        {
            return new Vector2(-_x, -_y);
        }

        /// <summary>
        /// Returns a vector that results from rotating a given vector by the given angle
        /// counter clockwise about some origin.
        /// </summary>
        /// <param name="radians">The angle by which to rotate the vector.</param>
        /// <returns>
        /// A vector that results from rotating a given vector by the given angle,
        /// counter clockwise about some origin.
        /// </returns>
        public Vector2 Rotate(double radians)
        {
            // Standard rotation matrix, counterclockwise with y pointing up. Example: (1,0)
            // rotated by π/2 gives (0,1) up to rounding. Because PolarAngle negates y, a positive
            // rotation lowers PolarAngle by the same amount.
            return new Vector2(
                (Math.Cos(radians) * _x) - (Math.Sin(radians) * _y),
                (Math.Sin(radians) * _x) + (Math.Cos(radians) * _y));
        }

        /// <summary>
        /// Returns the vector sum of two vectors, applied component wise.
        /// </summary>
        /// <param name="vector">The vector to add to this vector.</param>
        /// <returns>The vector sum of this vector and another.</returns>
        public Vector2 Add(Vector2 vector)
        {
            return new Vector2(_x + vector._x, _y + vector._y);
        }

        /// <summary>
        /// Returns the vector difference between this vector and another, applied component wise.
        /// </summary>
        /// <param name="vector">The vector to subtract from this vector.</param>
        /// <returns>The vector difference between this vector and another.</returns>
        public Vector2 Subtract(Vector2 vector)
        {
            return new Vector2(_x - vector._x, _y - vector._y);
        }

        /// <summary>
        /// Returns the sum of two vectors using the + operator.
        /// </summary>
        /// <param name="lhs">The left hand side of the summation operation.</param>
        /// <param name="rhs">The right hand side of the summation operation.</param>
        /// <returns>The sum of the two vectors.</returns>
        public static Vector2 operator +(Vector2 lhs, Vector2 rhs)
        {
            return lhs.Add(rhs);
        }

        /// <summary>
        /// Returns the subtraction of one vector from another using the - operator.
        /// </summary>
        /// <param name="lhs">The left hand side of the subtraction operation.</param>
        /// <param name="rhs">The right hand side of the subtraction operation.</param>
        /// <returns>The difference of the two vectors.</returns>
        public static Vector2 operator -(Vector2 lhs, Vector2 rhs)
        {
            return lhs.Subtract(rhs);
        }

        /// <summary>
        /// Returns the negation of a vector.
        /// </summary>
        /// <param name="other">The vector to negate.</param>
        /// <returns>The negated vector.</returns>
        public static Vector2 operator -(Vector2 other)
        {
            return other.Negate();
        }

        /// <summary>
        /// Returns a vector that is perpendicular to this vector.
        /// </summary>
        /// <returns>A vector perpendicular to this vector.</returns>
        public Vector2 Perpendicular()
        {
            // Same turn as Rotate(π/2) but without rounding: (1,0) becomes (0,1). For finite
            // components the dot product with this vector is exactly zero.
            return new Vector2(-Y, X);
        }

        /// <summary> 
        ///Gets the hash code for this vector. 
        /// </summary> 
        /// <returns>The hash code for this vector.</returns> 
        public override int GetHashCode()
        {
            // Built from the same exact component values that Equals compares, so equal vectors
            // hash equally. The tolerance overload of Equals does not match this hash, so vectors
            // that are equal only within a tolerance can hash differently. ExtensionData takes no
            // part in hashing or equality.
            return 13 + 
                   17 * _x.GetHashCode() +
                   19 * _y.GetHashCode();
        }

        /// <summary> 
        ///Compares this vector against an object for equality. 
        /// </summary> 
        /// <param name="obj">The object to compare this vector against.</param> 
        /// <returns>
        /// <value>True</value> if the <see cref="T:System.Object" /> equals this vector; 
        /// otherwise <value>false</value>. 
        /// </returns>
        public override Boolean Equals(Object obj)
        {
            return obj is Vector2 && Equals((Vector2)obj);
        }

        /// <summary> 
        /// Compares this vector against another for equality. 
        /// </summary> 
        /// <param name="other">The vector to compare this vector against.</param> 
        /// <returns>
        /// <value>True</value> if another vector equals this vector; otherwise <value>false</value>. 
        /// </returns>
        public Boolean Equals(Vector2 other)
        {
            // Exact comparison through double.Equals, which, unlike ==, treats NaN as equal to
            // NaN. Separately computed results often differ in the last bits, so computed values
            // need the tolerance overload.
            return _x.Equals(other._x) && _y.Equals(other._y);
        }

        /// <summary>
        /// Returns whether this vector is equal to another given a tolerance.
        /// </summary>
        /// <param name="vector">The vector to compare this vector to.</param>
        /// <param name="tolerance">The tolerance to use for the comparison.</param>
        /// <returns>
        /// <value>True</value> if this vector equals another; otherwise <value>false</value>.
        /// </returns>
        public bool Equals(Vector2 vector, double tolerance)
        {
            // The tolerance applies to each component separately, a square rather than a circle.
            // At tolerance 1, (0,0) and (0.9,0.9) are equal although they are about 1.27 apart.
            return Helpers.IsEqual(_x, vector._x, tolerance) &&
                   Helpers.IsEqual(_y, vector._y, tolerance);
        }

        /// <summary> 
        /// Compares two vectors for equality using the == operator. 
        /// </summary>
        /// <param name="lhs">The left hand side of the equals operation.</param>
        /// <param name="rhs">The right hand side of the equals operation.</param>
        /// <returns>
        /// <value>True</value> if the two vectors are equal; otherwise <value>false</value>.
        /// </returns>
        public static Boolean operator ==(Vector2 lhs, Vector2 rhs)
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
        public static Boolean operator !=(Vector2 lhs, Vector2 rhs)
        {
            return !lhs.Equals(rhs);
        }

        /// <summary>
        /// Returns the distance between this vector and another.
        /// </summary>
        /// <param name="vector">The vector to compute the distance with.</param>
        /// <returns>The distance between this vector and another.</returns>
        public double Distance(Vector2 vector)
        {
            double dx = Math.Abs(vector.X - _x);
            double dy = Math.Abs(vector.Y - _y);
            // Example: the distance from (0,0) to (3,4) is 5.
            return Math.Sqrt(dx * dx + dy * dy);
        }

        /// <summary>
        /// Returns the signed angle in radians between two vectors.
        /// </summary>
        /// <param name="first">The first vector.</param>
        /// <param name="second">The second vector.</param>
        /// <returns>The signed angle in radians between two vectors.</returns>
        public static double SignedAngleInRadians(Vector2 first, Vector2 second)
        {
            // The sign follows PolarAngle's convention, with y negated. Example: first (0,-1) at
            // π/2 and second (1,0) at 0 give π/2. A zero vector has polar angle 0 and does not
            // throw.
            double angle1 = first.PolarAngle();
            double angle2 = second.PolarAngle();

            // Each polar angle lies in [-π, π], so the difference lies in [-2π, 2π]. A single
            // correction of 2π brings it back into [-π, π].
            double angleDifference = angle1 - angle2;
            if (angleDifference > Math.PI)
            {
                angleDifference -= 2 * Math.PI;
            }

            if (angleDifference < -Math.PI)
            {
                angleDifference += 2 * Math.PI;
            }

            return angleDifference;
        }

        /// <summary>
        /// Returns if the vector is the zero vector.
        /// </summary>
        /// <returns>
        /// <value>True</value> if the vector is the zero vector; otherwise <value>false</value>.
        /// </returns>
        public bool IsZero()
        {
            return Helpers.IsEqual(_x, 0, Helpers.DoubleEpsilon) &&
                   Helpers.IsEqual(_y, 0, Helpers.DoubleEpsilon);
        }

        /// <summary>
        /// Returns a text representation of the vector.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // The invariant culture keeps '.' as the decimal separator, so it cannot be confused
            // with the comma between the coordinates.
            return @"Vector2(" + _x.ToString(CultureInfo.InvariantCulture) + @"," + _y.ToString(CultureInfo.InvariantCulture) + @")";
        }

        /// <summary>
        /// Returns the a point that is an evenly weighted average of the provided points.
        /// </summary>
        /// <param name="vectors">The vectors from which to compute the centroid.</param>
        /// <returns>
        /// The centroid of the cloud of points.
        /// </returns>
        public static Vector2 Centroid(IEnumerable<Vector2> vectors)
        {
            Vector2 sum = new Vector2();
            int count = 0;

            // The sequence is enumerated only once, so a lazy sequence is not evaluated twice.
            foreach (Vector2 vector in vectors)
            {
                sum += vector;
                count++;
            }

            // Without this check an empty sequence would divide by zero and give NaN components.
            if (count == 0)
            {
                throw new InvalidOperationException("Cannot calculate the centroid of an empty enumeration.");
            }

            // Example: (0,0) and (2,4) sum to (2,4), and with a count of 2 the result is (1,2).
            return sum.ScalarMultiply(1.0 / count);
        }

        /// <summary>
        /// Returns a vector with a different x coordinate.
        /// </summary>
        /// <param name="x">The new x coordinate.</param>
        /// <returns>A vector with a different x coordinate.</returns>
        public Vector2 WithX(double x)
        {
            // The new vector carries no extension data.
            return new Vector2(x, Y);
        }

        /// <summary>
        /// Returns a vector with a different y coordinate.
        /// </summary>
        /// <param name="y">The new y coordinate.</param>
        /// <returns>A vector with a different y coordinate.</returns>
        public Vector2 WithY(double y)
        {
            return new Vector2(X, y);
        }

        /// <summary>
        /// Returns the extent of this vector in a given direction.
        /// </summary>
        /// <param name="vector">The direction from which to compute the extent.</param>
        /// <returns>The extent of this vector in a given direction.</returns>
        public double ExtentInDirection(Vector2 vector)
        {
            // A zero direction throws ArgumentException rather than dividing by zero.
            if (!vector.CanNormalize())
            {
                throw new ArgumentException("Magnitude of vector must be non-zero.", "vector");
            }

            // Scalar projection, so the direction need not have unit length. Example: (3,4) onto
            // (2,0) gives 6 / 2 = 3.
            return DotProduct(vector) / vector.Magnitude();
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

        #region Private Members

        /// <summary>
        /// Holds the extension data object.
        /// </summary>
        private ExtensionDataObject _extensionDataObject;

        #endregion
    }
}
