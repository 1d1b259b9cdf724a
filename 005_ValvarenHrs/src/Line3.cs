/*
 * A three-dimensional segment held as an immutable pair of end points, with Direction, Length and
 * Midpoint derived from them on each read. Nearest-point and distance queries both go through
 * ClosestPointOnLineToPoint, which projects the point onto the segment and clamps the result to
 * it. Equality compares both ends in order.
 */
using System;

namespace Valvaren.Hrs
{
    /// <summary>
    /// A line segment in 3D from Start to End; Direction is End - Start.
    /// </summary>
    public struct Line3 : IEquatable<Line3>
    {
        private readonly Vector3 _start;
        private readonly Vector3 _end;

        public Line3(Vector3 start, Vector3 end)
        {
            _start = start;
            _end = end;
        }

        public Vector3 Start { get { return _start; } }

        public Vector3 End { get { return _end; } }

        public Vector3 Direction { get { return _end - _start; } }

        public double Length { get { return Direction.Magnitude(); } }

        public Vector3 Midpoint { get { return (_start + _end).ScalarMultiply(0.5); } }

        /// <summary>
        /// The point of the segment nearest to the given point.
        /// </summary>
        public Vector3 ClosestPointOnLineToPoint(Vector3 point)
        {
            var direction = Direction;
            var lengthSquared = direction.MagnitudeSquared();
            // When both ends are the same point the squared length is zero, and dividing by it
            // would give NaN or infinity, so that single point is returned instead.
            if (lengthSquared == 0)
            {
                return _start;
            }

            // t is the projection of (point - start) onto the direction, measured in segment
            // lengths, and it is clamped to 0..1 so the result stays on the segment. Example:
            // start (0,0,0), end (2,0,0) and point (3,1,0) give a dot product of 6 and a squared
            // length of 4, so t = 1.5, which is clamped to 1 and yields (2,0,0).
            var t = Math.Max(0, Math.Min(1, (point - _start).DotProduct(direction) / lengthSquared));
            return _start + direction.ScalarMultiply(t);
        }

        /// <summary>
        /// The point of the segment nearest to the given point.
        /// </summary>
        public Vector3 NearestPoint(Vector3 point)
        {
            return ClosestPointOnLineToPoint(point);
        }

        public double ShortestDistanceToPoint(Vector3 point)
        {
            return ClosestPointOnLineToPoint(point).Distance(point);
        }

        public bool Equals(Line3 other)
        {
            // Ends are compared exactly and in order, so a segment and its reverse are not equal.
            return _start == other._start && _end == other._end;
        }

        public override bool Equals(object obj)
        {
            return obj is Line3 && Equals((Line3)obj);
        }

        public override int GetHashCode()
        {
            // End's hash is weighted by 31, so the hash, like Equals, depends on the order of the
            // ends.
            return _start.GetHashCode() ^ (_end.GetHashCode() * 31);
        }

        public override string ToString()
        {
            return string.Format("{0} - {1}", _start, _end);
        }
    }
}
