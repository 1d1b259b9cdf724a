/*
 * Fills a WPF bitmap with a volume rendering that SvrRenderedImage computes from the view, volume,
 * segmentation and sculpting states. The base Underlay is set up with the update type
 * ValidAtExactResolutionOrHigher, Full as the main resolution and Medium and Minimum as further
 * levels. The constructor registers the rendered image, the downsize level and the disable flag as
 * named inputs of the base. DoRender asks for an image at the requested resolution or a higher
 * one, checks its size against the bitmap and copies the pixels. Dispose releases the rendered
 * image.
 */
using IntegerSize2 = Ok.Primitives.IntegerSize2;
using log4net;
using Valvaren.Hrs.VR.Cache;
using Valvaren.Hrs.VR.Control;
using Valvaren.Hrs.Common.Cache;
using System.Windows.Media;
using Valvaren.Hrs.Common.Tools;
using Valvaren.Hrs.Framework.Cache;
using System.Windows.Threading;
using Valvaren.Hrs.Framework.Services;
using Valvaren.Hrs.VR.Control.Helpers;
using Valvaren.Hrs.Framework.Primitives;
using System.Windows.Media.Imaging;
using Valvaren.Hrs.Framework.Presentation;
using Valvaren.Hrs.Framework.Underlay;
using Valvaren.Hrs.Framework.ImageProcessing;

// ReSharper disable once CheckNamespace
namespace Valvaren.Hrs.VR.ViewControl
{    
    public class SvrUnderlay : Underlay
    {        
        public SvrUnderlay (
            IAbortableRenderVrClient volumeServices,
            IReadOnlyState<VolumeProperties> volumeProperties,
            IReadOnlyState<Matrix44> volumeToViewTransform,
            IReadOnlyState<int> volumeDataCookie,
            IReadOnlyState<bool> boneDomainAvailableAndRequiredByPreset,
            IReadOnlyState<bool> invertedBodyDomainAvailableAndRequired,
            IReadOnlyState<bool> disableRendering,
            IReadOnlyState<IntegerSize2> dimensionsInPixels, 
            IReadOnlyState<IntensityTransform> intensityTransform, 
            IInvalidatingReadOnlyState<Range> imageDataValueRange,
            IReadOnlyState<Bounds3> clippedVolumeBounds, 
            IMultiResolutionReadOnlyState<DownsizeLevel> downsizeLevel,
            IMultiResolutionReadOnlyState<SuperSamplingLevel> superSamplingLevel,
            IReadOnlyState<bool> doInvertedBodySegmentation,
            IReadOnlyState<bool> doBoneSegmentation,
            IReadOnlyState<bool> showBodyDomainOnly,
            IReadOnlyState<double> boneDomainOpacity,
            IReadOnlyState<ImmutableCollection<UserSculptAction>> sculptDomain) : 
                base (Valvaren.Hrs.Framework.Cache.UpdateType.ValidAtExactResolutionOrHigher, Valvaren.Hrs.Framework.Primitives.Resolution.Full, new Valvaren.Hrs.Framework.Primitives.Resolution[] 
                    { Valvaren.Hrs.Framework.Primitives.Resolution.Medium, Valvaren.Hrs.Framework.Primitives.Resolution.Minimum })
        {
            // Every rendering input goes to SvrRenderedImage; the underlay keeps its own reference
            // only to the downsize level and the disable flag.
            _renderedImage = new SvrRenderedImage (volumeServices, volumeProperties, volumeToViewTransform, volumeDataCookie, 
                                    boneDomainAvailableAndRequiredByPreset, invertedBodyDomainAvailableAndRequired, disableRendering,
                                    dimensionsInPixels, intensityTransform, imageDataValueRange, clippedVolumeBounds, downsizeLevel, 
                                    superSamplingLevel, doInvertedBodySegmentation, doBoneSegmentation, showBodyDomainOnly, boneDomainOpacity,
                                    sculptDomain);
            _downsizeLevel    = downsizeLevel;
            _disableRendering = disableRendering;
            // The string names identify each input to the base Underlay.
            AcceptInput ("RenderedImage", _renderedImage);
            AcceptInput ("DownsizeLevel", _downsizeLevel);
            AcceptInput ("DisableRendering", _disableRendering);
        }
                
        protected override StatusCode DoRender (WriteableBitmap underlayBitmap, Valvaren.Hrs.Framework.Primitives.Resolution resolution)
        {            
            int width       = underlayBitmap.PixelWidth;
            int height      = underlayBitmap.PixelHeight;
            // The pixel count the buffer must cover. For a 512×512 bitmap it is 262,144, so the
            // buffer must hold 1,048,576 bytes at four bytes per uint.
            int expectedLen = width * height;

            // With rendering disabled the bitmap is painted black and the rendered image is never
            // read.
            if (_disableRendering.Value)
            {
                ViewPresentation.FillBitmap (underlayBitmap, Colors.Black);
                // The dirty rect covers the whole bitmap so the black fill is shown.
                underlayBitmap.AddDirtyRect (new System.Windows.Int32Rect (0, 0, width, height));
                return StatusCode.Success;
            }

            // if we don't have the requested resolution, defer to higher resolution
            IBuffer<uint> buffer = _renderedImage.GetValueForResolutionOrHigherIfValid (resolution);            
            // The buffer must hold exactly one uint per pixel. A buffer rendered at 256×256
            // (262,144 bytes) fails for a 512×512 bitmap, which needs 1,048,576. The method then
            // logs a warning, returns Failed and leaves the bitmap untouched.
            if (expectedLen * sizeof (uint) != buffer.SizeInBytes)
            {
                _Log.Warn ("View dimensions don't match, rendering blank.");
                return StatusCode.Failed;
            }

            // The RGBA buffer is copied straight into the back buffer, which only works because
            // the size check above has passed.
            ColorImageHelpers.CopyFromRgbaBufferToArray (buffer, underlayBitmap.BackBuffer);
            // Marking the full area dirty makes WPF present the new pixels.
            underlayBitmap.AddDirtyRect (new System.Windows.Int32Rect (0, 0, width, height));
            return StatusCode.Success;
        }
        
        /// <summary>
        /// _disposed makes the release run once. The rendered image is released and cleared only
        /// when disposing is true, while base.Dispose is called on every call, including repeats.
        /// </summary>
        protected override void Dispose (bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    if (_renderedImage != null)
                    {
                        _renderedImage.Dispose();
                        _renderedImage = null;
                    }
                }
                _disposed = true;
            }
            base.Dispose(disposing);
        }
        
        private bool                                        _disposed;
        /// <summary>
        /// Not readonly because Dispose sets it to null.
        /// </summary>
        private SvrRenderedImage                            _renderedImage;
        private readonly IMultiResolutionReadOnlyState<DownsizeLevel> _downsizeLevel;
        private readonly IReadOnlyState<bool>               _disableRendering;

        #pragma warning disable 414, 169, 67
        /// <summary>
        /// Used for the warning when the buffer and bitmap sizes differ.
        /// </summary>
        static readonly ILog                                _Log            = LogManager.GetLogger(typeof(SvrUnderlay));
        #pragma warning restore 414, 169, 67
    }
}
