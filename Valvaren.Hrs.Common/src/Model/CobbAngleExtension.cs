/*
 * Returns a new Cobb angle annotation that keeps the source's endpoints, angle, id, plane, text
 * offset and placement context. Its foreground, font size and thickness come from a CommonStyle,
 * and its anchor point is recomputed from the four endpoints.
 */
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.DomainObjects.Annotations;

namespace Valvaren.Hrs.Common.Model
{
    public static class CobbAngleExtension
    {
        public static CobbAngle WithCommonStyle(this CobbAngle cobbAngle, CommonStyle commonStyle)
        {
            return new CobbAngle(cobbAngle.StartA, cobbAngle.EndA, cobbAngle.StartB, cobbAngle.EndB, cobbAngle.AngleInRadians, cobbAngle.Id, cobbAngle.Temporary, cobbAngle.AnnotationPlane, CobbAngle.GetAnchorPoint(cobbAngle.StartA, cobbAngle.EndA, cobbAngle.StartB, cobbAngle.EndB), cobbAngle.TextOffset, commonStyle.Foreground, commonStyle.FontSize, commonStyle.Thickness, cobbAngle.PlacementContext);
        }
    }
}
