/*
 * Renders a free-text annotation as a text block centred on its anchor point projected into the
 * view, with an optional border, caret and handle markers, and hit-tests that same block. The text
 * itself serves as the callout: HitTestCallout delegates to HitTestAnnotation, and the callout
 * attaches at the centre. OnDraw picks one of three text styles from the editable-text state and
 * the highlight flags, then appends handle graphics built from the handle map.
 */
using System.Collections.Generic;
using Valvaren.Hrs.Common.Control.Helpers;
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.Framework.Primitives.Presentation;
using Valvaren.Hrs.Framework.Presentation;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Tools;
using Text = Valvaren.Hrs.DomainObjects.Annotations.Text;

namespace Valvaren.Hrs.Common.Control
{
    using Text = Valvaren.Hrs.DomainObjects.Annotations.Text;

    /// <summary>
    /// Keeps the typed Text state alongside the polymorphic holder given to the base, so it can
    /// read the text and anchor directly.
    /// </summary>
    public class TextAnnotationGraphic : AnnotationGraphicBase, IAnnotationWithCalloutGraphic
    {
        private IReadOnlyState<Text> _annotation;
        private IReadOnlyState<IEditableText> _editableText;
        private IReadOnlyState<Dictionary<int, Vector3>> _handlesInView;
        private IReadOnlyState<bool> _drawCaret;
        

        public TextAnnotationGraphic(
            IReadOnlyState<Text> annotation,
            IReadOnlyState<int> annotationHandleRadius,
            IReadOnlyState<double> pixelsPerMM,
            IReadOnlyState<Matrix44> patientToView,
            
            IReadOnlyState<IEditableText> editableText,
            IReadOnlyState<Dictionary<int,Vector3>> handlesInView,
            IReadOnlyState<bool> drawCaret)
            : base(
            new PolymorphicReadOnlyStateHolder<Annotation, Text>(annotation), 
            annotationHandleRadius, 
            pixelsPerMM, 
            patientToView)
        {
            _annotation = annotation;
            _editableText = editableText;
            _handlesInView = handlesInView;
            _drawCaret = drawCaret;
        }

        public CalloutAttachmentLocation AttachmentLocation
        {
            // Callouts attach at the text centre, matching the centred layout used in drawing and
            // hit testing.
            get { return CalloutAttachmentLocation.Center; }
        }

        /// <inheritdoc />
        public override bool HitTestAnnotation(ITextExtents textExtents, Matrix44 patientToView, Vector2 pointInView)
        {
            Text text = _annotation.Value; 

            // The text box is centred on the projected anchor: an anchor at (200,100) with text
            // measuring 60 × 20 gives a top-left corner of (170,90).
            Vector2 textCenter = (Vector2)patientToView.Transform(text.AnchorPoint);
            Size2 size = textExtents.GetArbitraryTextExtents(AnnotationFont.Value, text.Text);
            Vector2 textLocation = new Vector2(textCenter.X - size.Width / 2.0, textCenter.Y - size.Height / 2.0);

            // Unlike OnDraw, this measures and tests text.Text with no default-text substitution,
            // and passes 5.0 as the helper's last argument.
            return EditableTextGraphicHelper.HitTestText(
                textLocation,
                text.Text,  
                pointInView,
                textExtents, AnnotationFont.Value, 5.0);
        }

        public bool HitTestCallout(ITextExtents textExtents, Matrix44 patientToView, Vector2 pointInView)
        {
            // The callout is the text block itself, so both tests share one geometry.
            return HitTestAnnotation(textExtents, patientToView, pointInView);
        }

        public IList<IDrawList> OnDraw(
            ITextExtents textExtents,
            bool focused, bool editing, bool annotationHighlighted, bool calloutHighlighted, int emphasizedHandleId)
        {
            Text text = _annotation.Value;
            Matrix44 patientToView = PatientToView.Value;

            Vector2 textCenter = (Vector2)patientToView.Transform(text.AnchorPoint);
            string textString = text.Text;
            // Empty or null text is measured as the helper's default text so the box has a size to
            // centre on; the draw helpers below still receive text.Text.
            if (string.IsNullOrEmpty(textString))
            {
                textString = EditableTextGraphicHelper.DefaultText;
            }

            Size2 size = textExtents.GetArbitraryTextExtents(AnnotationFont.Value, textString);
            Vector2 textLocation = new Vector2(textCenter.X - size.Width / 2.0, textCenter.Y - size.Height / 2.0);
            
            List<IDrawList> dl = new List<IDrawList> ();

            // The edit state comes from the editable-text state and not from the editing argument,
            // which affects only the handles. While editing, the text is drawn bordered with the
            // selected-text pen and a caret whenever the caret state is true.
            if (AnnotationIsBeingEdited())
            {
                dl.AddRange(
                    EditableTextGraphicHelper.DrawBordered(
                        textExtents,
                        AnnotationBrush.Value,
                        HrsBrushes.SelectedTextForeground,
                        HrsBrushes.SelectedTextBackground,
                        HrsPens.SelectedTextForeground,
                        textLocation,
                        _editableText.Value,
                        text.Text,
                        AnnotationFont.Value,
                        _drawCaret.Value));
            }
            else if (calloutHighlighted && emphasizedHandleId == -1)
            {
                // A highlighted callout with no emphasized handle (-1) gets the callout pen and no
                // caret.
                dl.AddRange(
                    EditableTextGraphicHelper.DrawBordered(
                        textExtents,
                        AnnotationBrush.Value,
                        HrsBrushes.SelectedTextForeground,
                        HrsBrushes.SelectedTextBackground,
                        HrsPens.AnnotationCallout,
                        textLocation,
                        _editableText.Value,
                        text.Text,
                        AnnotationFont.Value,
                        false));
            }
            else
            {
                // In every other case the text is drawn without a border.
                dl.AddRange(
                    EditableTextGraphicHelper.DrawUnbordered(
                        textExtents,
                        AnnotationBrush.Value,
                        HrsBrushes.SelectedTextForeground,
                        HrsBrushes.SelectedTextBackground,
                        textLocation,
                        _editableText.Value,
                        text.Text,
                        AnnotationFont.Value,
                        false));
            }

            // Handles are appended after the text in every branch, using the editing argument and
            // highlight flags.
            dl.AddRange(
                AnnotationHandlesGraphicHelper.DrawHandles(
                    _handlesInView.Value,
                    AnnotationHandleRadius.Value,
                    PixelsPerMM.Value,
                    editing, focused, annotationHighlighted, emphasizedHandleId));

            return dl;
        }

        private bool AnnotationIsBeingEdited()
        {
            // True while the editable-text state reports that an edit is in progress.
            return _editableText.Value.BeingEdited;
        }
    }
}
