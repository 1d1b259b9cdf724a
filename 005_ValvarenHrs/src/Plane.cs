using System;

namespace Valvaren.Hrs
{
    /// <summary>
    /// Represents an infinite 2D plane in 3D space.
    /// </summary>
    public struct Plane : IEquatable<Plane>
    {
        #region fields
        private Vector3 _planeNormal;
        private Vector3 _planePoint;
        private double _distance;
        #endregion fields

        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Plane"/> class based on its
        /// normal <paramref name="unnormalizedPlaneNormal"/> and a point in the plane <paramref name="planePoint"/>.
        /// </summary>
        /// <param name="unnormalizedPlaneNormal">The normal of the plane.</param>
        /// <param name="planePoint">A point in the plane.</param>
        public Plane(Vector3 unnormalizedPlaneNormal, Vector3 planePoint)
        {
            _planeNormal = unnormalizedPlaneNormal.Normalize();
            _planePoint = planePoint;
            // The signed offset of the plane from the origin along the unit normal. Example:
            // normal (0,0,2) and point (3,4,5) give 5.
            _distance = planePoint.DotProduct(_planeNormal);
        }
        #endregion constructors

        #region methods
        /// <summary>
        /// Determines if a line intersects the plane and returns the intersection point.
        /// </summary>
        /// <param name="line">The line to check for plane intersection.</param>
        /// <param name="tolerance">The numerical tolerance to use for the intersection.</param>
        /// <param name="lineIsFinite">True if the line should be treated as a finite (segment); false if the line should be treated as infinite.</param>
        /// <param name="intersection">The intersection point of the lines (if any).</param>
        /// <returns>True if the line intersects the plane; false otherwise.</returns>
        public bool TryGetLineIntersection(Line3 line, double tolerance, bool lineIsFinite, out Vector3 intersection)
        {
            // The out value must be set before either early return; callers get the zero vector on
            // false.
            intersection = new Vector3(0, 0, 0);

            var D = _planeNormal.DotProduct(line.Direction);
            // A near-zero D means the line runs parallel to the plane, so this also returns false
            // when the line lies in the plane. It also keeps the division below away from zero.
            // Because the normal has unit length, D scales with Direction's length.
            if (Math.Abs(D) <= tolerance)
                return false;

            // N is the parameter t where Start + Direction * t meets the plane, measured in units
            // of Direction's length. Example: normal (0,0,1) through (0,0,5) gives Distance 5;
            // Start (0,0,1) and Direction (0,0,8) give D 8 and N (5 - 1) / 8 = 0.5, so the
            // intersection is (0,0,5).
            var N = (_distance - _planeNormal.DotProduct(line.Start)) / D;
            // A finite line is the segment from Start to Start + Direction, so only N in [0, 1]
            // hits it; the epsilon margin keeps hits at either end point from being rejected by
            // rounding.
            if (lineIsFinite && (N < -Helpers.DoubleEpsilon || N > (1D + Helpers.DoubleEpsilon)))
                return false;

            intersection = line.Start + line.Direction.ScalarMultiply(N);

            return true;
        }

        /// <summary>
        /// Treats the line as a finite segment.
        /// </summary>
        public bool TryGetLineIntersection(Line3 line, double tolerance, out Vector3 intersection)
        {
            return TryGetLineIntersection(line, tolerance, true, out intersection);
        }

        /// <summary>
        /// Returns the signed distance from the plane to the given point
        /// </summary>
        /// <param name="point">Point</param>
        /// <returns></returns>
        public double SignedDistanceTo(Vector3 point)
        {
            // Positive on the side the normal points to.
            return Normal.DotProduct(point - Point);
        }

        /// <summary>
        /// Returns the projection of the input vector onto the plane (using the plane's normal)
        /// </summary>
        /// <param name="vector">Vector to project</param>
        /// <returns>Projected vector</returns>
        public Vector3 Projection(Vector3 vector)
        {
            double num = Normal.DotProduct(vector);
            // Removes the part of the vector along the normal. Example: normal (0,0,1) and vector
            // (1,2,3) give (1,2,0).
            return vector.Subtract(Normal.ScalarMultiply(num / Normal.MagnitudeSquared()));
        }

        #endregion methods

        #region properties

        /// <summary>
        /// Gets the normal vector of the plane.  Normalized.
        /// </summary>
        public Vector3 Normal
        {
            get { return _planeNormal; }
        }

        /// <summary>
        /// Gets a point lying on the plane.
        /// </summary>
        public Vector3 Point
        {
            get { return _planePoint; }
        }

        /// <summary>
        /// Gets the distance of the plane to the origin = P.Normal * planePoint.
        /// </summary>
        public double Distance
        {
            get { return _distance; }
        }
        #endregion properties

        #region IEquatable members
        /// <summary>
        /// Compares this plane to a different plane
        /// </summary>
        /// <param name="other">The plane to compare</param>
        /// <returns>True if the planes are equal</returns>
        public bool Equals(Plane other)
        {
            // Compares the stored normal and point, so the same plane built from a different point
            // is not equal. Distance is left out because it follows from these two.
            return _planeNormal.Equals(other._planeNormal) && _planePoint.Equals(other._planePoint);
        }

        /// <summary>
        /// Compares this plane to a different object.
        /// </summary>
        /// <param name="obj">The plane to compare.</param>
        /// <returns>True if the planes are equal.</returns>
        public override bool Equals(object obj)
        {
            return obj is Plane && Equals((Plane)obj);
        }

        /// <summary>
        /// Gets a hash code for the <see cref="Plane"/>.
        /// </summary>
        /// <returns>The hash code for the <see cref="Plane"/>.</returns>
        public override int GetHashCode()
        {
            // Lets the weighted sum wrap on overflow instead of throwing.
            unchecked
            {
                int hashCode = 13;
                hashCode = hashCode + 17 * _planeNormal.GetHashCode();
                hashCode = hashCode + 19 * _planePoint.GetHashCode();
                return hashCode;
            }
        }

        /// <summary>
        /// Tests whether two were planes are equal.
        /// </summary>
        /// <param name="lhs">The left plane to test.</param>
        /// <param name="rhs">The right plane to test.</param>
        /// <returns>True if the planes are equal; false otherwise.</returns>
        public static bool operator ==(Plane lhs, Plane rhs)
        {
            return lhs.Equals(rhs);
        }

        /// <summary>
        /// Tests whether two were planes are not equal.
        /// </summary>
        /// <param name="lhs">The left plane to test.</param>
        /// <param name="rhs">The right plane to test.</param>
        /// <returns>True if the planes are not equal; false otherwise.</returns>
        public static bool operator !=(Plane lhs, Plane rhs)
        {
            return !lhs.Equals(rhs);
        }
        #endregion IEquatable members
    }
}
