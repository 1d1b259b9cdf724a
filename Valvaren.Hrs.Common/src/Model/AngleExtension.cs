/*
 * Moves style between an Angle and an AngleStyle, reading the style out as a derived state and
 * writing one back by rebuilding the Angle.
 */
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.Framework.Cache;

namespace Valvaren.Hrs.Common.Model
{
    public static class AngleExtension
    {
        public static IReadOnlyState<AngleStyle> DerivedAngleStyle(this IReadOnlyState<Angle> angleState)
        {
            return angleState.Derived(angle => new AngleStyle(angle));
        }

        /// <summary>
        /// Only the measurement position, foreground, font size and thickness come from the style;
        /// the anchor point is recomputed from the new position and the angle's own points, and
        /// every other value is copied from angle.
        /// </summary>
        public static Angle WithAngleStyle(this Angle angle, AngleStyle angleStyle)
        {
            return new Angle(angle.Start, angle.Vertex, angle.End, angleStyle.MeasurementPosition, angle.AngleInRadians,
                             angle.Id,
                             angle.Temporary, angle.AnnotationPlane,
                             Angle.GetAnchorPoint(angleStyle.MeasurementPosition, angle.Start, angle.Vertex, angle.End),
                             angle.TextOffset,
                             angleStyle.Foreground, angleStyle.FontSize, angleStyle.Thickness, angle.PlacementContext);
        }
    }
}
