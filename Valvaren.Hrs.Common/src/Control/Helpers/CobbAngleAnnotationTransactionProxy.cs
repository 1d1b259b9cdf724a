/*
 * Adds a completion step to the base transaction proxy for Cobb angle annotations. When a
 * transaction ends with changes, it rebuilds the annotation with the two edited line pairs and a
 * fresh radian measurement, copying every other field unchanged.
 */
using Valvaren.Hrs.Common.Cache;
using Valvaren.Hrs.DomainObjects.Annotations;

namespace Valvaren.Hrs.Common.Control.Helpers
{
    public class CobbAngleAnnotationTransactionProxy : AnnotationTransactionProxy<CobbAngle>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public CobbAngleAnnotationTransactionProxy(IReadWriteState<CobbAngle> annotation)
            : base(annotation)
        {
        }

        /// <seealso cref="AnnotationTransactionProxy{TAnnotation}"/>
        public override void OnCompleteTransaction(bool annotationChangedThisTransaction)
        {
            // An unchanged transaction keeps the existing measurement and skips the rebuild.
            if (annotationChangedThisTransaction)
            {
                CobbAngle cobbAngle = Value;
                // This runs while the base transaction is still open, so Value is the working
                // copy. CobbAngleMeasurementInRadians(this) therefore measures the edited lines,
                // and the rebuilt annotation is what the base then writes to the source.
                Value = new CobbAngle(cobbAngle.StartA, cobbAngle.EndA,
                    cobbAngle.StartB, cobbAngle.EndB,
                    new CobbAngleMeasurementInRadians(this).Value,
                    id: cobbAngle.Id,
                    temporary: cobbAngle.Temporary,
                    annotationPlane: cobbAngle.AnnotationPlane,
                    anchorPoint: cobbAngle.AnchorPoint,
                    textOffset: cobbAngle.TextOffset,
                    foreground: cobbAngle.Foreground,
                    fontSize: cobbAngle.FontSize,
                    thickness: cobbAngle.Thickness,
                    originatingContext: cobbAngle.PlacementContext);
            }
        }
    }
}
