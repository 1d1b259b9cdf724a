/*
 * Builds the draw lists for a multi-line editable text callout and computes the geometry used to
 * place it. GetTextBoundingBox is the shared measurement, so the border, hit testing, placement
 * against the anchor and leader-line clipping all agree on one padded box. DrawUnbordered splits
 * the text on '\n' and keeps a running character offset. That offset maps the editable text's
 * whole-text selection and insertion point onto each line. GetCalloutLineEndLocation picks an
 * attachment point on the box, and ClipLineToBounds moves it to the box edge nearest the anchor.
 */
namespace Valvaren.Hrs.Common.Control.Helpers
{
    using Valvaren.Hrs.Framework.Presentation;
    using Valvaren.Hrs.Framework.Primitives.Presentation;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Media;

    public abstract class EditableTextGraphicHelper
    {
        /// <summary>
        /// Added on every side in GetTextBoundingBox, so width and height each grow by twice this
        /// value.
        /// </summary>
        private const int _padding = 1;
        /// <summary>
        /// Measured instead of the text when the lines add up to zero width or height, so an empty
        /// callout still gets a nonzero box; also exposed through DefaultText.
        /// </summary>
        private const string _defaultText = "   ";

        /// <summary>
        /// Returns the border list first, then the two lists from DrawUnbordered. The hollow
        /// rectangle is exactly the GetTextBoundingBox box at the same top-left, so it includes the
        /// padding and the extra space width.
        /// </summary>
        public static IList<IDrawList> DrawBordered(ITextExtents textExtents, Brush unselectedTextBrush, Brush selectedTextBrush, Brush selectedTextBackgroundBrush, Pen borderPen, Vector2 topLeftInView, IEditableText editableText, string text, FontInfo fontInfo, bool drawCaret)
        {
            Bounds2 hitTextBbox = GetTextBoundingBox(topLeftInView, text, textExtents, fontInfo);

            List<IDrawList> drawLists = new List<IDrawList>();
            DrawList mainDrawList = new DrawList("CalloutBorder", Emphasis.None);
            mainDrawList.Add(new HollowRectangle(new Vector2(hitTextBbox.Left, hitTextBbox.Top), new Size2(hitTextBbox.Width, hitTextBbox.Height), borderPen));
            drawLists.Add(mainDrawList);
            drawLists.AddRange(DrawUnbordered(textExtents, unselectedTextBrush, selectedTextBrush, selectedTextBackgroundBrush, topLeftInView, editableText, text, fontInfo, drawCaret));
            return drawLists;
        }

        /// <summary>
        /// Returns two lists. The Emphasis.None list holds the selection background, the selected
        /// text and the caret. The Emphasis.Emphasized list holds every line in the unselected
        /// brush. Selection and caret are added only while the text is being edited.
        /// </summary>
        public static IList<IDrawList> DrawUnbordered(ITextExtents textExtents, Brush unselectedTextBrush, Brush selectedTextBrush, Brush selectedTextBackgroundBrush, Vector2 topLeftInView, IEditableText editableText, string text, FontInfo fontInfo, bool drawCaret)
        {
            IntegerRange selectedRange = editableText.SelectedText;
            string[] lines = text.Split('\n');

            // Lines are stacked at the height of one space in this font whatever they contain, so
            // line n starts n times this height below topLeftInView.
            double characterHeight = textExtents.GetArbitraryTextExtents(fontInfo, " ").Height;

            List<IDrawList> drawLists = new List<IDrawList>();
            DrawList backgroundDrawList = new DrawList("EditableTextGraphicHelper", Emphasis.None);
            DrawList emphasizedDrawList = new DrawList("EditableTextGraphicHelper", Emphasis.Emphasized);
            drawLists.Add(backgroundDrawList);
            drawLists.Add(emphasizedDrawList);

            int absoluteIndexInText = 0;
            for (int lineNum = 0; lineNum < lines.Length; lineNum++)
            {
                string line = lines[lineNum];
                // Inclusive range of the line's characters; an empty line gets an empty range, so
                // no selection can fall on it.
                IntegerRange lineRange = line.Length == 0 ? IntegerRange.Empty() : new IntegerRange(0, line.Length - 1);
                IntegerRange selectedRangeInLine = lineRange.And(selectedRange.Shift(-absoluteIndexInText));

                Vector2 topLeftInLine = topLeftInView.Add(new Vector2(0, lineNum * characterHeight));

                emphasizedDrawList.Add(new UnjustifiedText(topLeftInLine, fontInfo, unselectedTextBrush, line));

                if (editableText.BeingEdited)
                {
                    if (!selectedRangeInLine.IsEmpty)
                    {
                        //draw a box behind the selected text
                        Bounds2[] boxesAroundSelectedText = textExtents.GetCharacterRangeExtents(fontInfo, line, new[] { selectedRangeInLine });
                        Bounds2 boundsAroundSelectedText = boxesAroundSelectedText[0];
                        boundsAroundSelectedText = boundsAroundSelectedText.Offset(topLeftInLine.X, topLeftInLine.Y);
                        backgroundDrawList.Add(new FilledRectangle(boundsAroundSelectedText.LeftTop, new Size2(boundsAroundSelectedText.Width, boundsAroundSelectedText.Height), selectedTextBackgroundBrush));

                        //draw the selected text in the selected brush, on top of the rectangle we just drew
                        backgroundDrawList.Add(new ClippedText(topLeftInLine, boundsAroundSelectedText, fontInfo, selectedTextBrush, line));
                    }

                    //caret - this is the I-beam thing that goes in between characters
                    int absoluteInsertionPointInLine = editableText.InsertionPoint - absoluteIndexInText;
                    if (drawCaret)
                    {
                        if (absoluteInsertionPointInLine == 0 || lineRange.Contains(absoluteInsertionPointInLine) || absoluteInsertionPointInLine == lineRange.Max + 1)
                        {
                            double caretOffset = 0;

                            if (absoluteInsertionPointInLine > 0)
                            {
                                //find where the last character ended, and put the caret there
                                IntegerRange lastCharRange = new IntegerRange(0, absoluteInsertionPointInLine - 1);
                                Bounds2[] lastCharExtents = textExtents.GetCharacterRangeExtents(fontInfo, line, new[] { lastCharRange });
                                caretOffset = lastCharExtents[0].Right;
                            }

                            // draw caret
                            backgroundDrawList.Add(new FilledRectangle(topLeftInLine.Add(new Vector2(caretOffset, 0)), new Size2(2, characterHeight), selectedTextBrush));
                        }
                    }
                }
                // Adds one for the '\n' that Split removed, so each line's start matches its index
                // in the whole text.
                absoluteIndexInText += line.Length + 1;
            }

            return drawLists;
        }

        /// <summary>
        /// Hits are tested against the padded box, not the glyphs, so blank space beside a short
        /// line still counts.
        /// </summary>
        public static bool HitTestText(Vector2 topLeftInView, string text, Vector2 pointInView, ITextExtents textExtents, FontInfo fontInfo, double toleranceInView)
        {
            return GetTextBoundingBox(topLeftInView, text, textExtents, fontInfo).Contains(pointInView, toleranceInView);
        }

        public static Bounds2 GetTextBoundingBox(Vector2 topLeftInView, string text, ITextExtents textExtents, FontInfo fontInfo)
        {
            if (textExtents == null)
            {
                throw new ArgumentNullException(nameof(textExtents));
            }
            if (text == null)
            {
                throw new ArgumentNullException(nameof(text));
            }

            string[] lines = text.Split('\n');
            Size2 defaultInsertionPointExtents = textExtents.GetArbitraryTextExtents(fontInfo, " ");

            double overallHeight = 0;
            double overallWidth = 0;
            for (int lineIndex = 0; lineIndex < lines.Length; lineIndex++)
            {
                string line = lines[lineIndex];
                var lineExtents = textExtents.GetArbitraryTextExtents(fontInfo, line);
                overallWidth = Math.Max(overallWidth, lineExtents.Width);
                overallHeight += Math.Max(defaultInsertionPointExtents.Height, lineExtents.Height);
            }

            // Each zero dimension is replaced separately with that dimension of the three-space
            // default text.
            if (overallHeight == 0 || overallWidth == 0)
            {
                Size2 defaultTextSize = textExtents.GetArbitraryTextExtents(fontInfo, _defaultText);
                overallHeight = overallHeight == 0 ? defaultTextSize.Height : overallHeight;
                overallWidth = overallWidth == 0 ? defaultTextSize.Width : overallWidth;
            }

            Size2 boundingSize = new Size2(overallWidth + _padding * 2 + defaultInsertionPointExtents.Width, overallHeight + _padding * 2);

            return new Bounds2(topLeftInView, boundingSize);
        }

        /// <summary>
        /// Maps anchor plus offset from patient to view space and returns the top-left that puts
        /// the chosen attachment point of the box on that spot. Example: a 66 by 26 box with
        /// MiddleRight returns the point minus (66, 13).
        /// </summary>
        public static Vector2 GetCalloutTextLocation(Matrix44 patientToView, Vector3 annotationAnchorPoint, Vector3 textOffset, string text, ITextExtents textExtents, FontInfo fontInfo, CalloutAttachmentLocation attachmentLocation)
        {
            Vector2 desiredLocation = (Vector2)patientToView.Transform(annotationAnchorPoint + textOffset);

            Bounds2 retval = GetTextBoundingBox(desiredLocation, text, textExtents, fontInfo);

            switch (attachmentLocation)
            {
                case CalloutAttachmentLocation.TopLeft:
                    return desiredLocation;
                case CalloutAttachmentLocation.MiddleLeft:
                    return desiredLocation - new Vector2(0, retval.Height / 2);
                case CalloutAttachmentLocation.MiddleRight:
                    return desiredLocation - new Vector2(retval.Width, retval.Height / 2);
                case CalloutAttachmentLocation.Center:
                    return desiredLocation - new Vector2(retval.Width / 2, retval.Height / 2);
                default:
                    throw new NotSupportedException("Unsupported CalloutAttachmentLocation specified");
            }
        }

        /// <summary>
        /// The size measured at the placed top-left equals the size used for placement, so this is
        /// the placed box as left, right, top, bottom.
        /// </summary>
        public static Bounds2 GetCalloutBoundsInView(Matrix44 patientToView, Vector3 annotationAnchorPoint, Vector3 textOffset, string text, ITextExtents textExtents, FontInfo fontInfo, CalloutAttachmentLocation calloutAttachmentLocation)
        {
            Vector2 topLeft = GetCalloutTextLocation(patientToView, annotationAnchorPoint, textOffset, text, textExtents, fontInfo, calloutAttachmentLocation);
            Bounds2 bounds2 = GetTextBoundingBox(topLeft, text, textExtents, fontInfo);
            return new Bounds2(topLeft.X, topLeft.X + bounds2.Width, topLeft.Y, topLeft.Y + bounds2.Height);
        }

        /// <summary>
        /// Unlike GetTextBoundingBox, a null textExtents is not an error here; the line just ends
        /// at the text position.
        /// </summary>
        public static Vector2 GetCalloutLineEndLocation(Vector2 anchorPointInView, Vector2 textPositionInView, string text, ITextExtents textExtents, FontInfo fontInfo, CalloutAttachmentLocation attachmentLocation)
        {
            if (textExtents == null)
            {
                return textPositionInView;
            }

            Bounds2 boundsInView = GetTextBoundingBox(textPositionInView, text, textExtents, fontInfo);

            Vector2 defaultAttachment;

            switch (attachmentLocation)
            {
                case CalloutAttachmentLocation.TopLeft:
                    defaultAttachment = new Vector2(boundsInView.Left, boundsInView.Top);
                    break;
                case CalloutAttachmentLocation.MiddleLeft:
                    defaultAttachment = new Vector2(boundsInView.Left, boundsInView.Top + (boundsInView.Height / 2));
                    break;
                case CalloutAttachmentLocation.MiddleRight:
                    defaultAttachment = new Vector2(boundsInView.Right, boundsInView.Top + (boundsInView.Height / 2));
                    break;
                case CalloutAttachmentLocation.Center:
                    defaultAttachment = new Vector2(boundsInView.Left + (boundsInView.Width / 2), boundsInView.Top + (boundsInView.Height / 2));
                    break;
                default:
                    throw new NotSupportedException("The specified callout attachment location is not supported.");
            }

            return ClipLineToBounds(anchorPointInView, defaultAttachment, boundsInView);
        }

        public static string DefaultText => _defaultText;

        /// <summary>
        /// Among the edges that report an intersection with the anchor-to-attachment line, the one
        /// nearest the anchor wins. If none reports one, the attachment point is returned
        /// unchanged.
        /// </summary>
        private static Vector2 ClipLineToBounds(Vector2 anchorPointInView, Vector2 defaultLocationInView, Bounds2 bounds)
        {
            // An anchor inside the box, edges included, gives a zero-length leader ending at the
            // anchor.
            if (bounds.Contains(anchorPointInView, 0))
            {
                return anchorPointInView;
            }

            Vector2 intersectPoint;
            var minLocationToAnchorPoint = defaultLocationInView;
            var minDistance = double.MaxValue;

            Line2 lineFromAnchorToDescription = new Line2(anchorPointInView, defaultLocationInView);
            Line2[] bboxLines = new Line2[]
                {
                    // top
                    new Line2(bounds.LeftTop, bounds.RightTop),
                    // bottom
                    new Line2(bounds.LeftBottom, bounds.RightBottom),
                    // left
                    new Line2(bounds.LeftTop, bounds.LeftBottom),
                    // right
                    new Line2(bounds.RightTop, bounds.RightBottom)
                };

            foreach (Line2 box in bboxLines)
            {
                if (Line2.TryGetIntersectionPointOfTwoLines(box, lineFromAnchorToDescription, out intersectPoint))
                {
                    var distance = intersectPoint.Distance(anchorPointInView);
                    if (distance < minDistance)
                    {
                        minLocationToAnchorPoint = intersectPoint;
                        minDistance = distance;
                    }
                }
            }

            return minLocationToAnchorPoint;
        }
    }
}
