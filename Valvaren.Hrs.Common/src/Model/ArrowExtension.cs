/*
 * Reads an Arrow's style out as a derived state and writes an ArrowStyle back by rebuilding the
 * Arrow.
 */
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.Framework.Cache;

namespace Valvaren.Hrs.Common.Model
{
    public static class ArrowExtension
    {
        public static IReadOnlyState<ArrowStyle> DerivedArrowStyle(this IReadOnlyState<Arrow> arrowState)
        {
            return arrowState.Derived(arrow => new ArrowStyle(arrow));
        }

        /// <summary>
        /// The head position, text visibility, foreground, font size and thickness come from the
        /// style; the anchor point is recomputed from the new head position and the arrow's start
        /// and end.
        /// </summary>
        public static Arrow WithArrowStyle(this Arrow arrow, ArrowStyle arrowStyle)
        {
            return new Arrow(arrow.Start, arrow.End, arrowStyle.ArrowHeadPosition, arrow.Text, arrowStyle.ShowText, arrow.Id, arrow.Temporary,
                             arrow.AnnotationPlane, Arrow.GetAnchorPoint(arrowStyle.ArrowHeadPosition, arrow.Start, arrow.End),
                             arrow.TextOffset, arrowStyle.Foreground, arrowStyle.FontSize, arrowStyle.Thickness, arrow.PlacementContext);
        }
    }
}
