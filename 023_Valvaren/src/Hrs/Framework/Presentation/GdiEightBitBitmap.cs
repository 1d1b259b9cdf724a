/*
 * Sets up an off-screen 8-bit grayscale pixel buffer that GDI+ can address and GDI can copy to a
 * window. It follows the same steps as the 32-bit version: a memory DC compatible with the
 * window's DC, a top-down DIB section, and a GDI+ Bitmap wrapped around the DIB's pixel memory.
 * The DIB gets a 256-entry color table in which each index maps to equal red, green and blue
 * values. Each pixel byte is therefore a gray level.
 */
using IntegerSize2 = Ok.Primitives.IntegerSize2;
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;


namespace Valvaren.Hrs.Framework.Presentation
{
    /// <summary>
    /// A class that wraps low level operations for creating 8bpp grayscale bitmaps for GDI drawing.
    /// </summary>
    public class GdiEightBitBitmap : IDisposable
    {
        #region Fields

        private NativeMethods.DcHandle _hdc;
        private NativeMethods.DibSectionHandle _dibSection;
        private Bitmap _bitmap;
        private IntPtr _bitmapDataPointer = IntPtr.Zero;
        private bool _disposed;

        #endregion

        #region Constructors

        public GdiEightBitBitmap(IntegerSize2 size, IntPtr hwnd)
        {
            using (var graphics = Graphics.FromHwnd(hwnd))
            {
                // The borrowed window DC only serves as the template for the memory DC and is
                // released straight away.
                IntPtr ptr = graphics.GetHdc();
                _hdc = NativeMethods.DcHandle.CreateCompatibleDc(ptr);
                graphics.ReleaseHdc(ptr);
            }

            var pbmi = new NativeMethods.BITMAPINFO();
            pbmi.bmiHeader.biBitCount = 8;
            pbmi.bmiHeader.biPlanes = 1;
            pbmi.bmiHeader.biCompression = NativeMethods.BitmapInfoHeaderCompression.BI_RGB;
            // A negative height requests a top-down DIB, which matches the row order GDI+ reads
            // from scan0.
            pbmi.bmiHeader.biHeight = -size.Height;
            pbmi.bmiHeader.biWidth = size.Width;
            pbmi.bmiHeader.biSizeImage = 0;
            pbmi.bmiHeader.biClrImportant = 0;
            pbmi.bmiHeader.biSize = (uint)Marshal.SizeOf<NativeMethods.BITMAPINFOHEADER>(pbmi.bmiHeader);
            // Declaring all 256 colors tells the DIB to read a full color table, one entry per
            // possible byte value.
            pbmi.bmiHeader.biClrUsed = 256;
            pbmi.bmiColors = new NativeMethods.RGBQUAD[pbmi.bmiHeader.biClrUsed];
            for (int i = 0; i < pbmi.bmiHeader.biClrUsed; i++)
            {
                // Index i becomes gray (i, i, i); for example, 0 is black, 128 is mid-gray and 255
                // is white.
                var col = (byte)i;
                pbmi.bmiColors[i].rgbRed = col;
                pbmi.bmiColors[i].rgbGreen = col;
                pbmi.bmiColors[i].rgbBlue = col;
                pbmi.bmiColors[i].rgbReserved = 0;
            }

            _dibSection = new NativeMethods.DibSectionHandle(
                _hdc,
                ref pbmi,
                NativeMethods.DibSectionUsage.DIB_RGB_COLORS,
                out _bitmapDataPointer,
                new IntPtr(0),
                0);

            // Rows of an 8-bit DIB are padded to a multiple of four bytes. Adding 3 and clearing
            // the low two bits rounds the width up, so a width of 101 gives 104 and a width of 100
            // stays 100.
            int stride = ((int)size.Width + 3) & ~3;
            // The Bitmap uses the DIB's memory directly with the padded stride, so its rows line
            // up with what GDI reads in BlitTo.
            _bitmap = new Bitmap(size.Width, size.Height, stride, PixelFormat.Format8bppIndexed, _bitmapDataPointer);
        }

        ~GdiEightBitBitmap()
        {
            Dispose(false);
        }

        #endregion

        #region Methods

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Copies the bitmap's region under rect to the same place, without scaling.
        /// </summary>
        public void BlitTo(Graphics graphics, Rectangle rect)
        {
            IntPtr dstHdc = graphics.GetHdc();

            // The source and destination share coordinates, so nothing moves or scales.
            NativeMethods.BitBlt(
                dstHdc, rect.X, rect.Y, rect.Width, rect.Height, _hdc, rect.X, rect.Y,
                NativeMethods.TernaryRasterOperations.SRCCOPY);

            graphics.ReleaseHdc(dstHdc);
        }

        #endregion

        #region Properties

        public Bitmap GdiPlusBitmap
        {
            get { return _bitmap; }
        }

        #endregion

        #region Private methods

        protected virtual void Dispose(bool disposing)
        {
            // Each handle is disposed at most once and then cleared, so a second Dispose call, or
            // the finalizer after an explicit Dispose, does nothing.
            if (!_disposed)
            {
                if (_dibSection != null)
                {
                    _dibSection.Dispose();
                    _dibSection = null;
                }

                if (_bitmap != null)
                {
                    _bitmap.Dispose();
                    _bitmap = null;
                }

                if (_hdc != null)
                {
                    _hdc.Dispose();
                    _hdc = null;
                }
            }

            _disposed = true;
        }

        #endregion
    }
}
