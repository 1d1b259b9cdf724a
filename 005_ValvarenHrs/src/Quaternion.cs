namespace Valvaren.Hrs
{
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using System.Runtime.Serialization;

    /// <summary>
    ///   <para>Quaternion class, used to represent rotation in space. The class is also used for calculations such as addition, subtraction and dot products (according to paper).</para>
    /// </summary>
    [Serializable]
    [DataContract(Namespace = AttributeValues.DataContractNamespace)]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public struct Quaternion : IEquatable<Quaternion>
    {
        #region Fields

        /// <summary>
        /// The scalar part of the quaternion
        /// </summary>
        private double _w;

        /// <summary>
        /// The vector part of the quaternion
        /// </summary>
        private Vector3 _v;

        #endregion

        #region Static Properties

        /// <summary>
        ///   <para>Gets the identity quaternion (1,(0,0,0)).</para>
        /// </summary>
        /// <value>The identity quaternion.</value>
        /// <returns>
        ///   <para>The identity quaternion.</para>
        /// </returns>
        public static Quaternion MultiplicativeIdentity
        {
            get
            {
                return Quaternion.FromRawValues(1.0f, Vector3.Fill(0.0f));
            }
        }

        /// <summary>
        ///   <para>Gets the empty quaternion (0,(0,0,0)).</para>
        /// </summary>
        /// <value>The empty quaternion.</value>
        /// <returns>
        ///   <para>The empty quaternion.</para>
        /// </returns>
        public static Quaternion AddativeIdentity
        {
            get
            {
                return Quaternion.FromRawValues(0.0f, Vector3.Fill(0.0f));
            }
        }

        #endregion

        #region Instance Properties

        /// <summary>
        ///   <para>Gets the scalar component, the amount of rotation around the vector portion.</para>
        /// </summary>
        public double W
        {
            get
            {
                return this._w;
            }
        }

        /// <summary>
        ///   <para>Gets the direction of rotation.</para>
        /// </summary>
        public Vector3 V
        {
            get
            {
                return this._v;
            }
        }

        /// <summary>
        /// Gets the angle of this quaternion, meaning the angle by which this quaternion would rotate a point if Transform is called.
        /// </summary>
        public double Angle
        {
            get
            {
                // Acos returns 0 to π, so the angle lies in 0 to 2π; w = 1 gives 0 and w = 0 gives
                // π. A |w| above 1, from a non-unit quaternion, yields NaN.
                return Math.Acos(this._w) * 2;
            }
        }

        /// <summary>
        /// Gets the normalized normal axis of this quaternion, meaning the normal axis around which this quaternion would rotate a point if Transform is called.
        /// </summary>
        public Vector3 Axis
        {
            get
            {
                // For a unit quaternion sqrt(1 - w²) equals the length of the vector part, so
                // dividing by it gives a unit axis.
                double sqrt = Math.Sqrt(1 - (this._w * this._w));
                if (Math.Abs(sqrt) <= Helpers.DoubleEpsilon)
                {
                    // With no rotation there is no defined axis, and the near-zero vector part is
                    // returned unscaled.
                    return this._v;
                }

                return this._v.ScalarMultiply(1 / sqrt);
            }
        }

        #endregion

        #region Static Methods

        /// <summary>
        ///   <para>Builds a Quaternion from specified raw values.</para>
        /// </summary>
        /// <returns>
        ///   <para>A built Quaternion.</para>
        /// </returns>
        public static Quaternion FromRawValues(double scalar, Vector3 vector)
        {
            return new Quaternion
            {
                _w = scalar,
                _v = vector
            };
        }

        /// <summary>
        ///   <para>Converts a matrix to a quaternion.</para>
        /// </summary>
        /// <param name="matrix">The matrix to convert.</param>
        /// <returns>
        ///   <para>The specified matrix as a quaternion.</para>
        /// </returns>
        public static Quaternion FromMatrix(Matrix44 matrix)
        {
            // default(Quaternion) is the all-zero additive identity, not the multiplicative one;
            // each branch below sets every field.
            Quaternion quaternion = new Quaternion();

            double m00 = matrix.Element(0, 0);
            double m11 = matrix.Element(1, 1);
            double m22 = matrix.Element(2, 2);
            double trace = m00 + m11 + m22 + 1;

            if (trace > Helpers.DoubleEpsilon)
            {
                double magnitude = 0.5 / Math.Sqrt(trace);
                // The trace term is 1 + m00 + m11 + m22 = 4w², so magnitude is 1/(4w) and w comes
                // out as sqrt(trace)/2; for the identity matrix the trace is 4, magnitude 0.25, w
                // 1 and the vector part 0.
                quaternion._w = 0.25 / magnitude;
                quaternion._v = new Vector3((matrix.Element(2, 1) - matrix.Element(1, 2)) * magnitude, (matrix.Element(0, 2) - matrix.Element(2, 0)) * magnitude, (matrix.Element(1, 0) - matrix.Element(0, 1)) * magnitude);
            }
            else if ((m00 > m11) && (m00 > m22))
            {
                // Here magnitude is 4x, so 0.25 * magnitude yields x and sq divides the other sums
                // by 4x. The result may be the negation of what the trace branch would give, which
                // represents the same rotation.
                double magnitude = Math.Sqrt(1.0f + m00 - m11 - m22) * 2;
                double sq = 1.0f / magnitude;
                quaternion._w = (matrix.Element(2, 1) - matrix.Element(1, 2)) * sq;
                quaternion._v = new Vector3(0.25 * magnitude, (matrix.Element(0, 1) + matrix.Element(1, 0)) * sq, (matrix.Element(2, 0) + matrix.Element(0, 2)) * sq);
            }
            else if (m11 > m22)
            {
                double magnitude = Math.Sqrt(1.0f + m11 - m00 - m22) * 2;
                double sq = 1.0f / magnitude;
                quaternion._w = (matrix.Element(0, 2) - matrix.Element(2, 0)) * sq;
                quaternion._v = new Vector3((matrix.Element(0, 1) + matrix.Element(1, 0)) * sq, 0.25 * magnitude, (matrix.Element(1, 2) + matrix.Element(2, 1)) * sq);
            }
            else
            {
                double magnitude = Math.Sqrt(1.0f + m22 - m00 - m11) * 2;
                double sq = 1.0f / magnitude;
                quaternion._w = (matrix.Element(1, 0) - matrix.Element(0, 1)) * sq;
                quaternion._v = new Vector3((matrix.Element(2, 0) + matrix.Element(0, 2)) * sq, (matrix.Element(1, 2) + matrix.Element(2, 1)) * sq, 0.25 * magnitude);
            }

            return quaternion;
        }

        /// <summary>
        ///   <para>Builds a Quaternion from euler angles. Order of rotation: Z, X, Y (Pitch, Roll, Yaw).</para>
        /// </summary>
        /// <param name="xAngle">The pitch component.</param>
        /// <param name="yAngle">The yaw component.</param>
        /// <param name="zAngle">The roll component.</param>
        /// <returns>
        ///   <para>A built Quaternion.</para>
        /// </returns>
        public static Quaternion FromEulerAngles(double xAngle, double yAngle, double zAngle)
        {
            Quaternion quaternion = FromEulerAngles(new Vector3(xAngle, yAngle, zAngle));
            return quaternion;
        }

        /// <summary>
        ///   <para>Builds a Quaternion from euler angles. Order of rotation: Z, X, Y (Pitch, Roll, Yaw).</para>
        /// </summary>
        /// <param name="eulerAngles">The euler angles to convert into a Quaternion.</param>
        /// <returns>
        ///   <para>A built Quaternion.</para>
        /// </returns>
        public static Quaternion FromEulerAngles(Vector3 eulerAngles)
        {
            Quaternion quaternion = new Quaternion();

            double cr = Math.Cos(eulerAngles.X * 0.5);
            double cp = Math.Cos(eulerAngles.Y * 0.5);
            double cy = Math.Cos(eulerAngles.Z * 0.5);

            double sr = Math.Sin(eulerAngles.X * 0.5);
            double sp = Math.Sin(eulerAngles.Y * 0.5);
            double sy = Math.Sin(eulerAngles.Z * 0.5);

            double copy = cp * cy;
            double sisy = sp * sy;
            double sicy = sp * cy;
            double cosy = cp * sy;

            // X, Y and Z half angles are stored as cr, cp and cy. All-zero angles give (1, (0, 0,
            // 0)). The values go straight to Math.Cos and Math.Sin, so they are taken in radians.
            quaternion._w = (cr * copy) + (sr * sisy);
            quaternion._v = new Vector3((sr * copy) - (cr * sisy), (cr * sicy) + (sr * cosy), (cr * cosy) - (sr * sicy));

            return quaternion;
        }

        /// <summary>
        ///   <para>Gets the quaternion representing rotation of n number of degrees around a specified axis.</para>
        /// </summary>
        /// <param name="angle">Angle in degrees.</param>
        /// <param name="axis">Axis around which to create the rotation.</param>
        /// <returns>
        ///   <para>The specified quaternion.</para>
        /// </returns>
        public static Quaternion FromAngleAndAxis(double angle, Vector3 axis)
        {
            // A zero-length axis is rejected before Normalize is called on it.
            if (!axis.CanNormalize())
            {
                throw new ArgumentException("Axis is not valid");
            }

            // Half the angle feeds cos and sin, so a normalizable axis always yields a unit
            // quaternion; angle π about (0, 0, 1) gives (0, (0, 0, 1)).
            return new Quaternion
            {
                _w = Math.Cos(angle * 0.5),
                _v = axis.Normalize().ScalarMultiply(Math.Sin(angle * 0.5))
            };
        }

        /// <summary>
        /// Combines all quaternions into one resulting quaternion. This combination represents the composition of the rotations of the quaternions.
        /// </summary>
        /// <param name="first">First quaternion in the combination.</param>
        /// <param name="second">Second quaternion in the combination.</param>
        /// <param name="others">Any additional quaternions to be used in the combination.</param>
        /// <returns>A quaternion resulting from the combination of the given quaternions.</returns>
        public static Quaternion ConnectQuaternions(Quaternion first, Quaternion second, params Quaternion[] others)
        {
            // Multiply is the Hamilton product this * other, so the result is others[n] * ... *
            // second * first and first is the rotation applied first to a point. With one extra
            // quaternion c, the result is c * second * first.
            Quaternion connectedQuaternion = second.Multiply(first);
            foreach (Quaternion quaternion in others)
            {
                connectedQuaternion = quaternion.Multiply(connectedQuaternion);
            }

            return connectedQuaternion;
        }

        /// <summary>
        /// Interpolates a quaternion between two other quaternions using linear interpolation based on the position given. Suggested to use spherical if precision is important.
        /// </summary>
        /// <param name="quaternion0">Quaternion to use in 0% position in interpolation.</param>
        /// <param name="quaternion1">Quaternion to use in 100% position in interpolation.</param>
        /// <param name="position">Position to use in the interpolation, from 0 to 1.</param>
        /// <returns>A quaternion interpolated to the passed position.</returns>
        public static Quaternion LinearInterpolation(Quaternion quaternion0, Quaternion quaternion1, double position)
        {
            Quaternion quaternion = new Quaternion();
            // The position is clamped, so values outside 0 to 1 return an endpoint. The blend is
            // not normalized; mixing q and -q at 0.5 gives the zero quaternion.
            double amount = Helpers.Clamp(position, 0, 1);
            double weight0 = 1 - amount;
            double weight1 = amount;
            quaternion._w = quaternion0._w * weight0 + quaternion1._w * weight1;
            quaternion._v = quaternion0._v.ScalarMultiply(weight0) + quaternion1._v.ScalarMultiply(weight1);
            return quaternion;
        }

        /// <summary>
        /// Interpolates a quaternion between two other quaternions using spherical linear interpolation based on the position given. The interpolation will take the shortest path possible.
        /// </summary>
        /// <param name="quaternion0">Quaternion to use in 0% position in interpolation.</param>
        /// <param name="quaternion1">Quaternion to use in 100% position in interpolation.</param>
        /// <param name="position">Position to use in the interpolation, from 0 to 1.</param>
        /// <returns>A quaternion interpolated to the passed position.</returns>
        public static Quaternion SphericalLinearInterpolation(Quaternion quaternion0, Quaternion quaternion1, double position)
        {
            double amount = Helpers.Clamp(position, 0, 1);
            // This is the 4D dot product, the cosine of the angle between the inputs; they are
            // expected to be unit length, and the value is clamped to [-1, 1] before Acos.
            double product = quaternion0._w * quaternion1._w + quaternion0._v.DotProduct(quaternion1._v);
            if (product < 0)
            {
                quaternion1 = Quaternion.FromRawValues(-quaternion1._w, -quaternion1._v);
                product = -product;
            }

            double sinProduct = Math.Acos(Helpers.Clamp(product, -1, 1));
            double factor = Math.Sin(sinProduct);

            double x;
            double y;

            // Near-identical or opposite inputs give sin close to zero, so plain linear weights
            // replace the division by factor.
            if (Math.Abs(factor) <= Helpers.DoubleEpsilon)
            {
                x = 1 - amount;
                y = amount;
            }
            else
            {
                x = Math.Sin((1 - amount) * sinProduct) / factor;
                y = Math.Sin(amount * sinProduct) / factor;
            }

            return new Quaternion
            {
                _w = (quaternion0._w * x) + (quaternion1._w * y),
                _v = quaternion0._v.ScalarMultiply(x) + quaternion1._v.ScalarMultiply(y)
            };
        }

        #endregion

        #region Instance Methods

        /// <summary>
        /// Multiplies the instance with another passed quaternion and returns a new quaternion of the product.
        /// </summary>
        /// <param name="other">The quaternion to multiply this quaternion with.</param>
        /// <returns>Multiplied product of the quaternions.</returns>
        public Quaternion Multiply(Quaternion other)
        {
            Quaternion quaternion = new Quaternion();
            double w = this._w;
            double x = this._v.X;
            double y = this._v.Y;
            double z = this._v.Z;
            double otherW = other._w;
            double otherX = other._v.X;
            double otherY = other._v.Y;
            double otherZ = other._v.Z;
            // The scalar part is w·otherW minus the vector dot product. The vector part adds the
            // cross product this.V × other.V, which makes the product order-dependent.
            quaternion._w = (w * otherW - x * otherX - y * otherY - z * otherZ);
            quaternion._v = new Vector3((w * otherX + x * otherW + y * otherZ - z * otherY), (w * otherY + y * otherW + z * otherX - x * otherZ), (w * otherZ + z * otherW + x * otherY - y * otherX));
            return quaternion;
        }

        /// <summary>
        /// Transforms a vector by the rotation of this quaternion.
        /// </summary>
        /// <param name="vector">Vector to transform.</param>
        /// <returns>The vector transformed by the rotation of this instance.</returns>
        public Vector3 Transform(Vector3 vector)
        {
            // A default struct has w = 0, so the vector becomes a pure quaternion.
            Quaternion quaternion1 = new Quaternion();
            quaternion1._v = vector;
            // The chain evaluates this * p * Inverse(). Using the inverse rather than the
            // conjugate keeps a non-unit quaternion from scaling the vector, though a zero
            // quaternion gives infinite or NaN components.
            Quaternion quaternion2 = ConnectQuaternions(Inverse(), quaternion1, this);
            return quaternion2._v;
        }

        /// <summary>
        /// Gets the conjugate of this instance, the quaternion of equal magnitude with opposite vector part of this quaternion.
        /// </summary>
        public Quaternion Conjugate()
        {
            Quaternion quaternion = new Quaternion();
            quaternion._w = this._w;
            quaternion._v = -this._v;
            return quaternion;
        }

        /// <summary>
        /// Gets the inverse of this instances, the quaternion which if multiplied with this quaternion will result in the identity quaternion. Used to undo rotation.
        /// </summary>
        public Quaternion Inverse()
        {
            Quaternion quaternion = new Quaternion();
            // The inverse is the conjugate divided by the squared magnitude; for (2, (0, 0, 0)) it
            // is (0.5, (0, 0, 0)). A zero quaternion makes sr infinite.
            double sr = 1 / MagnitudeSquared();
            quaternion._w = _w * sr;
            quaternion._v = -_v.ScalarMultiply(sr);
            return quaternion;
        }

        /// <summary>
        /// Converts a quaternion to a rotation matrix.
        /// </summary>
        /// <param name="quaternion">Quaternion to convert to rotation matrix.</param>
        /// <returns>A rotation matrix.</returns>
        public static explicit operator Matrix44(Quaternion quaternion)
        {
            return Matrix44.FromQuaternion(quaternion);
        }

        /// <summary>
        /// Calculates the magnitude of this quaternion.
        /// magnitude = |(w, x, y, z)| = sqrt((x * x) + (y * y) + (z * z) + (w * w))
        /// </summary>
        /// <returns>Returns the scalar magnitude of the quaternion.</returns>
        public double Magnitude()
        {
            return Math.Sqrt(this.MagnitudeSquared());
        }

        /// <summary>
        /// Calculates the squared magnitude of this quaternion, e.g. |(w, x, y, z)|^2 = (x * x) + (y * y) + (z * z) + (w * w)
        /// </summary>
        /// <returns>The squared scalar magnitude of the quaternion.</returns>
        public double MagnitudeSquared()
        {
            return (this._w * this._w) + this._v.MagnitudeSquared();
        }

        /// <summary>
        /// Checks if this instance is normalizable, e.g. has a magnitude higher than zero.
        /// </summary>
        /// <returns>True if the instance can be normalized, otherwise false.</returns>
        public bool CanNormalize()
        {
            // The squared magnitude is compared with Helpers.IsEqual, so values within its
            // tolerance of zero also count as not normalizable.
            return !Helpers.IsEqual(this.MagnitudeSquared(), 0);
        }

        /// <summary>
        /// Normalizes this quaternion.
        /// </summary>
        /// <returns>A normalized quaternion with a magnitude of one.</returns>
        public Quaternion Normalize()
        {
            // The check comes before the division so a zero magnitude throws instead of producing
            // infinities. For (0, (3, 0, 4)) the magnitude is 5 and the result is (0, (0.6, 0,
            // 0.8)).
            if (!this.CanNormalize())
            {
                throw new InvalidOperationException("Cannot normalize a quaternion with zero magnitude");
            }
            Quaternion quaternion = new Quaternion();
            double sr = 1 / Magnitude();
            quaternion._w = _w * sr;
            quaternion._v = _v.ScalarMultiply(sr);
            return quaternion;
        }

        /// <summary>
        /// Gets the string formatted representation of this quaternion.
        /// </summary>
        /// <returns>A string representing this quaternion's values.</returns>
        public override string ToString()
        {
            // Invariant culture keeps '.' as the decimal separator regardless of the thread
            // culture.
            return string.Format(CultureInfo.InvariantCulture, "Quaternion({0}, ({1}, {2}, {3}))", this._w, this._v.X, this._v.Y, this._v.Z);
        }

        /// <summary>
        /// Checks if a passed quaternion equals this instance, within the given tolerance (significant digits).
        /// </summary>
        /// <param name="other">Quaternion to check if equals this instance.</param>
        /// <param name="tolerance">Significant digits to use in check. Helpers.DoubleTolerance is the tolerance used in the simple Equals method.</param>
        /// <returns>True if the passed quaternion equals this instance, within the defined tolerance.</returns>
        public bool Equals(Quaternion other, double tolerance)
        {
            return Helpers.IsEqual(this._w, other._w, tolerance) && this._v.Equals(other._v, tolerance);
        }

        /// <summary>
        /// Checks if a passed object equals this instance.
        /// </summary>
        /// <param name="obj">Object to check if equals this instance.</param>
        /// <returns>True if the passed object equals this instance.</returns>
        public override bool Equals(object obj)
        {
            // A null or non-Quaternion object returns false before the unboxing cast.
            return obj is Quaternion && this.Equals((Quaternion)obj);
        }

        /// <summary>
        /// Checks if a passed quaternion equals this instance.
        /// </summary>
        /// <param name="other">Quaternion to check if equals this instance.</param>
        /// <returns>True if the passed quaternion equals this instance.</returns>
        public bool Equals(Quaternion other)
        {
            // The comparison is exact, unlike the tolerance overload; double.Equals treats NaN as
            // equal to NaN.
            return this._v.Equals(other._v) && this._w.Equals(other._w);
        }

        #endregion

        /// <summary>
        /// Checks if two quaternions are equal.
        /// </summary>
        public static bool operator ==(Quaternion quaternion1, Quaternion quaternion2)
        {
            return quaternion1.Equals(quaternion2);
        }

        /// <summary>
        /// Checks if two quaternions are unequal.
        /// </summary>
        public static bool operator !=(Quaternion quaternion1, Quaternion quaternion2)
        {
            return !quaternion1.Equals(quaternion2);
        }

        /// <summary>
        /// Gets a hash code of this instance.
        /// </summary>
        /// <returns>Hash code representing this instance.</returns>
        public override int GetHashCode()
        {
            // The hash is built from the same two fields that Equals compares, so equal
            // quaternions hash alike.
            return 13 + 17 * this._w.GetHashCode() + 19 * this._v.GetHashCode();
        }
    }
}
