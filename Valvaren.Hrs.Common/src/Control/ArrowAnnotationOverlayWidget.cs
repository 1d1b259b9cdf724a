/*
 * Edits an arrow annotation (two endpoints, a head position and a text callout) that is held in a
 * read/write state, and builds the graphic and handles that draw it in the view. Every edit
 * replaces the whole Arrow with a new instance, built by the ArrowWith helpers, rather than
 * changing it in place. Text edits also move the callout through EditableCalloutGraphicHelper so
 * that it stays inside the constraint bounds. Cut and paste first update InternalEditableText, the
 * caret and selection, and then return the new Arrow for the caller to store. The widget counts as
 * valid only while the start and end points differ.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Valvaren.Hrs.Common.Cache;
using Valvaren.Hrs.Common.Control.Helpers;
using Valvaren.Hrs.Common.Control.Tools;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Presentation;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Primitives.Presentation;
using Valvaren.Hrs.Framework.Resource.Primitives;
using Valvaren.Hrs.Framework.Workspace;
using Matrix44 = Valvaren.Hrs.Matrix44;
using Vector3 = Valvaren.Hrs.Vector3;

namespace Valvaren.Hrs.Common.Control
{
    public class ArrowAnnotationOverlayWidget : AnnotationWithEditableCalloutOverlayWidgetBase<Arrow>, IEditableAnnotationOverlayWidget
    {
        private readonly IReadWriteState<Arrow> _annotation;
        private readonly IReadOnlyState<Matrix44> _imageToView;
        private readonly IReadOnlyState<bool> _drawCaret;
        private readonly IReadOnlyState<Bounds2> _calloutConstraintBoundsInView;
        private IMoveAnnotationHandleTool _moveAnnotationHandlesTool;

        public ArrowAnnotationOverlayWidget(
            Guid annotationId,
            IReadWriteState<Arrow> annotation,
            IReadOnlyState<int> annotationHandleRadius,
            IReadOnlyState<double> pixelsPerMM,
            IReadOnlyState<Matrix44> patientToView,
            IReadOnlyState<Matrix44> viewToPatient,
            IReadOnlyState<Matrix44> imageToView,
            IReadOnlyState<bool> annotationIsViewable,
            IReadOnlyState<Guid> focusedAnnotationId,
            IReadOnlyState<ITextExtents> textExtents,
            IReadOnlyState<Bounds2> calloutConstraintBoundsInView,
            IVolume3d volume3D,
            SetTextFocus setFocus,
            ICommonAnnotationState parent,
            Func<MessageSource> messageSourceCreator)
            : base(annotationId, annotation, annotationHandleRadius, pixelsPerMM, patientToView, viewToPatient, annotationIsViewable, focusedAnnotationId, textExtents, volume3D, setFocus, parent)
        {
            _annotation = annotation;
            AcceptInput("Annotation", _annotation);

            _imageToView = imageToView;
            AcceptInput("ImageToView", _imageToView);

            _calloutConstraintBoundsInView = calloutConstraintBoundsInView;

            // The handles are created before the caret and the graphic because
            // ArrowAnnotationGraphic takes both HandlesInView and _drawCaret as inputs.
            HandlesInView = new ArrowAnnotationHandles(_annotation, patientToView); 

            _drawCaret = new BlinkingCaret(EditableText);
            AcceptInput("DrawCaret", _drawCaret);

            MessageSourceCreator = messageSourceCreator;
            Graphic = new ArrowAnnotationGraphic(_annotation, AnnotationHandleRadius, pixelsPerMM, patientToView, imageToView, EditableText, HandlesInView, _drawCaret);

            // An arrow passed in that already has distinct endpoints skips the earlier stages and
            // goes straight to FinalStage; a null or zero-length arrow starts at the first stage.
            if (annotation.Value != null && IsWidgetValid())
            {
                CurrentStage = FinalStage;
            }
        }

        public void OnSetAnnotationText(string newText)
        {
            // The endpoints stay the same and only the text changes. This goes through the
            // constrained path so that longer text cannot push the callout outside
            // _calloutConstraintBoundsInView.
            AnnotationState.Value = ArrowWithConstrainedCalloutWith(AnnotationState.Value, 
                AnnotationState.Value.Start, AnnotationState.Value.End, newText);
        }

        public override void OnMoveAnnotation(Vector3 locationDeltaInpatient)  
        {
            // Both endpoints shift by the same delta and the anchor point is recomputed. The
            // callout is not re-constrained here, and TextOffset is carried over unchanged.
            AnnotationState.Value = ArrowWith(AnnotationState.Value, 
                AnnotationState.Value.Start + locationDeltaInpatient, AnnotationState.Value.End + locationDeltaInpatient, AnnotationState.Value.Text);
        }

        public override void OnMoveAnnotationCallout(Vector3 locationDeltaInpatient)
        {
            // Only TextOffset is shifted; the endpoints and anchor stay fixed. No clamping to the
            // constraint bounds happens on this path.
            AnnotationState.Value = new Arrow(
                AnnotationState.Value.Start,
                AnnotationState.Value.End,
                AnnotationState.Value.ArrowHeadPosition,
                AnnotationState.Value.Text,
                AnnotationState.Value.ShowText,
                AnnotationState.Value.Id,
                AnnotationState.Value.Temporary,
                AnnotationState.Value.AnnotationPlane,
                AnnotationState.Value.AnchorPoint,
                AnnotationState.Value.TextOffset + locationDeltaInpatient,
                AnnotationState.Value.Foreground,
                AnnotationState.Value.FontSize,
                AnnotationState.Value.Thickness,
                AnnotationState.Value.PlacementContext);
        }

        public override void OnSetAnnotationStart(Vector3 annotationStartPoint)
        {
            // This writes through _annotation, the same state object that the other handlers reach
            // through AnnotationState.
            _annotation.Value = ArrowWith(_annotation.Value, annotationStartPoint, _annotation.Value.End, _annotation.Value.Text);
        }
        
        public override void OnSetAnnotationEnd(Vector3 annotationEndPoint)
        {
            _annotation.Value = ArrowWith(_annotation.Value, _annotation.Value.Start, annotationEndPoint, _annotation.Value.Text);
        }

        public void OnCutSelectedText()
        {
            AnnotationState.Value = CutSelectedText(AnnotationState.Value);
        }

        public void OnPasteSelectedText(string pasteText)
        {
            AnnotationState.Value = PasteText(AnnotationState.Value, pasteText);
        }

        #region OverlayWidgetBase
        public override bool Valid
        {
            get { return IsWidgetValid(); }
        }
        #endregion

        #region IAnnotationwidget
        public override IAnnotationTransaction Transaction
        {
            // The state passed to the constructor must also implement IAnnotationTransaction,
            // otherwise this cast throws InvalidCastException.
            get { return (IAnnotationTransaction)_annotation; }
        }
        #endregion


        #region AnnotationWithEditableCalloutOverlayWidgetBase
        protected override IMoveAnnotationHandleTool CreateMoveAnnotationHandleTool()
        {
            // The tool is built once and cached, so repeated calls return the same instance.
            if (_moveAnnotationHandlesTool == null)
            {
                _moveAnnotationHandlesTool = new MoveArrowAnnotationHandlesTool(this, ViewToPatient, HandlesInView, MessageSourceCreator, (int)ModifierKeys.None);
            }
            return _moveAnnotationHandlesTool;
        }

        protected override ITool MoveAnnotationTool { get { return UnconstrainedMoveAnnotationTool; } }
        #endregion

        #region privates
        /// <summary>
        /// For example, start (1,2,3) and end (1,2,3.000001) differ by less than _ValidityTolerance
        /// and count as invalid, because the arrow would have near-zero length.
        /// </summary>
        private bool IsWidgetValid()
        {
            var arrow = _annotation.Value;
            var start = arrow.Start;
            var end = arrow.End;
            return !start.Equals(end, _ValidityTolerance);
        }

        private Arrow CutSelectedText(Arrow annotation)
        {
            var text = annotation.Text;
            var editableText = EditableText.Value;

            var selectedText = editableText.SelectedText;

            // The selection is cleared and the caret moves to where the selection began. For
            // example, with text "hello world", a selection at Min 6 and Length 5 leaves "hello "
            // with the caret at 6.
            var newEditableText = editableText
                .WithSelectedText(IntegerRange.Empty())
                .WithInsertionPoint(selectedText.Min);
            // The caret state is updated before the new Arrow is returned; the caller then assigns
            // that Arrow to AnnotationState.
            InternalEditableText.Value = newEditableText;

            return ArrowWith(annotation, annotation.Start, annotation.End, text.Remove(selectedText.Min, selectedText.Length));
        }

        private Arrow PasteText(Arrow annotation, string pasteText)
        {
            var text = annotation.Text;

            var editableText = EditableText.Value;

            var selectedText = editableText.SelectedText;

            var insertionPoint = editableText.InsertionPoint;
            // A non-empty selection is replaced by the pasted text. The selected characters are
            // removed and insertion starts at the selection's start.
            if (!selectedText.IsEmpty)
            {
                text = text.Remove(selectedText.Min, selectedText.Length);
                insertionPoint = selectedText.Min;
            }

            // The insertion point is clamped to the end of the text so that Insert cannot go out
            // of range. For example, a caret at 10 in a 4-character text pastes at 4.
            if (text.Length < insertionPoint)
            {
                insertionPoint = text.Length;
            }
            // The caret ends just after the pasted text. For example, "abcdef" with selection Min
            // 1 and Length 2, pasting "XY", gives "aXYdef" with the caret at 3.
            var newEditableText = editableText
                .WithSelectedText(IntegerRange.Empty())
                .WithInsertionPoint(insertionPoint + pasteText.Length);
            InternalEditableText.Value = newEditableText;

            return ArrowWithConstrainedCalloutWith(annotation, 
                annotation.Start, annotation.End, text.Insert(insertionPoint, pasteText));
        }

        private static Arrow ArrowWith(Arrow arrow, Vector3 start, Vector3 end, string text)
        {
            // The anchor point is derived again from the head position and the new endpoints, so
            // that the callout anchor follows the moved arrow.
            var newAnchorPoint = Arrow.GetAnchorPoint(arrow.ArrowHeadPosition, start, end);

            var newArrow = new Arrow(
                start,
                end,
                arrow.ArrowHeadPosition,
                text,
                arrow.ShowText,
                arrow.Id,
                arrow.Temporary,
                arrow.AnnotationPlane,
                newAnchorPoint,
                arrow.TextOffset,
                arrow.Foreground,
                arrow.FontSize,
                arrow.Thickness,
                arrow.PlacementContext);

            return newArrow;
        }

        /// <summary>
        /// The callout is fitted to the new text. The helper receives the view-space callout bounds
        /// for the old text (arrow.Text) and for the new text (newArrow.Text), the constraint
        /// bounds, and a delegate it can use to rebuild the Arrow with an adjusted text offset.
        /// </summary>
        public Arrow ArrowWithConstrainedCalloutWith(Arrow arrow, Vector3 start, Vector3 end, string text)
        {
            var newArrow = ArrowWith(arrow, start, end, text);

            // The font metrics come from the new arrow's font size and are used for both
            // callout-bound calculations.
            var fontinfo = DerivedAnnotationFontInfo.ComputeFontInfo(newArrow.FontSize);

            newArrow = EditableCalloutGraphicHelper.CreateAnnotationWithConstrainedCallout(
                                          newArrow,
                                          PatientToView.Value.Invert(),
                                          newArrow.TextOffset,
                                          EditableTextGraphicHelper.GetCalloutBoundsInView(PatientToView.Value, 
                                             newArrow.AnchorPoint, newArrow.TextOffset, arrow.Text, TextExtents.Value, fontinfo, Graphic.AttachmentLocation),
                                          EditableTextGraphicHelper.GetCalloutBoundsInView(PatientToView.Value,
                                             newArrow.AnchorPoint,
                                             newArrow.TextOffset,
                                             newArrow.Text,
                                             TextExtents.Value, fontinfo, Graphic.AttachmentLocation),
                                          TextExtents.Value,
                                          fontinfo,
                                          Graphic.AttachmentLocation,
                                          _calloutConstraintBoundsInView.Value,
                                          new Func<Arrow, Vector3, Arrow>(ArrowWith));
            return newArrow;
        }

        /// <summary>
        /// This copies every field and replaces only TextOffset; the constrained-callout helper
        /// calls it through its delegate.
        /// </summary>
        private Arrow ArrowWith(Arrow arrow, Vector3 textOffset)
        {
            var newArrow = new Arrow(
                arrow.Start,
                arrow.End,
                arrow.ArrowHeadPosition,
                arrow.Text,
                arrow.ShowText,
                arrow.Id,
                arrow.Temporary,
                arrow.AnnotationPlane,
                arrow.AnchorPoint,
                textOffset,
                arrow.Foreground,
                arrow.FontSize,
                arrow.Thickness,
                arrow.PlacementContext);

            return newArrow;
        }
        #endregion

        #region Constants
        /// <summary>
        /// This is the minimum separation between start and end, used by IsWidgetValid.
        /// </summary>
        private static double _ValidityTolerance = 0.00001;
        #endregion
    }
}
