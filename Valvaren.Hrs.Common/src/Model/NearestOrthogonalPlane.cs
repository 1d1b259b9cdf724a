using System;

namespace Valvaren.Hrs.Common.Model
{
    /// <summary>
    /// A struct that represents an orthogonal plane (i.e. Axial or Sagittal or Coronal) that is nearest to another plane;
    /// used to determine whether to show a plane in a viewport, or to show an intersection line between planes.
    /// </summary>
    public struct NearestOrthogonalPlane : IEquatable<NearestOrthogonalPlane>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="plane">Our NearestOrthogonalPlane orientation</param>
        /// <param name="angleFromPlane">angle in degree of another orientation from this one</param>
        public NearestOrthogonalPlane(Orientation plane, Double angleFromPlane)
        {
            // Only negative angles are rejected; zero is accepted. The float literal is widened to
            // double before the comparison.
            if (angleFromPlane < 0.0f)
            {
                throw new ArgumentOutOfRangeException("angleFromPlane", "The angle should only be positive.");
            }
            _plane = plane;
            _angleFromPlane = angleFromPlane;
        }

        /// <summary>
        /// Gets our NearestOrthogonalPlane orientation
        /// </summary>
        public Orientation Plane
        {
            get { return _plane; }
        }

        /// <summary>
        /// Gets angle in degree of another orientation from this one
        /// </summary>
        public double AngleFromPlane
        {
            get { return _angleFromPlane; }
        }

        /// <summary>
        /// Equals
        /// </summary>
        /// <param name="obj">Object to Compare</param>
        /// <returns>True if equal the type, False otherwise</returns>
        public override bool Equals(object obj)
        {
            return obj is NearestOrthogonalPlane && Equals((NearestOrthogonalPlane)obj);
        }
        /// <summary>
        /// Equals
        /// </summary>
        /// <param name="other">Object to Compare</param>
        /// <returns>True if equal the type, False otherwise</returns>
        public bool Equals(NearestOrthogonalPlane other)
        {
            // The angle is compared exactly with double.Equals, so two angles that differ only by
            // rounding make the values unequal.
            return other.AngleFromPlane.Equals(AngleFromPlane) && other.Plane.Equals(Plane);
        }
        /// <summary>
        /// GetHashCode
        /// </summary>
        /// <returns>hash code</returns>
        public override int GetHashCode()
        {
            unchecked
            {
                // Hashes the same two fields that Equals compares; unchecked lets the weighted sum
                // wrap instead of throwing.
                return 13 + 17* AngleFromPlane.GetHashCode() + 19*Plane.GetHashCode();
            }
        }
        /// <summary>
        /// == operator.  Test equality, and...
        /// </summary>
        /// <param name="planeA">left-hand NearestOrthogonalPlane operand.</param>
        /// <param name="planeB">right-hand NearestOrthogonalPlane operand.</param>
        /// <returns>true if the left and right NearestOrthogonalPlane domains are equal, otherwise false.</returns>
        public static bool operator ==(NearestOrthogonalPlane planeA, NearestOrthogonalPlane planeB)
        {
            return planeA.Equals(planeB);
        }

        /// <summary>
        /// != operator.  Test for inequality, and...
        /// </summary>
        /// <param name="planeA">left-hand NearestOrthogonalPlane operand.</param>
        /// <param name="planeB">right-hand NearestOrthogonalPlane operand.</param>
        /// <returns>true if the left and right NearestOrthogonalPlane domains are unequal, otherwise false.</returns>
        public static bool operator !=(NearestOrthogonalPlane planeA, NearestOrthogonalPlane planeB)
        {
            return !(planeA.Equals(planeB));
        }
        
        private Orientation _plane;
        private double _angleFromPlane;
    }
}
