/*
 * Geometry helpers for 2D point sequences: edges between consecutive points, cutting a closed loop
 * off a polyline where a new segment from its last point crosses an earlier edge, auto-closing
 * when the end comes near an earlier part, polygon area, Ramer-Douglas-Peucker simplification and
 * a convex hull. TryAutoCloseLoop trims trailing points near the end, finds the closest remaining
 * point and passes an extrapolated target to TryGetClosedLoop, which intersects that segment with
 * the earlier edges. The loop and simplification paths first collapse runs of equal points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Valvaren.Hrs.Framework.Primitives;
using Shapes.Core;
using Valvaren.Hrs.Framework.Tools;
using Ok.Optimization;
using System.Globalization;

namespace Valvaren.Hrs.Framework.Control.Helpers
{
    public static class Polyline
    {

        /// <summary>
        /// N points give N-1 edges pairing each point with its successor, e.g. A,B,C gives AB and
        /// BC; one point gives a zero-length edge to itself, none gives none. The input is
        /// enumerated several times.
        /// </summary>
        public static IEnumerable<Line2> EdgesFromPolyline(IEnumerable<Vector2> polyline)
        {
            if (!polyline.Any())
                return Enumerable.Empty<Line2>();

            if (!polyline.Skip(1).Any())
            {
                var p = polyline.Single();
                return new[] { new Line2(p, p) };
            }

            // Dropping the last point from one copy and the first from the other lines up point i
            // with point i+1.
            var all = polyline.Take(polyline.Count() - 1);
            var addOne = polyline.Skip(1);

            var edges = Valvaren.Hrs.Framework.Tools.ExtensionMethods.Zip(all, addOne, (a, b) => new Line2(a, b));

            return edges;
        }

        public static bool TryGetClosedLoop(IEnumerable<Vector2> polyline, Vector2 nextPoint, out List<Vector2> closedLoop, out List<Vector2> remainder)
        {
            closedLoop = null;
            remainder = null;

            if (!polyline.Any())
              return false;

            var revised = FilterConsecutiveDuplicates(polyline).ToList();

            var edges = EdgesFromPolyline(revised).ToList();

            Line2 intersectingLine = new Line2(revised.Last(), nextPoint);

            List<Pair<int, Vector2>> intersections = new List<Pair<int, Vector2>>();

            // Stopping before the last edge skips the edge that ends at the candidate segment's
            // start, which would always touch it.
            for (int i = 0; i < edges.Count - 1; i++)
            {
                var edge = edges[i];

                // Edges running the same way as the candidate, per AreParallel, have no single
                // crossing, so a collinear overlap contributes its point nearest the candidate's
                // start.
                if (AreParallel(edge, intersectingLine))
                {
                    // if colinear -> add second point
                    Line2 collinearRegion;

                    if (Line2.TryGetIntersectionLineOfTwoCollinearLines(edge, intersectingLine, out collinearRegion))
                    {
                        var point = collinearRegion.ClosestPointOnLineToPoint(intersectingLine.Start);
                        intersections.Add(new Pair<int, Vector2>(i, point));
                    }

                }
                else
                {
                    Vector2 intersection;
                    if (Line2.TryGetIntersectionPointOfTwoLines(intersectingLine, edge, out intersection))
                    {
                        intersections.Add(new Pair<int, Vector2>(i, intersection));
                    }
                }
            }

            if (!intersections.Any())
                return false;

            // The crossing nearest the candidate's start wins, e.g. hits at distances 3 and 7
            // select the one at 3.
            var adjacencyIndex = intersections.OrderBy(pair => intersectingLine.Start.Distance(pair.Second)).First();

            // Edge i runs from point i to point i+1, so points from i+1 on follow the crossing:
            // with P0..P3 and a hit X on edge 0, closedLoop is X,P1,P2,P3,X and remainder is P0,X.
            var adjacentPointIndex = adjacencyIndex.First + 1;
            var adjacentPoint = adjacencyIndex.Second;

            closedLoop = revised.GetRange(adjacentPointIndex, revised.Count - adjacentPointIndex);
            closedLoop.Insert(0, adjacentPoint);
            if (closedLoop.Last() != adjacentPoint)
                closedLoop.Add(adjacentPoint);

            remainder = revised.GetRange(0, adjacentPointIndex); 
            remainder.Add(adjacentPoint);

            return true;
        }

        /// <summary>
        /// Needs at least two points after filtering; otherwise, or when nothing lies within
        /// snapDistance, it returns false with both outputs null.
        /// </summary>
        public static bool TryAutoCloseLoop(IEnumerable<Vector2> polyline, double snapDistance, out List<Vector2> closedLoop, out List<Vector2> remainder)
        {
            closedLoop = null;
            remainder = null;

            List<Vector2> revised = FilterConsecutiveDuplicates(polyline).ToList();

            if (revised.Count >= 2)
            {
                var second2Last = revised.Last();

                // Trailing points near the end are dropped so the end does not snap to the points
                // drawn just before it.
                var trimmed = TrimPointsWhichAreWithinThresholdOfPoint(revised, second2Last, snapDistance);

                var closestPoint = ClosestPoint(trimmed, second2Last);

                if (closestPoint != null)
                {
                    double d = closestPoint.Value.Distance(second2Last);

                    if (d < snapDistance)
                    {
                        // With c the closest point and l the end, this is c + 2(c - l), on the ray
                        // from l through c at three times the distance, e.g. l=(0,0), c=(1,0)
                        // gives (3,0), so the segment from l reaches past c.
                        var nextPoint = closestPoint.Value + closestPoint.Value.Subtract(second2Last).ScalarMultiply(2);

                        if (Valvaren.Hrs.Framework.Control.Helpers.Polyline.TryGetClosedLoop(revised, nextPoint, out closedLoop, out remainder))
                            return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the area of a (potentially) non-convex polygon
        /// </summary>
        public static double PolygonArea(IList<Vector2> points)
        {
            // Sums (x_next + x_i)(y_next - y_i) over every edge, including the wrap from last to
            // first; the absolute value removes the dependence on winding order. The unit square
            // (0,0),(1,0),(1,1),(0,1) sums to 2, giving 1; an empty list gives 0.
            double area = 0;

            // Shoelace formula
            // https://en.wikipedia.org/wiki/Shoelace_formula 

            for (int i = 0; i < points.Count; i++)
            {
                Vector2 p2 = points[i];
                Vector2 p1 = points[(i + 1) % points.Count];

                area += (p1.X + p2.X) * (p1.Y - p2.Y); // sum over edges
            }

            return Math.Abs(area / 2);
        }

        /// <summary>

        /// Reduces the points in the given shape, eliminating points that do not affect the shape.

        /// </summary>

        /// <param name="polyline">The shape that points need to be reducted from.</param>

        /// <param name="tolerance">The tolerance distance used to check if a point can be left out

        /// or if it modifies the shape.</param>

        /// <returns>An enumerator with the reducted points.</returns>

        public static IEnumerable<Vector2> SimplifyPolyline(

      IList<Vector2> polyline,

      double tolerance)
        {
            // The end index passed on is exclusive, so points.Count covers the whole list; one
            // point comes back as a one-element list, none as an empty one.
            PreconditionHelper.CheckNotNull(polyline, "polyline");

            var points = FilterConsecutiveDuplicates(polyline).ToList();

            if (points.Count > 1)
            {
                IEnumerable<Vector2> result = RamerDouglasPeuckerReduction(points, 0, points.Count, tolerance);
                return result;
            }
            else if (points.Count == 1)
            {
                return new List<Vector2>() { points.Single() };
            }

            return new List<Vector2>();
        }


        /// <summary>

        /// Returns the convex hull of the provided collection of 2D points. The

        /// convex hull is the minimum set of points (and in order) that completely

        /// encompass all of the points in the provided collection. This is sometimes

        /// also referred to as a "bounding polygon"

        /// </summary>

        /// <returns>The points that make up the convex hull of the provided points.</returns>

        public static IEnumerable<Vector2> ConvexHull(IEnumerable<Vector2> points)
        {

            // Duplicates are removed so each location is sorted once; fewer than three distinct
            // points are returned as they are with the lowest point moved to the front.
            var p = points.Distinct().ToList();

            // start with the provided points

            if (p.Count == 0)
            {
                return Enumerable.Empty<Vector2>();
            }

            int minX = IndexOfTopLeftMostPoint(p);

            Vector2 minPt = p[minX];

            if (p.Count < 3)
            {
                p.RemoveAt(minX);

                p.Insert(0, minPt);

                return p;
            }

            // reposition the first vertex to the front of the list.
            Vector2 cur = p[0];

            p[minX] = cur;

            p[0] = minPt;

            p.Sort(1, p.Count - 1, new PolarAngleComparer(minPt));

            // sort the rest by polar-angle around that start vertex

            List<Vector2> hull = new List<Vector2>();

            // hull works as a stack whose top is index 0; the pivot and the first two sorted
            // points are pushed unchecked.
            hull.Insert(0, p[0]);
            hull.Insert(0, p[1]);
            hull.Insert(0, p[2]);

            int i = 3;

            while (i < p.Count)
            {

                // Points are popped while the turn formed by the two top points and the candidate
                // is positive, then the candidate is pushed.
                while (hull.Count > 1 &&

                       CounterClockwiseTurn(hull[1], hull[0], p[i]) > 0)

                {

                    hull.RemoveAt(0);

                }

                hull.Insert(0, p[i++]);

            }

            // Pushes went to the front, so reversing puts the pivot first and the rest in push
            // order.
            hull.Reverse();

            return hull;
        }

        static IEnumerable<Vector2> FilterConsecutiveDuplicates(IEnumerable<Vector2> points)
        {
            // Equality is Polygon.PointComparer's, and only adjacent equal points collapse; equal
            // points farther apart stay.
            return Valvaren.Hrs.Helpers.FilterConsecutiveDuplicates(points, (p, q) => Polygon.PointComparer.Equals(p, q));
        }

        static Vector2? ClosestPoint(IEnumerable<Vector2> polyline, Vector2 point)
        {
            // A strict comparison keeps the first edge on ties; an empty polyline has no edges and
            // yields null.
            double d = Double.PositiveInfinity;

            Vector2? result = null;

            foreach (var path in EdgesFromPolyline(polyline))
            {
                var p = path.ClosestPointOnLineToPoint(point);
                var dd = p.Distance(point);

                if (dd < d)
                {
                    d = dd;
                    result = p;
                }
            }

            return result;
        }

        static bool AreParallel(Line2 first, Line2 second)
        {

            Vector2 l1 = first.Direction;
            Vector2 l2 = second.Direction;

            var r = l1.DotProduct(l2);

            var m1 = l1.Magnitude();
            var m2 = l2.Magnitude();

            // This is the cosine of the angle between directions, so only nearly identical
            // directions exceed 1 - SingleEpsilon; opposite directions give about -1, and a
            // zero-length line gives NaN, both returning false.
            var m = r / (m1 * m2);

            double th = 1 - Valvaren.Hrs.Helpers.SingleEpsilon;

            return m > th;
        }

        static List<Vector2> TrimPointsWhichAreWithinThresholdOfPoint(List<Vector2> polyline, Vector2 thresholdedPoint, double distanceThreshold)
        {
            var distanceThresholdIndex = -1;
            // Scans back from the point before the end for the first one farther than the
            // threshold and keeps everything up to it, e.g. A,B,C,D with C near D and B far keeps
            // A,B; if none, or only index 0, is far, the result is empty.
            for (int i = polyline.Count - 2; i >= 0; i--)
            {
                if (polyline[i].Distance(thresholdedPoint) > distanceThreshold)
                {
                    distanceThresholdIndex = i;
                    break;
                }
            }

            if (distanceThresholdIndex <= 0)
                return new List<Vector2>();

            return polyline.GetRange(0, distanceThresholdIndex + 1);
        }

        /// <summary>
        /// Figure out which segments of <paramref name="points"/> are necessary and return those.
        /// </summary>
        private static IEnumerable<Vector2> RamerDouglasPeuckerReduction(
      IList<Vector2> points, int startIndex, int endIndex, double tolerance)
        {
            PreconditionHelper.CheckNotNull(points, "points");

            if (startIndex < 0 || startIndex > points.Count)
                throw new ArgumentOutOfRangeException("startIndex",
              String.Format(CultureInfo.InvariantCulture,
              "startIndex ({0}) should be greater than or equal to 0 and less than the size of the collection ({1}).",
              startIndex, points.Count));

            if (endIndex < startIndex || endIndex > points.Count)
                throw new ArgumentOutOfRangeException("endIndex",
              String.Format(CultureInfo.InvariantCulture,
              "endIndex ({0}) should be greater than or equal to startIndex ({1}) and" +
              "less than the size of the collection ({2}).",
              endIndex, startIndex, points.Count));

            List<Vector2> result = new List<Vector2>(2);

            double maxDistance = 0;

            int lastIndex = startIndex;

            // endIndex is exclusive, so the baseline joins the range's first and last points and
            // only points strictly between are measured.
            var line = new Line2(points[startIndex], points[endIndex - 1]);

            for (int i = startIndex + 1; i < endIndex - 1; i++)
            {
                double distance = line.ShortestDistanceToPoint(points[i], true);

                if (distance > maxDistance)
                {
                    maxDistance = distance;
                    lastIndex = i;
                }
            }

            // Beyond tolerance, the range splits at the farthest point into two ranges sharing it,
            // and Skip(1) drops the shared copy. For (0,0),(1,0.1),(2,0), tolerance 0.5 keeps
            // (0,0),(2,0); tolerance 0.05 keeps all three.
            if (maxDistance > tolerance)
            {
                var leftReduction =
              RamerDouglasPeuckerReduction(points, startIndex, lastIndex + 1, tolerance);

                var rightReduction =
                  RamerDouglasPeuckerReduction(points, lastIndex, endIndex, tolerance);

                result.AddRange(leftReduction);
                result.AddRange(rightReduction.Skip(1));
            }
            else
            {
                result.Add(line.Start);
                result.Add(line.End);
            }

            return result;
        }


        /// <summary>
        /// returns the index of the left topmost point
        /// </summary>
        private static int IndexOfTopLeftMostPoint(IList<Vector2> points)
        {
            int min_xy = 0;
            Vector2 minPt = points[min_xy];
            for (int i = 1; i < points.Count; i++)
            {
                Vector2 pt = points[i];
                if (pt.Y < minPt.Y || (pt.Y == minPt.Y && pt.X < minPt.X))
                {
                    min_xy = i;
                    minPt = points[min_xy];
                }
            }
            return min_xy;
        }

        /// <summary>
        /// &gt; 0 for counter clockwise (left) turn, &lt; 0 for clockwise (right) turn, 0 if all 3 on a line (&lt;=&gt; clockwise area of triangle)
        /// </summary>
        private static double CounterClockwiseTurn(Vector2 p1, Vector2 p2, Vector2 p3)
        {
            return Vector2.SignedAngleInRadians(p2 - p1, p3 - p2);
        }

        private class PolarAngleComparer : IComparer<Vector2>
        {
            private Vector2 _point;
            private static readonly IComparer<double> _DoubleComparer = Comparer<double>.Default;

            public PolarAngleComparer(Vector2 point)
            {
                this._point = point;
            }

            public int Compare(Vector2 x, Vector2 y)
            {
                // Orders by polar angle of each offset from the pivot; equal angles compare equal,
                // and List.Sort is unstable, so their relative order is unspecified.
                return _DoubleComparer.Compare((x - _point).PolarAngle(), (y - _point).PolarAngle());
            }

        }

    }
}
