using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Framework.Transform;
using Valvaren.Hrs.Framework.Types;
using Valvaren.Hrs.Mpr.Model;

namespace Valvaren.Hrs.Mpr.Control
{
    /// <summary>
    /// Handles display size (resolution) matching for AnatomyROI.
    /// </summary>
    public class MatchROI : IMatchROI
    {
        /// <summary>
        /// The mutators are write-only; the current pan and zoom are always read back through the
        /// state fields below rather than from them.
        /// </summary>
        private readonly IZoomImageToViewMutator _zoomMutator;
        private readonly IPanMutator _imagePanMutator;
        private readonly IReadOnlyState<Vector3> _imagePanInMMState;
        private readonly IReadOnlyState<Size2> _imageSizeInMMState;
        private readonly IReadOnlyState<double> _monitorPixelsPerMMState;
        private readonly IInvalidatingReadOnlyState<double> _patientMmToMonitorPixelsState;
        private readonly IReadOnlyState<Matrix44> _volumeMMToImageSpaceTransformState;
        private readonly IReadOnlyState<Matrix44> _imageSpaceToVolumeMMTransformState;
        private readonly TryGetZoomAndPanToFitAnatomy _tryGetZoomAndPanToFitAnatomy;

        /// <summary>
        /// Constructs an instance of class MatchROI.
        /// </summary>
        /// <param name="zoomMutator">Used to set the zoom factor.</param>
        /// <param name="imagePanMutator">Used to pan the image.</param>
        /// <param name="imagePanInMMState">The resulting image pan after the view has been (re)matched.</param>
        /// <param name="imageSizeInMMState">The size of the image in mm.</param>
        /// <param name="monitorPixelsPerMMState">Used to convert monitor pixels to mm.</param>
        /// <param name="patientMmToMonitorPixelsState">Used to convert patient mm to monitor pixels.</param>
        /// <param name="volumeMMToImageSpaceTransformState">Used to convert volume to image space.</param>
        /// <param name="tryGetZoomAndPanToFitAnatomy">Get the zoom factor and zoom center required to fit the anatomy.</param>
        public MatchROI(
            IZoomImageToViewMutator zoomMutator,
            IPanMutator imagePanMutator, 
            IReadOnlyState<Vector3> imagePanInMMState,
            IReadOnlyState<Size2> imageSizeInMMState,
            IReadOnlyState<double> monitorPixelsPerMMState,
            IInvalidatingReadOnlyState<double> patientMmToMonitorPixelsState,
            IReadOnlyState<Matrix44> volumeMMToImageSpaceTransformState,
            TryGetZoomAndPanToFitAnatomy tryGetZoomAndPanToFitAnatomy)
        {
            PreconditionHelper.CheckNotNull(zoomMutator, "zoomMutator");
            PreconditionHelper.CheckNotNull(imagePanMutator, "imagePanMutator");
            PreconditionHelper.CheckNotNull(imagePanInMMState, "imagePanInMMState");
            PreconditionHelper.CheckNotNull(imageSizeInMMState, "imageSizeInMMState");
            PreconditionHelper.CheckNotNull(monitorPixelsPerMMState, "monitorPixelsPerMMState");
            PreconditionHelper.CheckNotNull(patientMmToMonitorPixelsState, "patientMmToMonitorPixelsState");
            PreconditionHelper.CheckNotNull(volumeMMToImageSpaceTransformState,"volumeMMToImageSpaceTransformState");
            PreconditionHelper.CheckNotNull(tryGetZoomAndPanToFitAnatomy, "tryGetZoomAndPanToFitAnatomy");

            _zoomMutator = zoomMutator;
            _imagePanMutator = imagePanMutator;
            _imagePanInMMState = imagePanInMMState;
            _imageSizeInMMState = imageSizeInMMState;
            _monitorPixelsPerMMState = monitorPixelsPerMMState;
            _patientMmToMonitorPixelsState = patientMmToMonitorPixelsState;
            _volumeMMToImageSpaceTransformState = volumeMMToImageSpaceTransformState;
            // The inverse is derived once from the forward transform so the two conversions in
            // this class cannot drift apart when the volume transform changes.
            _imageSpaceToVolumeMMTransformState = volumeMMToImageSpaceTransformState.Derived(o => o.Invert());
            _tryGetZoomAndPanToFitAnatomy = tryGetZoomAndPanToFitAnatomy;
        }

        /// <summary>Set the zoom factor and zoom center (in normalized image coordinates).</summary>
        /// <param name="lifesizeZoomFactor">The lifesize zoom factor.</param>
        /// <param name="zoomCentreInNormalizedImageSpace">Zoom center in normalized image coordinates.</param>
        public void SetZoomFactorAndZoomCentre(double lifesizeZoomFactor, Vector2 zoomCentreInNormalizedImageSpace)
        {
            // Zoom is applied before pan; the pan is computed from the current image extents and
            // volume transform, independent of the zoom just set.
            _zoomMutator.SetZoom(lifesizeZoomFactor);
            _imagePanMutator.SetImagePan(GetImageMMPan(zoomCentreInNormalizedImageSpace));
        }

        /// <summary>Get the current zoom factor and zoom center (in normalized image coordinates when successful).</summary>
        /// <param name="lifesizeZoomFactor">The lifesize zoom factor</param>
        /// <param name="zoomCentreInNormalizedImageSpace">Zoom center in normalized image coordinates.</param>
        /// <returns>True if successful.</returns>
        public bool GetZoomFactorAndZoomCentre(out double lifesizeZoomFactor, out Vector2 zoomCentreInNormalizedImageSpace)
        {
            // Null means the patient-mm-to-pixels state could not supply a value, so no meaningful
            // life-size factor exists yet.
            var lifeSizeScale = GetZoomScaleAsLifesizeFactor();
            if (lifeSizeScale != null)
            {
                lifesizeZoomFactor = lifeSizeScale.Value;
                // The stored pan is three-dimensional; only X and Y take part in the normalized
                // centre, and the Z component is dropped.
                zoomCentreInNormalizedImageSpace = GetZoomCentreInNormalizedImageSpace((Vector2)_imagePanInMMState.Value);
                return true;
            }

            // On failure both outputs are zeroed so callers never read uninitialised values; only
            // the return flag tells success apart from a real zero.
            lifesizeZoomFactor = 0;
            zoomCentreInNormalizedImageSpace = new Vector2();
            return false;
        }

        /// <summary>
        /// Gets suitable zoom and pan factors to frame the anatomy.
        /// </summary>
        /// <param name="lifesizeZoomFactor">The lifesize zoom factor.</param>
        /// <param name="zoomCentreInNormalizedImageSpace">Zoom center in normalized image coordinates.</param>
        /// <returns>True to indicate successful.</returns>
        public bool GetZoomToFitAnatomyZoomFactorAndZoomCentre(out double lifesizeZoomFactor, out Vector2 zoomCentreInNormalizedImageSpace)
        {
            Vector2 imagePanInMMToFit;
            double scale;
            // The delegate reports the pan in image mm, so it goes through the same
            // mm-to-normalized conversion as the live pan does.
            if (_tryGetZoomAndPanToFitAnatomy(out imagePanInMMToFit, out scale))
            {
                lifesizeZoomFactor = scale;
                zoomCentreInNormalizedImageSpace = GetZoomCentreInNormalizedImageSpace(imagePanInMMToFit);
                return true;
            }

            lifesizeZoomFactor = 0.0;
            zoomCentreInNormalizedImageSpace = new Vector2();
            return false;
        }

        /// <summary>Convert (normalized) zoom center to image pan in mm.</summary>
        /// <param name="zoomCentreInNormalizedImageSpace">Zoom center in normalized image coordinates.</param>
        /// <returns>The corresponding image pan in mm.</returns>
        private Vector2 GetImageMMPan(Vector2 zoomCentreInNormalizedImageSpace)
        {
            // Normalized centre and pan run in opposite directions: a centre of (0.25, 0.5) on a
            // 200 x 100 mm image gives a pan of (0.75, 0.5) x (200, 100) = (150, 50) mm before the
            // transform.
            var imageNormalizedMMPan = new Vector2(1.0 - zoomCentreInNormalizedImageSpace.X, 1.0 - zoomCentreInNormalizedImageSpace.Y);
            var imageMMPan = imageNormalizedMMPan.MemberMultiply(ImageExtentsInMM);

            // The mm pan is mapped through the volume-to-image transform and then cut to X and Y,
            // so any Z the transform produces is discarded.
            return (Vector2)_volumeMMToImageSpaceTransformState.Value.Transform(imageMMPan);
        }

        /// <summary>Convert image pan to (normalized) zoom center.</summary>
        /// <param name="imagePanInMM">The image pan in mm.</param>
        /// <returns>The (normalized) zoom center.</returns>
        private Vector2 GetZoomCentreInNormalizedImageSpace(Vector2 imagePanInMM)
        {
            // This is the exact inverse of GetImageMMPan: undo the transform, divide by the
            // extents, then flip with 1 minus the value.
            var imageMMPan = _imageSpaceToVolumeMMTransformState.Value.Transform(imagePanInMM);
            // A zero image width or height makes these divisions yield infinity or NaN rather than
            // throw, because the values are doubles.
            var imageNormalizedMMPan = new Vector2(
                imageMMPan.X/ImageExtentsInMM.X,
                imageMMPan.Y/ImageExtentsInMM.Y);

            return new Vector2(1.0 - imageNormalizedMMPan.X, 1.0 - imageNormalizedMMPan.Y);
        }

        /// <summary>
        /// Get the zoom factor to produce life-size images. The zoom factor is relative to the life-size display.
        /// </summary>
        /// <returns>The zoom factor, or null if the factor could not be estimated.</returns>
        private double? GetZoomScaleAsLifesizeFactor()
        {
            double patientMmToMonitorPixels;
            // Patient mm to monitor pixels divided by monitor pixels per mm gives screen mm per
            // patient mm, so 1.0 is life size; for example 7.6 px per patient mm on a 3.8 px per
            // mm monitor gives a factor of 2.0.
            return _patientMmToMonitorPixelsState.TryGetValue(out patientMmToMonitorPixels) 
                ? patientMmToMonitorPixels/_monitorPixelsPerMMState.Value 
                : (double?)null;
        }

        private Vector2 ImageExtentsInMM 
        {
            get
            {
                var imageSizeInMM = _imageSizeInMMState.Value;
                return new Vector2(imageSizeInMM.Width, imageSizeInMM.Height);
            }
        }
    }
}
