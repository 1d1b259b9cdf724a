/*
 * Exposes annotation tolerances for distance in mm, for angle in radians and for one minus the
 * cosine of that angle, each read straight from AnnotationTolerancesValues.
 */
namespace Valvaren.Hrs.Common.Tools
{
    using Valvaren.Hrs.DomainObjects.Annotations;

    public static class AnnotationTolerances
    {
        /// <summary> In mm. </summary>
        public static double DistanceInMM { get { return AnnotationTolerancesValues.DistanceInMM; } }

        public static double AngleInRadians { get { return AnnotationTolerancesValues.AngleInRadians; } }

        public static double OneMinusCosAngle { get { return AnnotationTolerancesValues.OneMinusCosAngle; } }
    }
}
