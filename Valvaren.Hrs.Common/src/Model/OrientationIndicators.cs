namespace Valvaren.Hrs.Common.Model
{
    /// <summary>
    /// A struct that represents the 2D Viewport Orientation Indicators.
    /// </summary>
    public struct OrientationIndicators : System.IEquatable<OrientationIndicators>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="top">The Top OrientationLabel (i.e. "A", "S", "R")</param>
        /// <param name="right">The Right OrientationLabel (i.e. "F", "P", "P")</param>
        /// <param name="bottom">The Bottom OrientationLabel (i.e. "P", "I", "I")</param>
        /// <param name="left">The Left OrientationLabel (i.e. "H", "A", "A")</param>
        public OrientationIndicators(OrientationLabel top, OrientationLabel right, OrientationLabel bottom, OrientationLabel left)
        {
            // Parameters go clockwise from the top: top, right, bottom, left. The examples in the
            // parameter docs pair up by position, so the first view reads "A" on top, "F" right,
            // "P" bottom and "H" left.
            _top = top;
            _right = right;
            _bottom = bottom;
            _left = left;
        }
        
        /// <summary>
        /// Gets the Top OrientationLabel
        /// </summary>
        /// <value>
        /// The top OrientationLabel (i.e. "A", "S", or "R").
        /// </value>
        public OrientationLabel Top
        {
            get { return _top; }
        }

        /// <summary>
        /// Gets the Bottom OrientationLabel
        /// </summary>
        /// <value>
        /// The bottom OrientationLabel (i.e. "P", "I", or "I").
        /// </value>
        public OrientationLabel Bottom
        {
            get { return _bottom; }
        }

        /// <summary>
        /// Gets the Left OrientationLabel
        /// </summary>
        /// <value>
        /// The Left OrientationLabel (i.e. "H", "A", or "A").
        /// </value>
        public OrientationLabel Left
        {
            get { return _left; }
        }

        /// <summary>
        /// Gets the Right OrientationLabel
        /// </summary>
        /// <value>
        /// The Right OrientationLabel (i.e. "F", "P", or "P").
        /// </value>
        public OrientationLabel Right
        {
            get { return _right; }
        }

        /// <summary>
        /// Equals
        /// </summary>
        /// <param name="obj">Object to Compare</param>
        /// <returns>True if equal the type, False otherwise</returns>
        public override bool Equals(object obj)
        {
            return obj is OrientationIndicators && Equals((OrientationIndicators)obj);
        }
        /// <summary>
        /// Equals
        /// </summary>
        /// <param name="other">Object to Compare</param>
        /// <returns>True if equal the type, False otherwise</returns>
        public bool Equals(OrientationIndicators other)
        {
            // All four sides must match, each side's caution flag included, so setting caution on
            // a single side makes the indicators unequal.
            return other.Top.Equals(Top) && (other.Bottom.Equals(Bottom)) && (other.Left.Equals(Left)) && (other.Right.Equals(Right));
        }
        /// <summary>
        /// == operator.  Test equality, and...
        /// </summary>
        /// <param name="indicatorA">left-hand OrientationIndicators operand.</param>
        /// <param name="indicatorB">right-hand OrientationIndicators operand.</param>
        /// <returns>true if the left and right OrientationIndicators domains are equal, otherwise false.</returns>
        public static bool operator ==(OrientationIndicators indicatorA, OrientationIndicators indicatorB)
        {
            return indicatorA.Equals(indicatorB);
        }

        /// <summary>
        /// != operator.  Test for inequality, and...
        /// </summary>
        /// <param name="indicatorA">left-hand OrientationIndicators operand.</param>
        /// <param name="indicatorB">right-hand OrientationIndicators operand.</param>
        /// <returns>true if the left and right OrientationIndicators domains are unequal, otherwise false.</returns>
        public static bool operator !=(OrientationIndicators indicatorA, OrientationIndicators indicatorB)
        {
            return !indicatorA.Equals(indicatorB);
        }

        /// <summary>
        /// GetHashCode
        /// </summary>
        /// <returns>hash code</returns>
        public override int GetHashCode()
        {
            unchecked
            {
                // Each side has its own weight (17 top, 19 bottom, 23 left, 29 right), so the same
                // labels moved onto other sides usually hash differently.
                return 13 + 17 * Top.GetHashCode() + 19 * Bottom.GetHashCode() + 23 * Left.GetHashCode() + 29 * Right.GetHashCode();
            }            
        }
        private OrientationLabel _top;
        private OrientationLabel _right;
        private OrientationLabel _bottom;
        private OrientationLabel _left;
    }
}
