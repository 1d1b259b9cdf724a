using System.Runtime.Serialization;

namespace Valvaren.Hrs
{
    /// <summary>
    /// Describes the changes in window and level based on manipulator offset.
    /// </summary>
    [DataContract( Name = "DicomWindowLevelRangeDescriptor", Namespace = "http://www.imaging.example/Valvaren.Hrs/2009/08" )]
    public class DicomWindowLevelRangeDescriptor : RangeDescriptor
    {
        #region Constructor

        /// <summary>
        /// Both factors start at zero.
        /// </summary>
        public DicomWindowLevelRangeDescriptor()
            : this( 0.0d, 0.0d )
        {
        }

        /// <summary>
        /// Initializes a new <c>DicomWindowLevelRangeDescriptor</c>.
        /// </summary>
        /// <param name="windowAdjustmentFactor">The window adjustment factor to apply to the range.</param>
        /// <param name="levelAdjustmentFactor">The level adjustment factor to apply to the range.</param>
        public DicomWindowLevelRangeDescriptor( double windowAdjustmentFactor, double levelAdjustmentFactor )
            : base( windowAdjustmentFactor, levelAdjustmentFactor )
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Generates a new object without changing the current descriptor.
        /// </summary>
        /// <param name="value">The factor to set the window adjustment factor to.</param>
        /// <returns>A new object with specified factor.</returns>
        public override RangeDescriptor WithWindowAdjustmentFactor( double value )
        {
            // Descriptors are treated as immutable. Each With method returns a new DICOM
            // descriptor that copies the other factor unchanged, so callers holding a
            // RangeDescriptor keep DICOM semantics through any chain of With calls.
            return new DicomWindowLevelRangeDescriptor( value, LevelAdjustmentFactor );
        }

        /// <summary>
        /// Generates a new object without changing the current descriptor.
        /// </summary>
        /// <param name="value">The factor to set the level adjustment factor to.</param>
        /// <returns>A new object with specified factor.</returns>
        public override RangeDescriptor WithLevelAdjustmentFactor( double value )
        {
            return new DicomWindowLevelRangeDescriptor( WindowAdjustmentFactor, value );
        }

        /// <summary>
        /// Determines whether two <c>DicomWindowLevelRangeDescriptor</c> objects are equal.
        /// </summary>
        /// <param name="obj">The object to compare.</param>
        /// <returns>
        /// <c>true</c> if the two <c>DicomWindowLevelRangeDescriptor</c> are equal; 
        /// otherwise <c>false</c>.
        /// </returns>
        public override bool Equals( object obj )
        {
            // A MinMaxRangeDescriptor with the same factors fails this cast and compares unequal,
            // so the two descriptor kinds never match each other.
            DicomWindowLevelRangeDescriptor range = obj as DicomWindowLevelRangeDescriptor;
            if ( range == null )
            {
                return false;
            }
            // The factors are compared as exact doubles. A value computed as 0.1 + 0.2 does not
            // equal a stored 0.3.
            return WindowAdjustmentFactor == range.WindowAdjustmentFactor &&
                   LevelAdjustmentFactor == range.LevelAdjustmentFactor;
        }

        /// <summary>
        /// Serves as a hash function for a particular type. <see cref="M:System.Object.GetHashCode"/> is suitable for 
        /// use in hashing algorithms and data structures such as a hash table.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // The weights differ so that swapped factors usually hash apart. For example, (1, 2)
            // and (2, 1) give different sums. This uses the same two fields as Equals, so equal
            // descriptors hash alike. The arithmetic wraps on overflow in the default unchecked
            // context.
            return 13 + 17 * WindowAdjustmentFactor.GetHashCode() + 19 * LevelAdjustmentFactor.GetHashCode();
        }

        #endregion
    }
}
