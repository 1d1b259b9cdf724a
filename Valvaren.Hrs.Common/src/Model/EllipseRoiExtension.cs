/*
 * Copies an ellipse region-of-interest annotation with an EllipseROIStyle applied. The style
 * supplies the five display flags (min/max, average, standard deviation, area, perimeter) along
 * with foreground, font size and thickness.
 */
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.DomainObjects.Annotations;

namespace Valvaren.Hrs.Common.Model
{
    public static class EllipseRoiExtension
    {
        public static EllipseROI WithEllipseRoiStyle(this EllipseROI ellipseRoi, EllipseROIStyle ellipseRoiStyle)
        {
            // Geometry, the stored statistics, rescale type and calibration are passed through as
            // they are, and only the anchor is recomputed from the ellipse geometry.
            return new EllipseROI(ellipseRoiStyle.ShowMinMax, ellipseRoiStyle.ShowAverage, ellipseRoiStyle.ShowStandardDeviation, ellipseRoiStyle.ShowArea, ellipseRoiStyle.ShowPerimeter, ellipseRoi.Center, ellipseRoi.UpAxis, ellipseRoi.AcrossAxis, ellipseRoi.UpAxisMagnitude, ellipseRoi.AcrossAxisMagnitude, ellipseRoi.MinimumDataValue, ellipseRoi.MaximumDataValue, ellipseRoi.AverageDataValue, ellipseRoi.StdDevOfDataValues, ellipseRoi.AreaSquareMillimeters, ellipseRoi.PerimeterMillimeters, ellipseRoi.RescaleType, ellipseRoi.Calibration, ellipseRoi.Id, ellipseRoi.Temporary, ellipseRoi.AnnotationPlane, EllipseROI.GetAnchorPoint(ellipseRoi.Center, ellipseRoi.UpAxis, ellipseRoi.AcrossAxis, ellipseRoi.UpAxisMagnitude, ellipseRoi.AcrossAxisMagnitude), ellipseRoi.TextOffset, ellipseRoiStyle.Foreground, ellipseRoiStyle.FontSize, ellipseRoiStyle.Thickness, ellipseRoi.PlacementContext);
        }
    }
}
