/*
 * Adds a completion step to the base transaction proxy for Distance annotations. When a
 * transaction ends with changes, it recomputes the millimetre length from the edited endpoints and
 * rebuilds the annotation, keeping its style, calibration and all display fields.
 */
using Valvaren.Hrs.DomainObjects.Annotations;

namespace Valvaren.Hrs.Common.Control.Helpers
{
    public class DistanceAnnotationTransactionProxy : AnnotationTransactionProxy<Distance>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public DistanceAnnotationTransactionProxy(IReadWriteState<Distance> annotation)
            : base(annotation)
        {
        }

        /// <seealso cref="AnnotationTransactionProxy{TAnnotation}"/>
        public override void OnCompleteTransaction(bool annotationChangedThisTransaction)
        {
            // With no change during the transaction, the stored length is kept.
            if (annotationChangedThisTransaction)
            {
                Distance distance = Value;
                // The length comes from the working copy just read through Value, since the base
                // transaction is still open here. The rebuilt value goes back into that working
                // copy before the base commits it to the source.
                Value = new Distance(
                    distance.Start,
                    distance.End,
                    distance.MeasurementPosition,
                    distance.MeasurementStyle,
                    DistanceAnnotationCalculation.DistanceInMillimeters(distance),
                    distance.Calibration,
                    id: distance.Id,
                    temporary: distance.Temporary,
                    annotationPlane: distance.AnnotationPlane,
                    anchorPoint: distance.AnchorPoint,
                    textOffset: distance.TextOffset,
                    foreground: distance.Foreground,
                    fontSize: distance.FontSize,
                    thickness: distance.Thickness,
                    originatingContext: distance.PlacementContext);
            }
        }
    }
}
