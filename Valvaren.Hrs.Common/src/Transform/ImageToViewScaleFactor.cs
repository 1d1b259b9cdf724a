/*
 * A cached derived double equal to the zoom scale factor divided by the monitor's pixels per mm.
 * Both values come from input states registered under names with the cache.
 */
namespace Valvaren.Hrs.Common.Transform
{
    using Valvaren.Hrs.Framework;
    using Valvaren.Hrs.Framework.Cache;

    /// <summary>
    /// The automatic scale factor between the image space and view space.
    /// </summary>
    public class ImageToViewScaleFactor : SimpleDerivedStateCache<double>
    {
        private readonly IReadOnlyState<double> _zoomScaleFactor;
        private readonly IReadOnlyState<double> _monitorPixelsPerMM;

        public ImageToViewScaleFactor(
            IReadOnlyState<double> zoomScaleFactor,
            IReadOnlyState<double> monitorPixelsPerMM)
        {
            if (zoomScaleFactor == null)
            {
                throw new System.ArgumentNullException("zoomScaleFactor");
            }

            if (monitorPixelsPerMM == null)
            {
                throw new System.ArgumentNullException("monitorPixelsPerMM");
            }

            _zoomScaleFactor = zoomScaleFactor;
            _monitorPixelsPerMM = monitorPixelsPerMM;

            AcceptInput("ZoomScaleFactor", _zoomScaleFactor);
            AcceptInput("MonitorPixelsPerMM", _monitorPixelsPerMM);
        }

        protected override double DoComputation()
        {
            // Zoom 2 on a monitor with 4 pixels per mm gives 0.5. A pixels-per-mm value of zero
            // gives an infinite or NaN result, because double division does not throw.
            return _zoomScaleFactor.Value / _monitorPixelsPerMM.Value;
        }       
    }
}
