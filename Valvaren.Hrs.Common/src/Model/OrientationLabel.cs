namespace Valvaren.Hrs.Common.Model
{
    /// <summary>
    /// A struct that represents the label of 2D Viewport Orientation Indicators, as well as...
    /// our indication for "Caution" when displaying the Orientation Indicators.
    /// </summary>
    public struct OrientationLabel : System.IEquatable<OrientationLabel>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="label">The String Value for the label (i.e. "A", "H", "S", etc)</param>
        /// <param name="isCaution">Whether to show the caution symbol or not</param>
        public OrientationLabel(string label, bool isCaution)
        {
            // Label text and caution flag are stored as given, with no check of either.
            _label = label;
            _isCaution = isCaution;
        }

        /// <summary>
        /// The string value of the label (i.e. "A", "H", "S", etc)
        /// </summary>
        public string Label
        {
            get { return _label; }
        }

        /// <summary>
        /// Whether we should show the caution symbol or not. 
        /// Caution symbol is shown when a viewport is orientation is not within an acceptable range.
        /// </summary>
        public bool IsCaution
        {
            get { return _isCaution; }
        }

        /// <summary>
        /// Equals
        /// </summary>
        /// <param name="obj">Object to Compare</param>
        /// <returns>True if equal the type, False otherwise</returns>
        public override bool Equals(object obj)
        {
            return obj is OrientationLabel && Equals((OrientationLabel)obj);
        }
        /// <summary>
        /// Equals
        /// </summary>
        /// <param name="other">Object to Compare</param>
        /// <returns>True if equal the type, False otherwise</returns>
        public bool Equals(OrientationLabel other)
        {
            // The label text is compared ordinally and case-sensitively, and the caution flag is
            // part of the value, so the same letter with and without caution gives two different
            // labels.
            return other.Label.Equals(Label) && (other.IsCaution.Equals(IsCaution));
        }
        /// <summary>
        /// == operator.  Test equality, and...
        /// </summary>
        /// <param name="labelA">left-hand OrientationLabel operand.</param>
        /// <param name="labelB">right-hand OrientationLabel operand.</param>
        /// <returns>true if the left and right OrientationLabel labels are equal, otherwise false.</returns>
        public static bool operator ==(OrientationLabel labelA, OrientationLabel labelB)
        {
            return labelA.Equals(labelB);
        }

        /// <summary>
        /// != operator.  Test for inequality, and...
        /// </summary>
        /// <param name="labelA">left-hand OrientationLabel operand.</param>
        /// <param name="labelB">right-hand OrientationLabel operand.</param>
        /// <returns>true if the left and right OrientationLabel labels are unequal, otherwise false.</returns>
        public static bool operator !=(OrientationLabel labelA, OrientationLabel labelB)
        {
            return !labelA.Equals(labelB);
        }

        /// <summary>
        /// GetHashCode
        /// </summary>
        /// <returns>hash code</returns>
        public override int GetHashCode()
        {
            unchecked
            {
                // A bool hashes to 1 for true and 0 for false, so the caution flag adds 19 or
                // nothing; for example "A" with caution hashes exactly 19 higher than "A" without.
                return 13 + 17 * Label.GetHashCode() + 19 * IsCaution.GetHashCode();
            }
        }

        private string _label;
        private bool _isCaution;
    }
}
