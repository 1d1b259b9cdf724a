using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace Valvaren.Hrs
{
    /// <summary>
    /// A struct representing a 2D ellipse specified by
    /// a center and semi-axes described by vectors (each full semiaxis should be twice its corresponding member)
    /// It is assumed that the two axes are perpendicular to each other.
    /// If e.g., HalfAxis1 is precisely horizontal and HalfAxis2 is precisely vertical, then Center is the center of that ellipse
    /// </summary>
    public struct Ellipse2 : IEquatable<Ellipse2>
    {
        /// <summary>
        /// Center of ellipse
        /// </summary>
        private Vector2 _center;

        /// <summary>
        /// Half axis vector 1
        /// </summary>
        private Vector2 _halfAxis1;

        /// <summary>
        /// Half axis vector 2
        /// </summary>
        private Vector2 _halfAxis2;

        /// <summary>
        /// Initializes a new instance of the <see cref="Ellipse2"/> struct.
        /// </summary>
        /// <param name="center">The center.</param>
        /// <param name="halfAxis1">The half axis1.</param>
        /// <param name="halfAxis2">The half axis2.</param>
        public Ellipse2(Vector2 center, Vector2 halfAxis1, Vector2 halfAxis2)
        {
            // The axes are stored as given and then checked. The constructor throws if they are
            // measurably not perpendicular.
            _center = center;
            _halfAxis1 = halfAxis1;
            _halfAxis2 = halfAxis2;

            // Must run after the fields are assigned, since it reads them.
            CheckAxes();
        }

        /// <summary>
        /// Gets Center. Returns the ellipse's center.
        /// </summary>
        public Vector2 Center
        {
            get
            {
                return _center;
            }
        }

        /// <summary>
        /// Gets HalfAxis1. 
        /// One of the half-axes (from the center to the perimeter).
        /// </summary>
        public Vector2 HalfAxis1
        {
            get
            {
                return _halfAxis1;
            }
        }

        /// <summary>
        /// Gets HalfAxis2. 
        /// The other half-axis (from the center to the perimeter).
        /// </summary>
        public Vector2 HalfAxis2
        {
            get
            {
                return _halfAxis2;
            }
        }

        /// <summary>
        /// Gets Orthogonality Tolerance
        /// </summary>
        public static double OrthogonalityToleranceInRadians
        {
            get
            {
                // About 0.057 degrees either side of a right angle.
                return 1.0e-3;
            }
        }

        #region Public _operator function

        /// <summary>
        /// Equal to operator, checks whether the first Ellipse2 object has the same values with the second one
        /// </summary>
        /// <param name="firstEllipse2">first Ellipse2 object</param>
        /// <param name="secondEllipse2">second Ellipse2 object</param>
        /// <returns>true if the two objects have the values</returns>
        public static bool operator ==(Ellipse2 firstEllipse2, Ellipse2 secondEllipse2)
        {
            return firstEllipse2.Equals(secondEllipse2);
        }

        /// <summary>
        /// Not equal to operator, checks whether the first Ellipse2 object do not have the same values with the second one
        /// </summary>
        /// <param name="firstEllipse2">first Ellipse2 object</param>
        /// <param name="secondEllipse2">second Ellipse2 object</param>
        /// <returns>true if the two objects do not have the values</returns>
        public static bool operator !=(Ellipse2 firstEllipse2, Ellipse2 secondEllipse2)
        {
            return !firstEllipse2.Equals(secondEllipse2);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Test for exact equality with another Ellipse2.  Override of base method
        /// </summary>
        /// <param name="obj">The other object (which should be an Ellipse2)</param>
        /// <returns>True if both objects are exactly equal</returns>
        public override bool Equals(object obj)
        {
            return obj is Ellipse2 && Equals((Ellipse2)obj);
        }

        /// <summary>
        /// Test for exact equality with another Ellipse2 
        /// </summary>
        /// <param name="other">The other Ellipse2 to compare with</param>
        /// <returns>True if both objects are exactly equal</returns>
        public bool Equals(Ellipse2 other)
        {
            // Exact comparison. Two ellipses with the same shape but swapped or negated axes are
            // not equal.
            return
                _center.Equals(other._center) &&
                _halfAxis1.Equals(other._halfAxis1) &&
                _halfAxis2.Equals(other._halfAxis2);
        }

        /// <summary>
        /// Test for equality with another Ellipse2  
        /// to a given tolerance
        /// </summary>
        /// <param name="other">The other Ellipse2 to compare with</param>
        /// <param name="tolerance">Two values are identical if there difference is equal to or less than this tolerance</param>
        /// <returns>True if both objects are exactly equal to a given tolerance</returns>
        public bool Equals(Ellipse2 other, double tolerance)
        {
            return
                _center.Equals(other._center, tolerance) &&
                _halfAxis1.Equals(other._halfAxis1, tolerance) &&
                _halfAxis2.Equals(other._halfAxis2, tolerance);
        }

        /// <summary>
        /// The hash function override.
        /// </summary>
        /// <returns>An index used for matching equivalents</returns>
        public override int GetHashCode()
        {
            // Some prime numbers for use in Hash.
            const int SeedOffsetBasis = 13;
            const int Prime1 = 17;
            const int Prime2 = 23;
            const int Prime3 = 29;

            // Each member hash gets its own multiplier, so swapping the two axes usually changes
            // the hash. The sum wraps on overflow in the default unchecked context.
            return SeedOffsetBasis +
                Prime1 * _center.GetHashCode() +
                Prime2 * _halfAxis1.GetHashCode() +
                Prime3 * _halfAxis2.GetHashCode();
        }

        /// <summary>
        /// Area of an ellipse is pi * r1 * r2 where r1 and r2 are the radii
        /// </summary>
        /// <returns>returns the area of the ellipse</returns>
        public double Area()
        {
            // Uses only the axis lengths, so the direction of the axes does not matter. Example:
            // axes (3, 0) and (0, 2) give 6 * pi, about 18.85.
            return Math.PI * _halfAxis1.Magnitude() * _halfAxis2.Magnitude();
        }

        /// <summary>
        /// Approx Perimeter of the ellipse given the two semi-axes, calculated using Ramanujan's first approximation formula. 
        /// Ramanuhan approximation is pi * (a + b) * (1 + (3 * h) / (10 + sqrt(4 - 3 * h))) where h = ((a - b)^2 / (a + b)^2)
        /// </summary>
        /// <returns>The approximated perimeter of the ellipse</returns>
        public double Perimeter()
        {
            double semiAxis1 = _halfAxis1.Magnitude();
            double semiAxis2 = _halfAxis2.Magnitude();

            // Without this check, two zero axes would make h zero divided by zero, which is NaN.
            // If only one axis is zero, h is 1 and the result is pi * a * 14 / 11.
            if (Helpers.IsEqual(semiAxis1, 0.0, Helpers.DoubleEpsilon) &&
                Helpers.IsEqual(semiAxis2, 0.0, Helpers.DoubleEpsilon))
            {
                // Both axes are zero, so this is a single point
                return 0.0;
            }

            // h runs from 0 for a circle to 1 when one axis is zero. Example: axes 3 and 1 give h
            // = 4 / 16 = 0.25.
            double h = ((semiAxis1 - semiAxis2) * (semiAxis1 - semiAxis2)) / ((semiAxis1 + semiAxis2) * (semiAxis1 + semiAxis2));

            // For axes 3 and 1 this is pi * 4 * (1 + 0.75 / (10 + sqrt(3.25))), about 13.365. For
            // a circle, h is 0 and the formula reduces to 2 * pi * r.
            return Math.PI * (semiAxis1 + semiAxis2) * (1 + ((3 * h) / (10 + Math.Sqrt(4 - (3 * h)))));
        }

        /// <summary>
        /// Is the given point contained within this ellipse2
        /// </summary>
        /// <param name="point">the point to test</param>
        /// <returns>True if the point is contained by this ellipse2</returns>
        public bool Contains(Vector2 point)
        {
            // Find the rotation so that this ellipse is to align to the x-axis
            Matrix44 rotationMatrix = Matrix44.RotateZ(_halfAxis1.PolarAngle());

            // Transform the points so that we are in a coordinate system where we know that the half axes align with the axes, 
            // and where the center is at the origin
            Vector2 location = rotationMatrix.Transform23(point.Subtract(_center));
            // The final test is strict. With axes (2, 0) and (0, 1), the point (1, 0) scores 0.25
            // and is inside, while (2, 0) scores exactly 1 and is outside.
            double x = location.X;
            double y = location.Y;

            // Compute the scale relative to the untransformed situation
            double radius1Squared = _halfAxis1.MagnitudeSquared();
            double radius2Squared = _halfAxis2.MagnitudeSquared();

            // This check must come before the division below, which would otherwise divide by
            // zero. As a result, a degenerate ellipse never contains any point.
            if (Helpers.IsEqual(radius1Squared, 0.0, Helpers.DoubleEpsilon) ||
                Helpers.IsEqual(radius2Squared, 0.0, Helpers.DoubleEpsilon))
            {
                // One of radii is 0, which means that a line or a point passing through the origin is the same as an Ellipse2.  Will return
                // false because at origin, we decide that the shape is empty
                return false;
            }

            // Do the math test
            return ((x * x) / radius1Squared + (y * y) / radius2Squared) < 1.0;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Check that the axes are orthogonal to each other
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "System.ArgumentException.#ctor(System.String)")]
        private void CheckAxes()
        {
            // When AngleInRadiansIsValid reports false, the check is skipped and the axes are
            // accepted untested.
            if (!_halfAxis1.AngleInRadiansIsValid(_halfAxis2))
            {
                return;
            }

            double theta = _halfAxis1.AngleInRadians(_halfAxis2);
            // The angle must lie within OrthogonalityToleranceInRadians of pi / 2. The message is
            // formatted with invariant culture.
            if (!Helpers.IsEqual(theta, Math.PI / 2.0, OrthogonalityToleranceInRadians))
            {
                throw new ArgumentException(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        "Ellipse2: Axes not at right angles:\nAxis1: {0} Axis2: {1}",
                        _halfAxis1,
                        _halfAxis2));
            }
        }

        #endregion
    }
}
