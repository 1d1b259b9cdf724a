/*
 * Finds where the line through the current intersection point, running along the rotation
 * direction, meets the view rectangle, giving at most one end point in each direction.
 * DoComputation reads the three input states and passes their values to static helpers. For each
 * direction, ViewEdgePoints intersects the line with the four view edges, FurthestPointAlongAxis
 * keeps the hit lying further along that direction, and PointIsInsideView drops it if it falls
 * outside the pixel bounds. The result holds zero, one or two points, with the point along the
 * given direction listed before the point along its negation.
 */
using IntegerSize2 = Ok.Primitives.IntegerSize2;
using System.Collections.Generic;
using System.Linq;

using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Mpr.Control
{
    /// <summary>
    /// Computes view bound intersections in the given view of the rotation axis.
    /// </summary>
    public class ViewPlaneViewBoundIntersections : SimpleDerivedStateCache<ImmutableCollection<Vector2>>
    {
        /// <summary>
        /// Inputs: view size in pixels, the direction of the axis, and the intersection point in
        /// view space.
        /// </summary>
        private readonly IReadOnlyState<IntegerSize2> _viewDimensions;
        private readonly IReadOnlyState<Vector2> _relativeViewDirection;
        private readonly IReadOnlyState<Vector2> _viewSpaceIntersectionPoint;

        /// <summary>
        /// Construct the state object.
        /// </summary>
        /// <param name="viewDimensions">State containing the view dimensions in pixels.</param>
        /// <param name="relativeViewDirection">State containing the Vector2 along which the rotation took place.</param>
        /// <param name="viewSpaceIntersectionPoint">State containing the view space point representing the current spatial position.</param>
        public ViewPlaneViewBoundIntersections( IReadOnlyState<IntegerSize2> viewDimensions,
                                                IReadOnlyState<Vector2> relativeViewDirection,
                                                IReadOnlyState<Vector2> viewSpaceIntersectionPoint )
        {
            // Null inputs are rejected at construction.
            PreconditionHelper.CheckNotNull( viewDimensions, nameof( viewDimensions ) );
            PreconditionHelper.CheckNotNull( relativeViewDirection, nameof( relativeViewDirection ) );
            PreconditionHelper.CheckNotNull( viewSpaceIntersectionPoint, nameof( viewSpaceIntersectionPoint ) );

            _viewDimensions = viewDimensions;
            _relativeViewDirection = relativeViewDirection;
            _viewSpaceIntersectionPoint = viewSpaceIntersectionPoint;

            AcceptInput( "ViewDimensions", _viewDimensions );
            AcceptInput( "RelativeViewDirection", _relativeViewDirection );
            AcceptInput( "ViewSpaceIntersectionPoint", _viewSpaceIntersectionPoint );
        }

        /// <summary>
        /// Must perform the computation.
        /// </summary>
        /// <returns>The view bound intersections of the rotation axis.</returns>
        protected override ImmutableCollection<Vector2> DoComputation()
        {
            return HandlePositions( _viewSpaceIntersectionPoint.Value, _relativeViewDirection.Value, _viewDimensions.Value );
        }

        private static ImmutableCollection<Vector2> HandlePositions( Vector2 intersectionPoint, Vector2 relativeViewDirection, IntegerSize2 viewDimensions )
        {
            // The same search runs once along the direction and once along its negation, which
            // gives end points on opposite sides of the intersection point.
            Vector2? leftEndPointOfView = HandlePosition( relativeViewDirection, intersectionPoint, viewDimensions );
            Vector2? rightEndPointOfView = HandlePosition( -relativeViewDirection, intersectionPoint, viewDimensions );

            // Missing end points are dropped rather than kept as nulls. When both exist, the left
            // one stays ahead of the right one.
            Vector2?[] points = { leftEndPointOfView, rightEndPointOfView };
            return ImmutableCollection.Create<Vector2>( points.Where( x => x.HasValue ).Select( x => x.Value ) );
        }

        private static Vector2? HandlePosition( Vector2 axisDirection, Vector2 intersectionPoint, IntegerSize2 viewDimensions )
        {
            // Stays null unless exactly two edge hits are found and the further one lies inside
            // the view.
            Vector2? endPoint = null;
            IList<Vector2> viewEdgePoints = ViewEdgePoints( viewDimensions, axisDirection, intersectionPoint );
            // Any other number of hits yields no end point for this direction.
            if( viewEdgePoints.Count == 2 )
            {
                // Of the two hits, the one further along axisDirection is the exit in that
                // direction; the nearer one is the exit on the opposite side.
                Vector2 firstPoint = FurthestPointAlongAxis( axisDirection, viewEdgePoints[ 0 ], viewEdgePoints[ 1 ] );
                if( PointIsInsideView( firstPoint, viewDimensions ) )
                {
                    endPoint = firstPoint;
                }
            }
            return endPoint;
        }

        private static Vector2 FurthestPointAlongAxis( Vector2 axisDirection, Vector2 firstEdgePoint, Vector2 secondEdgePoint )
        {
            Vector2 furtherPoint;
            // Only a strictly greater extent picks the second point; ties keep the first. With
            // extents 3 and 7 the second point is returned; with 5 and 5 the first.
            if( firstEdgePoint.ExtentInDirection( axisDirection ) < secondEdgePoint.ExtentInDirection( axisDirection ) )
            {
                furtherPoint = secondEdgePoint;
            }
            else
            {
                furtherPoint = firstEdgePoint;
            }
            return furtherPoint;
        }

        private static bool PointIsInsideView( Vector2 point, IntegerSize2 viewDimensions )
        {
            // Bounds are inclusive, so a point exactly on an edge, such as (Width, 0), counts as
            // inside. This check rejects a point that ViewEdgePoints substituted from outside the
            // view.
            return point.X >= 0
                   && point.X <= viewDimensions.Width
                   && point.Y >= 0
                   && point.Y <= viewDimensions.Height;
        }

        private static IList<Vector2> ViewEdgePoints( IntegerSize2 viewDimensions, Vector2 lineDirection, Vector2 linePoint )
        {
            // Up to four hits can be added; the capacity of two is only an initial size.
            var intersectionPoints = new List<Vector2>( 2 );
            var vector2Zero = new Vector2( 0, 0 );
            var viewWidth = new Vector2( viewDimensions.Width, 0 );
            var viewHeight = new Vector2( 0, viewDimensions.Height );
            var viewHeightAndWidth = new Vector2( viewDimensions.Width, viewDimensions.Height );

            // Each edge is a segment between two corners of the rectangle from (0, 0) to (Width,
            // Height), with the top edge at Y = 0 and the bottom edge at Y = Height.
            var leftInPixels = new Line2( vector2Zero, viewHeight );
            var rightInPixels = new Line2( viewWidth, viewHeightAndWidth );
            var topInPixels = new Line2( vector2Zero, viewWidth );
            var bottomInPixels = new Line2( viewHeight, viewHeightAndWidth );

            Vector2 intersectionPoint;
            if( Line2.TryGetIntersectionPointOfTwoLines( leftInPixels, lineDirection, linePoint, out intersectionPoint ) )
            {
                // When the line point lies left of the view, its own position replaces the
                // left-edge hit. For a point (-10, 50) with a hit at (0, 50), (-10, 50) is stored,
                // and PointIsInsideView rejects it later if it is chosen.
                if( linePoint.X < intersectionPoint.X )
                {
                    intersectionPoint = linePoint;
                }
                intersectionPoints.Add( intersectionPoint );
            }
            // The same substitution applies on each remaining edge when the point lies beyond it:
            // right of Width, above 0 or below Height.
            if( Line2.TryGetIntersectionPointOfTwoLines( rightInPixels, lineDirection, linePoint, out intersectionPoint ) )
            {
                if( linePoint.X > intersectionPoint.X )
                {
                    intersectionPoint = linePoint;
                }
                intersectionPoints.Add( intersectionPoint );
            }
            if( Line2.TryGetIntersectionPointOfTwoLines( topInPixels, lineDirection, linePoint, out intersectionPoint ) )
            {
                if( linePoint.Y < intersectionPoint.Y )
                {
                    intersectionPoint = linePoint;
                }
                intersectionPoints.Add( intersectionPoint );
            }
            if( Line2.TryGetIntersectionPointOfTwoLines( bottomInPixels, lineDirection, linePoint, out intersectionPoint ) )
            {
                if( linePoint.Y > intersectionPoint.Y )
                {
                    intersectionPoint = linePoint;
                }
                intersectionPoints.Add( intersectionPoint );
            }

            // One entry per edge that reported a hit, in left, right, top, bottom order.
            return intersectionPoints;
        }
    }
}
