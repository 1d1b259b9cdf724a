/*
 * Copies a text annotation with a CommonStyle's foreground, font size and thickness, keeping its
 * text, id, temporary flag, plane, offset and placement context. The anchor is passed through
 * GetAnchorPoint from the current anchor point.
 */
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.DomainObjects.Annotations;

namespace Valvaren.Hrs.Common.Model
{
    using Text = Valvaren.Hrs.DomainObjects.Annotations.Text;

    public static class TextExtension
    {
        public static Text WithCommonStyle(this Text text, CommonStyle commonStyle)
        {
            return new Text(text.Text, text.Id, text.Temporary, text.AnnotationPlane, Text.GetAnchorPoint(text.AnchorPoint), text.TextOffset, commonStyle.Foreground, commonStyle.FontSize, commonStyle.Thickness, text.PlacementContext);
        }
    }
}
