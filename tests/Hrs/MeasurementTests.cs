/*
 * Exercises the geometry behind measurements and outlines: distances and angles between Vector3
 * points, an Ellipse2's area and containment, a Polygon's convexity and its clipping of a Line2,
 * and intersections of Bounds3 with a Plane and of two Bounds2.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Valvaren.Hrs;
using Xunit;

namespace Tests.Hrs
{
    // The measurements the distance, angle and ellipse ROI annotations show, on made-up points
    // (the annotation classes themselves carry WPF colours, which don't load under Mono).
    public class MeasurementTests
    {
        [Fact]
        public void DistanceAngleAndEllipseRoiOnMadeUpPoints()
        {
            var start = new Vector3(0, 0, 0);
            var end = new Vector3(30, 40, 0);
            // A 3-4-5 triangle scaled by ten: sqrt(30² + 40²) = 50.
            Assert.Equal(50, start.Distance(end), 9);

            var vertex = new Vector3(1, 1, 1);
            // After the vertex is subtracted the arms are (4, 0, 0) and (0, 6, 0), which are
            // perpendicular.
            var angle = new Vector3(5, 1, 1).Subtract(vertex).AngleInRadians(new Vector3(1, 7, 1).Subtract(vertex));
            Assert.Equal(Math.PI / 2, angle, 9);

            var roi = new Ellipse2(new Vector2(10, 10), new Vector2(4, 0), new Vector2(0, 2));
            // Semi-axes of 4 and 2 give π · 4 · 2 = 8π. The point (13, 10) lies 3 along the long
            // axis and (10, 13) lies 3 along the short one, so only the first is inside.
            Assert.Equal(Math.PI * 8, roi.Area(), 9);
            Assert.True(roi.Contains(new Vector2(13, 10)));
            Assert.False(roi.Contains(new Vector2(10, 13)));
        }

        [Fact]
        public void AZeroLengthArmHasNoAngle()
        {
            var arm = new Vector3(2, 0, 0);
            // With one arm of zero length the call is expected to throw ArgumentException rather
            // than return an angle.
            Assert.Throws<ArgumentException>(() => arm.AngleInRadians(new Vector3(0, 0, 0)));
        }

        [Fact]
        public void ALineIsClippedToAConvexOutline()
        {
            var square = new Polygon(new[] { new Vector2(0, 0), new Vector2(4, 0), new Vector2(4, 4), new Vector2(0, 4) });
            // The line y = 2 from x = -2 to 6 is cut at the square's sides x = 0 and x = 4,
            // leaving a length of 4. The line y = 6 misses the square and gives null.
            Line2? inside = square.Intersection(new Line2(new Vector2(-2, 2), new Vector2(6, 2)));
            Assert.True(inside.HasValue);
            Assert.Equal(4, inside.Value.Length, 9);
            Assert.Null(square.Intersection(new Line2(new Vector2(-2, 6), new Vector2(6, 6))));
        }

        [Fact]
        public void AnOutlineWithAPointOnOneSideIsStillConvex()
        {
            // The point (2, 0) lies on the bottom edge between two corners, a straight turn that
            // must not count against convexity.
            var square = new Polygon(new[] { new Vector2(0, 0), new Vector2(2, 0), new Vector2(4, 0), new Vector2(4, 4), new Vector2(0, 4) });
            Assert.True(square.IsConvex);
            Line2? inside = square.Intersection(new Line2(new Vector2(-2, 2), new Vector2(6, 2)));
            Assert.True(inside.HasValue);
            Assert.Equal(4, inside.Value.Length, 9);
        }

        [Fact]
        public void AnOutlineClosedByItsFirstPointIsStillConvex()
        {
            var square = new Polygon(new[] { new Vector2(0, 0), new Vector2(0, 4), new Vector2(4, 4), new Vector2(4, 0), new Vector2(0, 0) });
            Assert.True(square.IsConvex);
            Assert.Equal(4, square.Points.Count);
        }

        [Fact]
        public void AVolumesBoundsCutByAPlaneGiveTheCutsCorners()
        {
            var volume = new Bounds3(0, 0, 0, 4, 4, 4);
            IEnumerable<Vector3> corners;
            Assert.True(volume.TryGetIntersectionWithPlane(new Plane(new Vector3(0, 0, 2), new Vector3(1, 1, 1)), out corners));
            var cut = corners.ToList();
            Assert.Equal(4, cut.Count);
            // Every corner lies at z = 1, so the cut is the horizontal square through the 4-unit
            // cube at that height.
            Assert.All(cut, corner => Assert.Equal(1, corner.Z, 9));
        }

        [Fact]
        public void ABoundsInsideAnotherIntersectsToItself()
        {
            var inner = new Bounds2(2, 4, 2, 4);
            var outer = new Bounds2(0, 10, 0, 10);

            Assert.True(inner.IsOverlapping(outer));
            // A bounds wholly inside another intersects to itself, compared by value.
            Assert.Equal(inner, inner.Intersected(outer));
            Assert.False(inner.IsOverlapping(new Bounds2(5, 10, 0, 10)));
        }
    }
}
