/*
 * Keeps an editable ellipse annotation with a text callout in step with user edits: moving the
 * ellipse, dragging the callout, cutting or pasting text, replacing the text and replacing the
 * whole value. Each edit builds a new immutable Ellipse from the current one and writes it back to
 * the annotation state, and the anchor point is recomputed from center and axes whenever center or
 * text is rebuilt. Text edits first update the internal editable-text state (selection and
 * insertion point) and then write the annotation. Pasting and setting text also go through a
 * constrained-callout step that may move the text offset using the view's callout constraint
 * bounds. The constructor builds the handles, a blinking caret, the graphic and a single move tool
 * from the same states, and that tool is handed out for every request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Media3D;
using Valvaren.Hrs.Common.Cache;
using Valvaren.Hrs.Common.Control.Helpers;
using Valvaren.Hrs.Common.Model;
using Valvaren.Hrs.DataConnector;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Framework.Log;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Presentation;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Primitives.GraphicPrimitives;
using Valvaren.Hrs.Framework.Primitives.Presentation;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.Common.Control.Tools;

namespace Valvaren.Hrs.Common.Control
{
  /// <summary>
  /// Overlay widget for an ellipse annotation. This has no control points. It has a callout
  /// that can be moved to a different position, and in the textbox edit mode it also echoes keys into the textbox and displays it
  /// </summary>
  public class EllipseAnnotationOverlayWidget : AnnotationWithEditableCalloutOverlayWidgetBase<Ellipse>, IEditableAnnotationOverlayWidget
  {
    /// <summary>
    /// The read-write ellipse this widget edits; the Transaction getter casts it to
    /// IAnnotationTransaction, so the state object passed in must also implement that interface or
    /// the getter throws InvalidCastException.
    /// </summary>
    IReadWriteState<Ellipse> _annotation;
    IReadOnlyState<EllipseWrapper> _wrappedEllipse;
    IReadOnlyState<bool> _drawCaret;
    MoveEllipseWithTextAnnotationHandlesTool _moveTool;

    /// <summary>
    /// Read again on every constrained-callout computation, so the current view bounds apply each
    /// time text changes.
    /// </summary>
    readonly IReadOnlyState<Bounds2> _calloutConstraintBoundsInView;

    public EllipseAnnotationOverlayWidget(Guid annotationId,
                                          IReadWriteState<Ellipse> annotation,
                                          IReadOnlyState<EllipseWrapper> wrappedAnnotation,
                                          IReadOnlyState<int> annotationHandleRadius,
                                          IReadOnlyState<double> pixelsPerMM,
                                          IReadOnlyState<Matrix44> patientToView,
                                          IReadOnlyState<Matrix44> viewToPatient,
                                          IReadOnlyState<bool> annotationIsViewable,
                                          IReadOnlyState<Guid> focusedAnnotationId,
                                          IReadOnlyState<ITextExtents> textExtents,
                                          IReadOnlyState<Bounds2> calloutConstraintBoundsInView,
                                          IVolume3d volume3D,
                                          SetTextFocus setFocus,
                                          ICommonAnnotationState parent,
                                          Func<MessageSource> messageSourceCreator)
        : base(annotationId, annotation, annotationHandleRadius, pixelsPerMM, patientToView, viewToPatient, annotationIsViewable, focusedAnnotationId,
               textExtents, volume3D, setFocus, parent)
    {
      _annotation = annotation;
      _wrappedEllipse = wrappedAnnotation;
      AcceptInput("Annotation", _annotation);
      _calloutConstraintBoundsInView = calloutConstraintBoundsInView;
      MessageSourceCreator = messageSourceCreator;
      // Handles must exist before the graphic and the move tool are built, since both receive
      // HandlesInView.
      HandlesInView = new EllipseAnnotationHandles<EllipseWrapper>(_wrappedEllipse, patientToView);
      // The caret is driven by EditableText and registered as an input below; the graphic gets it
      // to decide whether the caret is drawn.
      _drawCaret = new BlinkingCaret(EditableText);
      AcceptInput("DrawCaret", _drawCaret);
      Graphic = new EllipseWithTextAnnotationGraphic(_annotation, _wrappedEllipse, AnnotationHandleRadius, pixelsPerMM, patientToView, EditableText, HandlesInView, _drawCaret);

      // A non-null annotation with at least one nonzero axis starts in FinalStage. A null value or
      // a zero-size ellipse keeps the base's initial stage, and the null check short-circuits
      // before IsWidgetValid dereferences the value.
      if ((annotation.Value != null) && IsWidgetValid())
        CurrentStage = FinalStage;

      _moveTool = new MoveEllipseWithTextAnnotationHandlesTool(this, ViewToPatient, PatientToView, HandlesInView, messageSourceCreator);
    }

    public void OnSetAnnotationText(string newText)
    {
      // The center is unchanged and the whole text is replaced; the anchor is recomputed and the
      // callout offset may shift to fit the constraint bounds.
      AnnotationState.Value = EllipseWithConstrainedCallout(AnnotationState.Value, AnnotationState.Value.Center, newText);
    }

    public override void OnMoveAnnotation(Vector3 locationDeltaInpatient)
    {
      // Only the center moves, by the delta; EllipseWith recomputes the anchor from the new center
      // while TextOffset is copied unchanged.
      AnnotationState.Value = EllipseWith(AnnotationState.Value, (AnnotationState.Value.Center + locationDeltaInpatient), AnnotationState.Value.Text);
    }

    public override void OnMoveAnnotationCallout(Vector3 locationDeltaInpatient)
    {
      // Only TextOffset changes and the anchor is copied as is. For example, offset (10,0,0) plus
      // delta (2,-1,0) gives (12,-1,0).
      _annotation.Value = new Ellipse(_annotation.Value.Center,
                                      _annotation.Value.UpAxis,
                                      _annotation.Value.AcrossAxis,
                                      _annotation.Value.UpAxisMagnitude,
                                      _annotation.Value.AcrossAxisMagnitude,
                                      _annotation.Value.Text,
                                      _annotation.Value.ShowText,
                                      _annotation.Value.Id,
                                      _annotation.Value.Temporary,
                                      _annotation.Value.AnnotationPlane,
                                      _annotation.Value.AnchorPoint,
                                      _annotation.Value.TextOffset + locationDeltaInpatient,
                                      _annotation.Value.Foreground,
                                      _annotation.Value.FontSize,
                                      _annotation.Value.Thickness,
                                      _annotation.Value.PlacementContext);
    }

    // The selected text is cut by removing characters in the underlying string. 
    public void OnCutSelectedText()
    {
      // CutSelectedText updates the editable-text state as a side effect before returning the new
      // ellipse.
      AnnotationState.Value = CutSelectedText(_annotation.Value);
    }

    // Text is pasted into the string at the insertion point, or to replace the current selection
    public void OnPasteSelectedText(string pasteText)
    {
      AnnotationState.Value = PasteText(_annotation.Value, pasteText);
    }

    /// <summary>
    /// Stores the given ellipse as is, without recomputing its anchor or constraining its callout.
    /// </summary>
    public void OnSetEllipseAnnotation(Ellipse annotation)
    {
      _annotation.Value = annotation;
    }

    public override bool Valid
    {
      get { return IsWidgetValid(); }
    }

    public override IAnnotationTransaction Transaction
    {
      get { return (IAnnotationTransaction)_annotation; }
    }

    protected override IMoveAnnotationHandleTool CreateMoveAnnotationHandleTool()
    {
      return _moveTool;
    }

    /// <summary>
    /// Tells whether the annotation is valid.
    /// </summary>
    bool IsWidgetValid()
    {
      // Valid when at least one axis magnitude is not equal to zero within SingleEpsilon. An
      // ellipse with across 0 and up 5 is valid, while one with both magnitudes 0 is not.
      Ellipse annotation = _annotation.Value;
      return (!Valvaren.Hrs.Helpers.IsEqual(0d, annotation.AcrossAxisMagnitude, Valvaren.Hrs.Helpers.SingleEpsilon) || !Valvaren.Hrs.Helpers.IsEqual(0d, annotation.UpAxisMagnitude, Valvaren.Hrs.Helpers.SingleEpsilon));
    }

    Ellipse CutSelectedText(Ellipse annotation)
    {
      var text = annotation.Text;

      var editableText = EditableText.Value;
      var selectedText = editableText.SelectedText;

      // The selection is cleared and the caret moved to where the selection started. With text
      // "abcdef" and a selection of Min 1 and Length 3, "bcd" is removed, leaving "aef" with the
      // caret at 1.
      var newOut = editableText.WithSelectedText(IntegerRange.Empty()).WithInsertionPoint(selectedText.Min);
      InternalEditableText.Value = newOut;

      // Cutting uses the plain EllipseWith, so unlike paste the callout offset is not
      // re-constrained.
      return EllipseWith(annotation, annotation.Center, text.Remove(selectedText.Min, selectedText.Length));
    }

    Ellipse PasteText(Ellipse annotation, string pasteText)
    {
      var text = annotation.Text;

      var editableText = EditableText.Value;
      var selectedText = editableText.SelectedText;
      // The caret position is used only when nothing is selected; otherwise it is replaced by the
      // selection start.
      int insertionPoint = editableText.InsertionPoint;

      // if the user selected something in the editable text - replace that text with the clipboard text
      // otherwise insert the clipboard text at the current insertion point

      if (!selectedText.IsEmpty)
      {
        // remove the selected text
        text = text.Remove(selectedText.Min, selectedText.Length);
        // insert the clipboard text at this point
        insertionPoint = selectedText.Min;
      }

			// Clamps the insertion point to the text length so String.Insert cannot throw
			// ArgumentOutOfRangeException. For example, a caret at 5 in "abc" becomes 3.
			if (text.Length < insertionPoint)
				insertionPoint = text.Length;

      // The caret ends just after the pasted text. Pasting "XY" into "aef" at 1 gives "aXYef" with
      // the caret at 3.
      var newOut = editableText.WithSelectedText(IntegerRange.Empty()).WithInsertionPoint(insertionPoint + pasteText.Length);
      InternalEditableText.Value = newOut;

      return EllipseWithConstrainedCallout(annotation, annotation.Center, text.Insert(insertionPoint, pasteText));
    }

    /// <summary>
    /// Copies every field except center and text. The anchor is derived from the new center and the
    /// unchanged axes and magnitudes rather than copied.
    /// </summary>
    static Ellipse EllipseWith(Ellipse annotation, Vector3 center, string text)
    {
      return new Ellipse(center,
                         annotation.UpAxis,
                         annotation.AcrossAxis,
                         annotation.UpAxisMagnitude,
                         annotation.AcrossAxisMagnitude,
                         text,
                         annotation.ShowText,
                         annotation.Id,
                         annotation.Temporary,
                         annotation.AnnotationPlane,
                         Ellipse.GetAnchorPoint(center, annotation.UpAxis, annotation.AcrossAxis, annotation.UpAxisMagnitude, annotation.AcrossAxisMagnitude) ,
                         annotation.TextOffset,
                         annotation.Foreground,
                         annotation.FontSize,
                         annotation.Thickness, 
                         annotation.PlacementContext);
    }

    /// <summary>
    /// First builds the ellipse with the new text and center. It then measures the callout in view
    /// twice at the new anchor and current offset: once with the old text (annotation.Text) and
    /// once with the new text. The helper receives both measurements, the inverse patient-to-view
    /// matrix, the constraint bounds and the two-argument EllipseWith, and returns the ellipse to
    /// use.
    /// </summary>
    public Ellipse EllipseWithConstrainedCallout(Ellipse annotation, Vector3 center, string text)
    {
      // Figure out where the callout can go based on the edit size and position. 
      var annotationWithNewCalloutText = EllipseWith(annotation, center, text);

      // Font metrics come from the ellipse's own FontSize and feed both bounds calculations and
      // the helper.
      var fontInfo = DerivedAnnotationFontInfo.ComputeFontInfo(annotationWithNewCalloutText.FontSize);

	    // Graphic.AttachmentLocation must match what the graphic draws, so the measured bounds
	    // line up with the drawn callout.
	    annotationWithNewCalloutText = EditableCalloutGraphicHelper.CreateAnnotationWithConstrainedCallout<Ellipse>(annotationWithNewCalloutText, PatientToView.Value.Invert(),
			      annotationWithNewCalloutText.TextOffset, EditableTextGraphicHelper.GetCalloutBoundsInView(PatientToView.Value,
				      annotationWithNewCalloutText.AnchorPoint, annotationWithNewCalloutText.TextOffset, annotation.Text, TextExtents.Value, fontInfo, Graphic.AttachmentLocation),
				      EditableTextGraphicHelper.GetCalloutBoundsInView(PatientToView.Value, annotationWithNewCalloutText.AnchorPoint,
						    annotationWithNewCalloutText.TextOffset, text, TextExtents.Value, fontInfo, Graphic.AttachmentLocation), TextExtents.Value,
				      fontInfo, Graphic.AttachmentLocation, _calloutConstraintBoundsInView.Value, new Func<Ellipse, Vector3, Ellipse>(EllipseWith));

      return annotationWithNewCalloutText;
    }

		/// <summary>
		/// Changes only TextOffset and keeps the existing anchor. It is passed as a delegate so the
		/// constraint helper can rebuild an Ellipse with an adjusted offset.
		/// </summary>
		static Ellipse EllipseWith(Ellipse annotation, Vector3 textOffset)
		{
			return new Ellipse(annotation.Center,
												 annotation.UpAxis,
												 annotation.AcrossAxis,
												 annotation.UpAxisMagnitude,
												 annotation.AcrossAxisMagnitude,
												 annotation.Text,
												 annotation.ShowText,
												 annotation.Id,
												 annotation.Temporary,
												 annotation.AnnotationPlane,
												 annotation.AnchorPoint,
												 textOffset,
												 annotation.Foreground,
												 annotation.FontSize,
												 annotation.Thickness, 
                         annotation.PlacementContext);
		}
  }
}
