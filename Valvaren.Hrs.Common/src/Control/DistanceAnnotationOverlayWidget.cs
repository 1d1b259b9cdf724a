/*
 * Turns user edits of one distance annotation into replacement Distance values written back to a
 * read-write state, and builds the parts that draw and hit-test it. The constructor registers the
 * annotation and precision as inputs, creates the view-space handle positions, and passes them to
 * a DistanceAnnotationGraphic that also receives units and precision for its callout text. Moves,
 * endpoint sets and callout drags each read the current value, build a new Distance and assign it
 * back in one step. Endpoint changes and whole moves go through DistanceWithPoints, which
 * recomputes the anchor; a callout drag rebuilds the value directly and keeps the anchor.
 */
using AnnotationMeasurementUnits = Valvaren.Hrs.Configuration.AnnotationMeasurementUnits;
using Valvaren.Hrs.Common.Cache;
using Valvaren.Hrs.Common.Control.Tools;
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Presentation;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.PresentationModel;
using System;

namespace Valvaren.Hrs.Common.Control
{
    /// <summary>
    /// Overlay widget for a distance annotation: move, callout drag and endpoint edits all replace
    /// the whole Distance value.
    /// </summary>
    public class DistanceAnnotationOverlayWidget : AnnotationWithCalloutOverlayWidgetBase
    {
        /// <summary>
        /// The single writable source for this annotation; the base class gets it wrapped in
        /// PolymorphicReadOnlyStateHolder, and the handles and graphic read the same instance.
        /// </summary>
        private readonly IReadWriteState<Distance> _annotation;
        private readonly IReadOnlyState<int> _measurementPrecision;
        /// <summary>
        /// Stays null until CreateMoveAnnotationHandleTool first runs.
        /// </summary>
        private MoveDistanceAnnotationHandlesTool _moveDistanceAnnotationHandlesTool;

        public DistanceAnnotationOverlayWidget(Guid annotationId,
                                               IReadWriteState<Distance> annotation,
                                               IReadOnlyState<int> annotationHandleRadius,
                                               IReadOnlyState<double> pixelsPerMM,
                                               IReadOnlyState<Matrix44> patientToView,
                                               IReadOnlyState<Matrix44> viewToPatient,
                                               IReadOnlyState<bool> annotationIsViewable,
                                               IReadOnlyState<Guid> focusedAnnotationId,
                                               IReadOnlyState<ITextExtents> textExtents,
                                               IReadOnlyState<AnnotationMeasurementUnits> measurementUnits,
                                               IReadOnlyState<int> measurementPrecision,
                                               ICommonAnnotationState parent,
                                               Func<MessageSource> messageSourceCreator)
            : base(annotationId, new PolymorphicReadOnlyStateHolder<Annotation, Distance>(annotation), annotationHandleRadius, pixelsPerMM, patientToView, viewToPatient, annotationIsViewable, focusedAnnotationId, textExtents, parent)
        {
            _annotation = annotation;
            _measurementPrecision = measurementPrecision;

            // Measurement units are not registered here; they reach only the graphic, where the
            // callout text takes them as an input.
            AcceptInput("Annotation", _annotation);
            AcceptInput("MeasurementPrecision", _measurementPrecision);

            // Kept so CreateMoveAnnotationHandleTool can hand it to the handle tool it creates.
            MessageSourceCreator = messageSourceCreator;
            // Handles are derived from the annotation and view transform, and the graphic and move
            // tool share them.
            HandlesInView = new DistanceAnnotationHandles(_annotation, patientToView);
            // HandlesInView must be assigned before this line, because the graphic draws that same
            // instance. The radius comes from the base's AnnotationHandleRadius property rather
            // than the constructor argument.
            Graphic = new DistanceAnnotationGraphic(_annotation, AnnotationHandleRadius, pixelsPerMM, patientToView, HandlesInView, measurementUnits, measurementPrecision);
        }


        /// <summary>
        /// A distance whose endpoints coincide within single-precision epsilon is treated as
        /// invalid.
        /// </summary>
        public override bool Valid
        {
            get
            {
                // Read once, so both endpoints come from the same Distance value.
                var annotation = _annotation.Value;
                // For example, Start (0,0,0) and End (3,4,0) give a magnitude of 5, which is
                // valid; identical points give 0, which is not.
                return annotation.End.Subtract(annotation.Start).Magnitude() > Valvaren.Hrs.Helpers.SingleEpsilon;
            }
        }


        /// <summary>
        /// Assumes the state passed in also implements IAnnotationTransaction; otherwise the cast
        /// throws.
        /// </summary>
        public override IAnnotationTransaction Transaction => (IAnnotationTransaction)_annotation;


        protected override IMoveAnnotationHandleTool CreateMoveAnnotationHandleTool()
        {
            // The handle tool is created once and reused on later calls.
            if (_moveDistanceAnnotationHandlesTool == null)
            {
                // The tool receives this widget, the view-to-patient transform and the same
                // HandlesInView the graphic draws, so it works on the handle positions shown on
                // screen.
                _moveDistanceAnnotationHandlesTool = new MoveDistanceAnnotationHandlesTool(this, ViewToPatient, HandlesInView, MessageSourceCreator, 0);
            }
            return _moveDistanceAnnotationHandlesTool;
        }


        /// <summary>
        /// Copies the distance with new endpoints and recomputes the anchor from them, so the
        /// callout follows the line. The stored millimetre value is passed as 0.
        /// </summary>
        private static Distance DistanceWithPoints(Distance distance, Vector3 start, Vector3 end)
        {
            // Every field except the two points, the anchor and the millimetre value is copied
            // unchanged. TextOffset is copied as it is while the anchor is recomputed from
            // MeasurementPosition and the new points.
            return new Distance(start,
                                end,
                                distance.MeasurementPosition,
                                distance.MeasurementStyle,
                                0,
                                distance.Calibration,
                                distance.Id,
                                distance.Temporary,
                                distance.AnnotationPlane,
                                Distance.GetAnchorPoint(distance.MeasurementPosition, start, end),
                                distance.TextOffset,
                                distance.Foreground,
                                distance.FontSize,
                                distance.Thickness,
                                distance.PlacementContext);
        }


        /// <summary>
        /// For example, Start (0,0,0) and End (10,0,0) moved by (1,2,0) become (1,2,0) and
        /// (11,2,0); the length stays 10.
        /// </summary>
        public override void OnMoveAnnotation(Vector3 locationDeltaInpatient)
        {
            // Both ends shift by the same delta, so the length is unchanged.
            _annotation.Value = DistanceWithPoints(_annotation.Value, _annotation.Value.Start + locationDeltaInpatient, _annotation.Value.End + locationDeltaInpatient);
        }


        /// <summary>
        /// Only the text offset moves. Endpoints, anchor and stored distance are kept, so the line
        /// stays still.
        /// </summary>
        public override void OnMoveAnnotationCallout(Vector3 locationDeltaInpatient)
        {
            // Read once, so every copied field comes from the same snapshot.
            var annotation = _annotation.Value;
            // For example, a TextOffset of (5,5,0) moved by (2,-1,0) becomes (7,4,0).
            _annotation.Value = new Distance(annotation.Start,
                                             annotation.End,
                                             annotation.MeasurementPosition,
                                             annotation.MeasurementStyle,
                                             annotation.DistanceInMillimeters,
                                             annotation.Calibration,
                                             annotation.Id,
                                             annotation.Temporary,
                                             annotation.AnnotationPlane,
                                             annotation.AnchorPoint,
                                             annotation.TextOffset + locationDeltaInpatient,
                                             annotation.Foreground,
                                             annotation.FontSize,
                                             annotation.Thickness,
                                             annotation.PlacementContext);
        }


        /// <summary>
        /// Only Start changes. End is read from the current value, and the anchor follows both
        /// points through DistanceWithPoints. Dropping Start onto End makes Valid return false.
        /// </summary>
        public override void OnSetAnnotationStart(Vector3 annotationStartPoint)
        {
            _annotation.Value = DistanceWithPoints(_annotation.Value, annotationStartPoint, _annotation.Value.End);
        }


        /// <summary>
        /// The mirror of OnSetAnnotationStart: Start is kept and the anchor is recomputed from the
        /// new End.
        /// </summary>
        public override void OnSetAnnotationEnd(Vector3 annotationEndPoint)
        {
            _annotation.Value = DistanceWithPoints(_annotation.Value, _annotation.Value.Start, annotationEndPoint);
        }
    }
}
