using System;

namespace Valvaren.Hrs
{
    /// <summary>
    /// A line segment in 2D from Start to End; Direction is End - Start.
    /// </summary>
    public struct Line2 : IEquatable<Line2>
    {
        private readonly Vector2 _start;
        private readonly Vector2 _end;

        public Line2(Vector2 start, Vector2 end)
        {
            _start = start;
            _end = end;
        }

        public Vector2 Start { get { return _start; } }

        public Vector2 End { get { return _end; } }

        public Vector2 Direction { get { return _end - _start; } }

        public double Length { get { return Direction.Magnitude(); } }

        public Vector2 Midpoint { get { return (_start + _end).ScalarMultiply(0.5); } }

        /// <summary>
        /// The point of the segment nearest to the given point.
        /// </summary>
        public Vector2 ClosestPointOnLineToPoint(Vector2 point)
        {
            return ClosestPointOnLineToPoint(point, true);
        }

        /// <summary>
        /// The nearest point of the segment (isFinite) or of the infinite line through it.
        /// </summary>
        public Vector2 ClosestPointOnLineToPoint(Vector2 point, bool isFinite)
        {
            var direction = Direction;
            var lengthSquared = direction.MagnitudeSquared();
            if (lengthSquared == 0)
            {
                return _start;
            }

            var t = (point - _start).DotProduct(direction) / lengthSquared;
            if (isFinite)
            {
                t = Math.Max(0, Math.Min(1, t));
            }

            return _start + direction.ScalarMultiply(t);
        }

        public double ShortestDistanceToPoint(Vector2 point)
        {
            return ClosestPointOnLineToPoint(point).Distance(point);
        }

        /// <summary>
        /// Distance to the nearest point of the segment (isFinite) or of the infinite line.
        /// </summary>
        public double ShortestDistanceToPoint(Vector2 point, bool isFinite)
        {
            return ClosestPointOnLineToPoint(point, isFinite).Distance(point);
        }

        /// <summary>
        /// Intersection of two segments; false when they are parallel or do not meet.
        /// </summary>
        public static bool TryGetIntersectionPointOfTwoLines(Line2 first, Line2 second, out Vector2 intersection)
        {
            double s, t;
            if (!TryGetParameters(first.Start, first.Direction, second.Start, second.Direction, out s, out t))
            {
                intersection = default(Vector2);
                return false;
            }

            var epsilon = Helpers.DoubleEpsilon;
            if (s < -epsilon || s > 1 + epsilon || t < -epsilon || t > 1 + epsilon)
            {
                intersection = default(Vector2);
                return false;
            }

            intersection = first.Start + first.Direction.ScalarMultiply(s);
            return true;
        }

        /// <summary>
        /// Intersection of two infinite lines given by a point and a direction.
        /// </summary>
        public static bool TryGetIntersectionPointOfTwoLines(Vector2 firstStart, Vector2 firstDirection, Vector2 secondStart, Vector2 secondDirection, out Vector2 intersection)
        {
            double s, t;
            if (!TryGetParameters(firstStart, firstDirection, secondStart, secondDirection, out s, out t))
            {
                intersection = default(Vector2);
                return false;
            }

            intersection = firstStart + firstDirection.ScalarMultiply(s);
            return true;
        }

        /// <summary>
        /// Intersection of a segment with the infinite line through a point in a direction; false
        /// when they are parallel or the line misses the segment.
        /// </summary>
        public static bool TryGetIntersectionPointOfTwoLines(Line2 segment, Vector2 lineDirection, Vector2 linePoint, out Vector2 intersection)
        {
            double s, t;
            var epsilon = Helpers.DoubleEpsilon;
            if (!TryGetParameters(segment.Start, segment.Direction, linePoint, lineDirection, out s, out t) || s < -epsilon || s > 1 + epsilon)
            {
                intersection = default(Vector2);
                return false;
            }

            intersection = segment.Start + segment.Direction.ScalarMultiply(s);
            return true;
        }

        /// <summary>
        /// The overlap of two collinear segments; false when they are not collinear or do not overlap.
        /// </summary>
        public static bool TryGetIntersectionLineOfTwoCollinearLines(Line2 first, Line2 second, out Line2 intersection)
        {
            intersection = default(Line2);
            var direction = first.Direction;
            var lengthSquared = direction.MagnitudeSquared();
            if (lengthSquared == 0 || first.ShortestDistanceToLine(second.Start) > Helpers.SingleEpsilon ||
                first.ShortestDistanceToLine(second.End) > Helpers.SingleEpsilon)
            {
                return false;
            }

            var t0 = (second.Start - first.Start).DotProduct(direction) / lengthSquared;
            var t1 = (second.End - first.Start).DotProduct(direction) / lengthSquared;
            var low = Math.Max(0, Math.Min(t0, t1));
            var high = Math.Min(1, Math.Max(t0, t1));
            if (low > high)
            {
                return false;
            }

            intersection = new Line2(first.Start + direction.ScalarMultiply(low), first.Start + direction.ScalarMultiply(high));
            return true;
        }

        private double ShortestDistanceToLine(Vector2 point)
        {
            return ClosestPointOnLineToPoint(point, false).Distance(point);
        }

        private static bool TryGetParameters(Vector2 firstStart, Vector2 firstDirection, Vector2 secondStart, Vector2 secondDirection, out double s, out double t)
        {
            var denominator = firstDirection.X * secondDirection.Y - firstDirection.Y * secondDirection.X;
            if (Math.Abs(denominator) <= Helpers.DoubleEpsilon)
            {
                s = t = 0;
                return false;
            }

            var offset = secondStart - firstStart;
            s = (offset.X * secondDirection.Y - offset.Y * secondDirection.X) / denominator;
            t = (offset.X * firstDirection.Y - offset.Y * firstDirection.X) / denominator;
            return true;
        }

        public bool Equals(Line2 other)
        {
            return _start == other._start && _end == other._end;
        }

        public override bool Equals(object obj)
        {
            return obj is Line2 && Equals((Line2)obj);
        }

        public override int GetHashCode()
        {
            return _start.GetHashCode() ^ (_end.GetHashCode() * 31);
        }

        public static bool operator ==(Line2 lhs, Line2 rhs)
        {
            return lhs.Equals(rhs);
        }

        public static bool operator !=(Line2 lhs, Line2 rhs)
        {
            return !lhs.Equals(rhs);
        }

        public override string ToString()
        {
            return string.Format("{0} - {1}", _start, _end);
        }
    }
}
