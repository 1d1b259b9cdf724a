using IntegerSize2 = Ok.Primitives.IntegerSize2;
using log4net;
using System.Collections.Generic;
using Valvaren.Hrs.DomainObjects.Dicom;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Services;
using Valvaren.Hrs.Framework.Tools;
using System.Reflection;
using System.ServiceModel;

namespace Valvaren.Hrs.VR.ViewControl
{
    /// <summary>
    /// Defines a class for exporting secondary capture images in MIP mode
    /// </summary>
    public class MipSecondaryCaptureExporter : SecondaryCaptureExporter
    {
        private static readonly ILog _Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly ICaptureIp _volumeServices;
        private readonly IReadOnlyState<Matrix44> _volumeToImageTransform;
        private readonly IReadOnlyState<Matrix44> _patientToVolumeTransform;
        private readonly IReadOnlyState<Matrix44> _imageToSecondaryCaptureViewTransform;
        private readonly IReadOnlyState<Bounds3> _clippedVolumeBoundsInVolumeSpace;
        private readonly IReadOnlyState<bool> _doInvertedBodySegmentation;
        private readonly IReadOnlyState<bool> _doBoneSegmentation;
        private readonly IReadOnlyState<bool> _showBodyDomainOnly;
        private readonly IReadOnlyState<double> _boneDomainOpacity;
        private readonly IReadOnlyState<ImmutableCollection<UserSculptAction>> _sculptDomain;
        private readonly IInvalidatingReadOnlyState<byte[]> _brightnessTable;

        /// <summary>
        /// Initializes a new instance of the <see cref="MipSecondaryCaptureExporter"/> class.
        /// </summary>
        /// <param name="volumeServices">The volume services.</param>
        /// <param name="secondaryCaptureSize">Size of the secondary capture.</param>
        /// <param name="volumeToImageTransform">The volume to image transform.</param>
        /// <param name="imageToSecondaryCaptureViewTransform">The image to secondary capture view transform.</param>
        /// <param name="patientToVolumeTransform">The patient to volume transform.</param>
        /// <param name="clippedVolumeBoundsInVolumeSpace">The clipped volume bounds in volume space.</param>
        /// <param name="doInvertedBodySegmentation">The do inverted body segmentation.</param>
        /// <param name="doBoneSegmentation">The do bone segmentation.</param>
        /// <param name="showBodyDomainOnly">The show body domain only.</param>
        /// <param name="boneDomainOpacity">The bone domain opacity.</param>
        /// <param name="sculptDomain">The sculpt domain.</param>
        /// <param name="brightnessTable">The brightness table.</param>
        /// <param name="overlays">The overlays.</param>
        /// <param name="pixelsPerMM">The pixels per mm.</param>
        public MipSecondaryCaptureExporter(ICaptureIp volumeServices, IReadOnlyState<IntegerSize2> secondaryCaptureSize, IReadOnlyState<Matrix44> volumeToImageTransform, IReadOnlyState<Matrix44> imageToSecondaryCaptureViewTransform, IReadOnlyState<Matrix44> patientToVolumeTransform, IReadOnlyState<Bounds3> clippedVolumeBoundsInVolumeSpace, IReadOnlyState<bool> doInvertedBodySegmentation, IReadOnlyState<bool> doBoneSegmentation, IReadOnlyState<bool> showBodyDomainOnly, IReadOnlyState<double> boneDomainOpacity, IReadOnlyState<ImmutableCollection<UserSculptAction>> sculptDomain, IInvalidatingReadOnlyState<byte[]> brightnessTable, IEnumerable<Overlay> overlays, IReadOnlyState<double> pixelsPerMM)
            : base(overlays, secondaryCaptureSize, pixelsPerMM)
        {
            PreconditionHelper.CheckNotNull(volumeServices, "volumeServices");
            PreconditionHelper.CheckNotNull(secondaryCaptureSize, "secondaryCaptureSize");
            PreconditionHelper.CheckNotNull(volumeToImageTransform, "volumeToImageTransform");            
            PreconditionHelper.CheckNotNull(imageToSecondaryCaptureViewTransform, "imageToSecondaryCaptureViewTransform");
            PreconditionHelper.CheckNotNull(patientToVolumeTransform, "patientToVolumeTransform");
            PreconditionHelper.CheckNotNull(clippedVolumeBoundsInVolumeSpace, "clippedVolumeBoundsInVolumeSpace");
            PreconditionHelper.CheckNotNull(doInvertedBodySegmentation, "doInvertedBodySegmentation");
            PreconditionHelper.CheckNotNull(doBoneSegmentation, "doBoneSegmentation");
            PreconditionHelper.CheckNotNull(showBodyDomainOnly, "showBodyDomainOnly");
            PreconditionHelper.CheckNotNull(boneDomainOpacity, "boneDomainOpacity");
            PreconditionHelper.CheckNotNull(sculptDomain, "sculptDomain");
            PreconditionHelper.CheckNotNull(brightnessTable, "brightnessTable");
            PreconditionHelper.CheckNotNull(overlays, "overlays");
            PreconditionHelper.CheckNotNull(pixelsPerMM, "pixelsPerMM");

            _volumeServices = volumeServices;
            _volumeToImageTransform = volumeToImageTransform;            
            _imageToSecondaryCaptureViewTransform = imageToSecondaryCaptureViewTransform;
            _patientToVolumeTransform = patientToVolumeTransform;
            _clippedVolumeBoundsInVolumeSpace = clippedVolumeBoundsInVolumeSpace;
            _doInvertedBodySegmentation = doInvertedBodySegmentation;
            _doBoneSegmentation = doBoneSegmentation;
            _showBodyDomainOnly = showBodyDomainOnly;
            _boneDomainOpacity = boneDomainOpacity;
            _sculptDomain = sculptDomain;
            _brightnessTable = brightnessTable;
        }

        public override bool PrepareViewDataForImageCreation(Payload payload, EndpointAddress10 callbackAddress)
        {
            byte[] brightnessTable;
            // Without a brightness table the export stops early and returns false, so no request
            // reaches the volume service.
            if (!_brightnessTable.TryGetValue(out brightnessTable))
            {
                _Log.Error("Unable to derive brightness table for MIP secondary capture");
                return false;
            }

            // Volume-to-image and image-to-capture are joined into one matrix, so the service
            // renders directly into the capture frame.
            var volumeToSecondaryCaptureTransform = Matrix44.ConnectSpaces(_volumeToImageTransform.Value,
                                                                           _imageToSecondaryCaptureViewTransform.Value);

            try
            {
                // The overlays are rendered on the client as a transparent RGBA layer and sent
                // together with the request. The projection is always maximum intensity at full
                // resolution, whatever level the on-screen view is using.
                _volumeServices.SaveIPTo(payload, callbackAddress, RenderOverlaysToTransparentBitmap(), SecondaryCaptureSize.Value, 
                    volumeToSecondaryCaptureTransform, _patientToVolumeTransform.Value, ProjectionMode.Maximum, _clippedVolumeBoundsInVolumeSpace.Value,
                    DownsizeLevel.FullVolume, _doInvertedBodySegmentation.Value, _doBoneSegmentation.Value, _showBodyDomainOnly.Value, _boneDomainOpacity.Value, _sculptDomain.Value,
                    brightnessTable);
            }
            catch (VolumeServiceAvailabilityException exception)
            {
                _Log.Error(exception);
                return false; // -> no secondary capture img gets generated
            }

            return true;
        }
    }
}
