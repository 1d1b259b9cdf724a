/*
 * Represents a 4x4 double matrix stored row by row in sixteen serialized fields, and builds
 * transforms from it: translation, scaling, axis rotations, spins about an arbitrary axis, shears,
 * camera frames and quaternion rotations. Vectors are treated as columns, so A.Multiply(B) applied
 * to a point runs B first, then A. Points go through Transform with a homogeneous divide, planes
 * through the inverse transpose, and boxes by transforming their corners. Inversion and the
 * singularity test share one private LU decomposition with partial pivoting, whose packed result
 * LUPSolve reads back through Element.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

using Valvaren.Hrs.Sal;

namespace Valvaren.Hrs {
    /// <summary>
    /// Each element is written under its one-letter member name; changing the contract name,
    /// namespace or member names stops data written with the current ones from loading into these
    /// fields.
    /// </summary>
    [DataContract(Name = "Matrix44", Namespace = "http://schemas.example/Valvaren.Hrs/2009/08")]
    public struct Matrix44 : IEquatable<Matrix44>, IExtensibleDataObject {
        /// <summary>
        /// Holds members found in incoming data that this contract does not know, so the serializer
        /// can write them back out; it is not itself a data member.
        /// </summary>
        private ExtensionDataObject _extensionDataObject;
        /// <summary>
        /// Row 0 is _a.._d, row 1 _e.._h, row 2 _i.._l and row 3 _m.._p; Element(row, column) maps
        /// zero-based indexes onto these fields.
        /// </summary>
        [DataMember(Name = "A")]
        private double _a;
        [DataMember(Name = "B")]
        private double _b;
        [DataMember(Name = "C")]
        private double _c;
        [DataMember(Name = "D")]
        private double _d;
        [DataMember(Name = "E")]
        private double _e;
        [DataMember(Name = "F")]
        private double _f;
        [DataMember(Name = "G")]
        private double _g;
        [DataMember(Name = "H")]
        private double _h;
        [DataMember(Name = "I")]
        private double _i;
        [DataMember(Name = "J")]
        private double _j;
        [DataMember(Name = "K")]
        private double _k;
        [DataMember(Name = "L")]
        private double _l;
        [DataMember(Name = "M")]
        private double _m;
        [DataMember(Name = "N")]
        private double _n;
        [DataMember(Name = "O")]
        private double _o;
        [DataMember(Name = "P")]
        private double _p;

        #region .ctors

        /// <summary>
        /// Takes elements row-major, index 4 * row + column, so elements[3] is row 0, column 3, the
        /// x translation; values are copied into fields, so later changes to the array do not reach
        /// the matrix.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "System.ArgumentException.#ctor(System.String)")]
        public Matrix44(double[] elements) {
            if (elements.Length != 16) { throw new ArgumentException("exactly 16 elements must be specified to the contructor of Matrix44"); }
            _a = elements[0]; _b = elements[1]; _c = elements[2]; _d = elements[3];
            _e = elements[4]; _f = elements[5]; _g = elements[6]; _h = elements[7];
            _i = elements[8]; _j = elements[9]; _k = elements[10]; _l = elements[11];
            _m = elements[12]; _n = elements[13]; _o = elements[14]; _p = elements[15];
            _extensionDataObject = null;
        }

        [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "System.ArgumentException.#ctor(System.String)")]
        [CLSCompliant(false)]
        public Matrix44(double[,] elements) {
            if (elements == null) { throw new ArgumentNullException("elements"); }
            // Length of a rectangular array counts all cells, so a 2x8 array passes this check and
            // then throws IndexOutOfRangeException when element [2, 0] is read.
            if (elements.Length != 16) { throw new ArgumentException("exactly 16 elements must be specified to the contructor of Matrix44"); }
            _a = elements[0, 0]; _b = elements[0, 1]; _c = elements[0, 2]; _d = elements[0, 3];
            _e = elements[1, 0]; _f = elements[1, 1]; _g = elements[1, 2]; _h = elements[1, 3];
            _i = elements[2, 0]; _j = elements[2, 1]; _k = elements[2, 2]; _l = elements[2, 3];
            _m = elements[3, 0]; _n = elements[3, 1]; _o = elements[3, 2]; _p = elements[3, 3];
            _extensionDataObject = null;
        }

        /// <summary>
        /// Reads rows from the jagged array without checking lengths: fewer than four rows or a row
        /// with fewer than four entries throws IndexOutOfRangeException, and extra entries are
        /// ignored. LUPDecomposition packs its result through this overload.
        /// </summary>
        [CLSCompliant(false)]
        public Matrix44(double[][] elements) {
            if (elements == null) { throw new ArgumentNullException("elements"); }
            _a = elements[0][0]; _b = elements[0][1]; _c = elements[0][2]; _d = elements[0][3];
            _e = elements[1][0]; _f = elements[1][1]; _g = elements[1][2]; _h = elements[1][3];
            _i = elements[2][0]; _j = elements[2][1]; _k = elements[2][2]; _l = elements[2][3];
            _m = elements[3][0]; _n = elements[3][1]; _o = elements[3][2]; _p = elements[3][3];
            _extensionDataObject = null;
        }

        #endregion

        [CLSCompliant(false)]
        public static readonly Matrix44 Identity = new Matrix44(new[] { 1.0, 0.0, 0.0, 0.0, 0.0, 1.0, 0.0, 0.0, 0.0, 0.0, 1.0, 0.0, 0.0, 0.0, 0.0, 1.0 });
        /// <summary>
        /// Starting point for the object-initializer factories below: any field an initializer
        /// leaves unset keeps its identity value, so Translate, for example, writes only the three
        /// translation cells.
        /// </summary>
        private static readonly double[] _RawIdentity = new[] { 1.0, 0.0, 0.0, 0.0, 0.0, 1.0, 0.0, 0.0, 0.0, 0.0, 1.0, 0.0, 0.0, 0.0, 0.0, 1.0 };
        /// <summary>
        /// All sixteen entries are 0.0; IsZero uses it as the comparison target.
        /// </summary>
        private static readonly double[] _RawZero = new double[16];

        /// <summary>
        /// Returns this * other by the usual row-by-column product. Inside the object initializer
        /// the right-hand fields still read this instance, not the new one being filled, so no
        /// element is overwritten before it is used. Example: Translate(t).Multiply(Scale(s))
        /// scales a point first and then moves it by t.
        /// </summary>
        public Matrix44 Multiply(Matrix44 other)
        {
            return new Matrix44(_RawIdentity)
            {
                _a = _a * other._a + _b * other._e + _c * other._i + _d * other._m,
                _b = _a * other._b + _b * other._f + _c * other._j + _d * other._n,
                _c = _a * other._c + _b * other._g + _c * other._k + _d * other._o,
                _d = _a * other._d + _b * other._h + _c * other._l + _d * other._p,

                _e = _e * other._a + _f * other._e + _g * other._i + _h * other._m,
                _f = _e * other._b + _f * other._f + _g * other._j + _h * other._n,
                _g = _e * other._c + _f * other._g + _g * other._k + _h * other._o,
                _h = _e * other._d + _f * other._h + _g * other._l + _h * other._p,

                _i = _i * other._a + _j * other._e + _k * other._i + _l * other._m,
                _j = _i * other._b + _j * other._f + _k * other._j + _l * other._n,
                _k = _i * other._c + _j * other._g + _k * other._k + _l * other._o,
                _l = _i * other._d + _j * other._h + _k * other._l + _l * other._p,

                _m = _m * other._a + _n * other._e + _o * other._i + _p * other._m,
                _n = _m * other._b + _n * other._f + _o * other._j + _p * other._n,
                _o = _m * other._c + _n * other._g + _o * other._k + _p * other._o,
                _p = _m * other._d + _n * other._h + _o * other._l + _p * other._p
            };
        }

        /// <summary>
        /// Chains transforms in the order they apply: first, then second, then each of others in
        /// turn, because each later matrix is multiplied on the left. With no others the result is
        /// second * first; ConnectSpaces(S, R, T) equals T.Multiply(R.Multiply(S)).
        /// </summary>
        public static Matrix44 ConnectSpaces(Matrix44 first, Matrix44 second, params Matrix44[] others)
        {
            Matrix44 result = second.Multiply(first);
            foreach (Matrix44 matrix in others) {
                result = matrix.Multiply(result);
            }
            return result;
        }

        /// <summary>
        /// An invalid row throws ArgumentOutOfRangeException for "row" whatever the column is; a
        /// valid row with a column outside 0..3 throws it for "column".
        /// </summary>
        public double Element(int row, int column)
        {
            switch (row) {
                case 0: switch (column) {
                        case 0: return _a;
                        case 1: return _b;
                        case 2: return _c;
                        case 3: return _d;
                        default: throw new ArgumentOutOfRangeException("column");
                    }

                case 1: switch (column) {
                        case 0: return _e;
                        case 1: return _f;
                        case 2: return _g;
                        case 3: return _h;
                        default: throw new ArgumentOutOfRangeException("column");
                    }

                case 2: switch (column) {
                        case 0: return _i;
                        case 1: return _j;
                        case 2: return _k;
                        case 3: return _l;
                        default: throw new ArgumentOutOfRangeException("column");
                    }

                case 3: switch (column) {
                        case 0: return _m;
                        case 1: return _n;
                        case 2: return _o;
                        case 3: return _p;
                        default: throw new ArgumentOutOfRangeException("column");
                    }

                default: throw new ArgumentOutOfRangeException("row");
            }
        }

        /// <summary>
        /// Places first, second and third as columns 0, 1 and 2 of the upper-left 3x3 and keeps the
        /// identity's last row and column, so Transform(v) returns first * v.X + second * v.Y +
        /// third * v.Z. The scalar triple product is that block's determinant; when Helpers.IsEqual
        /// finds it equal to 0.0 with tolerance double.Epsilon the vectors are coplanar and
        /// ArgumentException is thrown. Example: the three unit axes give Identity.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "System.ArgumentException.#ctor(System.String)")]
        public static Matrix44 LinearCombination(Vector3 first, Vector3 second, Vector3 third)
        {
            if (Helpers.IsEqual(Vector3.ScalarTripleProduct(first, second, third), 0.0, double.Epsilon)) {
                throw new ArgumentException("Matrix44: Illegal linear combination of coplanar vectors: " + first + ", " + second + " and " + third);
            }
            return new Matrix44(_RawIdentity)
            {
                _a = first.X,
                _b = second.X,
                _c = third.X,

                _e = first.Y,
                _f = second.Y,
                _g = third.Y,

                _i = first.Z,
                _j = second.Z,
                _k = third.Z
            };
        }

        /// <summary>
        /// Same as the three-vector form, plus fourth as the translation column, so a point maps to
        /// first * x + second * y + third * z + fourth. Only the first three vectors enter the
        /// coplanarity check; fourth may be any vector.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "System.ArgumentException.#ctor(System.String)")]
        public static Matrix44 LinearCombination(Vector3 first, Vector3 second, Vector3 third, Vector3 fourth)
        {
            if (Helpers.IsEqual(Vector3.ScalarTripleProduct(first, second, third), 0.0, double.Epsilon)) {
                throw new ArgumentException("Matrix44: Illegal linear combination of coplanar vectors: " + first + ", " + second + " and " + third);
            }
            return new Matrix44(_RawIdentity)
            {
                _a = first.X,
                _b = second.X,
                _c = third.X,
                _d = fourth.X,

                _e = first.Y,
                _f = second.Y,
                _g = third.Y,
                _h = fourth.Y,

                _i = first.Z,
                _j = second.Z,
                _k = third.Z,
                _l = fourth.Z
            };
        }

        /// <summary>
        /// Builds a rotation from W and the vector part V with products precomputed; vs, vx, vy and
        /// vz hold X * W, Y * W, Z * W and W * W. Translation stays zero from Identity. Example: W
        /// = 1, V = 0 gives Identity; W = cos(t / 2), V = (0, 0, sin(t / 2)) gives _a = cos t, _b =
        /// -sin t, _e = sin t, _f = cos t, the same upper 3x3 as RotateZ(t).
        /// </summary>
        public static Matrix44 FromQuaternion(Quaternion quaternion)
        {
            Matrix44 m = Identity;

            // Source:
            // http://www.j3d.org/matrix_faq/matrfaq_latest.html#Q56

            double scalar = quaternion.W;
            Vector3 vector = quaternion.V;
            double ii = vector.X * vector.X;
            double ij = vector.X * vector.Y;
            double ik = vector.X * vector.Z;
            double jj = vector.Y * vector.Y;
            double jk = vector.Y * vector.Z;
            double kk = vector.Z * vector.Z;
            double vs = vector.X * scalar;
            double vx = vector.Y * scalar;
            double vy = vector.Z * scalar;
            double vz = scalar * scalar;

            m._a = 1.0 - ((jj + kk) * 2.0);
            m._b = (ij - vy) * 2.0;
            m._c = (ik + vx) * 2.0;

            m._e = (ij + vy) * 2.0;
            m._f = 1.0 - ((ii + kk) * 2.0);
            m._g = (jk - vs) * 2.0;

            m._i = (ik - vx) * 2.0;
            m._j = (jk + vs) * 2.0;
            m._k = 1.0 - ((ii + jj) * 2.0);

            // W² + X² + Y² + Z² is the squared norm, 1 for a unit quaternion; Transform divides
            // points by this entry, so other norms also scale the transformed point.
            m._p = vz + ii + jj + kk;

            return m;
        }

        /// <summary>
        /// Identity with the offset in the last column; Transform and Transform34 move points by
        /// it, while Transform33 leaves directions untouched.
        /// </summary>
        public static Matrix44 Translate(Vector3 translation)
        {
            return new Matrix44(_RawIdentity) { _d = translation.X, _h = translation.Y, _l = translation.Z };
        }

        /// <summary>
        /// Diagonal scale. A component that Helpers.IsEqual finds equal to zero within
        /// Helpers.DoubleEpsilon is rejected, since it would make the matrix singular; a negative
        /// product, meaning an odd number of negative components, is rejected since it would mirror
        /// space. Example: (-1, -1, 2) has product 2 and is accepted; (-1, 1, 2) throws.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "System.ArgumentException.#ctor(System.String,System.String)")]
        public static Matrix44 Scale(Vector3 scaleFactor)
        {
            bool illegalScaleFactor = Helpers.IsEqual(scaleFactor.X, 0.0, Helpers.DoubleEpsilon) ||
                                      Helpers.IsEqual(scaleFactor.Y, 0.0, Helpers.DoubleEpsilon) ||
                                      Helpers.IsEqual(scaleFactor.Z, 0.0, Helpers.DoubleEpsilon);
            if (illegalScaleFactor) { throw new ArgumentException("Matrix44: Illegal (zero) scaleFactor: " + scaleFactor, "scaleFactor"); }

            bool illegalOrientationswitch = (scaleFactor.X * scaleFactor.Y * scaleFactor.Z) < 0;
            if (illegalOrientationswitch) { throw new ArgumentException("Matrix44: Illegal (inside-out) scaleFactor: " + scaleFactor, "scaleFactor"); }

            return new Matrix44(_RawIdentity) { _a = scaleFactor.X, _f = scaleFactor.Y, _k = scaleFactor.Z };
        }

        /// <summary>
        /// Right-handed rotation about x for column vectors: with radians = π/2, (0, 1, 0) maps to
        /// (0, 0, 1).
        /// </summary>
        public static Matrix44 RotateX(double radians)
        {
            double sinTheta = Math.Sin(radians);
            double cosTheta = Math.Cos(radians);
            return new Matrix44(_RawIdentity) { _f = cosTheta, _g = -sinTheta, _j = sinTheta, _k = cosTheta };
        }

        /// <summary>
        /// Right-handed rotation about y: with radians = π/2, (0, 0, 1) maps to (1, 0, 0).
        /// </summary>
        public static Matrix44 RotateY(double radians)
        {
            double sinTheta = Math.Sin(radians);
            double cosTheta = Math.Cos(radians);
            return new Matrix44(_RawIdentity) { _a = cosTheta, _c = sinTheta, _i = -sinTheta, _k = cosTheta };
        }

        /// <summary>
        /// Right-handed rotation about z: with radians = π/2, (1, 0, 0) maps to (0, 1, 0).
        /// </summary>
        public static Matrix44 RotateZ(double radians)
        {
            double sinTheta = Math.Sin(radians);
            double cosTheta = Math.Cos(radians);
            return new Matrix44(_RawIdentity) { _a = cosTheta, _b = -sinTheta, _e = sinTheta, _f = cosTheta };
        }

        /// <summary>
        /// Rotates by radians about the line through center along axis. The angle is negated for
        /// sine and cosine, and with that sign the entries equal the usual right-handed axis-angle
        /// matrix: for axis (0, 0, 1) localSpin matches RotateZ(radians). axis is normalized first,
        /// so its length does not affect the result.
        /// </summary>
        public static Matrix44 Spin(Vector3 center, Vector3 axis, double radians)
        {
            double sinTheta = Math.Sin(-radians);
            double cosTheta = Math.Cos(-radians);
            double oneMinusCosTheta = 1.0 - cosTheta;
            Vector3 u = axis.Normalize();
            double ux = u.X;
            double uy = u.Y;
            double uz = u.Z;
            Matrix44 localSpin = new Matrix44(_RawIdentity);
            localSpin._a = oneMinusCosTheta * ux * ux + cosTheta;
            localSpin._b = oneMinusCosTheta * ux * uy + sinTheta * uz;
            localSpin._c = oneMinusCosTheta * ux * uz - sinTheta * uy;

            localSpin._e = oneMinusCosTheta * ux * uy - sinTheta * uz;
            localSpin._f = oneMinusCosTheta * uy * uy + cosTheta;
            localSpin._g = oneMinusCosTheta * uy * uz + sinTheta * ux;

            localSpin._i = oneMinusCosTheta * ux * uz + sinTheta * uy;
            localSpin._j = oneMinusCosTheta * uy * uz - sinTheta * ux;
            localSpin._k = oneMinusCosTheta * uz * uz + cosTheta;

            // translateOrigin is Translate(center) and translateFinalCenter is Translate(-center);
            // the product T(center) * R * T(-center) applied to a point first shifts center to the
            // origin, spins, then shifts back, so center itself stays fixed.
            Matrix44 translateOrigin = Translate(center);
            Matrix44 translateFinalCenter = Translate(center.Negate());
            return translateOrigin.Multiply(localSpin).Multiply(translateFinalCenter);
        }

        /// <summary>
        /// Adds xPerY * y to x and zPerY * y to z and leaves y unchanged; xPerY = 2 maps (0, 1, 0)
        /// to (2, 1, 0).
        /// </summary>
        public static Matrix44 ShearAlongY(double xPerY, double zPerY)
        {
            return new Matrix44(_RawIdentity) { _b = xPerY, _j = zPerY };
        }

        /// <summary>
        /// Full projective transform of a point: w comes from row 3 and divides x, y and z. For
        /// affine matrices row 3 is (0, 0, 0, 1), so w is 1 and the result matches Transform34. A w
        /// of zero gives infinities or NaN by double division rather than an exception.
        /// </summary>
        public Vector3 Transform(Vector3 vector)
        {
            double vx = vector.X;
            double vy = vector.Y;
            double vz = vector.Z;
            double w = vx * _m + vy * _n + vz * _o + _p;
            double nx = (vx * _a + vy * _b + vz * _c + _d) / w;
            double ny = (vx * _e + vy * _f + vz * _g + _h) / w;
            double nz = (vx * _i + vy * _j + vz * _k + _l) / w;
            return new Vector3(nx, ny, nz);
        }

        /// <summary>
        /// Lists the current columns as the new rows in the row-major constructor.
        /// </summary>
        public Matrix44 Transpose()
        {
            return new Matrix44(new[] { _a, _e, _i, _m, _b, _f, _j, _n, _c, _g, _k, _o, _d, _h, _l, _p });
        }

        /// <summary>
        /// Normals go through the inverse transpose so they stay perpendicular to the plane after
        /// non-uniform scaling or shear, while the plane's point goes through the ordinary
        /// Transform. Invert throws InvalidOperationException for a singular matrix. Transform34
        /// also adds the inverse transpose's last column, which is the inverse's row 3 and is zero
        /// for affine matrices.
        /// </summary>
        public Plane Transform(Plane plane)
        {
            Matrix44 transform = Invert().Transpose();
            return new Plane(transform.Transform34(plane.Normal), Transform(plane.Point));
        }

        /// <summary>
        /// Applies only the upper-left 2x2, as for 2D directions; z, row 3 and translation are
        /// ignored.
        /// </summary>
        public Vector2 Transform22(Vector2 vector)
        {
            double vx = vector.X;
            double vy = vector.Y;
            double nx = vx * _a + vy * _b;
            double ny = vx * _e + vy * _f;

            return new Vector2(nx, ny);
        }

        /// <summary>
        /// 2D point transform: the upper-left 2x2 plus the x and y offsets _d and _h, with no
        /// homogeneous divide.
        /// </summary>
        public Vector2 Transform23(Vector2 vector)
        {
            double vx = vector.X;
            double vy = vector.Y;
            double nx = vx * _a + vy * _b + _d;
            double ny = vx * _e + vy * _f + _h;

            return new Vector2(nx, ny);
        }

        /// <summary>
        /// Linear part only, for directions and offsets that translation must not move.
        /// </summary>
        public Vector3 Transform33(Vector3 vector)
        {
            double vx = vector.X;
            double vy = vector.Y;
            double vz = vector.Z;
            double nx = vx * _a + vy * _b + vz * _c;
            double ny = vx * _e + vy * _f + vz * _g;
            double nz = vx * _i + vy * _j + vz * _k;

            return new Vector3(nx, ny, nz);
        }

        /// <summary>
        /// Upper three rows without row 3 or the divide.
        /// </summary>
        public Vector3 Transform34(Vector3 vector)
        {
            double vx = vector.X;
            double vy = vector.Y;
            double vz = vector.Z;
            double nx = vx * _a + vy * _b + vz * _c + _d;
            double ny = vx * _e + vy * _f + vz * _g + _h;
            double nz = vx * _i + vy * _j + vz * _k + _l;

            return new Vector3(nx, ny, nz);
        }

        /// <summary>
        /// Returns the axis-aligned box enclosing every transformed corner, so rotating a box
        /// generally enlarges it. Extremes start at Double.MaxValue and Double.MinValue, the most
        /// negative double, so the first corner sets every bound; each CubeCorner value returned by
        /// Enum.GetValues is visited.
        /// </summary>
        public Bounds3 Transform(Bounds3 bounds)
        {
            double left = Double.MaxValue;
            double top = Double.MaxValue;
            double near = Double.MaxValue;
            double right = Double.MinValue;
            double bottom = Double.MinValue;
            double far = Double.MinValue;
            foreach (CubeCorner corner in Enum.GetValues(typeof(CubeCorner))) {
                Vector3 point = Transform(bounds.GetCorner(corner));
                if (point.X < left) { left = point.X; }
                if (point.Y < top) { top = point.Y; }
                if (point.Z < near) { near = point.Z; }
                if (point.X > right) { right = point.X; }
                if (point.Y > bottom) { bottom = point.Y; }
                if (point.Z > far) { far = point.Z; }
            }
            return new Bounds3(left, top, near, right, bottom, far);
        }

        /// <summary>
        /// Lifts the rectangle to a flat box at z = 0 with zero depth, reuses the 3D corner pass,
        /// and keeps only its x and y extremes.
        /// </summary>
        public Bounds2 Transform(Bounds2 bounds)
        {
            Bounds3 tempBounds = Transform(new Bounds3(new Vector3(bounds.LeftTop, 0.0), new Vector3(bounds.Dimensions.Width, bounds.Dimensions.Height, 0.0)));
            return new Bounds2(tempBounds.Left, tempBounds.Right, tempBounds.Top, tempBounds.Bottom);
        }

        /// <summary>
        /// Runs the LU decomposition and discards its result; only its InvalidOperationException
        /// for a zero pivot matters, so the answer agrees with whether Invert would throw.
        /// </summary>
        public bool IsSingular()
        {
            try {
                int[] permutation;
                LUPDecomposition(out permutation);
            }
            catch (InvalidOperationException) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Compares every element with 0.0 using tolerance Helpers.DoubleEpsilon, unlike == which
        /// requires exact matches.
        /// </summary>
        public bool IsZero()
        {
            return Equals(new Matrix44(_RawZero), Helpers.DoubleEpsilon);
        }

        /// <summary>
        /// Solves A x = e_j for each unit vector e_j with the shared LU factors; each solution
        /// becomes column j of the inverse, since index i * 4 + j is row i, column j in the
        /// row-major constructor. A singular matrix throws InvalidOperationException from the
        /// decomposition before any solving.
        /// </summary>
        public Matrix44 Invert()
        {
            //http://geometrictools.com/Documentation/MatrixPerspectiveProjectionFOV.pdf
            //http://mathworld.wolfram.com/LUDecomposition.html
            //http://mathworld.wolfram.com/LUDecompositionwithPivoting.html
            int[] permutation;
            Matrix44 luMatrix = LUPDecomposition(out permutation);
            double[] inverseElements = new double[16];
            for (int j = 0; j < 4; j++) {
                double[] basis = new double[4];
                basis[j] = 1.0;
                double[] vector = LUPSolve(luMatrix, permutation, basis);
                for (int i = 0; i < 4; i++) {
                    inverseElements[i * 4 + j] = vector[i];
                }
            }
            Matrix44 inverse = new Matrix44(inverseElements);
            return inverse;
        }

        /// <summary>
        /// The last column's top three entries, the offset that Translate writes.
        /// </summary>
        public Vector3 TranslationElements()
        {
            return new Vector3(_d, _h, _l);
        }

        /// <summary>
        /// Copies the upper-left 3x3 into an otherwise identity matrix, dropping translation and
        /// row 3. Scale or shear in that block is kept, so the result is a pure rotation only if
        /// the source's 3x3 was.
        /// </summary>
        public Matrix44 RotationElements()
        {
            double[] elements = new double[16];
            elements[0] = _a;
            elements[1] = _b;
            elements[2] = _c;

            elements[4] = _e;
            elements[5] = _f;
            elements[6] = _g;

            elements[8] = _i;
            elements[9] = _j;
            elements[10] = _k;

            elements[15] = 1.0;
            return new Matrix44(elements);
        }

        /// <summary>
        /// Weighted sum of element hashes with distinct primes, so swapped elements usually hash
        /// differently. It matches the exact Equals only: matrices equal under Equals(other,
        /// tolerance) can still hash differently.
        /// </summary>
        public override int GetHashCode()
        {
            return 13 + 17 * _a.GetHashCode() + 19 * _b.GetHashCode() + 23 * _c.GetHashCode() + 29 * _d.GetHashCode() +
                   31 * _e.GetHashCode() + 37 * _f.GetHashCode() + 41 * _g.GetHashCode() + 43 * _h.GetHashCode() +
                   47 * _i.GetHashCode() + 53 * _j.GetHashCode() + 59 * _k.GetHashCode() + 61 * _l.GetHashCode() +
                   67 * _m.GetHashCode() + 71 * _n.GetHashCode() + 73 * _o.GetHashCode() + 79 * _p.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return obj is Matrix44 && Equals((Matrix44)obj);
        }

        /// <summary>
        /// Exact per-element comparison with double.Equals, which treats NaN as equal to NaN,
        /// unlike the == operator on double.
        /// </summary>
        public bool Equals(Matrix44 other)
        {
            return _a.Equals(other._a) && _b.Equals(other._b) && _c.Equals(other._c) && _d.Equals(other._d) &&
                   _e.Equals(other._e) && _f.Equals(other._f) && _g.Equals(other._g) && _h.Equals(other._h) &&
                   _i.Equals(other._i) && _j.Equals(other._j) && _k.Equals(other._k) && _l.Equals(other._l) &&
                   _m.Equals(other._m) && _n.Equals(other._n) && _o.Equals(other._o) && _p.Equals(other._p);
        }

        /// <summary>
        /// Compares element by element with Helpers.IsEqual; all sixteen must pass, and evaluation
        /// stops at the first failure.
        /// </summary>
        public bool Equals(Matrix44 other, double tolerance)
        {
            return Helpers.IsEqual(_a, other._a, tolerance) && Helpers.IsEqual(_b, other._b, tolerance) && Helpers.IsEqual(_c, other._c, tolerance) && Helpers.IsEqual(_d, other._d, tolerance) &&
                   Helpers.IsEqual(_e, other._e, tolerance) && Helpers.IsEqual(_f, other._f, tolerance) && Helpers.IsEqual(_g, other._g, tolerance) && Helpers.IsEqual(_h, other._h, tolerance) &&
                   Helpers.IsEqual(_i, other._i, tolerance) && Helpers.IsEqual(_j, other._j, tolerance) && Helpers.IsEqual(_k, other._k, tolerance) && Helpers.IsEqual(_l, other._l, tolerance) &&
                   Helpers.IsEqual(_m, other._m, tolerance) && Helpers.IsEqual(_n, other._n, tolerance) && Helpers.IsEqual(_o, other._o, tolerance) && Helpers.IsEqual(_p, other._p, tolerance);
        }

        /// <summary>
        /// Delegates to the exact Equals, so == on matrices uses double.Equals semantics, including
        /// NaN equal to NaN.
        /// </summary>
        public static bool operator ==(Matrix44 lhs, Matrix44 rhs)
        {
            return lhs.Equals(rhs);
        }

        public static bool operator !=(Matrix44 lhs, Matrix44 rhs)
        {
            return !lhs.Equals(rhs);
        }

        /// <summary>
        /// Builds the frame of a camera at cameraPosition: z is the look direction, y the up
        /// direction made orthogonal to z, x = y × z, and these become columns with cameraPosition
        /// as translation. Transform therefore maps camera-local coordinates into the space the
        /// inputs are given in.
        /// </summary>
        public static Matrix44 Camera(Vector3 cameraPosition, Vector3 lookDirection, Vector3 upDirection)
        {
            // For OpenGl way, see http://www.cprogramming.com/tutorial/opengl_projection_matrix.html
            // For DirectX way, see http://msdn.microsoft.com/en-us/library/windows/desktop/bb281711(v=vs.85).aspx

            Vector3 z = lookDirection.Normalize();
            Vector3 y = upDirection.Normalize();
            // Adjust up if it is not orthogonal to lookDirection
            double edge = z.DotProduct(y);
            // Removes the part of y along z, then renormalizes. Example: look (0, 0, 1) with up
            // (0, 1, 1) normalized gives a dot of about 0.707, leaving y = (0, 1, 0).
            y = y.Subtract(z.ScalarMultiply(edge)).Normalize();
            // With y = (0, 1, 0) and z = (0, 0, 1), y × z is (1, 0, 0), a right-handed frame.
            Vector3 x = y.CrossProduct(z);
            return LinearCombination(x, y, z, cameraPosition);
        }

        public override string ToString()
        {
            // Values concatenate with the current culture's number format, so the decimal
            // separator can be a comma, the same character that separates values.
            return "{ { " + _a + ", " + _b + ", " + _c + ", " + _d + " }, { " + _e + ", " + _f + ", " + _g + ", " + _h + " }, { " + _i + ", " + _j + ", " + _k + ", " + _l + " }, { " + _m + ", " + _n + ", " + _o + ", " + _p + " } }";
        }

        /// <summary>
        /// Required by IExtensibleDataObject; the serializer stores and reads unknown members here,
        /// and every constructor resets it to null.
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get { return _extensionDataObject; }
            set { _extensionDataObject = value; }
        }

        /// <summary>
        /// Factors P·A = L·U with partial pivoting and packs both into one matrix: entries below
        /// the diagonal are L's multipliers, whose unit diagonal is implied, and entries on and
        /// above it are U. permutation[i] names the original row now at row i. Throws
        /// InvalidOperationException when Helpers.IsEqual finds a pivot column's largest entry
        /// equal to zero within double.Epsilon.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "System.InvalidOperationException.#ctor(System.String)")]
        private Matrix44 LUPDecomposition(out int[] permutation)
        {
            permutation = new[] { 0, 1, 2, 3 };
            double[][] lu = new double[4][];
            for (int row = 0; row < 4; row++) {
                lu[row] = new double[4];
                for (int col = 0; col < 4; col++) {
                    lu[row][col] = Element(row, col);
                }
            }
            for (int i = 0; i < 4; i++) {
                // Find pivot
                double candidate = Math.Abs(lu[i][i]);
                int pivot = i;
                for (int j = i + 1; j < 4; j++) {
                    double newOption = Math.Abs(lu[j][i]);
                    if (newOption > candidate) {
                        candidate = newOption;
                        pivot = j;
                    }
                }
                if (Helpers.IsEqual(candidate, 0.0, double.Epsilon)) {
                    throw new InvalidOperationException("Matrix44: Singular matrix - cannot invert");
                }

                // Swap permutation[i] and permutation[pivot]
                int temp = permutation[i];
                permutation[i] = permutation[pivot];
                permutation[pivot] = temp;

                // Swap lu[i][*] and lu[pivot][*]
                for (int k = 0; k < 4; k++) {
                    double tempValue = lu[i][k];
                    lu[i][k] = lu[pivot][k];
                    lu[pivot][k] = tempValue;
                }

                // Do under-diagonal elimination
                for (int j = i + 1; j < 4; j++) {
                    lu[j][i] /= lu[i][i];
                    for (int k = i + 1; k < 4; k++) {
                        lu[j][k] -= lu[j][i] * lu[i][k];
                    }
                }
            }
            // The returned value is not a transform but the packed LU storage that LUPSolve reads
            // through Element.
            return new Matrix44(lu);
        }

        /// <summary>
        /// Solves A x = basis from the packed factors: forward substitution with the unit lower
        /// triangle after reordering basis by permutation, then back substitution with the upper
        /// triangle. Example: for Identity the permutation stays 0..3, L and U are the identity,
        /// and the result equals basis.
        /// </summary>
        private static double[] LUPSolve(Matrix44 luMatrix, int[] permutation, double[] basis)
        {
            double[] y = new double[4];
            double[] vector = new double[4]; // x in the literature, but that is ambiguous with x-coordinate...

            // L's diagonal is all ones, so y[0] needs no division and each sum uses only the
            // stored entries left of the diagonal.
            y[0] = basis[permutation[0]];
            for (int i = 1; i < 4; i++) {
                double accum = 0.0;
                for (int j = 0; j < i; j++) {
                    accum += luMatrix.Element(i, j) * y[j];
                }
                y[i] = basis[permutation[i]] - accum;
            }

            // Back substitution starts at the bottom row; the divisors are the pivots that passed
            // LUPDecomposition's zero check.
            vector[3] = y[3] / luMatrix.Element(3, 3);
            for (int i = 2; i >= 0; i--) {
                double accum = 0.0;
                for (int j = i + 1; j < 4; j++) {
                    accum += luMatrix.Element(i, j) * vector[j];
                }
                vector[i] = (y[i] - accum) / luMatrix.Element(i, i);
            }
            return vector;
        }
    }
}
