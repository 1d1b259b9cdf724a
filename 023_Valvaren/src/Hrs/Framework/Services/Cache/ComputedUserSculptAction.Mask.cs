using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using Ok.Rendering;

namespace Valvaren.Hrs.Framework.Services.Cache
{
    public partial class ComputedUserSculptAction
    {
        /// <summary>
        /// One byte a pixel: 255 where the 32-bit pixel is drawn (alpha above zero), 0 elsewhere.
        /// </summary>
        internal static MemoryRasterImage Translate32BitBitmapToUnsignedByteRasterImageMask(BitmapData data)
        {
            var source = new byte[data.Stride * data.Height];
            Marshal.Copy(data.Scan0, source, 0, source.Length);

            var mask = new byte[data.Width * data.Height];
            for (int y = 0; y < data.Height; ++y)
            {
                for (int x = 0; x < data.Width; ++x)
                {
                    // Alpha is the fourth byte of each BGRA pixel.
                    mask[y * data.Width + x] = source[y * data.Stride + x * 4 + 3] != 0 ? (byte)255 : (byte)0;
                }
            }

            var image = new MemoryRasterImage();
            image.SetBuffer(new GrayscalePixelFormat(1, false), data.Width, new Size(data.Width, data.Height), mask);
            return image;
        }
    }
}
