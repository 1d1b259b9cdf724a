/*
 * Computes a cached factor from patient-space mm to monitor pixels: the zoom factor times a base
 * scale chosen by the zoom mode. The public constructor builds the relative-to-view and absolute
 * base scales from the view size, the image size, the erosion and the voxel dimension. The private
 * constructor stores the four input states and registers them with the cache. WithZoom reuses the
 * same base-scale states with a different zoom.
 */
using IntegerSize2 = Ok.Primitives.IntegerSize2;
namespace Valvaren.Hrs.Common.Transform
{
    using Valvaren.Hrs.DomainObjects.Annotations;
    using Valvaren.Hrs.Framework;
    using Valvaren.Hrs.Framework.Cache;
    using Valvaren.Hrs.Framework.Tools;

    /// <summary>
    /// Conversion factor from mm in the patient space to monitor pixels.<br /> 
    /// 1 unit of the value corresponds to 1 mm in the patient space and the corresponding monitor pixels.
    /// </summary>
    public class PatientMMToMonitorPixels : SimpleDerivedStateCache<double>
    {
        /// <summary>
        /// Supplies both the zoom mode, which picks the base scale, and the factor that multiplies
        /// that scale.
        /// </summary>
        private readonly IReadOnlyState<Zoom> _zoom;
        private readonly IReadOnlyState<double> _monitorPixelsPerMM;

        private readonly ScaleFactorFromImageMMToRelativeToViewZoomMode _scaleFactorFromImageMMToRelativeToView;
        private readonly IReadOnlyState<double> _scaleFactorFromImageMMToAbsolute;

        public PatientMMToMonitorPixels(
            IReadOnlyState<Zoom> zoom, 
            IReadOnlyState<double> monitorPixelsPerMM, 
            IReadOnlyState<IntegerSize2> viewSize, 
            IReadOnlyState<Size2> unscaledImageSize, 
            IReadOnlyState<double> voxelDimensionInMM,
            IReadOnlyState<int> relativeToViewImageErosion)
            : this(
            zoom, 
            monitorPixelsPerMM, 
            new ScaleFactorFromImageMMToRelativeToViewZoomMode(viewSize, unscaledImageSize, relativeToViewImageErosion),
            new ScaleFactorFromImageMMToAbsoluteZoomMode(voxelDimensionInMM))
        {
        }

        private PatientMMToMonitorPixels(
            IReadOnlyState<Zoom> zoom,
            IReadOnlyState<double> monitorPixelsPerMM,
            ScaleFactorFromImageMMToRelativeToViewZoomMode scaleFactorFromImageMMToRelativeToView,
            IReadOnlyState<double> scaleFactorFromImageMMToAbsolute)
        {
            // The null checks sit in the private constructor, so the states passed on by WithZoom
            // are checked as well.
            PreconditionHelper.CheckNotNull(zoom, "zoom");
            PreconditionHelper.CheckNotNull(monitorPixelsPerMM, "monitorPixelsPerMM");
            PreconditionHelper.CheckNotNull(scaleFactorFromImageMMToRelativeToView, "scaleFactorFromImageMMToRelativeToView");
            PreconditionHelper.CheckNotNull(scaleFactorFromImageMMToAbsolute, "scaleFactorFromImageMMToAbsolute");

            _zoom = zoom;
            _monitorPixelsPerMM = monitorPixelsPerMM;
            _scaleFactorFromImageMMToRelativeToView = scaleFactorFromImageMMToRelativeToView;
            _scaleFactorFromImageMMToAbsolute = scaleFactorFromImageMMToAbsolute;

            AcceptInput("Zoom", _zoom);
            AcceptInput("MonitorPixelsPerMM", _monitorPixelsPerMM);
            AcceptInput("PatientMMToRelativeToView", _scaleFactorFromImageMMToRelativeToView);
            AcceptInput("PatientMMToAbsolute", _scaleFactorFromImageMMToAbsolute);
        }
        
        /// <summary>
        /// Returns a new instance that shares the monitor and base-scale states, so only the zoom
        /// differs; this instance is left unchanged.
        /// </summary>
        public PatientMMToMonitorPixels WithZoom(IReadOnlyState<Zoom> zoom)
        {
            return new PatientMMToMonitorPixels(
                zoom, 
                _monitorPixelsPerMM, 
                _scaleFactorFromImageMMToRelativeToView,
                _scaleFactorFromImageMMToAbsolute);
        }
        
        protected override bool TryDoComputation(out double value)
        {
            var scaleFactorFromImageMMToCurrentZoomMode = this.ScaleFactorFromImageMMToCurrentZoomMode;
            // A base scale of zero or less gives no value: the method reports failure and sets
            // value to 0.
            if (scaleFactorFromImageMMToCurrentZoomMode > 0)
            {
                // LifeSize at 4 pixels per mm with a zoom factor of 1.5 gives 6 monitor pixels per
                // mm.
                value = _zoom.Value.Factor * scaleFactorFromImageMMToCurrentZoomMode;
                return true;
            }
            else
            {
                value = 0;
                return false;
            }
        }

        private double ScaleFactorFromImageMMToCurrentZoomMode
        {
            get
            {
                var mode = _zoom.Value;
                // LifeSize uses the monitor's pixels per mm directly as its base scale; any other
                // mode value throws InvalidOperationException.
                switch (mode.Mode)
                {
                    case ZoomMode.RelativeToView:
                        return _scaleFactorFromImageMMToRelativeToView.Value;
                    case ZoomMode.Absolute:
                        return _scaleFactorFromImageMMToAbsolute.Value;
                    case ZoomMode.LifeSize:
                        return _monitorPixelsPerMM.Value;
                    default:
                        throw new System.InvalidOperationException("Unknown zoom mode");
                }
            }
        }
    }
}
