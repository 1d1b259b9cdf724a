/*
 * Sets up an off-screen 32-bit pixel buffer that GDI+ can draw into and that GDI can copy to a
 * window. The constructor creates a memory DC compatible with the window's DC and builds a
 * top-down DIB section against it. It then wraps the DIB's pixel memory in a GDI+ Bitmap without
 * copying, so drawing on GdiPlusBitmap and BlitTo work on the same pixels. Dispose and the
 * finalizer release the DIB section, the Bitmap and the DC.
 */
using IntegerSize2 = Ok.Primitives.IntegerSize2;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Valvaren.Hrs.Framework.Presentation
{
    /// <summary>
    /// A class that wraps low level operations for creating 32bpp bitmaps for GDI drawing.
    /// </summary>
    public class GdiBitmap : IDisposable
    {
        #region Fields

        private NativeMethods.DibSectionHandle _dibSection;
        private NativeMethods.DcHandle _hdc;
        private Bitmap _bitmap;
        /// <summary>
        /// Set by the DibSectionHandle constructor to the start of the DIB's pixel memory, which
        /// _bitmap then uses as its scan0.
        /// </summary>
        private IntPtr _bitmapDataPointer = IntPtr.Zero;
        private bool _disposed;

        #endregion

        #region Constructors

        public GdiBitmap(IntegerSize2 size, IntPtr hwnd)
        {
            using (var graphics = Graphics.FromHwnd(hwnd))
            {
                // The window's DC is borrowed only long enough to create a compatible memory DC,
                // and is released before the Graphics is disposed.
                IntPtr hdc = graphics.GetHdc();
                _hdc = NativeMethods.DcHandle.CreateCompatibleDc(hdc);
                graphics.ReleaseHdc(hdc);
            }

            var pbmi = new NativeMethods.BITMAPINFO();
            pbmi.bmiHeader.biSize = (uint)Marshal.SizeOf<NativeMethods.BITMAPINFOHEADER>(pbmi.bmiHeader);
            pbmi.bmiHeader.biWidth = size.Width;
            // A negative height makes the DIB top-down, so row 0 is at the lowest address, which
            // is the row order the GDI+ Bitmap expects from scan0.
            pbmi.bmiHeader.biHeight = -size.Height;
            pbmi.bmiHeader.biPlanes = 1;
            pbmi.bmiHeader.biBitCount = 32;
            pbmi.bmiHeader.biCompression = NativeMethods.BitmapInfoHeaderCompression.BI_RGB;
            pbmi.bmiHeader.biSizeImage = 0;
            pbmi.bmiHeader.biXPelsPerMeter = 0;
            pbmi.bmiHeader.biYPelsPerMeter = 0;
            pbmi.bmiHeader.biClrUsed = 0;
            pbmi.bmiHeader.biClrImportant = 0;

            _dibSection = new NativeMethods.DibSectionHandle(
                _hdc,
                ref pbmi,
                NativeMethods.DibSectionUsage.DIB_RGB_COLORS,
                out _bitmapDataPointer,
                new IntPtr(0),
                0);

            // At 32 bits per pixel every row is already a multiple of four bytes, so the stride is
            // simply width times 4; for example, a width of 100 gives 400 bytes.
            _bitmap = new Bitmap(size.Width, size.Height, (size.Width * 4), PixelFormat.Format32bppPArgb, _bitmapDataPointer);
        }

        ~GdiBitmap()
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
        /// Copies the buffer's region under rect to the same place, without scaling.
        /// </summary>
        public void BlitTo(Graphics graphics, Rectangle rect)
        {
            IntPtr dstHdc = graphics.GetHdc();

            // The source and destination use the same X and Y, so a region of the buffer lands at
            // the same spot on the target.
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

        private void Dispose(bool disposing)
        {
            // The null checks and the flag make repeated calls harmless, and the finalizer path
            // (disposing false) releases the same handles.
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
