/*
 * Copies a point analysis annotation with a PointAnalysisStyle's foreground, font size and
 * thickness. It keeps the point, id, plane, text offset and placement context, and recomputes the
 * anchor from the point.
 */
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.DomainObjects.Annotations;

namespace Valvaren.Hrs.Common.Model
{
    public static class PointAnalysisExtension
    {
        public static PointAnalysis WithPointAnalysisStyle(this PointAnalysis pointAnalysis, PointAnalysisStyle pointAnalysisStyle)
        {
            return new PointAnalysis(pointAnalysis.Point, pointAnalysis.Id, pointAnalysis.AnnotationPlane, PointAnalysis.GetAnchorPoint(pointAnalysis.Point), pointAnalysis.TextOffset, pointAnalysisStyle.Foreground, pointAnalysisStyle.FontSize, pointAnalysisStyle.Thickness, pointAnalysis.PlacementContext);
        }
    }
}
