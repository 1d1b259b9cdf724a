namespace Valvaren.Hrs
{
    using System;
    using System.Collections.Generic;

    using Valvaren.Hrs.DomainObjects;

    /// <summary>
    /// Provides a means to determine if two FloatingWindowInformation objects are equal based
    /// on the modality and resolution.
    /// </summary>
    internal sealed class FloatingWindowInformationEquality : IEqualityComparer<FloatingWindowInformation>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FloatingWindowInformationEquality"/> class.
        /// </summary>
        public FloatingWindowInformationEquality()
        {
        }

        /// <summary>
        /// Compare two FloatingWindowInformation and determine if they are equal according to
        /// resolution and modality.
        /// </summary>
        /// <param name="x">
        /// The first <see cref="FloatingWindowInformation" /> to compare.
        /// </param>
        /// <param name="y">
        /// The second <see cref="FloatingWindowInformation"/> to compare.
        /// </param>
        /// <returns>
        /// True if the two <see cref="FloatingWindowInformation"/> objects are equal.
        /// </returns>
        public bool Equals(FloatingWindowInformation x, FloatingWindowInformation y)
        {
            // Resolution must match exactly, since Rect equality compares each double. Modality
            // codes match regardless of case, so "ct" and "CT" are equal. A null argument or a
            // null Modality throws rather than returning false.
            return x.Resolution == y.Resolution
                && string.Compare(x.Modality.Code, y.Modality.Code, StringComparison.OrdinalIgnoreCase) == 0;
        }

        /// <summary>
        /// Generate a hash code for the <see cref="FloatingWindowInformation"/>.
        /// </summary>
        /// <param name="x">
        /// The <see cref="FloatingWindowInformation"/> for which to generate a hash code.
        /// </param>
        /// <returns>
        /// The hash code for the <see cref="FloatingWindowInformation"/>.
        /// </returns>
        public int GetHashCode(FloatingWindowInformation x)
        {
            // XOR combines the two parts, so an entry's hash depends on the Rect values and on
            // Modality's own hash.
            return x.Resolution.GetHashCode() ^ x.Modality.GetHashCode();
        }
    }
}
