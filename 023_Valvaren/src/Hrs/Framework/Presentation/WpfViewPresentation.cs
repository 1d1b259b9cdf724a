/*
 * Renders a view as stacked WPF bitmap layers: one uncached overlay bitmap that each Unlock
 * rebuilds from a copy of the underlay bitmap plus the uncached draw lists, and one bitmap per
 * cached overlay id, redrawn only while marked invalid. SetViewSize has to run before Lock or
 * Unlock, because it creates the uncached bitmap those calls use. Drawing is bracketed by Lock and
 * Unlock, and Unlock writes all pixels through UpdateViewBitmaps before it releases the back
 * buffers. DrawOverlayCore adds an overlay id to all three Guid-keyed dictionaries together, and
 * Reset clears all three.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Valvaren.Hrs.Framework.Dictionary;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Primitives.Presentation;
using Valvaren.Hrs.Logging;

namespace Valvaren.Hrs.Framework.Presentation
{
    public class WpfViewPresentation : ViewPresentation
    {
        #region Private Members

        private BitmapHost _underlayImage = new BitmapHost
        {
            Source = null
        };

        private BitmapHost _uncachedOverlayImage = new BitmapHost
        {
            Source = null
        };

        /// <summary>
        /// Null until SetViewSize creates it, and replaced with a new bitmap on every later
        /// SetViewSize.
        /// </summary>
        private WriteableBitmap _uncachedOverlayBitmap;
        private Dictionary<Guid, WriteableBitmap> _cachedOverlayBitmaps =
            new Dictionary<Guid, WriteableBitmap>();

        private Dictionary<Guid, BitmapHost> _cachedOverlayImages =
            new Dictionary<Guid, BitmapHost>();

        /// <summary>
        /// False means the next Unlock must redraw that cached bitmap from its draw list;
        /// UpdateViewBitmaps sets it back to true after drawing.
        /// </summary>
        private Dictionary<Guid, bool> _cachedOverlayValid =
            new Dictionary<Guid, bool>();

        #endregion

        public WpfViewPresentation()
        {
            // Only the uncached layer is added here; DrawOverlayCore adds cached hosts later, so
            // they come after it in the children list and render above it.
            Canvas.Children.Add(_uncachedOverlayImage);
        }

        #region ViewPresentation implementation
        public override void Lock()
        {
            base.Lock();
            // Dereferences the uncached bitmap, so SetViewSize must already have created it;
            // bitmaps stay locked until Unlock so their back buffers can be written in between.
            _uncachedOverlayBitmap.Lock();
            foreach (Guid guid in _cachedOverlayBitmaps.Keys)
                _cachedOverlayBitmaps[guid].Lock();
        }

        public override void Unlock()
        {
            // Drawing runs first, while the back buffers are still locked and writable; only then
            // are the bitmaps unlocked so WPF shows the dirty regions set during the update.
            UpdateViewBitmaps();

            _uncachedOverlayBitmap.Unlock();
            foreach (Guid guid in _cachedOverlayBitmaps.Keys)
                _cachedOverlayBitmaps[guid].Unlock();

            base.Unlock();
        }

        public override void SetViewSize(WpfElementSize viewSize)
        {
            base.SetViewSize(viewSize);

            _underlayImage.Source = UnderlayBitmap;

            // Bitmaps are recreated at the new pixel size, not resized; they start unlocked, and
            // ClearOverlays below fills them with transparent.
            _uncachedOverlayBitmap = CreateNewBitmap(viewSize.PixelSize);
            _uncachedOverlayImage.Source = _uncachedOverlayBitmap;
            RenderOptions.SetEdgeMode(_uncachedOverlayBitmap, EdgeMode.Aliased);
            foreach (Guid guid in CachedOverlayDrawLists.Keys)
            {
                var overlayBitmap = CreateNewBitmap(viewSize.PixelSize);
                _cachedOverlayBitmaps[guid] = overlayBitmap;
                // Each key of CachedOverlayDrawLists needs a host already in _cachedOverlayImages,
                // since this indexer throws KeyNotFoundException for a missing key.
                _cachedOverlayImages[guid].Source = overlayBitmap;
                RenderOptions.SetEdgeMode(overlayBitmap, EdgeMode.Aliased);
                // Invalid makes the next Unlock draw this overlay into its new, empty bitmap.
                _cachedOverlayValid[guid] = false;
            }

            ClearOverlays();

            GC.Collect();
        }

        public override void Reset()
        {
            base.Reset();

            // Cached hosts leave the canvas and all cached state is dropped, while the uncached
            // layer and its bitmap stay.
            foreach (BitmapHost ch in _cachedOverlayImages.Values)
                Canvas.Children.Remove(ch);
            _cachedOverlayBitmaps.Clear();
            _cachedOverlayImages.Clear();
            _cachedOverlayValid.Clear();
        }

        public override void ClearOverlays()
        {
            // ClearOverlays can run before SetViewSize, while this bitmap is still null.
            if (_uncachedOverlayBitmap != null)
            {
                _uncachedOverlayBitmap.Lock();
                try
                {
                    FillBitmap(_uncachedOverlayBitmap, Colors.Transparent);
                }
                finally
                {
                    _uncachedOverlayBitmap.Unlock();
                }
            }

            foreach (Guid guid in _cachedOverlayBitmaps.Keys)
            {
                WriteableBitmap bitmap = _cachedOverlayBitmaps[guid];
                bitmap.Lock();
                try
                {
                    FillBitmap(bitmap, Colors.Transparent);
                }
                finally
                {
                    bitmap.Unlock();
                }
            }
        }

        protected override void DrawOverlayCore(Guid overlay, DrawMode mode)
        {
            if (mode == DrawMode.Cached)
            {
                // A first draw for an id creates its layer, and the new bitmap is locked to match
                // the other cached bitmaps, because Unlock unlocks every cached bitmap.
                if(!_cachedOverlayBitmaps.ContainsKey(overlay))
                {
                    // create the bitmap & host element
                    WriteableBitmap bitmap = CreateNewBitmap(ViewSize.Value);
                    BitmapHost host = new BitmapHost { Source = bitmap };
                    // add the bitmap and image to local dictionaries
                    _cachedOverlayBitmaps[overlay] = bitmap;
                    _cachedOverlayImages[overlay] = host;
                    // add the image to the canvas
                    Canvas.Children.Add(host);
                    // lock the bitmap into place
                    bitmap.Lock();
                }
                // An existing bitmap is wiped as well, so the redraw in the next Unlock starts
                // from transparent.
                FillBitmap(_cachedOverlayBitmaps[overlay], Colors.Transparent);
                _cachedOverlayValid[overlay] = false;
            }
        }

        #endregion

        private void UpdateViewBitmaps()
        {
            using (new AutoTimedEvent(TimedEventIds.OverlayDrawing))
            {
                // copy the underlay bitmap into the uncached overlay bitmap
                UnderlayBitmap.Unlock();
                // Int32Rect.Empty copies the whole underlay, so the uncached layer starts each
                // update as the underlay; the buffer size is stride times height, e.g. a stride of
                // 4000 bytes and a height of 800 give 3,200,000 bytes.
                UnderlayBitmap.CopyPixels(Int32Rect.Empty,
                                          _uncachedOverlayBitmap.BackBuffer,
                                          (int)(_uncachedOverlayBitmap.BackBufferStride*_uncachedOverlayBitmap.Height),
                                          _uncachedOverlayBitmap.BackBufferStride);
                // The underlay is relocked so it ends in the locked state it had on entry.
                UnderlayBitmap.Lock();

                if (UncachedOverlayDrawLists.Count > 0)
                {
                    IList<Guid> overlayOrder = OverlayOrder;
                    // Lists are flattened in OverlayOrder, so later overlays draw over earlier
                    // ones; an id with no uncached lists adds nothing.
                    DrawPrimitives(overlayOrder.SelectMany(id =>
                                                           {
                                                               ImmutableCollection<IDrawList> dl;
                                                               return !UncachedOverlayDrawLists.TryGetValue(id, out dl)
                                                                          ? ImmutableCollection<IDrawList>.Empty
                                                                          : dl;
                                                           }),
                                   _uncachedOverlayBitmap.BackBuffer,
                                   _uncachedOverlayBitmap.BackBufferStride,
                                   _uncachedOverlayBitmap.PixelWidth,
                                   _uncachedOverlayBitmap.PixelHeight,
                                   MonitorPixelsPerMM);
                }
                // The whole bitmap is marked dirty even when there are no uncached lists, because
                // the underlay copy has already changed it.
                _uncachedOverlayBitmap.AddDirtyRect(new Int32Rect(0,
                                                                  0,
                                                                  _uncachedOverlayBitmap.PixelWidth,
                                                                  _uncachedOverlayBitmap.PixelHeight));

                if (CachedOverlayDrawLists.Count > 0)
                {
                    foreach (Guid id in _cachedOverlayBitmaps.Keys)
                    {
                        // Valid cached layers keep their pixels between updates; invalid ones are
                        // drawn over the transparent fill made when they were invalidated.
                        if (!_cachedOverlayValid[id])
                        {
                            WriteableBitmap cachedBMP = _cachedOverlayBitmaps[id];
                            // Every cached bitmap id needs an entry in CachedOverlayDrawLists, or
                            // this indexer throws.
                            DrawPrimitives(CachedOverlayDrawLists[id],
                                           cachedBMP.BackBuffer,
                                           cachedBMP.BackBufferStride,
                                           cachedBMP.PixelWidth,
                                           cachedBMP.PixelHeight,
                                           MonitorPixelsPerMM);
                            cachedBMP.AddDirtyRect(new Int32Rect(0,
                                                                 0,
                                                                 cachedBMP.PixelWidth,
                                                                 cachedBMP.PixelHeight));
                            _cachedOverlayValid[id] = true;
                        }
                    }
                }
            }
        }

        private static void DrawPrimitives(IEnumerable<IDrawList> overlayDrawList,
                                           IntPtr backBuffer,
                                           int backBufferStride,
                                           int pixelWidth,
                                           int pixelHeight,
                                           double monitorPixelsPerMM)
        {
            // The context writes straight into the given back buffer as 32-bit premultiplied ARGB,
            // and the using block disposes it after the last list or when a draw throws.
            using (IDrawContext context = new DrawContext(backBuffer,
                                                          pixelWidth,
                                                          pixelHeight,
                                                          backBufferStride,
                                                          System.Drawing.Imaging.PixelFormat.Format32bppPArgb,
                                                          monitorPixelsPerMM))
            {
                foreach (IDrawList drawList in overlayDrawList)
                {
                    DrawListProcessor.Draw(drawList, context);
                }
            }
        }
    }
}
