using System;

namespace Valvaren.Hrs.Common.Model
{
    /// <summary>
    /// A struct that represents a Measurement Domain.  
    /// The two components of a domain are:
    /// a) the Matrix44 that transforms pixels in the domain into patient coordinate space.  
    /// b) an IntegerBounds2 that represents the size of the domain in pixel-space.
    /// </summary>
    public struct MeasurementDomain: IEquatable<MeasurementDomain>
    {
        /// <summary>
        /// Constructor for Measurement Domain.
        /// </summary>
        /// <param name="measurementToPatient">transformation for this measurement domain.</param>
        /// <param name="measurementBounds">bounds size of this measurement domain (in pixel dimensions).</param>
        public MeasurementDomain(Matrix44 measurementToPatient, IntegerBounds2 measurementBounds)
        {
            // Nothing ties the bounds to the matrix; the pair is stored exactly as passed.
            _measurementToPatient = measurementToPatient;
            _measurementBounds = measurementBounds;
        }

        /// <summary>
        /// GetHashCode
        /// </summary>
        /// <returns>hash code</returns>
        public override int GetHashCode()
        {
            unchecked
            {
                // Unchecked so the weighted sum wraps rather than throwing under overflow
                // checking. The hash follows the exact Equals only, not the tolerance overload.
                return 13 + 17 * _measurementBounds.GetHashCode() + 19 * _measurementToPatient.GetHashCode();
            }
        }

        /// <summary>
        /// Equals
        /// </summary>
        /// <param name="obj">Object to Compare</param>
        /// <returns>True if equal the type, False otherwise</returns>
        public override bool Equals(object obj)
        {
            return obj is MeasurementDomain && Equals((MeasurementDomain)obj);
        }

        /// <summary>
        /// Equals
        /// </summary>
        /// <param name="other">Object to Compare</param>
        /// <returns>True if equal the type, False otherwise</returns>
        public bool Equals(MeasurementDomain other)
        {
            // Both parts must match exactly; a matrix produced by floating-point arithmetic may
            // differ in its last bits, which the tolerance overload below allows for.
            return _measurementBounds.Equals(other._measurementBounds) && _measurementToPatient.Equals(other._measurementToPatient);
        }

        /// <summary>
        /// Determine whether the two measurement domains are within the specified tolerance.
        /// </summary>
        /// <param name="other">the other MeasurementDomain for comparison</param>
        /// <param name="tolerance">the tolerance to use when comparing</param>
        /// <returns>true: if the measurement domains are within the specified tolerance, false: otherwise</returns>
        public bool Equals(MeasurementDomain other, double tolerance)
        {
            // The bounds are integer pixel sizes and must still match exactly; only the matrix is
            // compared within the tolerance. Domains equal under this overload can have different
            // hash codes, so it is not suited to keying hashed collections.
            return _measurementBounds.Equals(other._measurementBounds) && _measurementToPatient.Equals(other._measurementToPatient, tolerance);
        }

        /// <summary>
        /// == operator.  Test equality, and...
        /// </summary>
        /// <param name="domainA">left-hand Measurement domain operand.</param>
        /// <param name="domainB">right-hand Measurement domain operand.</param>
        /// <returns>true if the left and right Measurement domains are equal, otherwise false.</returns>
        public static bool operator ==(MeasurementDomain domainA, MeasurementDomain domainB)
        {
            return domainA.Equals(domainB);
        }

        /// <summary>
        /// != operator.  Test for inequality, and...
        /// </summary>
        /// <param name="domainA">left-hand Measurement domain operand.</param>
        /// <param name="domainB">right-hand Measurement domain operand.</param>
        /// <returns>true if the left and right Measurement domains are unequal, otherwise false.</returns>
        public static bool operator !=(MeasurementDomain domainA, MeasurementDomain domainB)
        {
            return !domainA.Equals(domainB);
        }


        /// <summary>
        /// Gets a the Matrix44 that represents the transformation of this Measurement Domain.
        /// </summary>
        public Matrix44 MeasurementToPatient
        {
            get { return _measurementToPatient; }
        }

        /// <summary>
        /// Gets a IntegerBounds2 that represents the bounds size of this Measurement Domain 
        /// (in pixel dimensions).
        /// </summary>
        public IntegerBounds2 MeasurementBounds
        {
            get { return _measurementBounds; }
        }

        private Matrix44 _measurementToPatient;
        private IntegerBounds2 _measurementBounds;
    }
}
