/*
 * Overlay widget for a spine label carrying a DiscLabel. The constructor passes the shared states
 * to the generic base, keeps the message source factory and builds a
 * DiscSpineLabelAnnotationGraphic as the widget's graphic. A move does not edit the current label
 * in place. It builds a new DiscSpineLabel at the shifted position and assigns it as the
 * annotation state's whole value.
 */
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.Framework;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Presentation;
using System;

namespace Valvaren.Hrs.Common.Control
{
    public class DiscSpineLabelAnnotationOverlayWidget : SpineLabelAnnotationOverlayWidget<DiscLabel>
    {
        public DiscSpineLabelAnnotationOverlayWidget(Guid annotationId,
                                                     IReadWriteState<SpineLabel<DiscLabel>> annotation,
                                                     IReadOnlyState<int> annotationHandleRadius,
                                                     IReadOnlyState<double> pixelsPerMM,
                                                     IReadOnlyState<Matrix44> patientToView,
                                                     IReadOnlyState<Matrix44> viewToPatient,
                                                     IReadOnlyState<bool> annotationIsViewable,
                                                     IReadOnlyState<Guid> focusedAnnotationId,
                                                     IReadOnlyState<ITextExtents> textExtents,
                                                     ICommonAnnotationState parent,
                                                     Func<MessageSource> messageSourceCreator)
            : base(annotationId, annotation, annotationHandleRadius, pixelsPerMM, patientToView, viewToPatient, annotationIsViewable, focusedAnnotationId, textExtents, parent)
        {
            MessageSourceCreator = messageSourceCreator;
            // The graphic reads the same annotation and view states as the widget, so a new value
            // assigned to the annotation state is what the graphic draws from.
            Graphic = new DiscSpineLabelAnnotationGraphic(annotation, AnnotationHandleRadius, pixelsPerMM, patientToView, textExtents);
        }

        /// <summary>
        /// Copies every field of the given label unchanged except the anchor. The anchor comes from
        /// DiscSpineLabel.GetAnchorPoint(newPosition) rather than from newPosition directly, and
        /// the result is always a DiscSpineLabel whatever subtype was passed in.
        /// </summary>
        private static SpineLabel<DiscLabel> CreateDiscSpineLabel(SpineLabel<DiscLabel> spineLabel, Vector3 newPosition)
        {
            return new DiscSpineLabel(spineLabel.Label, 
                                      spineLabel.Id, 
                                      spineLabel.Temporary, 
                                      spineLabel.AnnotationPlane, 
                                      DiscSpineLabel.GetAnchorPoint(newPosition), 
                                      spineLabel.TextOffset, 
                                      spineLabel.Foreground, 
                                      spineLabel.FontSize, 
                                      spineLabel.Thickness,
                                      spineLabel.PlacementContext);
        }


        /// <summary>
        /// The delta is in patient coordinates and is added to the current anchor. For example, an
        /// anchor (10, 0, 0) moved by (2, 1, 0) hands (12, 1, 0) to GetAnchorPoint.
        /// </summary>
        public override void OnMoveAnnotation(Vector3 locationDeltaInpatient)
        {
            AnnotationState.Value = CreateDiscSpineLabel(AnnotationState.Value, AnnotationState.Value.AnchorPoint + locationDeltaInpatient);
        }

    }
}
