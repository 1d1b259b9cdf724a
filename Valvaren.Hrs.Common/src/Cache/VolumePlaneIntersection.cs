using System;
using System.Linq;
using System.Collections.Generic;
using Valvaren.Hrs.Common.Tools;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Common.Cache
{
    /// <summary>  
    /// Returns the intersection of the displayed viewport and the displayed volume.
    /// </summary>
    /// <remarks>
    /// The view plane may intersect the volume at any angle, so the intersection might be bigger
    /// than the view plane size. This class goes to the trouble of creating a Polygon if the intersection
    /// is bigger than the size of the view (which can only happen when the view is rotated).
    /// </remarks>
    public class VolumePlaneIntersection : SimpleDerivedStateCache<Polygon>
    {
        private static readonly Func<Vector2, Vector2, Vector2> _CentroidAggregation = delegate(Vector2 a, Vector2 b) { return a.Add(b); };
        private readonly IReadOnlyState<Bounds3> _volumeBounds;
        private readonly IReadOnlyState<Matrix44> _viewToVolume;
        private readonly IReadOnlyState<double> _erosion;

        public VolumePlaneIntersection(IReadOnlyState<Bounds3> volumeBounds, IReadOnlyState<Matrix44> viewToVolume)
            : this(volumeBounds, viewToVolume, new ReadWriteState<double>(0)) 
        {
            //EMPTY
        }

        public VolumePlaneIntersection(IReadOnlyState<Bounds3> volumeBounds, IReadOnlyState<Matrix44> viewToVolume, IReadOnlyState<double> erosion)
        {
            PreconditionHelper.CheckNotNull(volumeBounds, "volumeBounds");
            PreconditionHelper.CheckNotNull(viewToVolume, "viewToVolume");
            PreconditionHelper.CheckNotNull(erosion, "erosion");

            _volumeBounds = volumeBounds;
            _viewToVolume = viewToVolume;
            _erosion = erosion;

            this.AcceptInput("volumeBounds", _volumeBounds);
            this.AcceptInput("ViewToVolume", _viewToVolume);
            this.AcceptInput("Erosion", _erosion);
        }

        /// <summary>
        /// The view plane is the view-space z=0 plane: its normal is the view look direction and
        /// its origin maps to the view origin in volume space.
        /// </summary>
        protected override Polygon DoComputation()
        {
            // Transform the intersection plane to volume space
            var intersectionPlaneInVolumeSpace = new Plane(
                _viewToVolume.Value.GetViewLook(),
                _viewToVolume.Value.Transform(new Vector3(0d, 0d, 0d)));

            // Get the intersection points in volume space between the plane and the bounds of the volume
            var bounds = _volumeBounds.Value;
            // A nonzero erosion shrinks the box before cutting, so the polygon stays inside the
            // volume by that margin.
            if (_erosion.Value != 0)
            {
                bounds = bounds.Deflated(_erosion.Value);
            }

            IEnumerable<Vector3> volumeSpaceIntersectionPoints;
            // When the plane misses the (eroded) box, the result is an empty polygon rather than a
            // failure.
            if (!TryGetVolumeIntersectionWithViewPlane(bounds, intersectionPlaneInVolumeSpace, out volumeSpaceIntersectionPoints))
            {
                return new Polygon();
            }

            var planePoints = new List<Vector3>(volumeSpaceIntersectionPoints);
            // Fewer than three points (plane touching only an edge or corner) cannot form an area,
            // so the result is empty.
            if (planePoints.Count < 3)
            {
                return new Polygon();
            }

            // Convert the volume space points to view space, and only keep the XY coords (since it's a view-aligned plane by definition)
            var volumeToViewTransform = _viewToVolume.Value.Invert();
            // The plane is view-aligned, so dropping Z after the inverse transform loses nothing;
            // Distinct merges corners that coincide, such as when the plane passes through a box
            // vertex.
            var viewCorners = planePoints.Select(delegate(Vector3 i) { return (Vector2)volumeToViewTransform.Transform(i); }).Distinct(Polygon.PointComparer).ToList();

            // Sort the points into a convex polygon
            var centroid = viewCorners.Aggregate(_CentroidAggregation).ScalarMultiply(1.0 / viewCorners.Count);
            var sorted = viewCorners.ToList();
            // Orders points by the sign of the cross product about the centroid; this comparer is
            // not a strict total order, so the result is only angular for convex,
            // centroid-surrounding input, and the convexity check below rejects anything else.
            sorted.Sort((a, b) =>
                {
                    var va = new Vector3(a.Subtract(centroid), 0);
                    var vb = new Vector3(b.Subtract(centroid), 0);
                    if (va.CrossProduct(vb).Z < 0)
                    {
                        return -1;
                    }

                    return 1;
                });

            var polygonIntersection = new Polygon(sorted);
            // A degenerate or non-convex result is reported as empty so consumers only ever see a
            // usable convex outline or nothing.
            if (!polygonIntersection.Valid || !polygonIntersection.IsConvex)
            {
                return new Polygon();
            }

            return polygonIntersection;
        }

        /// <summary>
        /// Invalid inputs yield an empty polygon instead of propagating an error.
        /// </summary>
        protected override bool TryDoComputationInvalidInputs(out Polygon value)
        {
            value = new Polygon();
            return true;
        }

        /// <summary>
        /// For testing purposes
        /// </summary>
        protected virtual bool TryGetVolumeIntersectionWithViewPlane(Bounds3 erodedVolumeBoundsInVolumeSpace, Plane viewPlaneInVolumeSpace, out IEnumerable<Vector3> intersectionPointsInVolumeSpace)
        {
            return erodedVolumeBoundsInVolumeSpace.TryGetIntersectionWithPlane(viewPlaneInVolumeSpace, out intersectionPointsInVolumeSpace);
        }
    }
}
