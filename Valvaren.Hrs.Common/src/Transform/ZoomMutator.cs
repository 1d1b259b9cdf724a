/*
 * Turns a scale factor into a Zoom through the shared scale-factor object and writes it to that
 * object's Zoom state, clamped to the Zoom limits when ConstrainZoom is set. The about-point
 * overloads also keep a patient point fixed on screen. They read the point's view position on each
 * side of the zoom write, then move the image pan by the difference.
 */
using System;
using Valvaren.Hrs.Common.Dictionary.Transform;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Framework.Transform;

namespace Valvaren.Hrs.Common.Transform
{
    /// <summary>
    /// Writes a view's zoom from a view-mm-per-image-mm scale factor or a zoom. Zooming about a
    /// patient point pans the image so that the point stays where it was shown.
    /// </summary>
    public class ZoomMutator : IZoomImageToViewMutator, IZoomModeAndImageToViewMutator, IZoomImageToViewAboutPointMutator, IZoomModeAndFactorAboutPointMutator
    {
        private readonly ZoomAndImageToViewScaleFactors _scaleFactors;
        private readonly ITransforms _transforms;
        private readonly IReadWriteState<Vector3> _imagePan;
        private readonly IPanMutator _panMutator;

        public ZoomMutator(ZoomAndImageToViewScaleFactors scaleFactors, ITransforms transforms, IReadWriteState<Vector3> imagePan, IPanMutator panMutator)
        {
            PreconditionHelper.CheckNotNull(scaleFactors, "scaleFactors");
            PreconditionHelper.CheckNotNull(transforms, "transforms");
            PreconditionHelper.CheckNotNull(imagePan, "imagePan");
            PreconditionHelper.CheckNotNull(panMutator, "panMutator");
            _scaleFactors = scaleFactors;
            _transforms = transforms;
            _imagePan = imagePan;
            _panMutator = panMutator;
        }

        public void SetZoom(double scaleFactor)
        {
            SetZoom(_scaleFactors.GetZoomFromImageMMToViewMMScaleFactor(scaleFactor));
        }

        public void SetZoom(double scaleFactor, ZoomMode mode)
        {
            SetZoom(_scaleFactors.GetZoomFromImageMMToViewMMScaleFactor(scaleFactor, mode));
        }

        public void SetZoomAboutPoint(double scaleFactor, Vector3? patientSpacePoint, Matrix44 frameOfReferenceTransform)
        {
            SetZoomAboutPoint(_scaleFactors.GetZoomFromImageMMToViewMMScaleFactor(scaleFactor), patientSpacePoint, frameOfReferenceTransform);
        }

        public void SetZoomAboutPoint(Zoom zoom, Vector3? patientSpacePoint, Matrix44 frameOfReferenceTransform)
        {
            // Without a point there is nothing to hold in place, so the zoom changes and the pan
            // is left as it is.
            if (!patientSpacePoint.HasValue)
            {
                SetZoom(zoom);
                return;
            }

            // The point comes in the other frame of reference; its inverse brings it into this
            // volume's patient space.
            var point = frameOfReferenceTransform.Invert().Transform(patientSpacePoint.Value);
            var patientToView = _transforms.GetTransform(TransformSpaceIds.PatientSpace, TransformSpaceIds.ViewSpace);

            // Value is read again after the zoom write, so the two positions differ by exactly
            // what the new zoom moved the point.
            var pointInViewBefore = patientToView.Value.Transform(point);
            SetZoom(zoom);
            var pointInViewAfter = patientToView.Value.Transform(point);

            // The shift is in view pixels; the pan is kept in patient mm.
            var pixelsPerMM = _scaleFactors.PatientMMToMonitorPixels.Value;
            // A zero or negative pixels-per-mm would make the division meaningless, so the pan is
            // skipped and only the zoom change stays.
            if (pixelsPerMM > 0)
            {
                // Z is dropped so that only the in-plane pan moves. For example, with the point at
                // view (100,50) before and (120,60) after, at 2 pixels per mm, the shift is
                // (-20,-10) and the pan grows by (-10,-5) mm.
                var shift = (pointInViewBefore - pointInViewAfter).WithZ(0);
                _panMutator.SetImagePan(_imagePan.Value + shift.ScalarMultiply(1.0 / pixelsPerMM));
            }
        }

        private void SetZoom(Zoom zoom)
        {
            if (_scaleFactors.ConstrainZoom.Value)
            {
                // For example, a factor above MaxZoomFactor is stored as MaxZoomFactor. With
                // ConstrainZoom off, any factor is written unchanged.
                zoom = zoom.WithFactor(Math.Max(Zoom.MinZoomFactor, Math.Min(Zoom.MaxZoomFactor, zoom.Factor)));
            }
            _scaleFactors.Zoom.Value = zoom;
        }
    }
}
