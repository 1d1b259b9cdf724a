/*
 * Derives the view-space handle positions of a text annotation from the annotation, its font and a
 * text measurer, registering those three states as inputs of the derived cache so that a change to
 * any of them recomputes the handles.
 */
using System.Collections.Generic;
using Valvaren.Hrs.Common.Control.Helpers;
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.Framework.Presentation;
using Valvaren.Hrs.Framework.Primitives.Presentation;

namespace Valvaren.Hrs.Common.Cache
{
    /// <summary>
    /// The handles of a text annotation: the four corners of its text box, which is centred on the
    /// anchor point in the view (empty text is measured as the default placeholder, as it is
    /// drawn). Numbered top-left, top-right, bottom-right, bottom-left.
    /// </summary>
    public class TextAnnotationHandles : AnnotationHandlesBase
    {
        private readonly IReadOnlyState<global::Valvaren.Hrs.DomainObjects.Annotations.Text> _annotation;
        private readonly IReadOnlyState<FontInfo> _font;
        private readonly IReadOnlyState<ITextExtents> _textExtents;

        public TextAnnotationHandles(IReadOnlyState<global::Valvaren.Hrs.DomainObjects.Annotations.Text> annotation, IReadOnlyState<FontInfo> font, IReadOnlyState<Matrix44> patientToViewTransform, IReadOnlyState<ITextExtents> textExtents)
            : base(patientToViewTransform)
        {
            _annotation = annotation;
            _font = font;
            _textExtents = textExtents;
            // The patient-to-view transform goes to the base constructor instead of being
            // registered here.
            AcceptInput("Annotation", _annotation);
            AcceptInput("Font", _font);
            AcceptInput("TextExtents", _textExtents);
        }

        protected override Dictionary<int, Vector3> DoComputation()
        {
            var annotation = _annotation.Value;
            // A null text counts as empty too.
            string text = string.IsNullOrEmpty(annotation.Text) ? EditableTextGraphicHelper.DefaultText : annotation.Text;
            Size2 size = _textExtents.Value.GetArbitraryTextExtents(_font.Value, text);
            // Only the anchor is transformed; the measured size is added in view units
            // untransformed, and every corner keeps the anchor's view Z.
            Vector3 center = PatientToViewTransform.Value.Transform(annotation.AnchorPoint);
            // For example, text measuring 80 by 20 with its anchor at view (100, 50) gives handle
            // 0 at (60, 40) and handle 2 at (140, 60).
            double halfWidth = size.Width / 2;
            double halfHeight = size.Height / 2;
            var handles = new Dictionary<int, Vector3>();
            handles[0] = new Vector3(center.X - halfWidth, center.Y - halfHeight, center.Z);
            handles[1] = new Vector3(center.X + halfWidth, center.Y - halfHeight, center.Z);
            handles[2] = new Vector3(center.X + halfWidth, center.Y + halfHeight, center.Z);
            handles[3] = new Vector3(center.X - halfWidth, center.Y + halfHeight, center.Z);
            return handles;
        }
    }
}
