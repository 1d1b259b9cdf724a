/*
 * Shows the view as 8-bit grayscale. It reuses the base class's colour back buffer and cached
 * overlay bitmaps. On each paint it blends the cached overlays into a clone of that buffer,
 * converts the clone into its own 8-bit bitmap and blits only that bitmap to the window. The
 * grayscale bitmap is reallocated alongside the back buffer in SetViewSize, so it exists only
 * after the first call; until then Paint draws nothing.
 */
namespace Valvaren.Hrs.Framework.Presentation
{
    using System;
    using Logging;
    using System.Drawing;
    using System.Windows.Forms;
    using Primitives;
    using System.Drawing.Imaging;
    using Valvaren.Hrs.Framework.Dictionary;

    /// <summary>
    /// Same back buffer as the base class, but the cached overlays are blended into a copy of the
    /// colour frame, which is converted to 8-bit grayscale, and only the grayscale bitmap reaches
    /// the window. The base Paint is not called.
    /// </summary>
    public class EightBitViewPresentation : SoftwareViewPresentation
    {
        private bool _disposed;
        /// <summary>
        /// Sized like the base back buffer; it receives the grayscale result of every paint and is
        /// the only image blitted.
        /// </summary>
        private GdiEightBitBitmap _grayscaleBitmap;

        public EightBitViewPresentation()
            : base()
        {
            Ok.Rendering.Initializer.Initialize();
        }

        public override void SetViewSize(WpfElementSize viewSize)
        {
            base.SetViewSize(viewSize);
            if (_grayscaleBitmap != null)
                _grayscaleBitmap.Dispose();
            _grayscaleBitmap = new GdiEightBitBitmap(viewSize.PixelSize, IntPtr.Zero);
        }

        public override void Paint(PaintEventArgs eventArgs)
        {
            if (_disposed)
                return;

            if (_grayscaleBitmap != null)
            {
                var tmp = _grayscaleBitmap.GdiPlusBitmap;
                var width = tmp.Width;
                var height = tmp.Height;
                using (new AutoTimedEvent(TimedEventIds.Blit))
                {
                    // The cached overlays are blended into a copy of the back buffer, so a repaint
                    // without an underlay copy does not blend them twice.
                    using (var frame = (Bitmap)Bitmap.GdiPlusBitmap.Clone())
                    {
                        using (var graphics = Graphics.FromImage(frame))
                            foreach (var cachedBitmap in CachedOverlayBitmaps.Values)
                                graphics.DrawImage(cachedBitmap.GdiPlusBitmap, eventArgs.ClipRectangle, eventArgs.ClipRectangle, GraphicsUnit.Pixel);

                        // The whole frame is converted, even though overlays were blended only
                        // inside the clip rectangle; only that rectangle is blitted below, so the
                        // unblended pixels outside it are never shown.
                        Convert(frame, tmp);
                    }

                    _grayscaleBitmap.BlitTo(eventArgs.Graphics, eventArgs.ClipRectangle);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    if (_grayscaleBitmap != null)
                    {
                        _grayscaleBitmap.Dispose();
                        _grayscaleBitmap = null;
                    }
                }

                _disposed = true;
            }

            // The base class keeps its own disposed flag, so it is called on every Dispose, not
            // only the first.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Width and height come from the source, so the destination must be at least as large.
        /// Both locks are undone in reverse order in finally blocks, so neither bitmap stays locked
        /// if locking the destination or the conversion throws.
        /// </summary>
        private static void Convert(Bitmap source, Bitmap destination)
        {
            BitmapData sourceData = source.LockBits(
                new Rectangle(0, 0, source.Width, source.Height), ImageLockMode.ReadOnly,
                source.PixelFormat);
            try
            {
                BitmapData destData = destination.LockBits(
                    new Rectangle(0, 0, destination.Width, destination.Height), ImageLockMode.ReadWrite,
                    destination.PixelFormat);
                try
                {
                    ColorToGrayscale.LuminosityConversion(
                        sourceData.Scan0,
                        destData.Scan0,
                        sourceData.Stride,
                        destData.Stride,
                        source.Width,
                        source.Height);
                }
                finally
                {
                    destination.UnlockBits(destData);
                }
            }
            finally
            {
                source.UnlockBits(sourceData);
            }
        }
    }
}
