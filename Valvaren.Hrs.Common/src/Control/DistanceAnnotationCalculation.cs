/*
 * Computes a distance annotation's length as the magnitude of Start minus End, which the distance
 * callout shows as millimetres.
 */
using Valvaren.Hrs.DomainObjects.Annotations;

namespace Valvaren.Hrs.Common.Control
{
    public static class DistanceAnnotationCalculation
    {
        public static double DistanceInMillimeters(Distance annotation)
        {
            return annotation.Start.Subtract(annotation.End).Magnitude();
        }
    }
}
