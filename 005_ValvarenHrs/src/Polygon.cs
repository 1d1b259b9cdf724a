using System;
using System.Collections.Generic;
using System.Linq;

namespace Valvaren.Hrs
{
    public struct Polygon : IEquatable<Polygon>
    {
        #region Constants

        // Equality comparer used to compare two points in the same plane.
        public static readonly IEqualityComparer<Vector2> PointComparer = new PolygonPointComparer();

        // Dummy hash code used when polygon is invalid.
        private static readonly int _invalidHashCode = InstanceHelper.NewInstanceId;

        private class PolygonPointComparer : IEqualityComparer<Vector2>
        {
            public bool Equals(Vector2 x, Vector2 y) => x.Equals(y, Helpers.SingleEpsilon);

            /// <summary>
            /// Equality allows a SingleEpsilon tolerance, so points within that distance must share
            /// a hash. The tolerance is not transitive, so no finer hash fits. Hash-based lookups
            /// with this comparer therefore fall back to comparing every pair.
            /// </summary>
            public int GetHashCode(Vector2 obj) => 7919;
        }

        #endregion

        #region Fields

        // List of points which make up the polygon.
        private ImmutableCollection<Vector2> _points;

        // List of edges which make up the polygon.
        private ImmutableCollection<Line2> _edges;

        // Centroid of the polygon.
        private Vector2 _centroid;
        
        // Is the polygon valid.
        private bool _valid;

        // Is the polygon convex.
        private bool _isConvex;

        #endregion

        #region Constructors

        public Polygon(IEnumerable<Vector2> points)
        {
            if (points == null) throw new ArgumentNullException(nameof(points));

            // Make point sequence unique.
            var distinctPoints = ToDistinctPointSequence(points).ToList();

            // Check if we can construct valid object.
            if (!points.Any() || (points.Count() != 1 && distinctPoints.Count < 2))
            {
                _valid = false;
                _isConvex = false;
                _edges = null;
                _points = null;
                _centroid = default(Vector2);
                return;
            }
            
            // Collect points.
            _points = new ImmutableCollection<Vector2>(distinctPoints);

            // Create edges.
            _edges = new ImmutableCollection<Line2>(distinctPoints.Select((point, i) =>
                new Line2(point, distinctPoints.ElementAt((i + 1) % distinctPoints.Count()))));

            // Calculate centroid.
            _centroid = _points.Count > 0 ? Vector2.Centroid(_points) : default(Vector2);
            
            // Mark the polygon valid.
            _valid = true;

            // Now we need to determine if this is a convex polygon.
            _isConvex = EdgesDefineSimpleConvexShape(_edges);
        }
        
        // Create polygon from set of displaced edges by providing all displaced edges and a reference
        // line which is amongst the provided edges which will act as a reference anchor.
        public static Polygon ConstructFromDisplacedEdges(
            IDictionary<Line2, Vector2> edgeDictionary,
            Vector2 reference)
        {
            if (edgeDictionary == null) throw new ArgumentNullException(nameof(edgeDictionary));

            if (edgeDictionary.Count == 0)
            {
                // default(Polygon) is the invalid polygon: Valid is false and Points, Edges and
                // Centroid throw.
                return default(Polygon);
            }

            var edges = new List<Line2>();
            // Edges are taken in the dictionary's enumeration order, which sets their cyclic
            // order.
            foreach (var edge in edgeDictionary.Keys)
            {
                var direction = edge.Direction;
                // A zero-length edge has no direction, and the whole result is then the invalid
                // default.
                if (!direction.CanNormalize())
                {
                    return default(Polygon);
                }

                // Move edge to its new position.
                var start = edge.Start + edgeDictionary[edge];
                // Each edge becomes a unit-length line from its shifted start. Later steps
                // intersect lines given by a start and a direction, so only position and direction
                // matter.
                edges.Add(new Line2(start, start + edge.Direction.Normalize()));
            }

            // Determine closest edge point to a reference point.
            Line2 currentEdge;
            Vector2 currentPoint;
            if (!TryGetClosestEdgeToReference(edges, reference, out currentEdge, out currentPoint))
            {
                // No suitable point has been found. We can stop the algorithm.
                return default(Polygon);
            }

            // Determine the best intersecting edge.
            var currentIndex = edges.IndexOf(currentEdge);
            // The turn from the base edge to the next edge fixes the turn direction that every
            // later corner must follow.
            var nextEdge = edges.ElementAt((currentIndex + 1) % edges.Count);

            // Determine initial sign and angle between first and second edge.
            int sign;
            double angle;
            GetSignAndAngle(currentEdge, nextEdge, out sign, out angle);

            var unverifiedEdges = new List<Line2>();
            // The list is rotated to start at the base edge, which is then removed. With five
            // edges and the base at index 2, [e0..e4] becomes [e3, e4, e0, e1].
            unverifiedEdges.AddRange(edges.GetRange(currentIndex, edges.Count - currentIndex));
            unverifiedEdges.AddRange(edges.GetRange(0, currentIndex));
            unverifiedEdges.Remove(currentEdge);

            var selectedEdge = currentEdge;
            var acceptedPoints = new List<Vector2>();

            var edgeLength = edges.Count;
            // The walk adds at most one corner per edge and stops early once every remaining edge
            // is used.
            for (var i = 0; i < edgeLength; i++)
            {
                Line2 edge;
                Vector2 point;

                // Try get best intersection of all remaining edges.
                if (!TryGetBestIntersectingEdge(selectedEdge, currentPoint, sign, unverifiedEdges, out edge, out point))
                {
                    return default(Polygon);
                }

                selectedEdge = edge;
                currentPoint = point;

                acceptedPoints.Add(point);
                // The base edge rejoins only after two corners, so the walk can close on it but
                // cannot return to it straight away.
                if (acceptedPoints.Count == 2)
                {
                    // Add the base edge for closure.
                    unverifiedEdges.Add(currentEdge);
                }

                // If no unverified edges left we are done.
                if (unverifiedEdges.Count == 0)
                {
                    break;
                }
            }

            // With PointComparer, Distinct removes near-equal points anywhere in the list, not
            // only neighbours.
            acceptedPoints = acceptedPoints.Distinct(PointComparer).ToList();
            var polygon = new Polygon(acceptedPoints);

            // A result that does not contain the reference point, within the outline tolerance of
            // Contains, becomes the invalid default.
            return polygon.Contains(reference) ? polygon : default(Polygon);
        }
        
        #endregion

        #region Public methods

        public bool Contains(Vector2 point)
        {
            ThrowIfInvalid();

            // If on the outline exit earlier.
            if (ShortestDistanceToPoint(point) <= Helpers.SingleEpsilon) return true;

            // Two points only define a line and no polygon claims to lie in there.
            if (Points.Count <= 2) return false;

            // The parity of the winding number decides, so a region wound twice counts as outside.
            return System.Math.Abs(WindingNumber(point)) % 2 == 1;
        }

        public bool TryGetIntersectionWithLine(Line2 line, out IList<Vector2> intersectionPoints)
        {
            ThrowIfInvalid();

            intersectionPoints = new List<Vector2>();
            
            // If not intersecting we cannot determine contact points.
            foreach (var edge in Edges)
            {
                Vector2 intersection;
                if (Line2.TryGetIntersectionPointOfTwoLines(line, edge, out intersection))
                {
                    intersectionPoints.Add(intersection);
                }
            }

            return intersectionPoints.Count > 0;
        }

        public double ShortestDistanceToPoint(Vector2 point)
        {
            ThrowIfInvalid();

            // Minimum distance to any point on the polygon.
            return this.ClosestPointOnPolygonToPoint(point).Distance(point);
        }

        public Vector2 ClosestPointOnPolygonToPoint(Vector2 point)
        {
            ThrowIfInvalid();

            // Return only available point.
            if (Points.Count == 1)
            {
                return Points[0];
            }

            // Return closest point to the edge.
            if (Points.Count == 2)
            {
                // The second edge is the first reversed, so one edge covers both.
                return Edges.First().ClosestPointOnLineToPoint(point);
            }

            // Result of algorithm.
            var nearestPoint = default(Vector2);
            var currentMinimum = double.PositiveInfinity;

            foreach (var edge in Edges)
            {
                var linePoint = edge.ClosestPointOnLineToPoint(point);

                var distance = linePoint.Distance(point);
                // Strict comparison keeps the first of equally close edges.
                if (distance < currentMinimum)
                {
                    nearestPoint = linePoint;
                    currentMinimum = distance;
                }
            }

            return nearestPoint;
        }

        #endregion

        #region Intersection logic
        
        // Obtain intersecting line between a line and a convex polygon.
        public Line2? Intersection(Line2 line)
        {
            ThrowIfInvalid();

            // Check for convexity.
            if (!IsConvex)
            {
                throw new InvalidOperationException($"{nameof(Polygon)} is concave.");
            }

            var intersectionPoints = new List<Vector2>();

            // Check if line is within polygon.
            if (Contains(line.Start))
            {
                intersectionPoints.Add(line.Start);
            }

            // Check for other end.
            if (Contains(line.End))
            {
                intersectionPoints.Add(line.End);
            }

            // When both ends lie inside a convex polygon the whole segment does, so the edges need
            // not be checked.
            if (intersectionPoints.Count != 2)
            {
                // Now collect all intersecting points among the edges.
                foreach (var edge in Edges)
                {
                    Vector2 point;
                    if (Line2.TryGetIntersectionPointOfTwoLines(edge, line, out point))
                    {
                        // Check if we have already added a point.
                        var found = false;
                        foreach (var intersectionPoint in intersectionPoints)
                        {
                            if (intersectionPoint.Equals(point, Helpers.SingleEpsilon))
                            {
                                found = true;
                                break;
                            }
                        }

                        if (!found)
                        {
                            intersectionPoints.Add(point);
                        }
                    }
                    else
                    {
                        Line2 intersectionLine;
                        // An edge with no single crossing may overlap the line. That overlap is
                        // returned at once, dropping points already found.
                        if (Line2.TryGetIntersectionLineOfTwoCollinearLines(edge, line, out intersectionLine))
                        {
                            // Immediately return overlapping line.
                            return intersectionLine;
                        }
                    }
                }
            }

            // Return intersection based on the number of points found.
            switch (intersectionPoints.Count)
            {
                // One point gives a zero-length line; more than two points give null.
                case 0:
                    return null;
                case 1:
                    return new Line2(intersectionPoints[0], intersectionPoints[0]);
                case 2:
                    return new Line2(intersectionPoints[0], intersectionPoints[1]);
            }

            return null;
        }

        // Obtain intersecting points between two intersecting convex polygons.
        public Polygon Intersection(Polygon polygon)
        {
            ThrowIfInvalid();

            // Check for convexity.
            if (!IsConvex)
            {
                throw new InvalidOperationException($"{nameof(Polygon)} is concave.");
            }
            if (!polygon.IsConvex)
            {
                throw new ArgumentException($"{nameof(Polygon)} is concave.", nameof(polygon));
            }
            
            var intersectionPoints = new List<Vector2>();
            // polygon.Edges throws InvalidOperationException when the argument is invalid.
            foreach (var edge1 in Edges)
            {
                foreach (var edge2 in polygon.Edges)
                {
                    Vector2 point;
                    if (Line2.TryGetIntersectionPointOfTwoLines(edge1, edge2, out point) &&
                        !intersectionPoints.Contains(point, PointComparer))
                    {
                        intersectionPoints.Add(point);
                    }
                }
            }

            switch (intersectionPoints.Count)
            {
                case 0:
                {
                    // Check for inclusion of one polygon in the other or vice versa.
                    var wrappedByPolygon = polygon.Points.GetEnumerator();
                    wrappedByPolygon.MoveNext();
                    if (Contains(wrappedByPolygon.Current))
                    {
                        return polygon;
                    }

                    var wrappedByThis = Points.GetEnumerator();
                    wrappedByThis.MoveNext();
                    if (polygon.Contains(wrappedByThis.Current))
                    {
                        return this;
                    }

                    return default(Polygon);
                }
                case 1:
                    // A single crossing yields a one-point polygon.
                    return new Polygon(intersectionPoints);
                default:
                {
                    var thisPoints = new List<Vector2>(Points);
                    var polygonPoints = new List<Vector2>(polygon.Points);

                    // Near-equal vertices are replaced by the exact crossing value, so the later
                    // IndexOf calls, which use exact equality, find them.
                    AddRangeUnique(thisPoints, intersectionPoints);
                    AddRangeUnique(polygonPoints, intersectionPoints);

                    // Sort capturing polygon's points anti-clockwise with reference to initial point.
                    SortPointsAntiClockwise(intersectionPoints, intersectionPoints[0]);
                    SortPointsAntiClockwise(thisPoints, intersectionPoints[0]);
                    SortPointsAntiClockwise(polygonPoints, intersectionPoints[0]);

                    // Repeating the first crossing at the end lets index i + 1 wrap around to
                    // close the last chord.
                    intersectionPoints.Add(intersectionPoints[0]);
                    thisPoints.Add(intersectionPoints[0]);
                    polygonPoints.Add(intersectionPoints[0]);

                    var points = new List<Vector2>();

                    var count = intersectionPoints.Count - 1;
                    for (var i = 0; i < count; i++)
                    {
                        points.Add(intersectionPoints[i]);

                        // Now get the intersections for next segment element.
                        var thisStartFrom = thisPoints.IndexOf(intersectionPoints[i]) + 1;
                        var polygonStartFrom = polygonPoints.IndexOf(intersectionPoints[i]) + 1;

                        // IndexOf returns -1 when the next crossing is not found. The count is
                        // then negative and that side adds nothing.
                        var thisFinishAt = thisPoints.IndexOf(intersectionPoints[i + 1], thisStartFrom + 1);
                        var polygonFinishAt = polygonPoints.IndexOf(intersectionPoints[i + 1], polygonStartFrom + 1);

                        var thisCount = thisFinishAt - thisStartFrom;
                        var polygonCount = polygonFinishAt - polygonStartFrom;

                        // We choose the intersecting chord points in the order of the one depending on which one is not empty.
                        // If all points coincide we take this polygon's intersecting points.
                        if (thisCount > 0 && polygon.ContainsAllPoints(thisPoints.GetRange(thisStartFrom, thisCount)))
                        {
                            points.AddRange(thisPoints.GetRange(thisStartFrom, thisCount));
                        }
                        else if (polygonCount > 0 && ContainsAllPoints(polygonPoints.GetRange(polygonStartFrom, polygonCount)))
                        {
                            points.AddRange(polygonPoints.GetRange(polygonStartFrom, polygonCount));
                        }
                    }

                    return new Polygon(points);
                }
            }
        }

        #endregion

        #region Helpers

        private void ThrowIfInvalid()
        {
            if (!_valid)
            {
                throw new InvalidOperationException($"{nameof(Polygon)} is invalid");
            }
        }

        // Get sign and angle between two given lines.
        private static void GetSignAndAngle(
            Line2 first,
            Line2 second,
            out int sign,
            out double angle)
        {
            var angleInRadians = Vector2.SignedAngleInRadians(first.Direction, second.Direction);
            sign = System.Math.Sign(angleInRadians);
            angle = System.Math.Abs(angleInRadians);
        }

        private static void SortPointsAntiClockwise(List<Vector2> points, Vector2 seed)
        {
            // Obtain centroid of the polygon.
            Vector2 centroid = default(Vector2);
            foreach (var point in points) centroid = centroid.Add(point);

            // This is the mean of the list being sorted, not the polygon's centroid.
            centroid = centroid.ScalarMultiply(1.0 / points.Count);

            // Get the angle between centroid - reference point and reference point - X axis.
            var seedAngle = seed.Subtract(centroid).PolarAngle();
            
            points.Sort((lhs, rhs) => {
                // Equality must be checked explicitly.
                if (lhs.Equals(rhs)) return 0;

                var lhsAngle = lhs.Subtract(centroid).PolarAngle();
                var rhsAngle = rhs.Subtract(centroid).PolarAngle();

                // Angles at or below the seed's angle get 2π added, so the seed sorts first and
                // the rest follow by rising angle. With the seed at 0.5 rad, a point at 0.2 rad
                // sorts as 0.2 + 2π ≈ 6.48, after a point at 1.0.
                if (!lhs.Equals(seed) && Helpers.IsLessThanOrEqual(lhsAngle, seedAngle, Helpers.DoubleEpsilon))
                {
                    lhsAngle += System.Math.PI * 2;
                }
                
                if (!rhs.Equals(seed) && Helpers.IsLessThanOrEqual(rhsAngle, seedAngle, Helpers.DoubleEpsilon))
                {
                    rhsAngle += System.Math.PI * 2;
                }

                return Helpers.IsLessThan(lhsAngle, rhsAngle, Helpers.DoubleEpsilon) ? -1 : 1;
            });
        }

        private bool ContainsAllPoints(IEnumerable<Vector2> points)
        {
            foreach (var point in points)
            {
                if (!Contains(point))
                {
                    return false;
                }
            }

            return true;
        }

        private static void AddRangeUnique(List<Vector2> destination, IEnumerable<Vector2> source)
        {
            foreach (var point in source)
            {
                // Any existing point within SingleEpsilon is removed before adding, so the list
                // holds the source's exact value once.
                destination.RemoveAll(i => PointComparer.Equals(i, point));
                destination.Add(point);
            }
        }

        private static bool TryGetClosestEdgeToReference(
            IEnumerable<Line2> edges,
            Vector2 reference,
            out Line2 closestEdge,
            out Vector2 closestPoint)
        {
            var closestDistance = double.MaxValue;

            Line2? selectedEdge = null;
            Vector2? selectedPoint = null;
            foreach (var edge in edges)
            {
                var point = edge.ClosestPointOnLineToPoint(reference, true);
                var distance = point.Distance(reference);

                if (distance >= closestDistance)
                {
                    continue;
                }

                closestDistance = distance;
                selectedEdge = edge;
                selectedPoint = point;
            }

            // With no edges nothing is selected and the method returns false.
            if (selectedPoint != null)
            {
                closestEdge = selectedEdge.Value;
                closestPoint = selectedPoint.Value;
                return true;
            }

            closestEdge = default(Line2);
            closestPoint = default(Vector2);
            return false;
        }

        private static bool TryGetBestIntersectingEdge(
            Line2 referenceEdge,
            Vector2 referencePoint,
            int sign,
            List<Line2> edges,
            out Line2 selectedEdge,
            out Vector2 selectedPoint)
        {
            Vector2? newPoint = null;
            Line2? newEdge = null;

            var newDistance = double.MaxValue;
            var newAngle = 0.0;

            foreach (var edge in edges)
            {
                Vector2 intersectionPoint;
                if (!Line2.TryGetIntersectionPointOfTwoLines(
                        referenceEdge.Start,
                        referenceEdge.Direction,
                        edge.Start,
                        edge.Direction,
                        out intersectionPoint))
                {
                    continue;
                }

                int edgeSign;
                double edgeAngle;
                GetSignAndAngle(referenceEdge, edge, out edgeSign, out edgeAngle);
                if (sign != edgeSign)
                {
                    // We only consider intersections in the right direction.
                    continue;
                }

                var distance = intersectionPoint.Distance(referencePoint);
                // The intersection nearest the current corner wins; on a tie within SingleEpsilon,
                // the sharper turn wins.
                if (distance < newDistance ||
                    (edgeAngle > newAngle && Helpers.IsEqual(distance, newDistance, Helpers.SingleEpsilon)))
                {
                    newPoint = intersectionPoint;
                    newEdge = edge;
                    newDistance = distance;
                    newAngle = edgeAngle;
                }
            }

            if (newEdge != null)
            {
                var index = edges.IndexOf(newEdge.Value);
                // Removing the chosen edge and every edge before it keeps the walk moving forward
                // in list order; skipped edges are never reconsidered.
                edges.RemoveRange(0, index + 1);

                selectedEdge = newEdge.Value;
                selectedPoint = newPoint.Value;
                return true;
            }

            selectedEdge = default(Line2);
            selectedPoint = default(Vector2);
            return false;
        }

        private int WindingNumber(Vector2 point)
        {
            // Initialize the winding number.
            var checker = 0;
            
            foreach (var edge in Edges)
            {
                var start = edge.Start;
                var end = edge.End;
                
                // An upward edge counts when start.Y <= point.Y < end.Y, and a downward edge the
                // other way round, so a vertex exactly at the point's height is counted once.
                // Contains uses only the magnitude, so the sign convention does not affect it.
                if (start.Y <= point.Y)
                {
                    // Edge crosses "up".
                    if (end.Y > point.Y && IsRight(edge, point) > 0)
                    {
                        // We are left of the edge.
                        checker--;
                    }
                }
                else
                {
                    // Edge crosses "down".
                    if (end.Y <= point.Y && IsRight(edge, point) < 0)
                    {
                        // We are right of the edge.
                        checker++;
                    }
                }
            }
            
            return checker;
        }
        
        private static double IsRight(Line2 line, Vector2 point)
        {
            // Test if point is left|on|right of an infinite line.
            // Return: > 0 for point left of the line, through line.End
            //         = 0 for point on the line,
            //         < 0 for point right of the line, through line.End
            var end = line.End;
            // This is the cross product of (End - Start) and (point - Start). For the line
            // (0,0)-(1,0) and the point (0,1): 1*1 - 0*0 = 1, so the point is to the left.
            return (end.X - line.Start.X) * (point.Y - line.Start.Y)
                   - (point.X - line.Start.X) * (line.End.Y - line.Start.Y);
        }

        private static bool EdgesDefineSimpleConvexShape(ImmutableCollection<Line2> edges)
        {
            var isConvex = true;

            double? sum = null;
            var sign = 0;

            // Determine initial edge.
            var current = edges.First();
            // Only turns between consecutive edges in list order are checked; the turn from the
            // last edge back to the first is not. Zero turns are skipped; every other turn must
            // share the sign of the first, and the total must stay within 2π. For a square the three
            // checked turns are π/2 each, summing to 3π/2.
            foreach (var edge in edges.Skip(1))
            {
                int edgeSign;
                double edgeAngle;
                GetSignAndAngle(current, edge, out edgeSign, out edgeAngle);

                if (edgeSign == 0)
                {
                    current = edge;
                    continue;
                }

                if (sum != null)
                {
                    // Only consider it concave if either we get an angle > 360 or signs are different.
                    if (edgeSign != sign || (edgeAngle + sum > System.Math.PI * 2 && sum != null))
                    {
                        isConvex = false;
                        break;
                    }
                    
                    sum += edgeAngle;
                }
                else
                {
                    sign = edgeSign;
                    sum = edgeAngle;
                }

                current = edge;
            }
            
            return isConvex;
        }

        #endregion

        #region Properties

        // Collection of points which make up the polygon.
        public ImmutableCollection<Vector2> Points
        {
            get
            {
                ThrowIfInvalid();
                return _points;
            }
        }

        // Collection of edges which make up the polygon.
        public ImmutableCollection<Line2> Edges
        {
            get
            {
                ThrowIfInvalid();
                return _edges;
            }
        }

        // Centroid of the polygon.
        public Vector2 Centroid
        {
            get
            {
                ThrowIfInvalid();
                return _centroid;
            }
        }

        // Is this a valid instance.
        public bool Valid => _valid;

        public bool IsConvex
        {
            // Unlike Points, Edges and Centroid, IsConvex and Valid never throw; an invalid
            // polygon reports false for both.
            get { return _isConvex; }
        }

        #endregion

        #region Overrides

        public override bool Equals(object obj)
            => obj is Polygon && Equals((Polygon) obj);

        public bool Equals(Polygon other)
        {
            if (Valid)
            {
                // The comparison is order-sensitive and uses Vector2's default equality rather
                // than PointComparer, so the same ring starting at another vertex compares
                // unequal.
                return other.Valid && other.Points.Count == Points.Count &&
                       Points.SequenceEqual(other.Points);
            }

            // Two invalid polygons are equal.
            return !other.Valid;
        }

        public override int GetHashCode()
        {
            if (!Valid)
            {
                // All invalid polygons share one hash, matching their mutual equality.
                return _invalidHashCode;
            }

            unchecked
            {
                // The weighted sum ignores point order, so rotated rings share a hash. unchecked
                // lets the sum wrap on overflow.
                return Points.Aggregate(13, (hashCode, point) => hashCode + 17 * point.GetHashCode());
            }
        }

        public static bool operator ==(Polygon lhs, Polygon rhs) => lhs.Equals(rhs);
        public static bool operator !=(Polygon lhs, Polygon rhs) => !lhs.Equals(rhs);

        #endregion
        
        #region Iterators

        private static IEnumerable<Vector2> ToDistinctPointSequence(IEnumerable<Vector2> points)
        {
            Vector2 initial;
            if (points.Any())
            {
                initial = points.First();
                yield return initial;
            }
            else
            {
                yield break;
            }

            // Only neighbouring duplicates are dropped, and each point is compared with the
            // previous raw point rather than the last one kept. A run of points, each closer than
            // SingleEpsilon to the next, collapses to its first point even when the run's ends lie
            // far apart. A first point repeated at the end, as in A, B, C, A, is dropped, as
            // the ring closes by itself.
            foreach (var point in points.Skip(1).Reverse().SkipWhile(p => PointComparer.Equals(p, points.First())).Reverse())
            {
                if (!PointComparer.Equals(initial, point))
                {
                    yield return point;
                }

                initial = point;
            }
        }

        #endregion
    }
}
