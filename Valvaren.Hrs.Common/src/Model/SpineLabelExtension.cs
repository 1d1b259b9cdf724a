/*
 * Applies a CommonStyle to vertebra and disc spine labels by building a new label of the same
 * kind. The new label keeps the source's label, id, temporary flag, plane, text offset and
 * placement context, and takes foreground, font size and thickness from the style.
 */
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.DomainObjects.Annotations;

namespace Valvaren.Hrs.Common.Model
{
    public static class SpineLabelExtension
    {
        public static VertebraSpineLabel WithCommonStyle(this VertebraSpineLabel vertebraSpineLabel, CommonStyle commonStyle)
        {
            // The anchor comes from GetAnchorPoint applied to the label's current anchor point,
            // not from other geometry as in the shape extensions.
            return new VertebraSpineLabel(vertebraSpineLabel.Label, vertebraSpineLabel.Id, vertebraSpineLabel.Temporary, vertebraSpineLabel.AnnotationPlane, VertebraSpineLabel.GetAnchorPoint(vertebraSpineLabel.AnchorPoint), vertebraSpineLabel.TextOffset, commonStyle.Foreground, commonStyle.FontSize, commonStyle.Thickness, vertebraSpineLabel.PlacementContext);
        }

        public static DiscSpineLabel WithCommonStyle(this DiscSpineLabel discSpineLabel, CommonStyle commonStyle)
        {
            return new DiscSpineLabel(discSpineLabel.Label, discSpineLabel.Id, discSpineLabel.Temporary, discSpineLabel.AnnotationPlane, DiscSpineLabel.GetAnchorPoint(discSpineLabel.AnchorPoint), discSpineLabel.TextOffset, commonStyle.Foreground, commonStyle.FontSize, commonStyle.Thickness, discSpineLabel.PlacementContext);
        }
    }
}
