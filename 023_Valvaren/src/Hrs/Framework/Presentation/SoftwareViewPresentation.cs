/*
 * Renders a view in software through a hosted window control. Lock sets a flag. Unlock then
 * rebuilds the frame: it copies the underlay into a 32-bit premultiplied back buffer, draws the
 * uncached overlay draw lists into it, redraws each cached overlay marked invalid into that
 * overlay's own bitmap, and asks the control to repaint. Paint blits the back buffer and blends
 * the cached overlay bitmaps over it. SetViewSize, DrawOverlayCore and ClearOverlays invalidate or
 * clear these buffers, and Reset and Dispose release them.
 */
namespace Valvaren.Hrs.Framework.Presentation
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Linq;
    using System.Windows;
    using System.Windows.Forms;
    using Logging;
    using Valvaren.Hrs.Framework.Dictionary;
    using Primitives;
    using Primitives.Presentation;

    /// <summary>
    /// Software view: the underlay is copied into an off-screen GDI+ back buffer, uncached overlays
    /// are drawn straight into it, and each cached overlay keeps its own bitmap that is blended
    /// over the back buffer's image in the hosted window on every paint, after the blit.
    /// </summary>
    public class SoftwareViewPresentation : ViewPresentation, IPaintable
    {
        #region Fields

        private bool _disposed;

        /// <summary>
        /// True between Lock and Unlock; ClearOverlays reads it to decide whether the underlay must
        /// be unlocked around its copy.
        /// </summary>
        private bool _locked;

        private HwndControl _hwndControl;
        private GdiBitmap _bitmap;
        private Dictionary<Guid, GdiBitmap> _cachedOverlayBitmaps = new Dictionary<Guid, GdiBitmap>();
        /// <summary>
        /// False means the overlay's bitmap has been cleared or resized and must be redrawn from
        /// its draw list on the next Unlock.
        /// </summary>
        private Dictionary<Guid, bool> _cachedOverlayValid = new Dictionary<Guid, bool>();

        #endregion // Fields

        #region Constructors

        public SoftwareViewPresentation()
        {
            // The Loaded handler needs the hosting window, so switching it to software rendering
            // waits until the element is in a visual tree.
            Loaded += OnLoaded;
            _hwndControl = new HwndControl(this);
            Canvas.Children.Add(_hwndControl);
        }

        #endregion // Constructors

        #region Properties

        protected GdiBitmap Bitmap
        {
            get { return _bitmap; }
        }

        /// <summary>
        /// Exposed so a derived view can blend the cached overlays itself instead of letting Paint
        /// do it.
        /// </summary>
        protected Dictionary<Guid, GdiBitmap> CachedOverlayBitmaps
        {
            get { return _cachedOverlayBitmaps; }
        }

        #endregion // Properties

        #region Methods

        #region IViewPresentation

        /// <inheritdoc />
        public override void Lock()
        {
            base.Lock();
            _locked = true;
        }

        /// <inheritdoc />
        public override void Unlock()
        {
            // The bitmaps are rebuilt before _locked is cleared and the base unlock runs, and
            // PaintChild then shows the new frame.
            UpdateViewBitmaps();
            _hwndControl.PaintChild();
            _locked = false;
            base.Unlock();
        }

        /// <inheritdoc />
        public override void SetViewSize(WpfElementSize viewSize)
        {
            base.SetViewSize(viewSize);

            if (_bitmap != null)
                _bitmap.Dispose();

            _bitmap = new GdiBitmap(viewSize.PixelSize, IntPtr.Zero);

            // Every key of CachedOverlayDrawLists must already have a bitmap, created by
            // DrawOverlayCore, or the indexer throws. Each bitmap is replaced at the new size and
            // marked invalid so the next Unlock redraws it.
            foreach (Guid overlay in CachedOverlayDrawLists.Keys)
            {
                _cachedOverlayBitmaps[overlay].Dispose();
                _cachedOverlayBitmaps[overlay] = new GdiBitmap(viewSize.PixelSize, IntPtr.Zero);
                _cachedOverlayValid[overlay] = false;
            }

            _hwndControl.Width = viewSize.WpfSize.Width;
            _hwndControl.Height = viewSize.WpfSize.Height;
            _hwndControl.PixelWidth = viewSize.PixelSize.Width;
            _hwndControl.PixelHeight = viewSize.PixelSize.Height;
        }

        /// <inheritdoc />
        public override void Reset()
        {
            base.Reset();

            // Only the cached overlay bitmaps and their validity flags are dropped; the back
            // buffer survives until the next SetViewSize.
            foreach (var cachedBitmap in _cachedOverlayBitmaps.Values)
                cachedBitmap.Dispose();

            _cachedOverlayBitmaps.Clear();
            _cachedOverlayValid.Clear();
        }

        /// <inheritdoc />
        public override void ClearOverlays()
        {
            // underlay supersedes bitmap containing blackness, so use it instead
            // as it should be faster to blit
            if (_bitmap != null)
            {
                var width = _bitmap.GdiPlusBitmap.Width;
                var height = _bitmap.GdiPlusBitmap.Height;

                var underlayBitmap = UnderlayBitmap;
                if (underlayBitmap != null)
                {
                    // Copying the underlay overwrites whatever uncached overlays the back buffer
                    // held. The underlay's own pixel size is copied, so it must not exceed the
                    // back buffer.
                    var data = _bitmap.GdiPlusBitmap.LockBits(
                        new Rectangle(0, 0, width, height),
                        ImageLockMode.WriteOnly,
                        PixelFormat.Format32bppPArgb);
                    try
                    {
                        // copy bitmap to buffer
                        if (_locked)
                            underlayBitmap.Unlock();
                        underlayBitmap.CopyPixels(
                            new System.Windows.Int32Rect(
                                0, 0,
                                underlayBitmap.PixelWidth, underlayBitmap.PixelHeight),
                            data.Scan0, data.Stride * height, data.Stride);
                        // When the view is locked, the underlay is unlocked only for the copy and
                        // locked again afterwards, leaving it as Lock left it.
                        if (_locked)
                            underlayBitmap.Lock();
                    }
                    finally
                    {
                        _bitmap.GdiPlusBitmap.UnlockBits(data);
                    }
                }
            }

            // cached overlays should have the blank color in their bitmaps to
            // begin with, so clear them
            foreach (var overlayBitmap in _cachedOverlayBitmaps.Values)
                ClearBitmap(overlayBitmap.GdiPlusBitmap);

            if (_hwndControl != null)
                _hwndControl.PaintChild();
        }

        /// <inheritdoc />
        public virtual void Paint(PaintEventArgs eventArgs)
        {
            if (_disposed)
                return;

            if (_bitmap != null)
            {
                using (new AutoTimedEvent(TimedEventIds.Blit))
                {
                    // Only the clip rectangle is copied, and each cached overlay uses the same
                    // rectangle as source and destination, so overlay pixels line up one to one
                    // with the back buffer.
                    _bitmap.BlitTo(eventArgs.Graphics, eventArgs.ClipRectangle);

                    // The cached overlays are blended over it in the window, not into the back
                    // buffer, so a repaint without an underlay copy does not blend them twice.
                    foreach (var cachedBitmap in _cachedOverlayBitmaps.Values)
                        eventArgs.Graphics.DrawImage(cachedBitmap.GdiPlusBitmap, eventArgs.ClipRectangle, eventArgs.ClipRectangle, GraphicsUnit.Pixel);
                }
            }
        }

        /// <inheritdoc />
        protected override void DrawOverlayCore(Guid overlay, DrawMode mode)
        {
            // Uncached overlays need no work here; their draw lists are replayed into the back
            // buffer on every Unlock.
            if (mode == DrawMode.Cached)
            {
                // The bitmap is created at the current view size on first use, then cleared to
                // transparent and marked invalid; the drawing itself is deferred to
                // UpdateViewBitmaps.
                if (!_cachedOverlayBitmaps.ContainsKey(overlay))
                    _cachedOverlayBitmaps[overlay] = new GdiBitmap(ViewSize.Value, IntPtr.Zero);
                ClearBitmap(_cachedOverlayBitmaps[overlay].GdiPlusBitmap);
                _cachedOverlayValid[overlay] = false;
            }
        }

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    if (_bitmap != null)
                    {
                        _bitmap.Dispose();
                        _bitmap = null;
                    }

                    foreach (var cachedBitmap in _cachedOverlayBitmaps.Values)
                        cachedBitmap.Dispose();

                    _cachedOverlayBitmaps.Clear();

                    if (_hwndControl != null)
                    {
                        _hwndControl.Dispose();
                        _hwndControl = null;
                    }
                }

                _disposed = true;
            }

            base.Dispose(disposing);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            var hwndSource = PresentationSource.FromVisual(this) as System.Windows.Interop.HwndSource;
            var hwndTarget = hwndSource.CompositionTarget;
            // The render mode belongs to the window's composition target, so the whole window, not
            // only this view, renders in software.
            hwndTarget.RenderMode = System.Windows.Interop.RenderMode.SoftwareOnly;
        }

        private static void ClearBitmap(Bitmap bitmap)
        {
            var data = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.WriteOnly,
                PixelFormat.Format32bppPArgb);
            try
            {
                // The count is Width*Height pixels, e.g. 640x480 gives 307200 values. That covers
                // the bitmap when rows are packed with no padding, as with 32-bit pixels.
                SoftwareViewPresentation.FillBitmap(data.Scan0, data.Width * data.Height, System.Windows.Media.Colors.Transparent);
            }
            finally
            {
                bitmap.UnlockBits(data);
            }
        }

        private void UpdateViewBitmaps()
        {
            // Expects SetViewSize to have created the back buffer and an underlay to be present,
            // since neither is null-checked here.
            using (var t = new AutoTimedEvent(TimedEventIds.OverlayDrawing))
            {
                var width = _bitmap.GdiPlusBitmap.Width;
                var height = _bitmap.GdiPlusBitmap.Height;

                // UNDERLAY
                var underlayBitmap = UnderlayBitmap;
                var data = _bitmap.GdiPlusBitmap.LockBits(
                    new Rectangle(0, 0, width, height),
                    ImageLockMode.WriteOnly,
                    PixelFormat.Format32bppPArgb);
                try
                {
                    // copy bitmap to buffer
                    underlayBitmap.Unlock();
                    underlayBitmap.CopyPixels(
                        new System.Windows.Int32Rect(0, 0, width, height),
                        data.Scan0, data.Stride * height, data.Stride);
                    underlayBitmap.Lock();

                    // OVERLAYS
                    // draw overlays onto bitmap
                    if (0 < UncachedOverlayDrawLists.Count)
                        DrawPrimitives(
                            OverlayOrder.SelectMany(id => UncachedOverlayDrawLists.TryGetValue(id, out var drawList) ? drawList : ImmutableCollection<IDrawList>.Empty),
                            data.Scan0, data.Stride, width, height, MonitorPixelsPerMM);
                }
                finally
                {
                    _bitmap.GdiPlusBitmap.UnlockBits(data);
                }

                // CACHED OVERLAYS
                if (0 < CachedOverlayDrawLists.Count)
                    foreach (var overlay in _cachedOverlayBitmaps.Keys)
                        if (!_cachedOverlayValid[overlay])
                        {
                            var drawList = CachedOverlayDrawLists[overlay];
                            var overlayBitmap = _cachedOverlayBitmaps[overlay];
                            var overlayData = overlayBitmap.GdiPlusBitmap.LockBits(
                                new Rectangle(0, 0, width, height),
                                ImageLockMode.WriteOnly,
                                PixelFormat.Format32bppPArgb);
                            try
                            {
                                DrawPrimitives(
                                    CachedOverlayDrawLists[overlay],
                                    overlayData.Scan0, overlayData.Stride, overlayData.Width, overlayData.Height, MonitorPixelsPerMM);
                                // Set inside the try, so a draw that throws leaves the overlay
                                // invalid and it is retried on the next Unlock.
                                _cachedOverlayValid[overlay] = true;
                            }
                            finally
                            {
                                overlayBitmap.GdiPlusBitmap.UnlockBits(overlayData);
                            }
                        }
            }
        }

        private static void DrawPrimitives(
            IEnumerable<IDrawList> overlayDrawList,
            IntPtr backBuffer, int backBufferStride,
            int pixelWidth, int pixelHeight, double monitorPixelsPerMM)
        {
            // One draw context wraps the whole buffer for all lists and is disposed afterwards;
            // the lists are drawn in the enumeration's order.
            using (IDrawContext drawContext = new DrawContext(
                backBuffer, pixelWidth, pixelHeight, backBufferStride,
                PixelFormat.Format32bppPArgb, monitorPixelsPerMM))
            {
                foreach (var drawList in overlayDrawList)
                    DrawListProcessor.Draw(drawList, drawContext);
            }
        }

        #endregion // IViewPresentation

        #endregion // Methods
    }
}
