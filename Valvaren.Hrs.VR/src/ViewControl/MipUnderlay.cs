using IntegerSize2 = Ok.Primitives.IntegerSize2;
using log4net;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Services;
using Valvaren.Hrs.Framework.Underlay;
using Valvaren.Hrs.Framework.Presentation;
using Valvaren.Hrs.VR.Cache;
using Valvaren.Hrs.Common.Cache;

namespace Valvaren.Hrs.VR.ViewControl
{
    /// <summary>
    /// MIP underlay that operates on resolution changes.
    /// </summary>
    public class MipUnderlay : Underlay
    {
        private static readonly ILog _Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private bool _disposed = false;
        private MipRenderedImage _renderedImage;
        private readonly IInvalidatingReadOnlyState<byte[]> _brightnessTable;
        private readonly IMultiResolutionReadOnlyState<DownsizeLevel> _downsizeLevel;
        private readonly IReadOnlyState<bool> _disableRendering;

        /// <summary>
        /// Initializes a new instance of the <see cref="MipUnderlay"/> class.
        /// </summary>
        /// <remarks>
        /// Bounds checking has been done at the enclosing control (may be a viewport control) level. Hence no further
        /// checks are required in the constructor. Preconditions de-coupling has to be enforced at this level.
        /// </remarks>
        public MipUnderlay(IAbortableRenderIpClient volumeServices, IInvalidatingReadOnlyState<byte[]> brightnessTable, IReadOnlyState<Matrix44> volumeToViewTransform,
            IReadOnlyState<Matrix44> patientToVolumeTransform, IReadOnlyState<int> volumeDataCookie, IReadOnlyState<bool> boneDomainAvailableAndRequiredByPreset, 
            IReadOnlyState<bool> invertedBodyDomainAvailableAndRequired, IReadOnlyState<bool> disableRendering, IReadOnlyState<IntegerSize2> dimensionsInPixels, 
            IReadOnlyState<Bounds3> clippedVolumeBounds, IMultiResolutionReadOnlyState<DownsizeLevel> downsizeLevel, IReadOnlyState<bool> doInvertedBodySegmentation,
            IReadOnlyState<bool> doBoneSegmentation, IReadOnlyState<bool> showBodyDomainOnly, IReadOnlyState<double> boneDomainOpacity, 
            IReadOnlyState<ImmutableCollection<UserSculptAction>> sculptDomain)
            :
            base(UpdateType.ValidAtExactResolutionOrHigher, Resolution.Full, new[] { Resolution.Medium, Resolution.Minimum })
        {
            _renderedImage = new MipRenderedImage(volumeServices, dimensionsInPixels, volumeToViewTransform,
                patientToVolumeTransform, volumeDataCookie, boneDomainAvailableAndRequiredByPreset, 
                invertedBodyDomainAvailableAndRequired, disableRendering, clippedVolumeBounds, downsizeLevel,
                doInvertedBodySegmentation, doBoneSegmentation, showBodyDomainOnly, boneDomainOpacity, sculptDomain);
            _brightnessTable = brightnessTable;
            _downsizeLevel = downsizeLevel;
            _disableRendering = disableRendering;

            // Downsize level and disable flag are inputs in their own right, so toggling them
            // triggers a re-render even when the image itself is unchanged.
            AcceptInput("RenderedImage", _renderedImage);
            AcceptInput("BrightnessTable", _brightnessTable);
            AcceptInput("DownsizeLevel", _downsizeLevel);
            AcceptInput("DisableRendering", _disableRendering);
        }

        /// <summary>
        /// Rendering operation that is synchronous for underlay.
        /// </summary>
        /// <param name="underlayBitmap">Underlay bitmap that rendering is performed into.</param>
        /// <param name="resolution">The resolution to render at.</param>
        /// <returns>The status of the render operation.</returns>
        protected override StatusCode DoRender(WriteableBitmap underlayBitmap, Resolution resolution)
        {
            var backBuffer = underlayBitmap.BackBuffer;
            var width = underlayBitmap.PixelWidth;
            var height = underlayBitmap.PixelHeight;
            // Length is a pixel count, not a byte count.
            var length = width*height;
            if (_disableRendering.Value)
            {
                // When rendering is disabled the bitmap is filled with black and the call still
                // reports success, so no error state is shown.
                ViewPresentation.FillBitmap(underlayBitmap, Colors.Black);
                underlayBitmap.AddDirtyRect(new Int32Rect(0, 0, width, height));
                return StatusCode.Success;
            }
            // A buffer at a higher resolution than requested may be returned, which is acceptable
            // because the size check below rejects any mismatch.
            var buffer = _renderedImage.GetValueForResolutionOrHigherIfValid(resolution);

            //assert size of buffer and dimensions of underlay bitmap are both same
            if (length*2 != buffer.SizeInBytes)
            {
                _Log.Warn("View dimensions don't match, rendering blank.");
                return StatusCode.Failed;
            }

            // Each 16-bit sample is mapped through the brightness table into the 32-bit back
            // buffer.
            Framework.Underlay.Helpers.ConvertFrom16BitTo32BitImage(buffer, backBuffer, _brightnessTable.Value);

            underlayBitmap.AddDirtyRect(new Int32Rect(0, 0, width, height));

            return StatusCode.Success;
        }

        /// <summary>
        /// Cleans up managed and unmanaged resources used by this instance.
        /// </summary>
        /// <param name="disposing">If set to <c>true</c> * release managed AND unmanaged resources; if false release only unamanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // The guard makes repeated Dispose calls harmless, while base.Dispose is still called
            // every time.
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

                // Indicate that the instance has been disposed.
                _disposed = true;
            }
            base.Dispose(disposing);
        }
    }
}
