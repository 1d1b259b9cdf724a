/*
 * Draws and hit-tests callouts whose text can be edited in place, and moves a callout's text
 * offset so that growing text stays inside a constraint area. Drawing and line hit-testing place
 * the text corner and the leader line end the same way as the read-only callout helper. Only the
 * text part differs: it is drawn through EditableTextGraphicHelper so that selection and a caret
 * can appear. The constraint method compares the text bounds before and after an edit and returns
 * a new annotation built by a caller-supplied factory, or the original when no shift is needed.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using System.Windows.Media;
using Valvaren.Hrs.Common.Tools;
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.Framework.Presentation;
using Valvaren.Hrs.Framework.Primitives.Presentation;

namespace Valvaren.Hrs.Common.Control.Helpers
{
    /// <summary>
    /// Abstract with only static members, including a protected static for the text part, so it is
    /// used as a set of functions.
    /// </summary>
    public abstract class EditableCalloutGraphicHelper
    {
        /// <summary>
        /// The leader line is drawn first, in a standard-emphasis list. The lists for the text part
        /// are then appended after it.
        /// </summary>
        public static IList<IDrawList> DrawCallout(
            ITextExtents textExtents,
            Vector3 anchorPoint,
            Vector3 textOffset,
            IEditableText editableText,
            [CanBeNull] string text,
            Brush brush,
            FontInfo fontInfo,
            bool highlighted,
            bool drawCaret,
            Matrix44 patientToView,
            CalloutAttachmentLocation attachmentLocation)
        {
            // Convert positions in the data into screen plane
            Vector2 anchorInView = (Vector2)patientToView.Transform(anchorPoint);
            // This corner drives both the leader line end and where the editable text is drawn.
            Vector2 calloutTopLeftInView = EditableTextGraphicHelper.GetCalloutTextLocation(
                patientToView, anchorPoint, textOffset, text, textExtents, fontInfo, attachmentLocation);

            List<IDrawList> drawLists = new List<IDrawList>();

            DrawList drawList = new DrawList("EditableCalloutGraphicHelper", Emphasis.Standard);
            drawLists.Add(drawList);

            Vector2 lineEnd = EditableTextGraphicHelper.GetCalloutLineEndLocation(
                anchorInView, calloutTopLeftInView, text, textExtents, fontInfo, attachmentLocation);
            drawList.Add(new Line(anchorInView, lineEnd, HrsPens.AnnotationCallout));

            // The text part can return more than one list. Their order is kept and they come after
            // the line list.
            drawLists.AddRange(DrawTextPortion(
                textExtents,
                brush,
                fontInfo,
                highlighted,
                editableText,
                text,
                calloutTopLeftInView,
                drawCaret));

            return drawLists;
        }

        /// <summary>
        /// Hit test given a string of text that is associated to an anchor point in 3D
        /// </summary>
        public static bool HitTestCallout(
            FontInfo fontInfo,
            [CanBeNull] string text,
            Vector3 anchorPoint,
            Vector3 textOffset,
            Vector2 pointInView,
            ITextExtents textExtents,
            Matrix44 patientToView,
            CalloutAttachmentLocation attachmentLocation,
            double toleranceInView)
        {
            // Convert positions in the data into screen plane
            Vector2 calloutTopLeftInView = EditableTextGraphicHelper.GetCalloutTextLocation(
                patientToView, anchorPoint, textOffset, text, textExtents, fontInfo, attachmentLocation);
            
            // Text hit-testing is delegated so that it matches how editable text is measured and
            // drawn.
            return EditableTextGraphicHelper.HitTestText(calloutTopLeftInView, text, pointInView, textExtents, fontInfo, toleranceInView);
        }

        /// <summary>
        /// Hit test given a string of text that is associated to an anchor point in 3D.
        /// </summary>
        public static bool HitTestCalloutLine(
            FontInfo fontInfo,
            [CanBeNull] string text,
            Vector3 anchorPoint,
            Vector3 textOffset,
            Vector2 pointInView,
            ITextExtents textExtents,
            Matrix44 patientToView,
            CalloutAttachmentLocation attachmentLocation,
            double toleranceInView)
        {
            // Convert positions in the data into screen plane
            Vector2 anchorInView = (Vector2)patientToView.Transform(anchorPoint);

            // The text corner and the line end are recomputed exactly as when drawing, so the
            // tested line matches the drawn one.
            Vector2 calloutTopLeftInView = EditableTextGraphicHelper.GetCalloutTextLocation(
                patientToView, anchorPoint, textOffset, text, textExtents, fontInfo, attachmentLocation);

            Vector2 lineEnd = EditableTextGraphicHelper.GetCalloutLineEndLocation(
                anchorInView, calloutTopLeftInView, text, textExtents, fontInfo, attachmentLocation);
            
            Line2 line = new Line2(anchorInView, lineEnd);

            // Strict comparison: a point exactly toleranceInView away counts as a miss.
            return line.ShortestDistanceToPoint(pointInView) < toleranceInView;
        }

        /// <summary>
        /// Chooses one of three styles, first match winning: being edited, then highlighted, then
        /// plain.
        /// </summary>
        protected static IList<IDrawList> DrawTextPortion(
            ITextExtents textExtents,
            Brush brush,
            FontInfo fontInfo,
            bool highlighted,
            IEditableText editableText,
            [CanBeNull] string text,
            Vector2 topLeftInView,
            bool drawCaret)
        {
            // While editing, the border uses the selected-text pen and the selection brushes, even
            // if the callout is also highlighted.
            if (editableText.BeingEdited)
            {
                return EditableTextGraphicHelper.DrawBordered(
                    textExtents,
                    brush,
                    HrsBrushes.SelectedTextForeground,
                    HrsBrushes.SelectedTextBackground,
                    HrsPens.SelectedTextForeground,
                    topLeftInView,
                    editableText,
                    text,
                    fontInfo,
                    drawCaret);
            }
            // A highlighted callout that is not being edited gets a border drawn in the callout
            // pen instead.
            if (highlighted)
            {
                return EditableTextGraphicHelper.DrawBordered(
                    textExtents,
                    brush,
                    HrsBrushes.SelectedTextForeground,
                    HrsBrushes.SelectedTextBackground,
                    HrsPens.AnnotationCallout,
                    topLeftInView,
                    editableText,
                    text,
                    fontInfo,
                    drawCaret);
            }

            // In the plain style the text brush fills all three brush slots, so any selected text
            // is drawn in the same colours as the rest.
            return EditableTextGraphicHelper.DrawUnbordered(
                    textExtents,
                    brush,
                    brush,
                    brush,
                    topLeftInView,
                    editableText,
                    text,
                    fontInfo,
                    drawCaret);
        }

        /// <summary>
        /// Calculates the amount of overshoot from the callout bounds and moves the 
        /// annotation in the opposite direction. Returns the resultant annotation.
        /// </summary>
        /// <param name="original">The original/previous annotation.</param>
        /// <param name="viewToPatient">Matrix44 to move from view space to patient space.</param>
        /// <param name="textOffset">Offset to position the callout</param>
        /// <param name="oldCalloutBoundsInView">Bounds of the callout before the new text was added.</param>
        /// <param name="newCalloutBoundsInView">Bounds of the new callout.</param>
        /// <param name="textExtents">perform measurements of text for the annotation control</param>
        /// <param name="fontInfo">Font info for the text</param>
        /// <param name="calloutAttachmentLocation">Callout position relative to the anchor point</param>
        /// <param name="calloutConstraintBoundsInView">Bounds of the area in which the callout is to be constrained, if any.</param>
        /// <param name="annotationFactory">Function that creates the new annotation.</param>
        public static TAnnotation CreateAnnotationWithConstrainedCallout<TAnnotation>(
            TAnnotation original,
            Matrix44 viewToPatient,
            Vector3 textOffset,
            Bounds2 oldCalloutBoundsInView,
            Bounds2 newCalloutBoundsInView,
            ITextExtents textExtents,
            FontInfo fontInfo,
            CalloutAttachmentLocation calloutAttachmentLocation,
            Bounds2 calloutConstraintBoundsInView,
            Func<TAnnotation, Vector3, TAnnotation> annotationFactory)
            where TAnnotation : MarkAnnotation
        {
            TAnnotation result = original;
            // The width of one "W" in this font, in view units, serves as the margin that decides
            // whether the old text sat near an edge.
            double longestWordWidth = textExtents.GetArbitraryTextExtents(fontInfo, "W").Width;

            double oldCalloutBoundsInViewLeft = oldCalloutBoundsInView.Left;
            // Right values are taken relative to a right edge at x = Width. Together with the
            // plain Left comparisons against 0, this treats the constraint area as spanning
            // 0..Width in view x. A positive right value is an overshoot past that edge.
            double oldCalloutBoundsInViewRight = oldCalloutBoundsInView.Right - calloutConstraintBoundsInView.Width;

            double newCalloutBoundsInViewLeft = newCalloutBoundsInView.Left;
            double newCalloutBoundsInViewRight = newCalloutBoundsInView.Right - calloutConstraintBoundsInView.Width;

            // These attachment locations are handled one way and all the others by the else
            // branch.
            if (calloutAttachmentLocation == CalloutAttachmentLocation.MiddleLeft ||
                calloutAttachmentLocation == CalloutAttachmentLocation.TopLeft ||
                calloutAttachmentLocation == CalloutAttachmentLocation.Center)
            {
                // A shift happens only if the new text crosses an edge that the old text was
                // within one "W" of. Either the right edge is crossed while the old right was
                // under one W past it, or the left edge is crossed while the old left was under
                // one W before it.
                if ((newCalloutBoundsInViewRight > 0 && oldCalloutBoundsInViewRight < longestWordWidth) ||
                    (newCalloutBoundsInViewLeft < 0 && oldCalloutBoundsInViewLeft > -longestWordWidth))
                {
                    // The right overshoot is used as the shift even when the left edge triggered
                    // it. For example, with Width 500 and a new right of 530, the value is 30, and
                    // subtracting its patient-space equivalent moves the text 30 view units toward
                    // −x.
                    Vector3 viewOffset = new Vector3(newCalloutBoundsInViewRight, 0, 0);
                    Vector3 patientOffset = viewToPatient.Transform33(viewOffset);
                    result = annotationFactory(original, textOffset.Subtract(patientOffset));
                }
            }
            else
            {
                // A shift needs all three: the new left at or past 0, the old left at most one "W"
                // before 0, and the old right at most one "W" past Width.
                if ((newCalloutBoundsInViewLeft <= 0 && oldCalloutBoundsInViewLeft >= -longestWordWidth && oldCalloutBoundsInViewRight <= longestWordWidth))
                {
                    // If the old right was clearly inside (below −0.01), the new left overshoot is
                    // used. For example, −20 gives a shift of +20 in x. Otherwise the right value
                    // is used, so 8 gives a shift of −8.
                    double offset = oldCalloutBoundsInViewRight < -0.01 ? newCalloutBoundsInViewLeft : newCalloutBoundsInViewRight;
                    Vector3 viewOffset = new Vector3(-offset, 0, 0);
                    Vector3 patientOffset = viewToPatient.Transform33(viewOffset);
                    result = annotationFactory(original, textOffset.Add(patientOffset));
                }
            }

            // When no condition matched, this is the unchanged original. Otherwise it is the
            // factory's annotation with the adjusted offset.
            return result;
        }
    }
}
