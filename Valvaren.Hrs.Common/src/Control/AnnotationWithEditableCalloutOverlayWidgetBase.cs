/*
 * Adds editable callout text and a stage counter to the callout widget. Each OnBeginActive or
 * OnEndActive call advances the stage until it reaches FinalStage. FinalStage is 2 when the
 * annotation shows text and 1 otherwise, and it is read live on every check. Editing state lives
 * in a read-write state wrapped by FocusedEditableText, which combines it with the focused
 * annotation id and is registered as a cache input. Readers go through the wrapper and writers
 * replace the inner value. While text is being edited, preview hit testing and DefaultTool hand
 * input to one cached text tool, and the cursor over the callout becomes an I-beam.
 */
using System;
using Valvaren.Hrs.Common.Cache;
using Valvaren.Hrs.Common.Control.Helpers;
using Valvaren.Hrs.Common.Control.Tools;
using Valvaren.Hrs.Common.Model;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Framework.Presentation;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Common.Control
{
    public abstract partial class AnnotationWithEditableCalloutOverlayWidgetBase<TAnnotation>
        : AnnotationWithCalloutOverlayWidgetBase, IAnnotationWithEditableCalloutOverlayWidget, IStaged
        where TAnnotation : MarkAnnotation
    {
        /// <summary>
        /// Typed read-write view of the annotation. The base receives a read-only polymorphic
        /// holder around this same state.
        /// </summary>
        private readonly IReadWriteState<TAnnotation> _annotation;
        /// <summary>
        /// Starts at 0 and changes only through IncrementStage or the CurrentStage setter.
        /// </summary>
        private int _stage;
        readonly SetTextFocus _setFocus;
        private readonly IReadWriteState<IEditableText> _editableText;
        private FocusedEditableText _focusedEditableText;
        private EditableTextTool<TAnnotation> _editableTextTool;

        protected AnnotationWithEditableCalloutOverlayWidgetBase(
            Guid annotationId,
            IReadWriteState<TAnnotation> annotation,

            IReadOnlyState<int> annotationHandleRadius,
            IReadOnlyState<double> pixelsPerMM,
            IReadOnlyState<Matrix44> patientToView,
            IReadOnlyState<Matrix44> viewToPatient,
            IReadOnlyState<bool> annotationIsViewable,
            IReadOnlyState<Guid> focusedAnnotationId,
            IReadOnlyState<ITextExtents> textExtents,

            IVolume3d volume3D,
            SetTextFocus setFocus,
            ICommonAnnotationState parent)
            : base(
                annotationId,
                new PolymorphicReadOnlyStateHolder<Annotation, TAnnotation>(annotation),

                annotationHandleRadius,
                pixelsPerMM,
                patientToView,
                viewToPatient,
                annotationIsViewable,
                focusedAnnotationId,
                textExtents,
                parent)
        {
            // The editable text starts with an empty range at 0 and editing turned off.
            _editableText = new ReadWriteState<IEditableText>(new EditableText(new IntegerRange(0,0), 0, false));
            _setFocus = setFocus;
            _annotation = annotation;
            _focusedEditableText = new FocusedEditableText(_editableText, focusedAnnotationId, annotationId);
            Volume3D = volume3D;
            AcceptInput("FocusedEditableText", _focusedEditableText);
        }

        public void OnBeingEdited(bool beingEdited)
        {
            IEditableText editableText = EditableText.Value;
            // The method does nothing only when both the editable text flag and the widget's
            // BeingEdited already match the request.
            if(editableText.BeingEdited == beingEdited && BeingEdited == beingEdited){ return;}

            int length = Text.Length;
            // Starting an edit selects all the text, so a 5-character text gives the range 0 to 4.
            // Empty text, or leaving edit, gives an empty selection.
            IntegerRange selectedText = length == 0 || !beingEdited ? IntegerRange.Empty() : new IntegerRange(0, length-1);

            InternalEditableText.Value = new EditableText(selectedText, length, beingEdited);
            BeingEdited = beingEdited;
            // Every call that gets past the early return marks the volume's annotations as not
            // historical.
            Volume3D.AnnotationsAreHistorical = false;
        }

        public void OnSetInsertionPoint(int point)
        {
            // The new value is derived from the value seen through the focus wrapper, then written
            // to the inner state.
            _editableText.Value = EditableText.Value.WithInsertionPoint(point);
        }

        public void OnSetSelectedText(IntegerRange range)
        {
            _editableText.Value = EditableText.Value.WithSelectedText(range);
        }

        public bool IsComplete()
        {
            // Uses >= because FinalStage is read live. If ShowText is turned off at stage 2,
            // FinalStage drops to 1 and the widget still counts as complete.
            return (CurrentStage >= FinalStage);
        }

        /// <summary>
        /// Example with ShowText on (FinalStage 2): stage 2 returns true unchanged, stage 1
        /// advances to 2 and returns true, and stage 0 returns false.
        /// </summary>
        public bool ForceComplete()
        {
            if(IsComplete())
            {
                return true;
            }
            else if(CurrentStage == FinalStage-1)
            {
                IncrementStage();
                return true;
            }

            return false;
        }

        /// <summary>
        /// The I-beam is shown only while editing and with the pointer over the callout. In every
        /// other case the name is empty.
        /// </summary>
        public override string GetCursorName(InputEvent inputEvent, Tool tool)
        {
            if (EditableText.Value.BeingEdited &&
                Graphic.HitTestCallout(TextExtents.Value, PatientToView.Value, inputEvent.Point))
            {
                return "cursor.ibeam";
            }
            return string.Empty;
        }

        /// <summary>
        /// While editing, the text tool is offered at preview time for any pointer position. When
        /// the annotation is out of view, the result is null.
        /// </summary>
        public override ITool OnPreviewHitTest(InputEvent inputEvent, Tool tool)
        {
            if (!AnnotationIsInTheView.Value)
            {
                return null;
            }

            if(EditableText.Value.BeingEdited)
            {
                return NewEditableTextTool();
            }

            return null;
        }

        public override ITool DefaultTool()
        {
            // Only stage 2 with editing active yields the text tool. Every other case falls back
            // to the base's last-handle move tool.
            switch (CurrentStage)
            {
                case 0:
                case 1:
                    break;
                case 2:
                    if (EditableText.Value.BeingEdited)
                    {
                        return NewEditableTextTool();
                    }
                    break;
            }
            // shared cases
            return base.DefaultTool();
        }

        /// <summary>
        /// Begin and end both advance the stage, so one begin/end pair takes a text-showing
        /// annotation from stage 0 to stage 2.
        /// </summary>
        public override void OnBeginActive()
        {
            IncrementStage();
        }

        public override void OnEndActive()
        {
            IncrementStage();
        }

        public int CurrentStage
        {
            get { return _stage; }
            protected set { _stage = value; }
        }

        public int FinalStage
        {
            get
            {
                TAnnotation annotation = _annotation.Value;
                return annotation.ShowText ? 2 : 1;
            }
        }

        public IReadOnlyState<IEditableText> EditableText
        {
            get { return _focusedEditableText; }
        }

        public IVolume3d Volume3D { get; private set; }

        public string Text
        {
            get
            {
                TAnnotation annotation = _annotation.Value;
                return annotation.Text;
            }
        }

        public override bool TextBeingEdited
        {
            get { return EditableText.Value.BeingEdited; }
        }

        public IReadWriteState<TAnnotation> AnnotationState
        {
            get { return _annotation; }
        }

        /// <summary>
        /// Handed to the text tool as a delegate for callout hit testing.
        /// </summary>
        private bool IsTextBoxHit(Vector2 mousePos)
        {
            return Graphic.HitTestCallout(TextExtents.Value, PatientToView.Value, mousePos);
        }

        /// <summary>
        /// The caret index under the mouse in the callout text, measured from the callout's
        /// top-left corner as the graphic draws it.
        /// </summary>
        private int MouseToText(Vector2 mousePos)
        {
            TAnnotation annotation = _annotation.Value;
            // Placeholder text is measured when the annotation has none, so a caret index can
            // still be computed.
            string text = string.IsNullOrEmpty(annotation.Text) ? EditableTextGraphicHelper.DefaultText : annotation.Text;
            Vector2 calloutTopLeftInView = EditableTextGraphicHelper.GetCalloutTextLocation(PatientToView.Value, annotation.AnchorPoint,
                annotation.TextOffset, annotation.Text, TextExtents.Value, Graphic.AnnotationFont.Value, Graphic.AttachmentLocation);
            return DrawnTextHelpers.CursorPositionFromMousePosition(text, TextExtents.Value, Graphic.AnnotationFont.Value, mousePos, calloutTopLeftInView);
        }

        /// <summary>
        /// Advances the stage, stopping at FinalStage.
        /// </summary>
        protected void IncrementStage()
        {
            // There is no increment once complete, so this method never moves the stage past
            // FinalStage.
            if (!IsComplete())
            {
                ++_stage;
            }
        }

        protected SetTextFocus SetFocus
        {
            get { return _setFocus; }
        }

        protected IReadWriteState<IEditableText> InternalEditableText
        {
            get { return _editableText; }
        }

        protected virtual ITool NewEditableTextTool()
        {
            // Created once and reused. The annotation id and cursor manager it receives are the
            // ones present at first creation.
            if(_editableTextTool == null)
            {
                _editableTextTool = new EditableTextTool<TAnnotation>(
                    _annotation,
                    EditableText,
                    MessageSourceCreator,
                    Annotation.Value.Id,
                    IsTextBoxHit,
                    MouseToText,
                    _setFocus,
                    Parent.CursorManager
                    );
            }

            return _editableTextTool;
        }
    }
}
