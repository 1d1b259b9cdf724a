/*
 * Draws a small breast-outline diagram in a corner of the view, with a band across it showing
 * where the current slice or slab lies within the scroll range. TryDoComputation reads the current
 * value of every injected state. It sizes and places the graphic with GraphicLayoutHelper, then
 * builds two draw lists around one shared centre point: the outline from CreateAnatomyDrawList and
 * the band from CreateLocationIndicatorDrawList. The band's angle comes from the scroll direction
 * projected into the coronal plane. Its position and thickness are fractions of the scroll range,
 * so they depend on the first and last scroll locations. The drawing helpers are static and work
 * only from their pixel and angle arguments.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Windows.Media;
using Valvaren.Hrs.Common.Cache;
using Valvaren.Hrs.Common.Control.Tools;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Framework.Presentation;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Primitives.Presentation;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.Mpr.Control
{
    public class MgNavigationAidOverlay : Overlay
    {
        /// <summary>
        /// Scroll locations are used only through their first and last entries, which define the
        /// scroll direction and the length of the range.
        /// </summary>
        private readonly IReadOnlyState<ImmutableCollection<Vector3>> _scrollLocations;
        private readonly IReadOnlyState<Vector3> _intersectionPoint;
        private readonly IReadOnlyState<double> _slabThicknessMm;
        private readonly IReadOnlyState<double> _sliceSpacing;
        private readonly IReadOnlyState<TextOverlaysPosition> _textOverlaysPosition;
        private readonly IReadOnlyState<double> _textOverlayHeightInPixels;
        private readonly IReadOnlyState<Laterality> _imageLaterality;
        private readonly IReadOnlyState<double> _graphicWidthInPixels;
        private readonly IReadOnlyState<bool> _isVisible;

        public MgNavigationAidOverlay(IReadOnlyState<ImmutableCollection<Vector3>> scrollLocations,
                                      IReadOnlyState<Vector3> intersectionPoint,
                                      IReadOnlyState<double> slabThicknessMm,
                                      IReadOnlyState<double> sliceSpacing,
                                      IReadOnlyState<Laterality> imageLaterality,
                                      IReadOnlyState<TextOverlaysPosition> textOverlaysPosition,
                                      IReadOnlyState<double> textOverlayHeightInPixels,
                                      IReadOnlyState<double> graphicWidthInPixels,
                                      IReadOnlyState<bool> isVisible)
        {
            _scrollLocations = PreconditionHelper.CheckNotNull(scrollLocations, "scrollLocations");
            _intersectionPoint = PreconditionHelper.CheckNotNull(intersectionPoint, "intersectionPoint");
            _slabThicknessMm = PreconditionHelper.CheckNotNull(slabThicknessMm, "slabThicknessMm");
            _sliceSpacing = PreconditionHelper.CheckNotNull(sliceSpacing, "sliceSpacing");
            _imageLaterality = PreconditionHelper.CheckNotNull(imageLaterality, "imageLaterality");
            _textOverlaysPosition = PreconditionHelper.CheckNotNull(textOverlaysPosition, "textOverlaysPosition");
            _textOverlayHeightInPixels = PreconditionHelper.CheckNotNull(textOverlayHeightInPixels, "textOverlayHeightInPixels");
            _graphicWidthInPixels = PreconditionHelper.CheckNotNull(graphicWidthInPixels, "graphicWidthInPixels");
            _isVisible = PreconditionHelper.CheckNotNull(isVisible, "isVisible");

            // Every field that TryDoComputation reads is also passed to AcceptInput here under a
            // name.
            AcceptInput("ScrollLocations", _scrollLocations);
            AcceptInput("IntersectionPoint", _intersectionPoint);
            AcceptInput("SlabThicknessMm", _slabThicknessMm);
            AcceptInput("SliceSpacing", _sliceSpacing);
            AcceptInput("TextOverlaysPosition", _textOverlaysPosition);
            AcceptInput("TextOverlayHeightInPixels", _textOverlayHeightInPixels);
            AcceptInput("ImageLaterality", _imageLaterality);
            AcceptInput("GraphicWidthInPixels", _graphicWidthInPixels);
            AcceptInput("IsVisible", _isVisible);
        }

        protected override bool TryDoComputation(IAborter aborter,
                                                 Resolution resolution,
                                                 bool freshStart,
                                                 out ImmutableCollection<IDrawList> value)
        {
            // A hidden overlay or an image with no laterality yields an empty collection and still
            // reports success, so no geometry is computed from the scroll states.
            if(!_isVisible.Value || _imageLaterality.Value == Laterality.None)
            {
                value = ImmutableCollection<IDrawList>.Empty;
                return true;
            }

            double graphicWidthInPixels = _graphicWidthInPixels.Value;

            // The box is 10% taller than it is wide, so a width of 100 px gives 100 by 110.
            var totalGraphicSize = new Size2(graphicWidthInPixels, graphicWidthInPixels * 1.1);
            // Placement takes two steps: GraphicBounds positions the box for the text-overlay
            // corner within the view size, and the result is then offset in y by the text overlay
            // height.
            var graphicBounds = GraphicLayoutHelper.GraphicBounds(_textOverlaysPosition.Value, ViewSize.Value, totalGraphicSize);
            graphicBounds = GraphicLayoutHelper.GraphicBoundsOffsetFromCornerInY(graphicBounds, _textOverlaysPosition.Value, _textOverlayHeightInPixels.Value);

            // The centre is half the width in from the left edge and half the width from the
            // bottom edge, which makes it the centre of a width-by-width square at the bottom of
            // the box; a box with LeftBottom (10, 300) and width 100 gives (60, 250).
            Vector2 graphicCentrePoint = graphicBounds.LeftBottom + new Vector2(graphicBounds.Width / 2.0, -graphicBounds.Width / 2.0);

            // Both lists share this centre, so the band crosses the middle of the outline; the
            // anatomy list comes first in the result.
            var anatomyBackgroundDrawList = CreateAnatomyDrawList(graphicWidthInPixels, graphicCentrePoint, _imageLaterality.Value);
            var locationIndicatorDrawList = CreateLocationIndicatorDrawList(graphicWidthInPixels, graphicCentrePoint, _scrollLocations.Value, _intersectionPoint.Value, _slabThicknessMm.Value, _sliceSpacing.Value);

            var drawLists = new[] { anatomyBackgroundDrawList, locationIndicatorDrawList };

            value = new ImmutableCollection<IDrawList>(drawLists);
            return true;
        }

        /// <summary>
        /// All sizes scale from the graphic width: at 100 px the breast arc radius is 40 px, the
        /// areola 6.4 px and the nipple 2.8 px. Laterality only chooses which end of the breast arc
        /// gets the axilla arc, and any value other than Left or Right leaves the axilla off.
        /// </summary>
        private static IDrawList CreateAnatomyDrawList(double graphicWidthInPixels, Vector2 centerOfBreastDiagramInView, Laterality imageLaterality)
        {
            var drawList = new DrawList("VisualNavigationAidOverlayBackground", Emphasis.High);

            double breastArcRadiusInPixels = _BreastArcRadiusAsPercentageOfWidth * graphicWidthInPixels;

            const double chestWallHeightDegrees = 27.0;
            var chestWallHeightAngle = Valvaren.Hrs.Helpers.DegreesToRadians(chestWallHeightDegrees);
            const double chestWallFlatBottomAngle = 9;
            // The axilla sweep is twice the chest-wall angle plus 9 degrees, 63 degrees in all,
            // kept in radians like every other angle here.
            var axillaArcAngle = chestWallHeightAngle * 2 + Valvaren.Hrs.Helpers.DegreesToRadians(chestWallFlatBottomAngle);

            // The breast arc runs from 180 - 27 to 360 + 27 degrees, a sweep of 234 degrees. Its
            // two ends are where an axilla arc can attach.
            double breastArcStartAngle = Math.PI - chestWallHeightAngle;
            double breastArcEndAngle = 2 * Math.PI + chestWallHeightAngle;

            //Nipple
            var nippleCircleRadius = _NippleRadiusAsPercentageOfBreastRadius * breastArcRadiusInPixels;
            var nippleOuterProfile = CreateHollowCircle(centerOfBreastDiagramInView, nippleCircleRadius);
            var nipple = CreateFilledCircle(centerOfBreastDiagramInView, nippleCircleRadius);
            drawList.Add(nippleOuterProfile);
            drawList.Add(nipple);

            //Areola
            var areolaCircleRadius = _AreolaRadiusAsPercentageOfBreastRadius * breastArcRadiusInPixels;
            var areola = CreateHollowCircle(centerOfBreastDiagramInView, areolaCircleRadius);
            drawList.Add(areola);

            //Breast
            var breastArc = CreateArc(breastArcStartAngle,
                                      breastArcEndAngle,
                                      breastArcRadiusInPixels,
                                      centerOfBreastDiagramInView);
            drawList.Add(breastArc);

            switch(imageLaterality)
            {
                // Left starts at the breast arc's start angle and sweeps by the positive angle;
                // Right starts at the end angle and sweeps by the negated angle, which mirrors the
                // shape.
                case Laterality.Left:
                    var axillaArc = CreateAxillaArc(centerOfBreastDiagramInView,
                                                    breastArcRadiusInPixels,
                                                    breastArcStartAngle,
                                                    axillaArcAngle);
                    drawList.Add(axillaArc);
                    break;

                case Laterality.Right:
                    axillaArc = CreateAxillaArc(centerOfBreastDiagramInView,
                                                breastArcRadiusInPixels,
                                                breastArcEndAngle,
                                                -axillaArcAngle);
                    drawList.Add(axillaArc);
                    break;
            }
            return drawList;
        }

        /// <summary>
        /// The axilla is an arc of a second circle with the same radius as the breast arc. Its
        /// centre lies twice the radius from the breast centre along the join vector, so the two
        /// circles touch at the breast centre plus that vector.
        /// </summary>
        private static Arc CreateAxillaArc(Vector2 centerOfBreastArc,
                                           double breastArcRadiusInPixels,
                                           double breastAxillaJoinAngle,
                                           double axillaArcAngle)
        {
            var arcPointOnBreastWall = new Vector2(1, 0).Rotate(-breastAxillaJoinAngle).ScalarMultiply(breastArcRadiusInPixels);

            var axillaArcLocationInView = centerOfBreastArc + arcPointOnBreastWall.ScalarMultiply(2);

            // Adding pi points the start angle from the axilla centre back toward the breast
            // centre, where the circles touch. The sweep direction follows the sign of
            // axillaArcAngle.
            double axillaArcStartAngle = breastAxillaJoinAngle + Math.PI;
            double axillaArcEndAngle = axillaArcStartAngle + axillaArcAngle;

            return CreateArc(axillaArcStartAngle,
                             axillaArcEndAngle,
                             breastArcRadiusInPixels,
                             axillaArcLocationInView);
        }

        /// <summary>
        /// Draws the band as a rectangle of four lines. Two edges run parallel to the scroll line,
        /// one on each side of the current position, and two caps join their ends. The scroll line
        /// passes through the diagram centre at right angles to the scroll direction, and every
        /// offset is measured along the scroll direction.
        /// </summary>
        private static IDrawList CreateLocationIndicatorDrawList(double graphicWidthInPixels,
                                                                 Vector2 centerOfBreastDiagramInView,
                                                                 ICollection<Vector3> scrollLocations,
                                                                 Vector3 intersectionPoint,
                                                                 double slabThicknessMm,
                                                                 double sliceSpacing)
        {
            // The scroll line is half the width times the square root of 2 long; at 100 px that is
            // about 70.7 px, reaching about 35.4 px each side of the centre.
            var locationArea = graphicWidthInPixels / 2.0 * Math.Sqrt(2);
            var scrollLinesLengthInPixels = locationArea;

            var unitVectorOfScrollDirection = ScrollDirectionInCoronalPlane(scrollLocations);
            var unitVectorOfScrollLine = unitVectorOfScrollDirection.Perpendicular();

            var centerPointOffsetFromCenterInPixels = centerOfBreastDiagramInView;

            var startScrollLinePoint = centerPointOffsetFromCenterInPixels + unitVectorOfScrollLine.ScalarMultiply(-scrollLinesLengthInPixels / 2.0);
            var endScrollLinePoint = centerPointOffsetFromCenterInPixels + unitVectorOfScrollLine.ScalarMultiply(scrollLinesLengthInPixels / 2.0);

            var normalisedScrollDistance = NormalisedScrollDistance(scrollLocations, intersectionPoint, sliceSpacing);
            // A normalised distance of 0.5 puts the band's middle at the centre. 0 and 1 move it
            // half a line length to either side, and 0.25 on a 70.7 px line gives about -17.7 px.
            var offsetFromCenterInPixels = (normalisedScrollDistance - 0.5) * scrollLinesLengthInPixels;

            var normalizedThickness = NormalizedIndicatorThickness(scrollLocations, slabThicknessMm, sliceSpacing);
            // The thickness uses the same scale, so a slab covering a tenth of the range is about
            // 7.1 px on a 70.7 px line.
            var indicatorThickness = normalizedThickness * scrollLinesLengthInPixels;

            var aboveCenterIndicatorLineOffset = offsetFromCenterInPixels + indicatorThickness / 2.0;
            var belowCenterIndicatorLineOffset = offsetFromCenterInPixels - indicatorThickness / 2.0;

            Pen aboveCenterIndicatorPen = HrsPens.MgNavigationAidLocationIndicator;
            Pen belowCenterIndicatorPen = HrsPens.MgNavigationAidLocationIndicator;
            // The limit is half the line length plus 0.1%. An edge within it keeps the normal pen,
            // and an edge beyond it is moved back to the limit and drawn with the truncated pen.
            // Each side is checked on its own, so only one side may be truncated.
            double maxPixelLimit = scrollLinesLengthInPixels / 2.0 * 1.001;

            if(aboveCenterIndicatorLineOffset > maxPixelLimit)
            {
                aboveCenterIndicatorPen = HrsPens.MgNavigationAidLocationIndicatorTruncated;
                aboveCenterIndicatorLineOffset = maxPixelLimit;
            }
            if(belowCenterIndicatorLineOffset < -maxPixelLimit)
            {
                belowCenterIndicatorPen = HrsPens.MgNavigationAidLocationIndicatorTruncated;
                belowCenterIndicatorLineOffset = -maxPixelLimit;
            }

            var aboveCenterIndicatorOffsetFromScrollLinesInPixels = unitVectorOfScrollDirection.ScalarMultiply(aboveCenterIndicatorLineOffset);
            var belowCenterIndicatorOffsetFromScrollLinesInPixels = unitVectorOfScrollDirection.ScalarMultiply(belowCenterIndicatorLineOffset);

            var indicatorLine = new Line(startScrollLinePoint + aboveCenterIndicatorOffsetFromScrollLinesInPixels,
                                         endScrollLinePoint + aboveCenterIndicatorOffsetFromScrollLinesInPixels,
                                         aboveCenterIndicatorPen);
            var belowIndicatorLine = new Line(startScrollLinePoint + belowCenterIndicatorOffsetFromScrollLinesInPixels,
                                              endScrollLinePoint + belowCenterIndicatorOffsetFromScrollLinesInPixels,
                                              belowCenterIndicatorPen);
            // The caps always use the alternate pen, whether or not an edge was truncated.
            var indicatorStartLine = new Line(startScrollLinePoint + aboveCenterIndicatorOffsetFromScrollLinesInPixels,
                                              startScrollLinePoint + belowCenterIndicatorOffsetFromScrollLinesInPixels,
                                              HrsPens.MgNavigationAidLocationIndicatorAlternate);

            var belowIndicatorEndLine = new Line(endScrollLinePoint + aboveCenterIndicatorOffsetFromScrollLinesInPixels,
                                                 endScrollLinePoint + belowCenterIndicatorOffsetFromScrollLinesInPixels,
                                                 HrsPens.MgNavigationAidLocationIndicatorAlternate);

            var drawList = new DrawList("VisualNavigationAidOverlayIndicator", Emphasis.High);
            drawList.Add(indicatorLine);
            drawList.Add(belowIndicatorLine);
            drawList.Add(indicatorStartLine);
            drawList.Add(belowIndicatorEndLine);

            return drawList;
        }

        /// <summary>
        /// The range is the distance from the first to the last scroll location plus one slice
        /// spacing, and the extent is shifted by half a spacing so that it matches. For example,
        /// locations 40 apart with spacing 1 give a range of 41. An extent of 20 then maps to (20 +
        /// 0.5) / 41 = 0.5, and an extent of 0 maps to about 0.012. First and Last throw on an
        /// empty collection.
        /// </summary>
        private static double NormalisedScrollDistance(ICollection<Vector3> scrollLocations, Vector3 intersectionPoint, double sliceSpacing)
        {
            Vector3 scrollDirection = scrollLocations.Last() - scrollLocations.First();
            Vector3 intersectionDistance = intersectionPoint - scrollLocations.First();
            double scrollExtent = intersectionDistance.ExtentInDirection(scrollDirection);
            double scrollDistance = scrollLocations.First().Distance(scrollLocations.Last());

            double totalScrollDistance = scrollDistance + sliceSpacing;

            double notClampedNormalisedScrollDistance = (scrollExtent + sliceSpacing / 2.0) / totalScrollDistance;

            double normalisedScrollDistance = notClampedNormalisedScrollDistance.Clamp(0, 1);

            return normalisedScrollDistance;
        }

        /// <summary>
        /// Uses the same range as NormalisedScrollDistance, so a slab of 4.1 over a range of 41
        /// gives 0.1. Negative results become 0. Values above 1 are not limited here and are cut
        /// back later by the pixel limit.
        /// </summary>
        private static double NormalizedIndicatorThickness(ICollection<Vector3> scrollLocations, double slabThicknessMm, double sliceSpacing)
        {
            double scrollDistance = scrollLocations.First().Distance(scrollLocations.Last());
            double totalScrollDistance = scrollDistance + sliceSpacing;
            double normalizedThickness = slabThicknessMm / totalScrollDistance;
            return Math.Max(0, normalizedThickness);
        }

        /// <summary>
        /// Transforms the first-to-last 3D direction with the anterior orientation's Transform33,
        /// casts the result to 2D and normalises it. This sets the band's angle on the diagram.
        /// </summary>
        private static Vector2 ScrollDirectionInCoronalPlane(ICollection<Vector3> scrollLocations)
        {
            var scrollDirection3d = scrollLocations.Last() - scrollLocations.First();

            var anteriorOrientation = PlaneOrientation.AnteriorOrientation;
            var coronalScrollDirection = anteriorOrientation.Transform33(scrollDirection3d);

            return ((Vector2) coronalScrollDirection).Normalize();
        }

        /// <summary>
        /// An arc, like the circle helpers below, is defined by the square that bounds its full
        /// circle. The centre is turned into a top-left corner by subtracting the radius on both
        /// axes, so radius 40 at (60, 250) gives corner (20, 210) and size 80 by 80.
        /// </summary>
        private static Arc CreateArc(double startAngleInRadians, double endAngleInRadians,
                                                       double arcRadius, Vector2 arcCenterPointInView)
        {
            Vector2 arcTopLeftCornerLocationInView = arcCenterPointInView - new Vector2(arcRadius, arcRadius);
            var size = new Size2(arcRadius * 2, arcRadius * 2);

            var arc = new Arc(startAngleInRadians,
                              endAngleInRadians,
                              arcTopLeftCornerLocationInView,
                              size,
                              HrsPens.MgNavigationAidAnatomyDiagram);
            return arc;
        }

        private static FilledEllipse CreateFilledCircle(Vector2 centerPointInView, double radiusInPixels)
        {
            Vector2 topLeftCornerLocationInView = centerPointInView - new Vector2(radiusInPixels, radiusInPixels);
            var size = new Size2(radiusInPixels * 2, radiusInPixels * 2);

            return new FilledEllipse(topLeftCornerLocationInView,
                                     size,
                                     HrsBrushes.MgNavigationAidAnatomyDiagram);
        }

        private static HollowEllipse CreateHollowCircle(Vector2 centerPointInView, double radiusInPixels)
        {
            Vector2 topLeftCornerLocationInView = centerPointInView - new Vector2(radiusInPixels, radiusInPixels);
            var size = new Size2(radiusInPixels * 2, radiusInPixels * 2);

            return new HollowEllipse(topLeftCornerLocationInView,
                                     size,
                                     HrsPens.MgNavigationAidAnatomyDiagram);
        }

        /// <summary>
        /// The breast radius is a fraction of the graphic width, and the areola and nipple radii
        /// are fractions of the breast radius.
        /// </summary>
        private const double _BreastArcRadiusAsPercentageOfWidth = 0.4;
        private const double _AreolaRadiusAsPercentageOfBreastRadius = 0.16;
        private const double _NippleRadiusAsPercentageOfBreastRadius = 0.07;
    }
}
