/*
 * Converts a 16-bit MPR rendered image into the 32-bit back buffer of a WPF WriteableBitmap,
 * mapping values through a brightness table derived from the LUT and the volume. The constructor
 * checks its inputs and registers the brightness table and the 16-bit image with the base Underlay
 * as named inputs. It also creates a first-time flag that it shares with the 16-bit image.
 * DoUpdate clears that flag on the dispatcher thread once inputs are valid, then hands off to the
 * base update. DoRender picks an image resolution, checks its size against the bitmap, converts it
 * and marks the whole bitmap dirty.
 */
using IntegerSize2 = Ok.Primitives.IntegerSize2;
namespace Valvaren.Hrs.Mpr.ViewControl
{
    using System;
    using Valvaren.Hrs.Common.Cache;
    using Valvaren.Hrs.DomainObjects;
    using Valvaren.Hrs.Framework.Cache;
    using Valvaren.Hrs.Framework.Services;
    using Valvaren.Hrs.Framework.Primitives;
    using log4net;
    using Valvaren.Hrs.Mpr.Cache;
    using Valvaren.Hrs.Framework.Underlay;
    using System.Windows;
    using System.Windows.Media.Imaging;

    public class MprUnderlay : Underlay
    {
         public MprUnderlay(
            IAbortableRenderMprClient volumeServices,
            IVolume3d volume,
            IReadOnlyState<Lut> lut,
            IReadOnlyState<ProjectionMode> projectionMode,
            IReadOnlyState<VolumeProperties> volumeProperties,
            IReadOnlyState<Matrix44> volumeToViewTransform,
            IMultiResolutionReadOnlyState<SlabSampling> slabSampling,
            IReadOnlyState<int> volumeDataCookie,
            IReadOnlyState<IntegerSize2> dimensionsInPixels,
            System.Windows.Threading.Dispatcher dispatcher)
            : base(UpdateType.ValidAtExactResolutionOrHigher, Resolution.Full, new[] { Resolution.Minimum })
        {
            if (lut == null)
            {
                throw new ArgumentNullException("lut");
            }
            if (volume == null)
            {
                throw new ArgumentNullException("volume");
            }
            if (projectionMode == null)
            {
                throw new ArgumentNullException("projectionMode");
            }
            if (volumeProperties == null)
            {
                throw new ArgumentNullException("volumeProperties");
            }
            if (volumeToViewTransform == null)
            {
                throw new ArgumentNullException("volumeToViewTransform");
            }
            if (slabSampling == null)
            {
                throw new ArgumentNullException("slabSampling");
            }
            if (volumeDataCookie == null)
            {
                throw new ArgumentNullException("volumeDataCookie");
            }
            if (dimensionsInPixels == null)
            {
                throw new ArgumentNullException("dimensionsInPixels");
            }

            _dimensionsInPixels = dimensionsInPixels;
            _brightnessTable = new DerivedBrightnessTable(lut, volume);
            // The name registers the derived table as an input of the base Underlay, next to the
            // rendered image added below.
            AcceptInput("BrightnessTable", _brightnessTable);
            _dispatcher = dispatcher;
            // The flag starts true and is handed to the rendered image, so the image can read it
            // until the first update with valid inputs clears it.
            _firstTime = new ReadWriteState<bool>(true);
            _sixteenBitMprRenderedImage = new SixteenBitMprRenderedImage(
                volumeServices,
                _dimensionsInPixels,
                projectionMode,
                volumeProperties,
                volumeToViewTransform,
                slabSampling,
                volumeDataCookie,
                _firstTime);
            AcceptInput("SixteenBitMprRenderedImage", _sixteenBitMprRenderedImage);

        }

        protected override StatusCode DoUpdate(IAborter aborter, Resolution resolution, bool freshStart, bool inputsValid)
        {
            if (inputsValid)
            {
                // The write goes through the dispatcher because the flag is shared state that the
                // rendered image reads.
                _dispatcher.ExecuteOnDispatcherThread(() => { _firstTime.Value = false; });
            }
            return base.DoUpdate(aborter, resolution, freshStart, inputsValid);
        }

        protected override StatusCode DoRender(WriteableBitmap underlayBitmap, Resolution resolution)
        {
            // Get actual underlay width & height.
            int underlayWidth = underlayBitmap.PixelWidth;
            int underlayHeight = underlayBitmap.PixelHeight;

            IBuffer<UInt16> sixteenBitImage;

            // The full-resolution image is used whenever it is current, even if a lower resolution
            // was requested; otherwise the requested resolution is used.
            if (!_sixteenBitMprRenderedImage.DoesResolutionNeedUpdate(Resolution.Full))
            {
                sixteenBitImage = _sixteenBitMprRenderedImage.GetValueForResolution(Resolution.Full); 
            }
            else
            {
                sixteenBitImage = _sixteenBitMprRenderedImage.GetValueForResolution(resolution);
            }

            int totalPixelsByUnderlayWidthByHeight = underlayWidth * underlayHeight;
            // Each 16-bit pixel takes 2 bytes, so a 512 x 512 bitmap needs a 524288-byte image. On
            // a mismatch the bitmap is left untouched and the render reports Failed.
            if (totalPixelsByUnderlayWidthByHeight * 2 != sixteenBitImage.SizeInBytes)
            {
                _Log.Warn("View dimensions don't match, rendering blank.");
                return StatusCode.Failed;
            }

            // Writes straight into the bitmap's back buffer, one 32-bit pixel per 16-bit source
            // value, using the brightness table's current value.
            sixteenBitImage.ConvertFrom16BitTo32BitImage(underlayBitmap.BackBuffer, _brightnessTable.Value);

            // Notify that the pixel that have changed.
            underlayBitmap.AddDirtyRect(new Int32Rect(0, 0, underlayWidth, underlayHeight));

            // Completed render.
            return StatusCode.Success;
        }

        protected override void Dispose(bool disposing)
        {
            // The _disposed guard lets repeated calls dispose the rendered image at most once. The
            // base Dispose still runs on every call.
            if (!_disposed)
            {
                // The rendered image is released only on an explicit dispose, not when called with
                // disposing false.
                if (disposing && _sixteenBitMprRenderedImage != null)
                {
                    _sixteenBitMprRenderedImage.Dispose();
                    _sixteenBitMprRenderedImage = null;
                }

                _disposed = true;
            }

            base.Dispose(disposing);
        }

        private static readonly ILog _Log = LogManager.GetLogger(typeof(MprUnderlay));

        private bool _disposed;
        /// <summary>
        /// This instance is shared with the rendered image: it is created here and written only in
        /// DoUpdate.
        /// </summary>
        private readonly IReadWriteState<bool> _firstTime;
        private SixteenBitMprRenderedImage _sixteenBitMprRenderedImage;
        private readonly IReadOnlyState<byte[]> _brightnessTable;
        private readonly IReadOnlyState<IntegerSize2> _dimensionsInPixels;
        private readonly System.Windows.Threading.Dispatcher _dispatcher;
    }
}
