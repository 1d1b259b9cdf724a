/*
 * Adds a completion step to the base transaction proxy for Angle annotations. When a transaction
 * ends with changes, it rebuilds the angle with a freshly computed radian measurement and copies
 * every other field unchanged.
 */
using Valvaren.Hrs.Common.Cache;
using Valvaren.Hrs.DomainObjects.Annotations;

namespace Valvaren.Hrs.Common.Control.Helpers
{
    public class AngleAnnotationTransactionProxy : AnnotationTransactionProxy<Angle>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public AngleAnnotationTransactionProxy(IReadWriteState<Angle> annotation)
            : base(annotation)
        {
        }

        /// <seealso cref="AnnotationTransactionProxy{TAnnotation}"/>
        public override void OnCompleteTransaction(bool annotationChangedThisTransaction)
        {
            // If the transaction made no changes, the stored measurement is left as it is and
            // nothing is rebuilt.
            if (annotationChangedThisTransaction)
            {
                Angle angle = Value;
                // The base CompleteTransaction calls this while the transaction is still open.
                // Value therefore reads and writes the working copy, and
                // AngleMeasurementInRadians(this) measures the edited points. The rebuilt angle is
                // then what gets written to the source.
                Value = new Angle(angle.Start,
                    angle.Vertex,
                    angle.End,
                    angle.MeasurementPosition,
                    new AngleMeasurementInRadians(this).Value,
                    id: angle.Id,
                    temporary: angle.Temporary,
                    annotationPlane: angle.AnnotationPlane,
                    anchorPoint: angle.AnchorPoint,
                    textOffset: angle.TextOffset,
                    foreground: angle.Foreground,
                    fontSize: angle.FontSize,
                    thickness: angle.Thickness,
                    originatingContext: angle.PlacementContext);
            }
        }
    }
}
