/*
 * Draws a read-only callout and hit-tests it. A callout is text placed at an offset from a 3D
 * anchor point, joined to the anchor by a leader line. Positions are projected into the view with
 * patientToView. The text corner and the line end come from EditableTextGraphicHelper, so this
 * helper and EditableCalloutGraphicHelper share the same placement rules for each attachment
 * location.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using System.Windows.Media;
using Valvaren.Hrs.Common.Tools;
using Valvaren.Hrs.Framework.Presentation;
using Valvaren.Hrs.Framework.Primitives.Presentation;

namespace Valvaren.Hrs.Common.Control.Helpers
{
    /// <summary>
    /// Abstract with only static members, so it is used as a set of functions and never created.
    /// </summary>
    public abstract class CalloutGraphicHelper
    {
        /// <summary>
        /// Returns one or two draw lists. The first holds the leader line and the text. A border
        /// list follows only when the callout is highlighted.
        /// </summary>
        public static IList<IDrawList> DrawCallout(
            ITextExtents textExtents,
            [CanBeNull] string text,
            Vector3 anchorPoint,
            Vector3 textOffset,
            Brush brush,
            FontInfo fontInfo,
            bool highlighted,
            Matrix44 patientToView,
            CalloutAttachmentLocation attachmentLocation)
        {
            // Convert positions in the data into screen plane
            Vector2 anchorInView = (Vector2)patientToView.Transform(anchorPoint);
            // The text's top-left corner depends on the anchor, the offset, the text's measured
            // size and the attachment location. It must be known before the line end can be found.
            Vector2 calloutTopLeftInView = EditableTextGraphicHelper.GetCalloutTextLocation(
                patientToView, anchorPoint, textOffset, text, textExtents, fontInfo, attachmentLocation);

            List<IDrawList> drawLists = new List<IDrawList>();

            DrawList drawList = new DrawList("CalloutGraphicHelper", Emphasis.Standard);
            drawLists.Add(drawList);

            // The line runs from the projected anchor to a point on the text box chosen by the
            // attachment location, so it stops at the text rather than under it.
            Vector2 lineEnd = EditableTextGraphicHelper.GetCalloutLineEndLocation(
                anchorInView, calloutTopLeftInView, text, textExtents, fontInfo, attachmentLocation);
            // The line is added before the text in the same list.
            drawList.Add(new Line(anchorInView, lineEnd, HrsPens.AnnotationCallout));

            if (highlighted)
            {
                var boundsInView = EditableTextGraphicHelper.GetTextBoundingBox(
                    calloutTopLeftInView, text, textExtents, fontInfo);

                // The border goes in its own list with low emphasis, separate from the
                // standard-emphasis line and text.
                DrawList borderDrawList = new DrawList("CalloutBorder", Emphasis.Low);
                borderDrawList.Add(new HollowRectangle(
                    new Vector2(boundsInView.Left, boundsInView.Top),
                    new Size2(boundsInView.Width, boundsInView.Height),
                    HrsPens.AnnotationCallout));

                drawLists.Add(borderDrawList);
            }

            // Text is added last in the first list, after the leader line.
            drawList.Add(new UnjustifiedText(calloutTopLeftInView, fontInfo, brush, text));

            return drawLists;
        }

        /// <summary>
        /// Hit test given a string of text that is associated to an anchor point in 3D
        /// </summary>
        public static bool HitTestCallout(
            string text,
            FontInfo fontInfo,
            Vector3 anchorPoint,
            Vector3 textOffset,
            Vector2 pointInView,
            ITextExtents textExtents,
            Matrix44 patientToView,
            CalloutAttachmentLocation attachmentLocation,
            double toleranceInView
            )
        {
            // Convert positions in the data into screen plane
            Vector2 calloutTopLeftInView = EditableTextGraphicHelper.GetCalloutTextLocation(
                patientToView, anchorPoint, textOffset, text, textExtents, fontInfo, attachmentLocation);

            // The hit box is the raw text extent from the computed corner, widened by
            // toleranceInView. Unlike the editable variant, it does not go through
            // EditableTextGraphicHelper.HitTestText.
            Size2 textSize = textExtents.GetArbitraryTextExtents(fontInfo, text);
            Bounds2 callOutBounds = new Bounds2(calloutTopLeftInView, textSize);

            return callOutBounds.Contains(pointInView, toleranceInView);
        }

        /// <summary>
        /// Hit test given a string of text that is associated to an anchor point in 3D.
        /// </summary>
        public static bool HitTestCalloutLine(
            FontInfo fontInfo,
            string text,
            Vector3 anchorPoint,
            Vector3 textOffset,
            Vector2 pointInView,
            ITextExtents textExtents,
            Matrix44 patientToView,
            CalloutAttachmentLocation attachmentLocation,
            double toleranceInView)
        {
            // Forwards to the editable helper with the same arguments, so both callout kinds
            // hit-test the leader line the same way: the distance from the point to the
            // anchor-to-line-end line must be under the tolerance.
            return EditableCalloutGraphicHelper.HitTestCalloutLine(fontInfo, text, anchorPoint, textOffset, pointInView,
                textExtents, patientToView, attachmentLocation, toleranceInView);
        }
    }
}
