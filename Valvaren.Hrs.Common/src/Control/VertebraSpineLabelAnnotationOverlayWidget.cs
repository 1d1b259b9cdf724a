/*
 * Shows a vertebra spine label annotation and moves it by rebuilding the label. The constructor
 * passes its states to the base widget and attaches a VertebraSpineLabelAnnotationGraphic built on
 * the same annotation state object. A move writes a new VertebraSpineLabel straight into
 * AnnotationState rather than broadcasting a message.
 */
using System;
using Valvaren.Hrs.Framework.Annotations;
using Valvaren.Hrs.Common.Message;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Common.Control.Tools;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Presentation;
using Valvaren.Hrs.DomainObjects.Annotations;

namespace Valvaren.Hrs.Common.Control
{
    public class VertebraSpineLabelAnnotationOverlayWidget : SpineLabelAnnotationOverlayWidget<VertebraLabel>
    {
        public VertebraSpineLabelAnnotationOverlayWidget(Guid annotationId,
                                                         IReadWriteState<SpineLabel<VertebraLabel>> annotation,
                                                         IReadOnlyState<int> annotationHandleRadius,
                                                         IReadOnlyState<double> pixelsPerMM,
                                                         IReadOnlyState<Matrix44> patientToView,
                                                         IReadOnlyState<Matrix44> viewToPatient,
                                                         IReadOnlyState<bool> annotationIsViewable,
                                                         IReadOnlyState<Guid> focusedAnnotationId,
                                                         IReadOnlyState<ITextExtents> textExtents,
                                                         ICommonAnnotationState parent,
                                                         Func<MessageSource> messageSourceCreator) :
                                                             base(annotationId, annotation, annotationHandleRadius, pixelsPerMM, patientToView, viewToPatient, annotationIsViewable, focusedAnnotationId, textExtents, parent)
        {
            // The base constructor does not take the message source creator, so it is set here.
            MessageSourceCreator = messageSourceCreator;
            // The graphic gets the same annotation state object as the widget, plus the handle
            // radius as exposed by the base class rather than the constructor argument.
            Graphic = new VertebraSpineLabelAnnotationGraphic(annotation, AnnotationHandleRadius, pixelsPerMM, patientToView, textExtents);
        }

        /// <summary>
        /// Copies every field of spineLabel except the anchor, which is derived from newPosition
        /// through VertebraSpineLabel.GetAnchorPoint instead of being used as given.
        /// </summary>
        private static VertebraSpineLabel CreateVertebraSpineLabel(SpineLabel<VertebraLabel> spineLabel, Vector3 newPosition)
        {
            return new VertebraSpineLabel(spineLabel.Label, spineLabel.Id, spineLabel.Temporary, spineLabel.AnnotationPlane,
                                          VertebraSpineLabel.GetAnchorPoint(newPosition), spineLabel.TextOffset, spineLabel.Foreground, spineLabel.FontSize, spineLabel.Thickness, spineLabel.PlacementContext);
        }

        public override void OnMoveAnnotation(Vector3 locationDeltaInpatient)
        {
            // The delta is added to the current anchor, and the rebuilt label replaces the state
            // value. For example, an anchor at (10,20,5) moved by (1,0,-2) gives (11,20,3) before
            // GetAnchorPoint is applied.
            AnnotationState.Value = CreateVertebraSpineLabel(AnnotationState.Value, AnnotationState.Value.AnchorPoint + locationDeltaInpatient);
        }
    }
}
