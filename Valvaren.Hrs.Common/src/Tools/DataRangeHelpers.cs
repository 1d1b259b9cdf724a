namespace Valvaren.Hrs.Common.Tools
{
    using Valvaren.Hrs.DomainObjects.Annotations;

    using IImage = Valvaren.Hrs.DomainObjects.IImage;

    public static class DataRangeHelpers
    {
        /// <summary>
        /// Calculates the image's Normalized data range from the image normalized range by
        /// subtracting the offset added in the Processing stage if the data is signed.
        /// </summary>
        /// <param name="normalizedDataRange">
        /// The image's data range (include offsets added in the Processing stage).
        /// </param>
        /// <param name="originalPixelDataIsSigned">
        /// Whether the original image data is signed or not.
        /// </param>
        /// <returns>
        /// The image's normalized data range subtracting the offset added in the Processing stage if the
        /// data is signed.
        /// </returns>
        public static Pair<int> UsedRange(IntegerRange normalizedDataRange, bool originalPixelDataIsSigned)
        {
            // The signed data was shifted up by 32768 during processing, so that offset is removed
            // here. A stored range from 0 to 65535 becomes -32768 to 32767.
            int min = normalizedDataRange.Min;
            int max = normalizedDataRange.Max;

            if (originalPixelDataIsSigned)
            {
                min -= short.MaxValue + 1;
                max -= short.MaxValue + 1;
            }

            return new Pair<int>(min, max);
        }

        /// <summary>
        /// Returns the Normalized Range for the current image depending on whether the original pixel data was
        /// signed or not.<br />
        /// For signed original data, the data type is signed, from -32768 to 32767. For unsigned original data,
        /// the data type is unsigned from 0 to 65535.
        /// </summary>
        /// <param name="originalPixelDataIsSigned">
        /// Whether the original image data is signed or not.
        /// </param>
        /// <returns>
        /// The normalized range.
        /// </returns>
        public static Pair<int> WholeRange(bool originalPixelDataIsSigned)
        {
            // Gives the full range of the pixel type, not the range actually used by the image.
            if (originalPixelDataIsSigned)
            {
                return new Pair<int>(short.MinValue, short.MaxValue);
            }
            else
            {
                return new Pair<int>(ushort.MinValue, ushort.MaxValue);
            }
        }
    }
}
