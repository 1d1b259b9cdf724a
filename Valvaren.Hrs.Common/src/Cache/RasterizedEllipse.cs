using Valvaren.Hrs.Common.Model;
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Primitives;

namespace Valvaren.Hrs.Common.Cache
{
    /// <summary>
    /// The mask of the ellipse ROI on the measurement domain's pixel grid: one byte a pixel, not
    /// zero where the pixel centre lies inside the ellipse. MeasurementData samples the volume on
    /// the same grid, so the Histogram counts only the values inside the ellipse.
    /// </summary>
    public class RasterizedEllipse : SimpleDerivedStateCache<ISimplePixelBuffer>
    {
        private readonly IReadOnlyState<MeasurementDomain> _measurementDomain;
        private readonly IReadOnlyState<EllipseROI> _ellipse;

        public RasterizedEllipse(IReadOnlyState<MeasurementDomain> measurementDomain, IReadOnlyState<EllipseROI> ellipse)
        {
            _measurementDomain = measurementDomain;
            _ellipse = ellipse;
            AcceptInput("MeasurementDomain", _measurementDomain);
            AcceptInput("Ellipse", _ellipse);
        }

        protected override ISimplePixelBuffer DoComputation()
        {
            var domain = _measurementDomain.Value;
            var ellipse = _ellipse.Value;
            int width = domain.MeasurementBounds.Width;
            int height = domain.MeasurementBounds.Height;
            var mask = new byte[width * height];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    var fromCenter = domain.MeasurementToPatient.Transform(new Vector3(x + 0.5, y + 0.5, 0)) - ellipse.Center;
                    double up = ellipse.UpAxisMagnitude > 0 ? fromCenter.DotProduct(ellipse.UpAxis) / ellipse.UpAxisMagnitude : double.PositiveInfinity;
                    double across = ellipse.AcrossAxisMagnitude > 0 ? fromCenter.DotProduct(ellipse.AcrossAxis) / ellipse.AcrossAxisMagnitude : double.PositiveInfinity;
                    if (up * up + across * across <= 1.0)
                    {
                        mask[y * width + x] = 255;
                    }
                }
            }
            return new PixelBuffer(width, height, 1, 1, false, mask);
        }
    }
}
