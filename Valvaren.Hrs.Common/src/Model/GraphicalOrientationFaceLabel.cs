using System;

namespace Valvaren.Hrs.Common.Model
{
    /// <summary>
    /// GraphicalOrientationFaceLabel is a part of a graphical orientation indicator (like L/A/F).  
    /// It contains a Canonical Face's corner coordinates, and its corresponding label.
    /// </summary>
    public struct GraphicalOrientationFaceLabel : IEquatable<GraphicalOrientationFaceLabel>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="cornerCoordinates">The corner coordinates of the face</param>
        /// <param name="label">The (SNOMED) label of that face</param>
        public GraphicalOrientationFaceLabel(ImmutableCollection<Vector3> cornerCoordinates, string label)
        {
            // A face needs at least one corner, so null and empty collections are rejected. The
            // label is not checked here.
            if (cornerCoordinates == null || cornerCoordinates.Count == 0)
            {
                throw new ArgumentException("Invalid corner coordinates were passed given", "cornerCoordinates");
            }

            // The collection is stored by reference, not copied, so this value and the caller
            // share it.
            _cornerCoordinates = cornerCoordinates;
            _label = label;
        }
        
        /// <summary>
        /// Gets the Corner Coordinates for this Canonical Face.
        /// </summary>
        public ImmutableCollection<Vector3> CornerCoordinates
        {
            get { return _cornerCoordinates; }
        }

        /// <summary>
        /// Gets the Label String (SNOMED) for this Canonical Face.
        /// </summary>
        public string Label
        {
            get { return _label; }
        }

        #region equality
        /// <summary>
        /// Equals
        /// </summary>
        /// <param name="obj">Object to Compare</param>
        /// <returns>True if equal the type, False otherwise</returns>
        public override bool Equals(object obj)
        {
            return obj is GraphicalOrientationFaceLabel && Equals((GraphicalOrientationFaceLabel)obj);
        }
        /// <summary>
        /// Equals
        /// </summary>
        /// <param name="other">Object to Compare</param>
        /// <returns>True if equal the type, False otherwise</returns>
        public bool Equals(GraphicalOrientationFaceLabel other)
        {
            if ((other.CornerCoordinates == null) && (CornerCoordinates != null)) return false;
            if ((other.CornerCoordinates != null) && (CornerCoordinates == null)) return false;
            if ((other.CornerCoordinates == null) && (CornerCoordinates == null)) return string.Equals(other.Label, Label);
            if (other.CornerCoordinates.Count != CornerCoordinates.Count) return false;
            // Corners must match one by one in the same order, and then the label must match by
            // ordinal, case-sensitive string comparison.
            for (int i = 0; i < other.CornerCoordinates.Count; i++)
            {
                if (!other.CornerCoordinates[i].Equals(CornerCoordinates[i])) return false;
            }
            return other.Label.Equals(Label);
        }
        /// <summary>
        /// == operator.  Test equality, and...
        /// </summary>
        /// <param name="labelA">left-hand GraphicalOrientationFaceLabel operand.</param>
        /// <param name="labelB">right-hand GraphicalOrientationFaceLabel operand.</param>
        /// <returns>true if the left and right GraphicalOrientationFaceLabel labels are equal, otherwise false.</returns>
        public static bool operator ==(GraphicalOrientationFaceLabel labelA, GraphicalOrientationFaceLabel labelB)
        {
            return labelA.Equals(labelB);
        }

        /// <summary>
        /// != operator.  Test for inequality, and...
        /// </summary>
        /// <param name="labelA">left-hand GraphicalOrientationFaceLabel operand.</param>
        /// <param name="labelB">right-hand GraphicalOrientationFaceLabel operand.</param>
        /// <returns>true if the left and right GraphicalOrientationFaceLabel labels are unequal, otherwise false.</returns>
        public static bool operator !=(GraphicalOrientationFaceLabel labelA, GraphicalOrientationFaceLabel labelB)
        {
            return !(labelA.Equals(labelB));
        }

        /// <summary>
        /// GetHashCode
        /// </summary>
        /// <returns>hash code</returns>
        public override int GetHashCode()
        {
            var hashCode = 13;
            // The hash adds the corner hashes, so it does not depend on their order although
            // Equals does; equal labels still get equal hashes.
            foreach (var corner in CornerCoordinates ?? ImmutableCollection<Vector3>.Empty)
            {
                hashCode += 17 * corner.GetHashCode();
            }
            return hashCode + 19 * (Label == null ? 0 : Label.GetHashCode());
        }
        #endregion

        private ImmutableCollection<Vector3> _cornerCoordinates;
        private string _label;
    }
}
