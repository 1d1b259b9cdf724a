/*
 * Supplies ROI statistics for an ellipse annotation. The histogram-based values come from the base
 * class, while area and perimeter come from an ellipse rebuilt from the annotation's axis lengths
 * on every computation.
 */
using Valvaren.Hrs.Common.Cache;
using Valvaren.Hrs.Framework;
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.Common.Model;
using Valvaren.Hrs.Framework.Primitives;

namespace Valvaren.Hrs.Common.Cache
{
    public class EllipseRoiStatistics : RoiStatisticsBase
    {
        private IReadOnlyState<EllipseROI> _ellipseAnnotation;
        private Ellipse2 _ellipse2d;
        public EllipseRoiStatistics(
            IReadOnlyState<uint[]> histogram,
            IReadOnlyState<EllipseROI> ellipseAnnotation,
            IReadOnlyState<RescaleSlopeAndIntercept> rescaleSlopeAndIntercept)
            : base(histogram, rescaleSlopeAndIntercept)
        {
            _ellipseAnnotation = ellipseAnnotation;
            AcceptInput("EllipseAnnotation", _ellipseAnnotation);
        }

        protected override bool TryDoComputation(out RoiStatistics value)
        {
            var ellipseAnnotation = _ellipseAnnotation.Value;
            // The ellipse is centred at the origin with the up and across axis lengths. It must be
            // stored before the base computation runs, because that computation calls ComputeArea
            // and ComputePerimeter, which read this field.
            _ellipse2d = new Ellipse2(
                    new Vector2(0, 0),
                    new Vector2(0, ellipseAnnotation.UpAxisMagnitude),
                    new Vector2(ellipseAnnotation.AcrossAxisMagnitude, 0));
            return base.TryDoComputation(out value);
        }

        protected override double ComputeArea()
        {
            return _ellipse2d.Area();
        }

        protected override double ComputePerimeter()
        {
            return _ellipse2d.Perimeter();
        }
    }
}
