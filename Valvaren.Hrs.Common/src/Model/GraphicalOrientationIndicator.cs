namespace Valvaren.Hrs.Common.Model
{
    /// <summary>
    /// A struct that represents the GraphicalOrientationIndicator.
    /// </summary>
    public struct GraphicalOrientationIndicator : System.IEquatable<GraphicalOrientationIndicator>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="xAxis">Right/Lateral/Left face label</param>
        /// <param name="yAxis">Anterior/Anterior/Posterior face label</param>
        /// <param name="zAxis">Foot/Superior/Head face label</param>
        public GraphicalOrientationIndicator(GraphicalOrientationFaceLabel xAxis, GraphicalOrientationFaceLabel yAxis, GraphicalOrientationFaceLabel zAxis)
        {
            // The three face labels are stored as given; any validation is the one done when each
            // face label was built.
            _xAxis = xAxis;
            _yAxis = yAxis;
            _zAxis = zAxis;
        }

        /// <summary>
        /// The X-Axis GraphicalOrientationFaceLabel
        /// (i.e. Right/Lateral/Left label).  
        /// </summary>
        public GraphicalOrientationFaceLabel XAxis
        {
            get { return _xAxis; }
        }

        /// <summary>
        /// The Y-Axis GraphicalOrientationFaceLabel
        /// (i.e. Anterior/Anterior/Posterior label).  
        /// </summary>
        public GraphicalOrientationFaceLabel YAxis
        {
            get { return _yAxis; }
        }

        /// <summary>
        /// The Z-Axis GraphicalOrientationFaceLabel
        /// (i.e. Foot/Superior/Head label).  
        /// </summary>
        public GraphicalOrientationFaceLabel ZAxis
        {
            get { return _zAxis; }
        }

        /// <summary>
        /// Equals
        /// </summary>
        /// <param name="obj">Object to Compare</param>
        /// <returns>True if equal the type, False otherwise</returns>
        public override bool Equals(object obj)
        {
            return obj is GraphicalOrientationIndicator && Equals((GraphicalOrientationIndicator)obj);
        }
        /// <summary>
        /// Equals
        /// </summary>
        /// <param name="other">Object to Compare</param>
        /// <returns>True if equal the type, False otherwise</returns>
        public bool Equals(GraphicalOrientationIndicator other)
        {
            // Equal only when each axis matches the same axis of the other value, so the same
            // three face labels assigned to different axes compare unequal.
            return other.XAxis.Equals(XAxis) && (other.YAxis.Equals(YAxis)) && (other.ZAxis.Equals(ZAxis));
        }
        /// <summary>
        /// == operator.  Test equality, and...
        /// </summary>
        /// <param name="indicatorA">left-hand GraphicalOrientationIndicator operand.</param>
        /// <param name="indicatorB">right-hand GraphicalOrientationIndicator operand.</param>
        /// <returns>true if the left and right GraphicalOrientationIndicator domains are equal, otherwise false.</returns>
        public static bool operator ==(GraphicalOrientationIndicator indicatorA, GraphicalOrientationIndicator indicatorB)
        {
            return indicatorA.Equals(indicatorB);
        }

        /// <summary>
        /// != operator.  Test for inequality, and...
        /// </summary>
        /// <param name="indicatorA">left-hand GraphicalOrientationIndicator operand.</param>
        /// <param name="indicatorB">right-hand GraphicalOrientationIndicator operand.</param>
        /// <returns>true if the left and right GraphicalOrientationIndicator domains are unequal, otherwise false.</returns>
        public static bool operator !=(GraphicalOrientationIndicator indicatorA, GraphicalOrientationIndicator indicatorB)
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
                // Each axis has its own weight (17, 19, 23), so moving a face label to another
                // axis usually changes the hash. Unchecked lets the weighted sum wrap instead of
                // throwing when overflow checking is on.
                return 13 + 17 * XAxis.GetHashCode() + 19 * YAxis.GetHashCode() + 23 * ZAxis.GetHashCode();
            }            
        }

        private GraphicalOrientationFaceLabel _xAxis;
        private GraphicalOrientationFaceLabel _yAxis;
        private GraphicalOrientationFaceLabel _zAxis;
    }
}
