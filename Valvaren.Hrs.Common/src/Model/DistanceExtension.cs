/*
 * Connects distance annotations with DistanceStyle in both directions. A derived state builds a
 * style from each distance, and WithDistanceStyle copies a distance with the style's measurement
 * position, measurement style, foreground, font size and thickness applied.
 */
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.Framework.Cache;

namespace Valvaren.Hrs.Common.Model
{
    public static class DistanceExtension
    {
        public static IReadOnlyState<DistanceStyle> DerivedDistanceStyle(this IReadOnlyState<Distance> distanceState)
        {
            return distanceState.Derived(distance => new DistanceStyle(distance));
        }

        public static Distance WithDistanceStyle(this Distance distance, DistanceStyle distanceStyle)
        {
            // The anchor point is recalculated using the new style's measurement position, so
            // changing that position moves the anchor instead of leaving the old one in place.
            return new Distance(distance.Start, distance.End, distanceStyle.MeasurementPosition, distanceStyle.MeasurementStyle, distance.DistanceInMillimeters, distance.Calibration, distance.Id, distance.Temporary, distance.AnnotationPlane, Distance.GetAnchorPoint(distanceStyle.MeasurementPosition, distance.Start, distance.End), distance.TextOffset, distanceStyle.Foreground, distanceStyle.FontSize, distanceStyle.Thickness, distance.PlacementContext);
        }
    }
}
