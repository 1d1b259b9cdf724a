/*
 * Maps GDI+ pixel formats to bytes per pixel and derives row strides padded to four-byte
 * boundaries from that size.
 */
using System;
using System.Drawing.Imaging;
using System.Globalization;

namespace Valvaren.Hrs.Framework.Presentation
{
    public static class PixelFormatExtensions
    {
        public static int GetBytesPerPixel(this PixelFormat format)
        {
            // Formats not listed, including indexed formats below 8 bits per pixel, throw
            // NotSupportedException; Canonical is counted as 4 bytes.
            switch (format)
            {
                case PixelFormat.Format8bppIndexed:
                    return 1;
                case PixelFormat.Format16bppArgb1555:
                case PixelFormat.Format16bppGrayScale:
                case PixelFormat.Format16bppRgb555:
                case PixelFormat.Format16bppRgb565:
                    return 2;
                case PixelFormat.Format24bppRgb:
                    return 3;
                case PixelFormat.Canonical:
                case PixelFormat.Format32bppArgb:
                case PixelFormat.Format32bppPArgb:
                case PixelFormat.Format32bppRgb:
                    return 4;
                case PixelFormat.Format48bppRgb:
                    return 6;
                case PixelFormat.Format64bppArgb:
                case PixelFormat.Format64bppPArgb:
                    return 8;
                default:
                    throw new NotSupportedException(String.Format(CultureInfo.InvariantCulture, 
                        "This operation is not supported for the pixel format {0}", format));
            }
        }

        public static int GetDWordAlignedStride(this PixelFormat format, int width)
        {
            // Adding 3 and clearing the two low bits rounds the row's byte count up to a multiple
            // of 4, e.g. width 5 at 3 bytes turns 15 into 16, while width 4 keeps 12.
            return ((width * GetBytesPerPixel(format)) + 3) & ~3;
        }
    }
}
