/*
 * Moves the corner texts of a demographics overlay so that two text blocks follow a chosen view
 * edge. The input is read as if the anterior edge were on the left. BlockAPosition and
 * BlockBPosition map an edge to the corners where blocks A and B belong. DoComputation reads both
 * blocks from the left-edge corners and writes them to the corners for the current edge. The other
 * two corners come out empty, and the bottom-center text passes through unchanged.
 */
namespace Valvaren.Hrs.Mpr.Cache
{
    using System;
    using System.Globalization;
    using System.Linq;

    using Common.Model;
    using Framework.Cache;
    using Framework.Primitives;
    using Framework.Tools;
    using PresentationModel;

    public class DynamicallyPositionedDemographics : SimpleDerivedStateCache<Demographics>
    {
        /// <summary>
        /// These are the four corners that are reset to empty in each computation; bottom center is
        /// not among them because it is never moved.
        /// </summary>
        private static readonly ImmutableCollection<TextOverlaysPosition> _CornerPositions =
                        ImmutableCollection.Create(TextOverlaysPosition.Top_Left,
                                                   TextOverlaysPosition.Bottom_Left,
                                                   TextOverlaysPosition.Top_Right,
                                                   TextOverlaysPosition.Bottom_Right);
        private readonly IReadOnlyState<Demographics> _leftAlignedDemographics;
        private readonly IReadOnlyState<ViewEdge> _viewEdgeToAlignTo;

        public DynamicallyPositionedDemographics(IReadOnlyState<Demographics> leftAlignedDemographics,
                                                 IReadOnlyState<ViewEdge> viewEdgeToAlignTo)
        {
            leftAlignedDemographics.CheckNotNull("leftAlignedDemographics");
            viewEdgeToAlignTo.CheckNotNull("viewEdgeToAlignTo");

            _leftAlignedDemographics = leftAlignedDemographics;
            _viewEdgeToAlignTo = viewEdgeToAlignTo;
            AcceptInput("LeftAlignedDemographics", _leftAlignedDemographics);
            AcceptInput("ViewEdgeToAlignTo", _viewEdgeToAlignTo);
        }

        /// <summary>
        /// Block A's corner: Left and Top both give Top_Left, Right gives Top_Right and Bottom
        /// gives Bottom_Left. Any other enum value throws.
        /// </summary>
        public static TextOverlaysPosition BlockAPosition(ViewEdge anteriorViewEdge)
        {
            switch (anteriorViewEdge)
            {
                case ViewEdge.Left:
                    return TextOverlaysPosition.Top_Left;
                case ViewEdge.Right:
                    return TextOverlaysPosition.Top_Right;
                case ViewEdge.Top:
                    return TextOverlaysPosition.Top_Left;
                case ViewEdge.Bottom:
                    return TextOverlaysPosition.Bottom_Left;
                default:
                    throw new ArgumentOutOfRangeException(String.Format(CultureInfo.InvariantCulture, "Unknown viewEdge {0}", anteriorViewEdge));
            }
        }

        /// <summary>
        /// Block B's corner. For each of the four edges it differs from BlockAPosition's result
        /// (Left gives Top_Left and Bottom_Left, Top gives Top_Left and Top_Right), so the two
        /// blocks never land on the same corner.
        /// </summary>
        public static TextOverlaysPosition BlockBPosition(ViewEdge anteriorViewEdge)
        {
            switch (anteriorViewEdge)
            {
                case ViewEdge.Left:
                    return TextOverlaysPosition.Bottom_Left;
                case ViewEdge.Right:
                    return TextOverlaysPosition.Bottom_Right;
                case ViewEdge.Top:
                    return TextOverlaysPosition.Top_Right;
                case ViewEdge.Bottom:
                    return TextOverlaysPosition.Bottom_Right;
                default:
                    throw new ArgumentOutOfRangeException(String.Format(CultureInfo.InvariantCulture, "Unknown viewEdge {0}", anteriorViewEdge));
            }
        }

        protected override Demographics DoComputation()
        {
            Demographics leftAlignedDemographics = _leftAlignedDemographics.Value;
            ViewEdge viewEdgeToAlignTo = _viewEdgeToAlignTo.Value;

            // Every corner starts as an empty string, so the two corners not chosen for the
            // current edge come out blank rather than keeping the input's text.
            var positionToTextMap = _CornerPositions.ToDictionary(position => position, position => string.Empty);

            // Compute texts for anterior view edge
            string anteriorEdgeBlockAText = leftAlignedDemographics.GetText(BlockAPosition(ViewEdge.Left));
            // Reading with ViewEdge.Left takes the blocks from Top_Left and Bottom_Left, the
            // layout the input is assumed to have.
            string anteriorEdgeBlockBText = leftAlignedDemographics.GetText(BlockBPosition(ViewEdge.Left));

            // Reorder texts such that anteroir view edge text remains consistent
            positionToTextMap[BlockAPosition(viewEdgeToAlignTo)] = anteriorEdgeBlockAText;
            // Example: for Top, block A goes to Top_Left and block B to Top_Right, so both bottom
            // corners come out empty. For Left, the texts stay where they were, and Top_Right and
            // Bottom_Right are cleared.
            positionToTextMap[BlockBPosition(viewEdgeToAlignTo)] = anteriorEdgeBlockBText;

            // Arguments follow the constructor's order: top-left, top-right, bottom-left,
            // bottom-center, bottom-right. Bottom center is copied straight from the input.
            return new Demographics(positionToTextMap[TextOverlaysPosition.Top_Left],
                                    positionToTextMap[TextOverlaysPosition.Top_Right],
                                    positionToTextMap[TextOverlaysPosition.Bottom_Left],
                                    leftAlignedDemographics.BottomCenter,
                                    positionToTextMap[TextOverlaysPosition.Bottom_Right]);
        }
    }
}
