using System.Runtime.Serialization;

namespace Valvaren.Hrs
{
    /// <summary>
    /// Describes the changes in window and level based on manipulator offset.
    /// </summary>
    [DataContract( Name = "MinMaxRangeDescriptor", Namespace = "http://www.imaging.example/Valvaren.Hrs/2009/08" )]
    public class MinMaxRangeDescriptor : RangeDescriptor
    {
        #region Constructor

        /// <summary>
        /// Both factors start at zero.
        /// </summary>
        public MinMaxRangeDescriptor()
            : this( 0.0d, 0.0d )
        {
        }

        /// <summary>
        /// Initializes a new <c>MinMaxRangeDescriptor</c>.
        /// </summary>
        /// <param name="windowAdjustmentFactor">The window adjustment factor to apply to the range.</param>
        /// <param name="levelAdjustmentFactor">The level adjustment factor to apply to the range.</param>
        public MinMaxRangeDescriptor( double windowAdjustmentFactor, double levelAdjustmentFactor )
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
            // Returns a new min/max descriptor and leaves this one unchanged. The level factor is
            // carried over as is, so chained With calls on a RangeDescriptor reference stay
            // min/max.
            return new MinMaxRangeDescriptor( value, LevelAdjustmentFactor );
        }

        /// <summary>
        /// Generates a new object without changing the current descriptor.
        /// </summary>
        /// <param name="value">The factor to set the level adjustment factor to.</param>
        /// <returns>A new object with specified factor.</returns>
        public override RangeDescriptor WithLevelAdjustmentFactor( double value )
        {
            return new MinMaxRangeDescriptor( WindowAdjustmentFactor, value );
        }

        /// <summary>
        /// Determines whether two <c>MinMaxRangeDescriptor</c> objects are equal.
        /// </summary>
        /// <param name="obj">The object to compare.</param>
        /// <returns>
        /// <c>true</c> if the two <c>MinMaxRangeDescriptor</c> are equal; 
        /// otherwise <c>false</c>.
        /// </returns>
        public override bool Equals( object obj )
        {
            // A DicomWindowLevelRangeDescriptor is a sibling type, not a subclass, so this cast
            // yields null for it. Equal factors alone never make the two kinds equal.
            MinMaxRangeDescriptor range = obj as MinMaxRangeDescriptor;
            if ( range == null )
            {
                return false;
            }
            // The comparison is exact on both doubles. Values that differ only by rounding are
            // unequal.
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
            // The formula matches the DICOM descriptor's, so a min/max and a DICOM descriptor with
            // the same factors share a hash code while Equals keeps them apart. The different
            // weights separate swapped pairs such as (1, 2) and (2, 1).
            return 13 + 17 * WindowAdjustmentFactor.GetHashCode() + 19 * LevelAdjustmentFactor.GetHashCode();
        }

        #endregion
    }
}
