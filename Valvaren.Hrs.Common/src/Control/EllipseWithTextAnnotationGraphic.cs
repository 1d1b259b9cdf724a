/*
 * Draws an ellipse annotation with an optional text callout and its handles, and hit-tests the
 * callout and the outline. OnDraw collects draw lists in a fixed order: the ellipse outline from
 * the wrapped ellipse, then the callout only when ShowText is set, then the handles. Hit testing
 * is split in two. HitTestCallout checks the callout text box, while HitTestAnnotation checks the
 * callout line and the ellipse outline. Every callout call uses the same TopLeft attachment that
 * the overlay widget reads when constraining the callout.
 */
using Valvaren.Hrs.Common.Control.Helpers;
using Valvaren.Hrs.Common.Model;
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.Framework;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Presentation;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Primitives.GraphicPrimitives;
using Valvaren.Hrs.Framework.Primitives.Presentation;
using Valvaren.Hrs.Framework.Tools;
using System.Collections.Generic;

namespace Valvaren.Hrs.Common.Control
{
  /// <summary>
  /// Draws an ellipse annotation using a specified ellipse and a specified brush, with a callout and text for its data.
  /// </summary>
  public class EllipseWithTextAnnotationGraphic : AnnotationGraphicBase, IAnnotationWithCalloutGraphic
  {
    /// <summary>
    /// The plain ellipse supplies text, anchor, offset and ShowText, while the wrapped ellipse is
    /// what the outline is drawn and hit-tested from.
    /// </summary>
    IReadOnlyState<Ellipse> _annotation;
    IReadOnlyState<EllipseWrapper> _wrappedEllipse;
    IReadOnlyState<IEditableText> _editableText;
    IReadOnlyState<Dictionary<int, Vector3>> _handlesInView;
    IReadOnlyState<bool> _drawCaret;

    public EllipseWithTextAnnotationGraphic(IReadOnlyState<Ellipse> annotation, IReadOnlyState<EllipseWrapper> wrappedAnnotation, IReadOnlyState<int> annotationHandleRadius, IReadOnlyState<double> pixelsPerMM,
                                            IReadOnlyState<Matrix44> patientToView, IReadOnlyState<IEditableText> editableText, IReadOnlyState<Dictionary<int, Vector3>> handlesInView, IReadOnlyState<bool> drawCaret)
        : base(new PolymorphicReadOnlyStateHolder<Annotation, Ellipse>(annotation), annotationHandleRadius, pixelsPerMM, patientToView)
    {
      _annotation = annotation;
      _wrappedEllipse = wrappedAnnotation;
      _editableText = editableText;
      _handlesInView = handlesInView;
      _drawCaret = drawCaret;
    }

    /// <summary>
    /// Fixed at TopLeft; the overlay widget reads this when measuring callout bounds, so changing
    /// it also changes where constrained callouts are placed.
    /// </summary>
    public CalloutAttachmentLocation AttachmentLocation
    {
      get { return CalloutAttachmentLocation.TopLeft; }
    }

    public IList<IDrawList> OnDraw(ITextExtents textExtents, bool focused, bool editing, bool annotationHighlighted, bool calloutHighlighted, int emphasizedHandleId)
    {
      // Reads the current ellipse and matrix once so all three draw steps use the same snapshot.
      var ellipse = _annotation.Value;
      var patientToView = PatientToView.Value;

      var drawLists = new List<IDrawList>();
      drawLists.AddRange(EllipseAnnotationGraphicHelper.DrawAnnotation(_wrappedEllipse.Value, patientToView, AnnotationPen.Value));
      // With ShowText off, no callout is drawn, including the caret while editing.
      if (ellipse.ShowText)
      {
        drawLists.AddRange(EditableCalloutGraphicHelper.DrawCallout(textExtents, ellipse.AnchorPoint, ellipse.TextOffset, _editableText.Value,
                                                                    ellipse.Text, AnnotationBrush.Value, AnnotationFont.Value,
                                                                    calloutHighlighted, _drawCaret.Value, patientToView, AttachmentLocation));
      }
      // Handles are appended after the outline and callout; emphasizedHandleId and the focus,
      // editing and highlight flags are passed through unchanged.
      drawLists.AddRange(AnnotationHandlesGraphicHelper.DrawHandles(_handlesInView.Value, AnnotationHandleRadius.Value, PixelsPerMM.Value, editing, focused, annotationHighlighted, emphasizedHandleId));
      return drawLists;
    }

    public bool HitTestCallout(ITextExtents textExtents, Matrix44 patientToView, Vector2 pointInView)
    {
      var ellipse = _annotation.Value;
      // A hidden callout can never be hit.
      if (!ellipse.ShowText)
        return false;

      // The same final argument, 5, is passed here and to the callout-line test below.
      return EditableCalloutGraphicHelper.HitTestCallout(AnnotationFont.Value, ellipse.Text,
                                                         ellipse.AnchorPoint, ellipse.TextOffset,
                                                         pointInView, textExtents, patientToView, AttachmentLocation, 5);
    }

    /// <summary>
    /// Only the callout line counts here; a hit on the callout text box is reported by
    /// HitTestCallout instead.
    /// </summary>
    public override bool HitTestAnnotation(ITextExtents textExtents, Matrix44 patientToView, Vector2 pointInView)
    {
      var ellipse = _annotation.Value;
      bool hitCalloutLine = false;
      if (ellipse.ShowText)
        hitCalloutLine = EditableCalloutGraphicHelper.HitTestCalloutLine(AnnotationFont.Value, ellipse.Text,
                                                                         ellipse.AnchorPoint, ellipse.TextOffset,
                                                                         pointInView, textExtents, patientToView, AttachmentLocation, 5);
      // The outline test always runs, even when the callout line was already hit, and a hit on
      // either one counts.
      var hitAnnotation = EllipseAnnotationGraphicHelper.HitTestAnnotation(_wrappedEllipse.Value, patientToView, pointInView);
      return (hitCalloutLine || hitAnnotation);
    }
  }
}
