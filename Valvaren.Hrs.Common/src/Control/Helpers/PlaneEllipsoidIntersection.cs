/*
 * Finds the ellipse where a plane cuts an origin-centred, axis-aligned ellipsoid given its three
 * semi-axes. Space is scaled so the ellipsoid becomes the unit sphere, the plane is intersected
 * with that sphere as a circle, and the circle is mapped back. The result is null when the plane
 * misses. Example: semi-axes all 2 and the plane z = 1 scale to distance 0.5, a circle of radius
 * about 0.866, and back to center (0,0,1) with axes about 1.732 long.
 */
using System;

namespace Valvaren.Hrs.Common.Control.Helpers
{
    public static class PlaneEllipsoidIntersection
    {
        public static Ellipse3? PlaneVectorsToEllipsoidIntersection(double xAxisAlignedEllipsoidAxisMagnitude, double yAxisAlignedEllipsoidAxisMagnitude,
                                                                        double zAxisAlignedEllipsoidAxisMagnitude,
                                                                        Vector3 pointOnPlaneInAlignedSpace, Vector3 planeUpInAlignedSpace, Vector3 planeAcrossInAlignedSpace)
        {
            // Zero or negative semi-axes throw, since the scaling below divides by each.
            if (xAxisAlignedEllipsoidAxisMagnitude <= 0 || yAxisAlignedEllipsoidAxisMagnitude <= 0 || zAxisAlignedEllipsoidAxisMagnitude <= 0)
            {
                throw new ArgumentException("Ellipsoid must be non-zero in all dimensions");
            }

            // Up and across must be within SingleEpsilon of 90 degrees apart, or the call throws.
            if (!Valvaren.Hrs.Helpers.IsEqual(planeUpInAlignedSpace.AngleInRadians(planeAcrossInAlignedSpace), Valvaren.Hrs.Helpers.DegreesToRadians(90), Valvaren.Hrs.Helpers.SingleEpsilon))
            {
                throw new ArgumentException("Plane vectors must be orthogonal");
            }

            // The ellipsoid lies inside a sphere of its largest semi-axis, so a plane farther from
            // the origin than that cannot touch it and returns null early.
            double overallScale = Math.Max(xAxisAlignedEllipsoidAxisMagnitude, Math.Max(yAxisAlignedEllipsoidAxisMagnitude, zAxisAlignedEllipsoidAxisMagnitude));

            Vector3 planeInEllispoidSpace = pointOnPlaneInAlignedSpace;
            Vector3 planeNormalInAlignedSpace = planeUpInAlignedSpace.CrossProduct(planeAcrossInAlignedSpace);
            Vector3 closestPointToOriginInAlignedSpace = PointOnPlaneClosestToOrigin(planeInEllispoidSpace, planeNormalInAlignedSpace.Normalize());
            if (closestPointToOriginInAlignedSpace.Magnitude() > overallScale)
            {
                return null;
            }

            // Scale matrix diag(1/x, 1/y, 1/z, 1) maps the ellipsoid onto the unit sphere; its
            // inverse maps results back.
            double[][] rawTransform = { new[] { 1.0 / xAxisAlignedEllipsoidAxisMagnitude, 0, 0, 0 }, new[] { 0, 1.0 / yAxisAlignedEllipsoidAxisMagnitude, 0, 0 }, new[] { 0, 0, 1.0 / zAxisAlignedEllipsoidAxisMagnitude, 0 }, new[] { 0, 0, 0, 1.0 } };
            Matrix44 ellipsoidTransform = new Matrix44(rawTransform);

            Matrix44 inverse = ellipsoidTransform.Invert();

            Vector3 ellipsoidCenterInEllipsoidSpace = ellipsoidTransform.Transform34(closestPointToOriginInAlignedSpace);
            Vector3 planeUpInEllipsoidSpace = ellipsoidTransform.Transform33(planeUpInAlignedSpace);
            Vector3 planeAcrossInEllipsoidSpace = ellipsoidTransform.Transform33(planeAcrossInAlignedSpace);
            // Scaling keeps the plane a plane but breaks orthogonality. Gram-Schmidt restores it:
            // up is normalized, its component is removed from across, and across is normalized.
            planeUpInEllipsoidSpace = planeUpInEllipsoidSpace.Normalize();
            planeAcrossInEllipsoidSpace = planeAcrossInEllipsoidSpace.Subtract(planeUpInEllipsoidSpace.ScalarMultiply(planeUpInEllipsoidSpace.DotProduct(planeAcrossInEllipsoidSpace))).Normalize();

            // The nearest point of the scaled plane to the origin is the circle's center, and its
            // distance d decides the hit; d above 1 misses. The normal's sign does not affect the
            // projection.
            Vector3 pointOnPlaneClosestToOrigin = PointOnPlaneClosestToOrigin(ellipsoidCenterInEllipsoidSpace, planeAcrossInEllipsoidSpace.CrossProduct(planeUpInEllipsoidSpace).Normalize());
            double unitDistanceFromOrigin = pointOnPlaneClosestToOrigin.Magnitude();
            if (unitDistanceFromOrigin > 1.0)
            {
                return null;
            }

            //The ellipse endpoints in the plane are on a unit sphere that's intersecting the plane. But unitDistanceFromOrigin is the distance from the plane to the radius of the plane towards the origin.
            // So right now, this vector is the length the radius, from the origin toward the plane center. We need to extend this vector to be the radius of the unit sphere in the plane.
            double planeZInSphere = Math.Sqrt(Valvaren.Hrs.Helpers.Clamp(1.0 - (unitDistanceFromOrigin * unitDistanceFromOrigin), 0.0, 1.0));
            // Scaling the orthonormal pair by r = sqrt(1 - d²) makes them circle radii; d = 0.6
            // gives 0.8, and the clamp keeps rounding from going negative. Mapped back, they are
            // conjugate semi-diameters of the ellipse, not necessarily its principal axes.
            planeUpInEllipsoidSpace = planeUpInEllipsoidSpace.ScalarMultiply(planeZInSphere);
            planeAcrossInEllipsoidSpace = planeAcrossInEllipsoidSpace.ScalarMultiply(planeZInSphere);

            //Translate plane back to the original space, without ellipsoid transform
            return new Ellipse3(inverse.Transform34(pointOnPlaneClosestToOrigin), inverse.Transform33(planeAcrossInEllipsoidSpace), inverse.Transform33(planeUpInEllipsoidSpace));
        }

        private static Vector3 PointOnPlaneClosestToOrigin(Vector3 pointOnPlane, Vector3 normalizedPlaneNormal)
        {
            return PointOnPlaneClosestToPoint(pointOnPlane, normalizedPlaneNormal, new Vector3(0, 0, 0));
        }

        /// <summary>
        /// Subtracts the signed distance along the unit normal from the point; the normal must be
        /// normalized for the distance to be correct.
        /// </summary>
        private static Vector3 PointOnPlaneClosestToPoint(Vector3 pointOnPlane, Vector3 normalizedPlaneNormal, Vector3 pointToTest)
        {
            double distance = normalizedPlaneNormal.DotProduct(pointToTest.Subtract(pointOnPlane));

            return pointToTest.Subtract(normalizedPlaneNormal.ScalarMultiply(distance));
        }
    }
}
