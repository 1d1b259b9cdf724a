namespace Ok.Primitives {
    using System;
    using System.Diagnostics.CodeAnalysis;

    #region Helpers class

    /// <summary>
    /// Helper methods for common data presentations, handling conversion, and
    /// other common operations.
    /// </summary>
    public static class Helpers {
        #region public properties

        /// <summary>
        /// The smallest difference between a <c>1.0f</c> and a larger
        /// <see langword="float"/> that can be represented in
        /// <see langword="float"/>.
        /// </summary>
        public static float SingleEpsilon {
            get {
                // This is 2 to the power of -23, the gap between 1.0f and the next float.
                return 1.192092896e-07F;
            }
        }

        /// <summary>
        /// The smallest difference between a <c>1.0</c> and a larger
        /// <see langword="double"/> that can be represented in
        /// <see langword="double"/>.
        /// </summary>
        public static double DoubleEpsilon {
            get {
                // 2 to the power of -52 is about 2.22e-16, the gap between 1.0 and the next
                // double.
                return Math.Pow(2, -52);
            }
        }

        #endregion

        #region determining fp value equality

        /// <summary>
        /// Determine whether two <see langword="float"/>s are equal within
        /// the smallest <see langword="float"/> value <c>1.0f</c> increases
        /// by.
        /// </summary>
        /// <param name="first">First value.</param>
        /// <param name="second">Second value.</param>
        public static bool IsEqual(float first, float second) {
            // The tolerance is absolute, so for values far above 1 it amounts to exact equality,
            // for example 1000.0f and its next float differ by about 6e-5.
            return IsEqual(first, second, SingleEpsilon);
        }

        /// <summary>
        /// Determine where two <see langword="float"/>s are within a
        /// <see langword="float"/> <paramref name="tolerance"/> of one
        /// another.
        /// </summary>
        /// <param name="first">First value.</param>
        /// <param name="second">Second value.</param>
        /// <param name="tolerance">
        /// The maximum difference of these two values that determine them
        /// as equal.
        /// </param>
        public static bool IsEqual(float first, float second, float tolerance) {
            // A NaN on either side makes the difference NaN and the result false, even for the
            // same NaN.
            return Math.Abs(first - second) <= tolerance;
        }

        /// <summary>
        /// Determine whether two <see langword="double"/>s are equal within
        /// the smallest <see langword="double"/> value <c>1.0</c> increases
        /// by.
        /// </summary>
        /// <param name="first">First value.</param>
        /// <param name="second">Second value.</param>
        public static bool IsEqual(double first, double second) {
            // Same absolute tolerance as the float form, so it fits values near 1 only.
            return IsEqual(first, second, DoubleEpsilon);
        }

        /// <summary>
        /// Determine whether two <see langword="double"/>s are within a
        /// <see langword="double"/> <paramref name="tolerance"/> of one
        /// another.
        /// </summary>
        /// <param name="first">First value.</param>
        /// <param name="second">Second value.</param>
        /// <param name="tolerance">
        /// The maximum difference of these two values that determine them
        /// as equal.
        /// </param>
        public static bool IsEqual(double first, double second, double tolerance) {
            // The comparison is inclusive: a difference exactly equal to the tolerance counts as
            // equal.
            return Math.Abs(first - second) <= tolerance;
        }

        #endregion
    }

    #endregion
}
