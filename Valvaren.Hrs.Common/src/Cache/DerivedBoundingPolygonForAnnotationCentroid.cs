/*
 * Builds a polygon for an annotation's contact-point centroid by moving each edge of the
 * view-volume intersection polygon. For each edge, it finds the nearest contact point and takes
 * the difference between the centroid's offset and that point's offset from the edge line. The
 * moved edges are then rebuilt into a polygon around the centroid. With zero or one contact point,
 * the intersection polygon is returned unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Valvaren.Hrs.Framework.Cache;

namespace Valvaren.Hrs.Common.Cache
{
    public class DerivedBoundingPolygonForAnnotationCentroid : SimpleDerivedStateCache<Polygon>
    {
        private IReadOnlyState<Dictionary<int, Vector3>> _contactPoints;

        private IReadOnlyState<Polygon> _volumeViewIntersection;

        public DerivedBoundingPolygonForAnnotationCentroid(IReadOnlyState<Dictionary<int, Vector3>> contactPoints, IReadOnlyState<Polygon> volumeViewIntersection)
        {
            _contactPoints = contactPoints;
            _volumeViewIntersection = volumeViewIntersection;
            this.AcceptInput("AnnotationContactPoints", _contactPoints);
            this.AcceptInput("VolumeViewIntersection", _volumeViewIntersection);
        }
        
        protected override Polygon DoComputation()
        {
            var bounds = _volumeViewIntersection.Value;
            // A single point, or none, gives no centroid offset to apply, so the bounds are
            // returned as they are.
            if (_contactPoints.Value.Count <= 1)
            {
                return bounds;
            }

            Vector2 polygonCentroid = (Vector2)Vector3.Centroid(_contactPoints.Value.Values);
            // This dictionary has an entry for every edge of the same bounds polygon, which is
            // what makes the indexing in the loop below valid.
            Dictionary<Line2, Vector2> annotationContactPoints = this.CalculateAnnotationContactPoints(bounds);
            
            Dictionary<Line2, Vector2> displacements = new Dictionary<Line2, Vector2>();
            foreach (var edge in bounds.Edges)
            {
                var currentCentroidDisplacement = edge.ClosestPointOnLineToPoint(polygonCentroid) - polygonCentroid;
                var contactPointDisplacement = edge.ClosestPointOnLineToPoint(annotationContactPoints[edge]) - annotationContactPoints[edge];
                // Example: the edge line is 10 units from the centroid, and 2 units from its
                // nearest contact point in the same direction. The displacement is then 8 units,
                // and the value stored is its negation, pointing from the edge back toward the
                // centroid.
                var displacement = currentCentroidDisplacement - contactPointDisplacement;
                displacements.Add(edge, -displacement);
            }

            return Polygon.ConstructFromDisplacedEdges(displacements, polygonCentroid);
        }

        /// <summary>
        /// For each edge, this picks the contact point with the smallest distance to its projection
        /// onto that edge. Because the comparison is strict, ties keep the point found first.
        /// </summary>
        protected virtual Dictionary<Line2, Vector2> CalculateAnnotationContactPoints(Polygon bounds)
        {
            var contactPoints = _contactPoints.Value.Values;
            var annotationContactPoints = new Dictionary<Line2, Vector2>();
            foreach (var edge in bounds.Edges)
            {
                var contactPoint = new Vector2();
                var minDistance = Double.PositiveInfinity;
                foreach (var annotationContactPoint in contactPoints)
                {
                    var projectedPoint = edge.ClosestPointOnLineToPoint((Vector2)annotationContactPoint, true);
                    var distance = projectedPoint.Distance((Vector2)annotationContactPoint);
                    if (distance < minDistance)
                    {
                        contactPoint = (Vector2)annotationContactPoint;
                        minDistance = distance;
                    }
                }
                annotationContactPoints.Add(edge, contactPoint);
            }

            return annotationContactPoints;
        }
    }
}
