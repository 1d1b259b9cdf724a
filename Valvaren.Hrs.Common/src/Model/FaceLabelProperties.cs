using System;

namespace Valvaren.Hrs.Common.Model
{
    /// <summary>
    /// FaceLabelProperties support the OrientationProperty of Image3DViewer's measure only.
    /// </summary>
    public struct FaceLabelProperties : IEquatable<FaceLabelProperties>
    {
        /// <summary>
        /// dot product between the two faces
        /// </summary>
        private double _dotProduct;
        /// <summary>
        /// this face is in front if DotProduct is negative
        /// </summary>
        private string _thisFaceLabel;
        /// <summary>
        /// that face is in the DotProduct direction, if opposite of this, then DP is negative
        /// </summary>
        private string _thatFaceLabel;
        /// <summary>
        /// Built from the array passed to the constructor and exposed only as an
        /// ImmutableCollection.
        /// </summary>
        private ImmutableCollection<Vector3> _cornerCoordinates;

        public FaceLabelProperties(double dotProduct, string thisFaceLabel, string thatFaceLabel, Vector3[] cornerCoordinates)
        {
            _dotProduct = dotProduct;
            _thisFaceLabel = thisFaceLabel;
            _thatFaceLabel = thatFaceLabel;
            _cornerCoordinates = new ImmutableCollection<Vector3>(cornerCoordinates);
        }

        #region equality
        /// <summary>
        /// Equals
        /// </summary>
        /// <param name="obj">Object to Compare</param>
        /// <returns>True if equal the type, False otherwise</returns>
        public override bool Equals(object obj)
        {
            return obj is FaceLabelProperties && Equals((FaceLabelProperties)obj);
        }
        /// <summary>
        /// Equals
        /// </summary>
        /// <param name="other">Object to Compare</param>
        /// <returns>True if equal the type, False otherwise</returns>
        public bool Equals(FaceLabelProperties other)
        {
            // check the corners
            if ((other.CornerCoordinates == null) != (CornerCoordinates == null)
                || (CornerCoordinates != null && other.CornerCoordinates.Count != CornerCoordinates.Count))
            {
                return false;
            }
            // Corners are compared position by position, so the same points listed in another
            // order make the values unequal. The dot product is then compared exactly, with no
            // tolerance, and the labels by ordinal, case-sensitive string comparison.
            for (int i = 0; CornerCoordinates != null && i < other.CornerCoordinates.Count; i++)
            {
                if (!other.CornerCoordinates[i].Equals(CornerCoordinates[i]))
                {
                    return false;
                }
            }

            // corners are the same - now check the DotProduct and Labels
            return other.DotProduct.Equals(DotProduct)
                   && string.Equals(other.ThisFaceLabel, ThisFaceLabel)
                   && string.Equals(other.ThatFaceLabel, ThatFaceLabel);
        }
        /// <summary>
        /// == operator.  Test equality, and...
        /// </summary>
        /// <param name="left">left-hand FaceLabelProperties operand.</param>
        /// <param name="right">right-hand FaceLabelProperties operand.</param>
        /// <returns>true if the left and right FaceLabelProperties domains are equal, otherwise false.</returns>
        public static bool operator ==(FaceLabelProperties left, FaceLabelProperties right)
        {
            return left.Equals(right);
        }
        /// <summary>
        /// != operator.  Test for inequality, and...
        /// </summary>
        /// <param name="left">left-hand FaceLabelProperties operand.</param>
        /// <param name="right">right-hand FaceLabelProperties operand.</param>
        /// <returns>true if the left and right FaceLabelProperties domains are unequal, otherwise false.</returns>
        public static bool operator !=(FaceLabelProperties left, FaceLabelProperties right)
        {
            return !left.Equals(right);
        }

        /// <summary>
        /// GetHashCode
        /// </summary>
        /// <returns>hash code</returns>
        public override int GetHashCode()
        {
            int hash = 13;
            if (CornerCoordinates != null)
            {
                foreach(Vector3 corner in CornerCoordinates)
                {
                    // Corner hashes are summed, so the hash ignores corner order even though
                    // Equals does not; equal values still always get equal hashes.
                    hash += 17 * corner.GetHashCode();
                }
            }
            // By operator precedence this is (hash + 19 * dot-product hash) ^ (23 * this-label
            // hash) ^ (29 * that-label hash). The different weights mean swapping the two labels
            // usually changes the result.
            return hash + 19*DotProduct.GetHashCode()
                   ^ 23*(ThisFaceLabel == null ? 0 : ThisFaceLabel.GetHashCode())
                   ^ 29*(ThatFaceLabel == null ? 0 : ThatFaceLabel.GetHashCode());
        }
        #endregion

        #region Properties

        /// <summary>
        /// dot product between the two faces
        /// </summary>
        public double DotProduct
        {
            get { return _dotProduct; } 
        }

        /// <summary>
        /// this face is in front if DotProduct is negative
        /// </summary>
        public string ThisFaceLabel
        {
            get { return _thisFaceLabel; } 
        }

		/// <summary>
        /// that face is in the DotProduct direction, if opposite of this, then DP is negative
        /// </summary>
        public string ThatFaceLabel
        {
            get { return _thatFaceLabel; } 
        }

        public ImmutableCollection<Vector3> CornerCoordinates
        {
            get { return _cornerCoordinates; }
        }
        #endregion
    }
}
