/*
 * Drives an editable text annotation in a view. The annotation and its insertion-point and
 * selection state are held as two separate read-write states, which feed the graphic, handles and
 * caret built in the constructor. Each edit, move or paste replaces the annotation with a newly
 * built Text value. Hit testing picks the editable-text tool, the delete tool, the move tool or
 * the base class's choice, depending on the active tool, the editing state and what lies under the
 * point. A stage counter goes from 0 to its single final stage on the first activation, and that
 * step broadcasts a message that puts the annotation into editing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Valvaren.Hrs.Common.Annotations.Control;
using Valvaren.Hrs.Common.Annotations.Control.Tools;
using Valvaren.Hrs.Common.Cache;
using Valvaren.Hrs.Common.Control.Helpers;
using Valvaren.Hrs.Common.Control.Tools;
using Valvaren.Hrs.Common.Dictionary.Control;
using Valvaren.Hrs.Common.Message;
using Valvaren.Hrs.Common.Model;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.Framework;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Presentation;
using Valvaren.Hrs.Framework.Primitives.Presentation;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Common.Control
{
   /// <summary>
   /// Implements the Text Annotation overlay widget logic.
   /// </summary>
   public class TextAnnotationOverlayWidget : AnnotationWithCalloutOverlayWidgetBase, IEditableAnnotationOverlayWidget
   {
      /// <summary>
      /// Starts at 0 from the field default. The constructor sets it to FinalStage for a valid
      /// existing annotation; otherwise IncrementStage raises it.
      /// </summary>
      private int _stage;
      /// <summary>
      /// View-space bounds that ConstrainedTextWith keeps the callout inside when text is set or
      /// pasted.
      /// </summary>
      private readonly IReadOnlyState<Bounds2> _calloutConstraintBoundsInView;

      private TextAnnotationHandles _textHandles;
      /// <summary>
      /// Holds the raw insertion point, selection and editing flag. Readers go through EditableText
      /// (the focused wrapper), but writers replace this state directly.
      /// </summary>
      private ReadWriteState<IEditableText> _editableText;
      private IReadOnlyState<bool> _drawCaret;
      private readonly Guid _annotationGuid;
      private readonly IReadWriteState<global::Valvaren.Hrs.DomainObjects.Annotations.Text> _annotation;
      private FocusedEditableText _focusedEditableText;
      private readonly SetTextFocus _setTextFocus;
      private EditableTextTool<global::Valvaren.Hrs.DomainObjects.Annotations.Text> _editableTextTool;

      public TextAnnotationOverlayWidget(Guid annotationId,
                                         IReadWriteState<global::Valvaren.Hrs.DomainObjects.Annotations.Text> annotation,
                                         IReadOnlyState<int> annotationHandleRadius,
                                         IReadOnlyState<double> pixelsPerMM,
                                         IReadOnlyState<Matrix44> patientToView,
                                         IReadOnlyState<Matrix44> viewToPatient,
                                         IReadOnlyState<bool> annotationIsViewable,
                                         IEditableText editableText,
                                         IReadOnlyState<Guid> focusedAnnotationId,
                                         IReadOnlyState<ITextExtents> textExtents,
                                         IReadOnlyState<Bounds2> calloutConstraintBoundsInView,
                                         IVolume3d volume3D,
                                         SetTextFocus setFocus,
                                         ICommonAnnotationState parent,
                                         Func<MessageSource> messageSourceCreator)
         : base(annotationId,
                new PolymorphicReadOnlyStateHolder<Annotation, global::Valvaren.Hrs.DomainObjects.Annotations.Text>(annotation),
                annotationHandleRadius,
                pixelsPerMM,
                patientToView,
                viewToPatient,
                annotationIsViewable,
                focusedAnnotationId,
                textExtents,
                parent)
      {
         // The state objects are created in dependency order. The focused wrapper must exist
         // before EditableText is read, and HandlesInView must be set before the graphic is built
         // from it.
         _annotationGuid = annotationId;
         _annotation = annotation;
         Volume3D = volume3D;
         MessageSourceCreator = messageSourceCreator;
         _calloutConstraintBoundsInView = calloutConstraintBoundsInView;
         BeingEdited = true;
         _setTextFocus = setFocus;

         // A null editableText falls back to a fresh EditableText, so the focused wrapper and
         // caret always have a value to read.
         if (editableText == null)
         {
            _editableText = new ReadWriteState<IEditableText>(new EditableText());
         }
         else
         {
            _editableText = new ReadWriteState<IEditableText>(editableText);
         }

         _focusedEditableText = new FocusedEditableText(_editableText, focusedAnnotationId, _annotationGuid);
         AcceptInput("FocusedEditableText", _focusedEditableText);

         _drawCaret = new BlinkingCaret(EditableText);
         AcceptInput("DrawCaret", _drawCaret);

         // HandlesInView is assigned before Graphic so that the graphic is built from these text
         // handles rather than a base-class value.
         _textHandles = new TextAnnotationHandles(_annotation, new DerivedAnnotationFontInfo(Annotation), PatientToView, TextExtents);
         HandlesInView = _textHandles;

         Graphic = new TextAnnotationGraphic(_annotation, AnnotationHandleRadius, PixelsPerMM, PatientToView, EditableText, HandlesInView, _drawCaret);
         AcceptInput("Annotation", _annotation);

         // An existing annotation that is valid (being edited, or holding a character other than
         // CR or LF) starts at FinalStage, so the first activation does not broadcast the
         // start-editing message again.
         if (annotation.Value != null && IsWidgetValid())
         {
            _stage = FinalStage;
         }

         // IsTextBoxHit and MouseToText are passed as callbacks. The tool calls back into this
         // widget's graphic and text extents for every mouse test.
         _editableTextTool = new EditableTextTool<global::Valvaren.Hrs.DomainObjects.Annotations.Text>(_annotation,
                                                                                                   EditableText,
                                                                                                   messageSourceCreator, 
                                                                                                   _annotation.Value.Id,
                                                                                                   IsTextBoxHit,
                                                                                                   MouseToText,
                                                                                                   _setTextFocus,
                                                                                                   Parent.CursorManager);
      }

      /// <summary>
      /// Complete once the stage counter has reached FinalStage, which is 1.
      /// </summary>
      public bool IsComplete()
      {
         return (CurrentStage >= FinalStage);
      }

      /// <summary>
      /// Reports the same result as IsComplete and leaves the stage unchanged.
      /// </summary>
      public bool ForceComplete()
      {
         return IsComplete();
      }

      /// <summary>
      /// Message handling method for the SetAnnotationText message.
      /// </summary>
      /// <param name="newText">The text to set.</param>
      public void OnSetAnnotationText(string newText)
      {
         // The anchor is recomputed before the text changes, so the box's upper-left corner stays
         // where it was. The result then goes through the callout constraint.
         Vector3 anchorPoint = CalculateNewAnchorPoint(_annotation.Value.Text, _annotation.Value.AnchorPoint, newText);
         _annotation.Value = ConstrainedTextWith(_annotation.Value, anchorPoint, newText);
      }

      public void OnSetInsertionPoint(int point)
      {
         // Reads through the focused wrapper but writes the underlying state, so the change shows
         // up in the wrapper on its next read.
         _editableText.Value = EditableText.Value.WithInsertionPoint(point);
      }

      public void OnSetSelectedText(IntegerRange range)
      {
         _editableText.Value = EditableText.Value.WithSelectedText(range);
      }

      /// <summary>
      /// Method called to set whether or not this annotation's text is currently being edited 
      /// (the text becomes draggable instead of editable when this is false).          
      /// </summary>
      /// <param name="beingEdited">Whether or not the text is being edited.</param>
      public void OnBeingEdited(bool beingEdited)
      {
         IEditableText editableText = EditableText.Value;
         global::Valvaren.Hrs.DomainObjects.Annotations.Text annotation = _annotation.Value;

         // Returns early only when both the editable-text flag and the widget's own BeingEdited
         // flag already match, so a mismatch in either one forces a reset.
         if ((editableText.BeingEdited == beingEdited) && (BeingEdited == beingEdited))
         {
            return;
         }

         int annotationTextLength = annotation.Text.Length;
         // Entering edit mode selects the whole text, for example "abc" gives the range (0, 2).
         // Empty text, or leaving edit mode, clears the selection.
         IntegerRange selectedRange = annotationTextLength == 0 || beingEdited == false
                                        ? IntegerRange.Empty()
                                        : new IntegerRange(0, annotationTextLength - 1);
         // Builds a new editable-text state from the selection, the text length and the flag,
         // replacing any earlier insertion point.
         _editableText.Value = new EditableText(selectedRange, annotationTextLength, beingEdited);

         BeingEdited = beingEdited;
         Volume3D.AnnotationsAreHistorical = false;
      }

      public void OnCutSelectedText()
      {
         _annotation.Value = CutSelectedText(_annotation.Value);
      }

      public void OnPasteSelectedText(string pasteText)
      {
         _annotation.Value = PasteText(_annotation.Value, pasteText);
      }

      /// <summary>
      /// Runs before normal hit testing. While the text is being edited, a point on a text that has
      /// no character other than CR or LF yields the delete tool, so an empty annotation is
      /// removed; otherwise it yields the editable-text or base default tool.
      /// </summary>
      public override ITool OnPreviewHitTest(InputEvent inputEvent, Tool tool)
      {
         if (!AnnotationIsInTheView.Value)
         {
            return null;
         }

         if (EditableText.Value.BeingEdited)
         {
            if (!HasNonWhitespaceCharacters())
            {
               return DeleteCompletedAnnotationTool;
            }
            return DefaultTool();
         }

         return null;
      }

      /// <summary>
      /// Determines which Tool (if any) is associated with the given Input Event.
      /// </summary>
      /// <param name="inputEvent">The Input Event being interpreted.</param>
      /// <param name="tool"> The currently active tool.</param>
      /// <returns> The Tool specified by the given Input Event.</returns>
      public override ITool OnHitTest(InputEvent inputEvent, Tool tool)
      {
         if (!AnnotationIsInTheView.Value)
         {
            return null;
         }

         // HitTestHandles gives -1 when the point is on no handle. The result is also stored as
         // the emphasized handle, so the handle under the point is highlighted.
         int handleId = AnnotationHandlesGraphicHelper.HitTestHandles(HandlesInView, AnnotationHandleRadius, PixelsPerMM, inputEvent.Point);
         EmphasizedHandleId.Value = handleId;

         // With a delete or erase tool active, a handle hit deletes the annotation. The annotation
         // is highlighted only when it is not focused, while the callout is always highlighted.
         if (tool.Id == ToolIds.DeleteAnnotation || tool.Id == ToolIds.EraseAnnotations)
         {
            if (handleId != -1)
            {
               AnnotationHighlighted = (!Focused);
               CalloutHighlighted = true;
               return DeleteCompletedAnnotationTool;
            }
         }

         // A hit on the text body (not on a handle) lets the erase tool delete the annotation. The
         // select-all edit tool broadcasts a start-editing message and returns the default tool.
         // Any other tool falls through to the base hit test.
         if ((handleId == -1) && (Graphic.HitTestAnnotation(TextExtents.Value, PatientToView.Value, inputEvent.Point)))
         {
            AnnotationHighlighted = (!Focused);
            CalloutHighlighted = true;
            if (tool.Id == ToolIds.EraseAnnotations)
            {
               return DeleteCompletedAnnotationTool;
            }

            if (tool.Id == ToolIds.EditAnnotationSelectAll)
            {
               MessageBroadcaster.Instance.Broadcast(new SetAnnotationBeingEditedMessage(MessageSourceCreator(),
                                                                                         _annotation.Value.Id,
                                                                                         true));
               return DefaultTool();
            }
         }

         // The unconstrained move tool is passed both as the handle-hit result and as the body-hit
         // result. Handle moves use the mock handle tool.
         ITool hitTestResult = MoveAnnotationTool;

         return base.OnHitTest(MockMoveAnnotationHandlesTool,
                               hitTestResult,
                               hitTestResult,
                               null,
                               inputEvent,
                               tool);
      }

      /// <summary>
      /// Returns the default Tool for this class.
      /// </summary>
      /// <returns> The default Tool for this class.</returns>
      public override ITool DefaultTool()
      {
         // The editable-text tool is returned only at stage 1 while the widget is in editing mode;
         // in every other case the base default is used.
         if (CurrentStage == 1)
         {
            if (BeingEdited)
            {
               return _editableTextTool; 
            }
         }

         return base.DefaultTool();
      }

      /// <summary>
      /// This method increments the stage.
      /// </summary>
      public override void OnBeginActive()
      {
         IncrementStage();
      }

      public override void OnEndActive()
      {
         IncrementStage();
      }

      /// <summary>
      /// An I-beam cursor is shown only over the text while it is being edited. In every other case
      /// the method returns an empty string.
      /// </summary>
      public override string GetCursorName(InputEvent inputEvent, Tool tool)
      {
         if (EditableText.Value.BeingEdited)
         {
            if (Graphic.HitTestAnnotation(TextExtents.Value, PatientToView.Value, inputEvent.Point))
            {
               return "cursor.ibeam";
            }
         }
         return string.Empty;
      }

      public override void OnMoveAnnotation(Vector3 locationDeltaInpatient)
      {
         // Adds the patient-space delta to the anchor without the callout constraint, unlike text
         // setting and pasting.
         _annotation.Value = TextWith(_annotation.Value, _annotation.Value.AnchorPoint + locationDeltaInpatient, _annotation.Value.Text);
      }

      public int CurrentStage
      {
         get
         {
            return _stage;
         }
      }

      public int FinalStage
      {
         get
         {
            return 1;
         }
      }

      public override bool Valid
      {
         get
         {
            return IsWidgetValid();
         }
      }

      public override IAnnotationTransaction Transaction
      {
         // The cast needs the annotation state object to implement IAnnotationTransaction;
         // otherwise it throws InvalidCastException.
         get { return (IAnnotationTransaction)_annotation; }
      }

      public override bool TextBeingEdited
      {
         get { return EditableText.Value.BeingEdited; }
      }

      public IReadOnlyState<IEditableText> EditableText
      {
         get
         {
            return _focusedEditableText;
         }
      }

      public IVolume3d Volume3D { get; private set; }

      #region private / protected member functions

      protected override ITool MoveAnnotationTool
      {
         get
         {
            return UnconstrainedMoveAnnotationTool;
         }
      }

      protected override IMoveAnnotationHandleTool CreateMoveAnnotationHandleTool()
      {
         return MockMoveAnnotationHandlesTool;
      }

      /// <summary>
      /// Counts up only while incomplete. The step that reaches stage 1 broadcasts a message
      /// setting this annotation into editing, which is how a newly placed annotation opens for
      /// typing.
      /// </summary>
      protected void IncrementStage()
      {
         if (!IsComplete())
         {
            ++_stage;
            switch (_stage)
            {
               case 0:
               {
                  break;
               }
               case 1:
               {
                  MessageBroadcaster.Instance.Broadcast(new SetAnnotationBeingEditedMessage(MessageSourceCreator(),
                                                                                            _annotation.Value.Id,
                                                                                            true));
                  break;
               }
            }
         }
      }

      /// <summary>
      /// This method is called when the mouse needs to decide if it is 
      /// on top of the annotation location.
      /// </summary>
      /// <param name="mousePos">The current position of the mouse.</param>
      private bool IsTextBoxHit(Vector2 mousePos)
      {
         return Graphic.HitTestAnnotation(TextExtents.Value, PatientToView.Value, mousePos);
      }

      private int MouseToText(Vector2 mousePos)
      {
         global::Valvaren.Hrs.DomainObjects.Annotations.Text annotation = _annotation.Value;
         // The anchor is the text box's centre in view space. Subtracting half the measured size
         // gives the box's upper-left corner, which is the origin used when mapping the mouse to a
         // character index.
         Vector2 locationDisplayPoint = (Vector2)(PatientToView.Value.Transform(annotation.AnchorPoint));
         Size2 textSize = TextExtents.Value.GetArbitraryTextExtents(Graphic.AnnotationFont.Value, annotation.Text);
         var textRect = new Vector2(locationDisplayPoint.X - textSize.Width / 2, locationDisplayPoint.Y - textSize.Height / 2);

         string text = annotation.Text;
         // Empty text is measured as DefaultText, matching the placeholder shown when the
         // annotation has no text.
         if (string.IsNullOrEmpty(text))
         {
            text = EditableTextGraphicHelper.DefaultText;
         }
         return DrawnTextHelpers.CursorPositionFromMousePosition(text, TextExtents.Value, Graphic.AnnotationFont.Value, mousePos, textRect);
      }

      /// <summary>
      /// Valid while editing, even if the text is empty, so a new annotation survives until editing
      /// ends.
      /// </summary>
      private bool IsWidgetValid()
      {
         if (_editableText.Value.BeingEdited)
         {
            return true;
         }

         return HasNonWhitespaceCharacters();
      }

      private bool HasNonWhitespaceCharacters()
      {
         // Only CR and LF count as blank here. For example, "\r\n" gives false, while " " or "\t"
         // gives true.
         char[] whitespaceChars = new char[] { '\r', '\n' };
         IEnumerable<char> textChars = _annotation.Value.Text.ToCharArray();

         foreach (char textChar in textChars)
         {
            bool isWhiteSpaceChar = false;
            foreach (char whiteSpaceChar in whitespaceChars)
            {
               if (textChar == whiteSpaceChar)
               {
                  isWhiteSpaceChar = true;
                  break;
               }
            }

            if (!isWhiteSpaceChar)
            {
               return true;
            }
         }

         return false;
      }

      /// <summary>
      /// Delete any selected text. It moves the text insertion point and anchor point to where the selected text was.
      /// </summary>
      /// <param name="annotation">The Text Annotation to cut the selected text from.</param>
      /// <returns>The new Text Annotation.</returns>
      private global::Valvaren.Hrs.DomainObjects.Annotations.Text CutSelectedText(global::Valvaren.Hrs.DomainObjects.Annotations.Text annotation)
      {
         string oldText = annotation.Text;
         IEditableText editableText = _editableText.Value;

         // The removal uses the selection's Min and Length. For example, "hello" with Min 1 and
         // Length 3 becomes "ho", with the insertion point at 1 and no selection.
         IntegerRange selectedRange = editableText.SelectedText;

         // Move the insertion point to the start of the cut.
         IEditableText newEditableText = editableText.WithSelectedText(IntegerRange.Empty()).WithInsertionPoint(selectedRange.Min);
         _editableText.Value = newEditableText;

         string newText = oldText.Remove(selectedRange.Min, selectedRange.Length);

         // Move the anchor point.
         Vector3 newAnchorPoint = CalculateNewAnchorPoint(oldText, annotation.AnchorPoint, newText);

         return TextWith(annotation, newAnchorPoint, newText);
      }

      /// <summary>
      /// Paste the given text into the annotation text following the rules of: 
      ///          With editable text either pasted over or pasted in place.
      ///          If in edit mode with text selected then replace highlighted text box text with pastedText. 
      ///          If in edit mode with no text selected then insert into text box at insertion point (the highlighted text portion should be unchanged)
      ///          If not in edit mode then replace Text Annotation Value with pastedText. 
      ///          This means that if in edit mode, no text is highlighted, and the cursor is at the end of the Text Annotation Value that 
      ///          pastedText will be inserted at the end of the Text Annotation Value. 
      /// </summary>
      /// <param name="annotation">The Text Annotation to paste the given text into.</param>
      /// <param name="pasteText">The text to paste into the participated location of the given annotation.</param>
      /// <returns>The new Text Annotation.</returns>
      private global::Valvaren.Hrs.DomainObjects.Annotations.Text PasteText(global::Valvaren.Hrs.DomainObjects.Annotations.Text annotation, string pasteText)
      {
         // In the case where we aren't editing, this still pastes in place. There is
         // a wrinkle, though, in that when paste is triggered from the ui the insertion
         // point, by default, is set to the end of the text string because that's where
         // the textbox always puts things.
         string oldText = annotation.Text;

         // Reads the wrapped editable-text state, while CutSelectedText reads the underlying state
         // directly.
         IEditableText editableText = EditableText.Value;
         IntegerRange selectedRange = editableText.SelectedText;
         int newInsertionPoint = editableText.InsertionPoint;

         // Replace any selected text.
         if (selectedRange.IsEmpty == false)
         {
            // Pasting over a selection removes it first. For example, "abcd" with Min 1 and Length
            // 2 becomes "ad", and the paste goes in at 1.
            oldText = oldText.Remove(selectedRange.Min, selectedRange.Length);
            newInsertionPoint = selectedRange.Min;
         }

         // Safety Check.
         if (oldText.Length < newInsertionPoint)
         {
            // Clamps the insertion point so that Insert never gets an index past the end of the
            // text.
            newInsertionPoint = oldText.Length;
         }

         // The caret moves to just after the pasted text. In the example above, pasting "XY" gives
         // "aXYd" with the insertion point at 3.
         IEditableText newEditableText = editableText.WithSelectedText(IntegerRange.Empty()).WithInsertionPoint(newInsertionPoint + pasteText.Length);
         _editableText.Value = newEditableText;
        
         string newText = oldText.Insert(newInsertionPoint, pasteText);

         // Move the anchor point.
         Vector3 newAnchorPoint = CalculateNewAnchorPoint(oldText, annotation.AnchorPoint, newText);

         return ConstrainedTextWith(annotation, newAnchorPoint, newText);
      }

      /// <summary>
      /// Copies every field from the given annotation except the text and the anchor, which goes
      /// through Text.GetAnchorPoint.
      /// </summary>
      private static global::Valvaren.Hrs.DomainObjects.Annotations.Text TextWith(global::Valvaren.Hrs.DomainObjects.Annotations.Text annotation, Vector3 location, string text)
      {
         return new global::Valvaren.Hrs.DomainObjects.Annotations.Text(text,
                                                   annotation.Id,
                                                   annotation.Temporary,
                                                   annotation.AnnotationPlane,
                                                   global::Valvaren.Hrs.DomainObjects.Annotations.Text.GetAnchorPoint(location),
                                                   annotation.TextOffset,
                                                   annotation.Foreground,
                                                   annotation.FontSize,
                                                   annotation.Thickness,
                                                   annotation.PlacementContext);
      }

      private global::Valvaren.Hrs.DomainObjects.Annotations.Text ConstrainedTextWith(global::Valvaren.Hrs.DomainObjects.Annotations.Text annotation, Vector3 location, string text)
      {
         var newAnnotation = TextWith(annotation, location, text);

         // The font info is computed from the new annotation's font size, so the callout bounds
         // are measured with the size the annotation will actually have.
         FontInfo annotationFontInfo = DerivedAnnotationFontInfo.ComputeFontInfo(newAnnotation.FontSize);

         // The helper gets the current and new callout bounds, the constraint bounds and
         // TextWithAnchorPointModification. That function is what it uses to shift the anchor when
         // it needs to.
         global::Valvaren.Hrs.DomainObjects.Annotations.Text constrainedTextAnnotation = EditableCalloutGraphicHelper.CreateAnnotationWithConstrainedCallout(newAnnotation,
            PatientToView.Value.Invert(),
            newAnnotation.TextOffset,
            EditableTextGraphicHelper.GetCalloutBoundsInView(PatientToView.Value,
                                                                 newAnnotation.AnchorPoint,
                                                                 newAnnotation.TextOffset,
                                                                 newAnnotation.Text,
                                                                 TextExtents.Value,
                                                                 annotationFontInfo,
                                                                 Graphic.AttachmentLocation
                                                                 ),
                                                                 EditableTextGraphicHelper.GetCalloutBoundsInView(PatientToView.Value,
                                                                 newAnnotation.AnchorPoint,
                                                                 newAnnotation.TextOffset,
                                                                 text,
                                                                 TextExtents.Value,
                                                                 annotationFontInfo,
                                                                 Graphic.AttachmentLocation
                                                                 ),
            TextExtents.Value,
            annotationFontInfo,
            Graphic.AttachmentLocation,
            _calloutConstraintBoundsInView.Value,
            TextWithAnchorPointModification);

         return constrainedTextAnnotation;
      }

      private static global::Valvaren.Hrs.DomainObjects.Annotations.Text TextWithAnchorPointModification(global::Valvaren.Hrs.DomainObjects.Annotations.Text annotation, Vector3 modification)
      {
         // Adds the offset to the anchor directly, without the Text.GetAnchorPoint step that
         // TextWith applies.
         Vector3 newAnchorPoint = annotation.AnchorPoint.Add(modification);

         return new global::Valvaren.Hrs.DomainObjects.Annotations.Text(annotation.Text,
                                                   annotation.Id,
                                                   annotation.Temporary,
                                                   annotation.AnnotationPlane,
                                                   newAnchorPoint,
                                                   annotation.TextOffset,
                                                   annotation.Foreground,
                                                   annotation.FontSize,
                                                   annotation.Thickness,
                                                   annotation.PlacementContext);
      }

      /// <summary>
      /// Keeps the text box's upper-left corner fixed in view space. For example, an anchor at
      /// (100, 50) with an old size of 40×10 gives a corner at (80, 45); a new size of 60×10 then
      /// gives a new anchor at (110, 50).
      /// </summary>
      private Vector3 CalculateNewAnchorPoint(string oldText, Vector3 oldAnchorPoint, string newText)
      {
         // Empty text is measured as DefaultText on both sides, so going to or from an empty
         // string still gives a non-zero size.
         if (string.IsNullOrEmpty(oldText))
         {
            oldText = EditableTextGraphicHelper.DefaultText;
         }

         if (string.IsNullOrEmpty(newText))
         {
            newText = EditableTextGraphicHelper.DefaultText;
         }

         ITextExtents textExtents = TextExtents.Value;
         Size2 oldSize = textExtents.GetArbitraryTextExtents(Graphic.AnnotationFont.Value, oldText);
         Size2 newSize = textExtents.GetArbitraryTextExtents(Graphic.AnnotationFont.Value, newText);

         var oldAnchorPointInView = (Vector2)(PatientToView.Value.Transform(oldAnchorPoint));

         // Determine the upper left corner 
         var oldUpperLeft = new Vector2(oldAnchorPointInView.X - oldSize.Width / 2, oldAnchorPointInView.Y - oldSize.Height / 2);

         var newAnchorPointInView = new Vector2(oldUpperLeft.X + newSize.Width / 2, oldUpperLeft.Y + newSize.Height / 2);
         // The new centre is mapped back to patient space through ViewToPatient, which must be the
         // inverse of PatientToView for the corner to stay in place.
         Vector3 newAnchorPointInPatient = ViewToPatient.Value.Transform((Vector3)newAnchorPointInView);

         return newAnchorPointInPatient;
      }

      #endregion private / protected member functions
   }
}
