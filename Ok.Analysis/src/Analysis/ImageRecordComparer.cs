using System;
using System.Collections.Generic;

namespace Ok.Analysis
{
    /// <summary>
    /// Compares given ImageRecords.
    /// </summary>
    class ImageRecordComparer : IComparer<ImageRecord>
    {
        /// <summary>
        /// Compares two records.
        /// </summary>
        /// <param name="x">The first value.</param>
        /// <param name="y">The second value.</param>
        /// <returns>Less than 0 if x comes before y, greater than 0 if x comes after y, 0 if x and y are equivalent.</returns>
        public int Compare(ImageRecord x, ImageRecord y)
        {
            // Sorts ascending by location. Equal locations compare as 0, and NaN sorts before
            // every number. A null record throws NullReferenceException.
            return x.LocationAlongNormal.CompareTo(y.LocationAlongNormal);
        }
    }
}
