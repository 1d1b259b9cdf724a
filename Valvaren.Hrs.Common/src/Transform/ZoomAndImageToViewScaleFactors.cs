using IntegerSize2 = Ok.Primitives.IntegerSize2;
using System;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Common.Transform
{
    /// <summary>
    /// The scale factors of a view's zoom: monitor pixels per patient mm, and view mm per image mm
    /// at the current zoom and when the image just fits the view. Converts between a zoom (mode and
    /// factor) and the view-mm-per-image-mm scale factor it gives.
    /// </summary>
    public class ZoomAndImageToViewScaleFactors
    {
        // Image erosion (view pixels left free at each edge in the relative-to-view zoom mode)
        // each view type starts with.
        public const int MprDefaultImageErosion = 0;
        public const int SprDefaultImageErosion = 0;
        public const int VrDefaultImageErosion = 0;

        private readonly IReadOnlyState<double> _monitorPixelsPerMM;
        private readonly IReadOnlyState<double> _relativeToViewScaleFactor;
        private readonly IReadOnlyState<double> _absoluteScaleFactor;

        /// <param name="unscaledImageSizeInMM">The size of the unzoomed image.</param>
        /// <param name="erosionImageSizeInMM">The size that fits the view in the relative-to-view zoom mode.</param>
        public ZoomAndImageToViewScaleFactors(
            IReadWriteState<Zoom> zoom,
            IReadOnlyState<bool> constrainZoom,
            IReadOnlyState<double> monitorPixelsPerMM,
            IReadOnlyState<IntegerSize2> viewSize,
            IReadOnlyState<double> voxelDimensionMM,
            IReadOnlyState<Size2> unscaledImageSizeInMM,
            IReadOnlyState<Size2> erosionImageSizeInMM,
            IReadWriteState<int> imageErosionInRelativeToViewZoomMode)
        {
            PreconditionHelper.CheckNotNull(zoom, "zoom");
            PreconditionHelper.CheckNotNull(constrainZoom, "constrainZoom");
            PreconditionHelper.CheckNotNull(monitorPixelsPerMM, "monitorPixelsPerMM");
            PreconditionHelper.CheckNotNull(viewSize, "viewSize");
            PreconditionHelper.CheckNotNull(voxelDimensionMM, "voxelDimensionMM");
            PreconditionHelper.CheckNotNull(unscaledImageSizeInMM, "unscaledImageSizeInMM");
            PreconditionHelper.CheckNotNull(erosionImageSizeInMM, "erosionImageSizeInMM");
            PreconditionHelper.CheckNotNull(imageErosionInRelativeToViewZoomMode, "imageErosionInRelativeToViewZoomMode");

            Zoom = zoom;
            ConstrainZoom = constrainZoom;
            ViewDimensions = viewSize;
            UnscaledImageSizeInMM = unscaledImageSizeInMM;
            ImageErosionInRelativeToViewZoomMode = imageErosionInRelativeToViewZoomMode;
            _monitorPixelsPerMM = monitorPixelsPerMM;
            _relativeToViewScaleFactor = new ScaleFactorFromImageMMToRelativeToViewZoomMode(viewSize, erosionImageSizeInMM, imageErosionInRelativeToViewZoomMode);
            _absoluteScaleFactor = new ScaleFactorFromImageMMToAbsoluteZoomMode(voxelDimensionMM);

            PatientMMToMonitorPixels = new PatientMMToMonitorPixels(zoom, monitorPixelsPerMM, viewSize, erosionImageSizeInMM, voxelDimensionMM, imageErosionInRelativeToViewZoomMode);
            ZoomImageMMToViewMM = new ImageToViewScaleFactor(PatientMMToMonitorPixels, monitorPixelsPerMM);
            ZoomToFitImageMMToViewMM = new ImageToViewScaleFactor(_relativeToViewScaleFactor, monitorPixelsPerMM);
        }

        public IReadWriteState<Zoom> Zoom { get; private set; }

        /// <summary>Whether zoom factors set through the mutators are kept within the zoom limits.</summary>
        public IReadOnlyState<bool> ConstrainZoom { get; private set; }

        public IReadOnlyState<IntegerSize2> ViewDimensions { get; private set; }

        public IReadOnlyState<Size2> UnscaledImageSizeInMM { get; private set; }

        public IReadWriteState<int> ImageErosionInRelativeToViewZoomMode { get; private set; }

        /// <summary>Monitor pixels per patient mm at the current zoom.</summary>
        public PatientMMToMonitorPixels PatientMMToMonitorPixels { get; private set; }

        /// <summary>View mm per image mm at the current zoom.</summary>
        public IInvalidatingReadOnlyState<double> ZoomImageMMToViewMM { get; private set; }

        /// <summary>View mm per image mm when the image just fits the view (relative-to-view zoom 1).</summary>
        public IInvalidatingReadOnlyState<double> ZoomToFitImageMMToViewMM { get; private set; }

        /// <summary>View mm per image mm that the given zoom gives in this view.</summary>
        public double GetImageMMToViewMMScaleFactor(Zoom zoom)
        {
            return zoom.Factor * ScaleFactorFromImageMMToMode(zoom.Mode) / _monitorPixelsPerMM.Value;
        }

        /// <summary>The zoom, in the current zoom mode, that gives the view-mm-per-image-mm scale factor.</summary>
        public Zoom GetZoomFromImageMMToViewMMScaleFactor(double imageMMToViewMM)
        {
            return GetZoomFromImageMMToViewMMScaleFactor(imageMMToViewMM, Zoom.Value.Mode);
        }

        public Zoom GetZoomFromImageMMToViewMMScaleFactor(double imageMMToViewMM, ZoomMode mode)
        {
            var scaleFactorFromImageMMToMode = ScaleFactorFromImageMMToMode(mode);
            var factor = scaleFactorFromImageMMToMode > 0 ? imageMMToViewMM * _monitorPixelsPerMM.Value / scaleFactorFromImageMMToMode : 0;
            return new Zoom(factor, mode);
        }

        private double ScaleFactorFromImageMMToMode(ZoomMode mode)
        {
            switch (mode)
            {
                case ZoomMode.RelativeToView:
                    return _relativeToViewScaleFactor.Value;
                case ZoomMode.Absolute:
                    return _absoluteScaleFactor.Value;
                case ZoomMode.LifeSize:
                    return _monitorPixelsPerMM.Value;
                default:
                    throw new InvalidOperationException("Unknown zoom mode");
            }
        }
    }
}
