/*
 * Small immutable value types carry grouped DICOM attributes from DerivedSeries.CreateDicom into
 * the DICOM creator, alongside a string-cutting helper. Each struct sets its properties once in
 * its constructor, and private setters keep them read-only after that.
 */
using System;

namespace Valvaren.Hrs.Services.SaveDerivedSeries.Dicom
{
    /// <summary>Image Orientation (Patient), (0020,0037): the row and column direction cosines.</summary>
    internal struct ImageOrientation
    {
        /// <summary>
        /// Chaining to this() zeroes every backing field first, so the struct's definite-assignment
        /// rules allow the auto-property setters below to be called.
        /// </summary>
        public ImageOrientation(Vector3 rowOrientation, Vector3 columnsOrientation)
            : this()
        {
            RowOrientation = rowOrientation;
            ColumnsOrientation = columnsOrientation;
        }

        public Vector3 RowOrientation { get; private set; }

        public Vector3 ColumnsOrientation { get; private set; }
    }

    /// <summary>Pixel Padding Value, (0028,0120), read under the given pixel representation.</summary>
    internal struct PixelPadding
    {
        /// <summary>
        /// CreateDicom passes the pixel representation it also sets on the creator, so the padding
        /// is read as signed or unsigned like the pixels.
        /// </summary>
        public PixelPadding(Int16 padding, RenterixDicom.diimg_pixelrep_e pixelRepresentation)
            : this()
        {
            Padding = padding;
            PixelRepresentation = pixelRepresentation;
        }

        public Int16 Padding { get; private set; }

        public RenterixDicom.diimg_pixelrep_e PixelRepresentation { get; private set; }
    }

    /// <summary>Rescale Slope (0028,1053) and Rescale Intercept (0028,1052).</summary>
    internal struct SlopeIntercept
    {
        public SlopeIntercept(Double slope, Double intercept)
            : this()
        {
            Slope = slope;
            Intercept = intercept;
        }

        public Double Slope { get; private set; }

        public Double Intercept { get; private set; }
    }

    internal static class StringExtensions
    {
        /// <summary>The string cut to at most maxLength characters.</summary>
        public static String Truncate(this String value, Int32 maxLength)
        {
            // For example, "ABCDEF" with 4 gives "ABCD". A string no longer than maxLength comes
            // back unchanged, and a null value throws on Length.
            return value.Length <= maxLength ? value : value.Substring(0, maxLength);
        }
    }
}
