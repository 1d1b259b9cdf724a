/*
 * Sends a volume-rendering secondary capture request to a remote volume service, handing over the
 * view state and a pre-rendered overlay bitmap. The constructor keeps the live read-only states,
 * not their values, and passes overlays, capture size and pixels-per-mm to the base class, from
 * which they are read back later. PrepareViewDataForImageCreation first reads the data value range
 * and stops if it is invalid. It then combines two transforms into one volume-to-capture matrix
 * and reads every other state's current value for a single SaveVRTo call. Both failure paths log
 * an error and return false rather than throwing.
 */
using IntegerSize2 = Ok.Primitives.IntegerSize2;
using log4net;
using Valvaren.Hrs.VR.Control;
using Valvaren.Hrs.Common.Cache;
using System.Collections.Generic;
using Valvaren.Hrs.Common.Control;
using Valvaren.Hrs.DomainObjects.Dicom;
using Valvaren.Hrs.Framework.Cache;
using System.ServiceModel;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Framework.Events;
using Valvaren.Hrs.Framework.Services;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.ImageProcessing;

// ReSharper disable once CheckNamespace
namespace Valvaren.Hrs.VR.ViewControl
{
    /// <summary>
    /// Exports a secondary capture by sending the current view state and the overlays to the volume
    /// service, which renders and saves the final image.
    /// </summary>
    public class SvrSecondaryCaptureExporter : SecondaryCaptureExporter
    {
        /// <summary>
        /// All inputs are checked for null up front so a missing input fails at construction rather
        /// than during an export.
        /// </summary>
        public SvrSecondaryCaptureExporter (
            ICaptureVr                                 volumeServices,
            IReadOnlyState<IntegerSize2>               secondaryCaptureSize, 
            IReadOnlyState<Matrix44>                   volumeToImageTransform, 
            IReadOnlyState<Matrix44>                   imageToSecondaryCaptureViewTransform,
            IReadOnlyState<Matrix44>                   patientToVolumeTransform,
            IReadOnlyState<IntensityTransform>         intensityTransform, 
            IInvalidatingReadOnlyState<Range>          imageDataValueRange,
            IReadOnlyState<Bounds3>                    volumeBoundsInVolumeSpace, 
            IReadOnlyState<Bounds3>                    clippedVolumeBoundsInVolumeSpace,
            IReadOnlyState<SuperSamplingLevel>         superSamplingLevel,
            IReadOnlyState<bool>                       doInvertedBodySegmentation,
            IReadOnlyState<bool>                       doBoneSegmentation,
            IReadOnlyState<bool>                       showBodyDomainOnly,
            IReadOnlyState<double>                     boneDomainOpacity,
            IReadOnlyState<ImmutableCollection<UserSculptAction>> sculptDomain,
            IEnumerable<Overlay>                       overlays,
            IReadOnlyState<double>                     pixelsPerMM) :
              base (overlays, secondaryCaptureSize, pixelsPerMM)
        {
            // These checks run after the base constructor, which has already received overlays,
            // secondaryCaptureSize and pixelsPerMM; checking those three here still makes
            // construction fail on null.
            PreconditionHelper.CheckNotNull (volumeServices,                  "volumeServices");
            PreconditionHelper.CheckNotNull (secondaryCaptureSize,            "secondaryCaptureSize");
            PreconditionHelper.CheckNotNull (volumeToImageTransform,          "volumeToImageTransform");
            PreconditionHelper.CheckNotNull (imageToSecondaryCaptureViewTransform, "imageToSecondaryCaptureViewTransform");
            PreconditionHelper.CheckNotNull (patientToVolumeTransform,        "patientToVolumeTransform");
            PreconditionHelper.CheckNotNull (intensityTransform,              "intensityTransform");
            PreconditionHelper.CheckNotNull (imageDataValueRange,             "imageDataValueRange");
            PreconditionHelper.CheckNotNull (volumeBoundsInVolumeSpace,       "volumeBoundsInVolumeSpace");
            PreconditionHelper.CheckNotNull (clippedVolumeBoundsInVolumeSpace, "clippedVolumeBoundsInVolumeSpace");   
            PreconditionHelper.CheckNotNull (superSamplingLevel,              "superSamplingLevel");
            PreconditionHelper.CheckNotNull (doInvertedBodySegmentation,      "doInvertedBodySegmentation");   
            PreconditionHelper.CheckNotNull (doBoneSegmentation,              "doBoneSegmentation"); 
            PreconditionHelper.CheckNotNull (showBodyDomainOnly,              "showBodyDomainOnly"); 
            PreconditionHelper.CheckNotNull (boneDomainOpacity,               "boneDomainOpacity"); 
            PreconditionHelper.CheckNotNull (sculptDomain,                    "sculptDomain"); 
            PreconditionHelper.CheckNotNull (overlays,                        "overlays");
            PreconditionHelper.CheckNotNull (pixelsPerMM,                     "pixelsPerMM");

            // Only the state objects are stored, so each export reads their values at call time
            // and reflects the view as it is then, not as it was at construction; capture size and
            // pixels-per-mm are not stored here and come from the base class.
            _volumeServices                     = volumeServices;
            _volumeToImageTransform             = volumeToImageTransform;
            _imageToSecondaryCaptureViewTransform = imageToSecondaryCaptureViewTransform;
            _patientToVolumeTransform           = patientToVolumeTransform;
            _intensityTransform                 = intensityTransform;
            _imageDataValueRange                = imageDataValueRange;
            _volumeBoundsInVolumeSpace          = volumeBoundsInVolumeSpace;
            _clippedVolumeBoundsInVolumeSpace   = clippedVolumeBoundsInVolumeSpace;
            _superSamplingLevel                 = superSamplingLevel;
            _doInvertedBodySegmentation         = doInvertedBodySegmentation;
            _doBoneSegmentation                 = doBoneSegmentation;
            _showBodyDomainOnly                 = showBodyDomainOnly;
            _boneDomainOpacity                  = boneDomainOpacity;
            _sculptDomain                       = sculptDomain;
        }

        /// <summary>
        /// Returns false instead of throwing when the export cannot be started, so callers can
        /// report failure without handling exceptions.
        /// </summary>
        public override bool PrepareViewDataForImageCreation (Payload payload, EndpointAddress10 callbackAddress)
        {                   
            // Error if the state we need is curently updating
            Range imageDataValueRange;
            // The value range may be invalidated while it is recalculated; exporting with a stale
            // range would give different intensities from the view, so the export is refused.
            if (!_imageDataValueRange.TryGetValue (out imageDataValueRange))
            {
                // The range is read before any other value, so on this path no transform is
                // combined and no overlay is rendered.
                _Log.Error ("Unable to derive image data value range for SVR secondary capture");
                return false;
            }            

            // Combines volume-to-image and image-to-capture-view into one volume-to-capture
            // transform, so the server renders with the capture's geometry rather than the
            // on-screen view's.
            Matrix44 volumeToInternalViewMatrix = Matrix44.ConnectSpaces (_volumeToImageTransform.Value, _imageToSecondaryCaptureViewTransform.Value);
            // Only VolumeServiceAvailabilityException is caught; any other exception from
            // SaveVRTo, or from overlay rendering during argument evaluation, reaches the caller.
            // The downsize level is fixed at full volume, so the export does not follow any lower
            // level the view is showing.
            try
            {
                // Overlays are flattened to a transparent bitmap here so the server can composite
                // them over its render.
                _volumeServices.SaveVRTo (
                    payload,
                    callbackAddress,
                    RenderOverlaysToTransparentBitmap(),
                    PixelsPerMM.Value,
                    SecondaryCaptureSize.Value, 
                    volumeToInternalViewMatrix, 
                    _patientToVolumeTransform.Value,
                    _intensityTransform.Value, 
                    imageDataValueRange,
                    _volumeBoundsInVolumeSpace.Value,
                    _clippedVolumeBoundsInVolumeSpace.Value, 
                    DownsizeLevel.FullVolume, 
                    _superSamplingLevel.Value, 
                    _doInvertedBodySegmentation.Value, 
                    _doBoneSegmentation.Value, 
                    _showBodyDomainOnly.Value, 
                    _boneDomainOpacity.Value, 
                    _sculptDomain.Value);
            }
            catch (VolumeServiceAvailabilityException e)
            {
                // An unavailable service returns false exactly as an invalid range does, so the
                // return value alone does not tell the caller which of the two occurred; only the
                // log does.
                _Log.Error (e);
                return false;
            }
            
            // True only means SaveVRTo returned without throwing; this method does not wait for
            // the saved image, and the callback address is simply passed on to the service.
            return true;
        }

        /// <summary>
        /// Only SaveVRTo is called on this service.
        /// </summary>
        private readonly ICaptureVr                         _volumeServices;
        /// <summary>
        /// Combined with the next transform at export time rather than stored as a product, so
        /// later changes to either one are picked up.
        /// </summary>
        private readonly IReadOnlyState<Matrix44>           _volumeToImageTransform;
        private readonly IReadOnlyState<Matrix44>           _imageToSecondaryCaptureViewTransform;
        /// <summary>
        /// Sent unchanged, alongside the combined volume-to-capture matrix.
        /// </summary>
        private readonly IReadOnlyState<Matrix44>           _patientToVolumeTransform;
        /// <summary>
        /// Both the full and the clipped bounds are sent, giving the service the whole volume
        /// extent and the cropped region.
        /// </summary>
        private readonly IReadOnlyState<Bounds3>            _volumeBoundsInVolumeSpace;
        private readonly IReadOnlyState<Bounds3>            _clippedVolumeBoundsInVolumeSpace;
        /// <summary>
        /// Read once per export and forwarded unchanged.
        /// </summary>
        private readonly IReadOnlyState<SuperSamplingLevel> _superSamplingLevel;
        /// <summary>
        /// This and the next three segmentation and opacity settings are forwarded as they are; no
        /// combination or range check is made here.
        /// </summary>
        private readonly IReadOnlyState<bool>               _doInvertedBodySegmentation;
        private readonly IReadOnlyState<bool>               _doBoneSegmentation;
        private readonly IReadOnlyState<bool>               _showBodyDomainOnly;
        private readonly IReadOnlyState<double>             _boneDomainOpacity;
        private readonly IReadOnlyState<IntensityTransform> _intensityTransform;
        /// <summary>
        /// The only input read with TryGetValue; every other state is read through Value, without a
        /// validity check.
        /// </summary>
        private readonly IInvalidatingReadOnlyState<Range>  _imageDataValueRange;
        /// <summary>
        /// The current immutable collection of sculpt actions is sent as it stands.
        /// </summary>
        private readonly IReadOnlyState<ImmutableCollection<UserSculptAction>> _sculptDomain;
                
        /// <summary>
        /// Static, so all instances share one logger.
        /// </summary>
        private static readonly ILog                        _Log = LogManager.GetLogger(typeof(SvrSecondaryCaptureExporter));
    }
}
