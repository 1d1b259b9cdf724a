/*
 * Compares two raster images. Dimensions and pixel format are checked first; then, for each row,
 * only the bytes that hold pixels are compared.
 */
using Ok.Rendering;

namespace Valvaren.Hrs.Framework.Services
{
    public partial class VolumeDataManager
    {
        /// <summary>
        /// Same size, format and pixel bytes, row by row.
        /// </summary>
        private static unsafe bool AreImagesIdentical(RasterImage first, RasterImage second)
        {
            if (first.Dimensions != second.Dimensions || first.PixelFormat != second.PixelFormat)
            {
                return false;
            }
            // Example: a width of 3 at 4 bytes per pixel gives 12 bytes per row. Any bytes after
            // those in a row's storage are never compared.
            int rowBytes = first.Width * first.BytesPerPixel;
            for (int y = 0; y < first.Height; ++y)
            {
                // Each row is addressed on its own instead of reading the image as one block.
                byte* a = (byte*)first.GetPixelAddress(0, y);
                byte* b = (byte*)second.GetPixelAddress(0, y);
                for (int x = 0; x < rowBytes; ++x)
                {
                    if (a[x] != b[x])
                    {
                        return false;
                    }
                }
            }
            return true;
        }
    }
}
