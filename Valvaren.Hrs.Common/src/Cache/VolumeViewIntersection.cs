/*
 * Clips the polygon where a volume meets the view plane to the rectangle of the view. The first
 * two constructors build that polygon with VolumePlaneIntersection, the first one with a constant
 * erosion of 0.0; the third takes the polygon directly. Invalid inputs, an invalid polygon or a
 * non-convex polygon all give the default polygon.
 */
using IntegerSize2 = Ok.Primitives.IntegerSize2;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Common.Tools;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Framework;

namespace Valvaren.Hrs.Common.Cache
{
    public class VolumeViewIntersection : SimpleDerivedStateCache<Polygon>
    {
        private IReadOnlyState<Polygon> _volumePlaneIntersection;
        private IReadOnlyState<IntegerSize2> _viewDimensions;

        public VolumeViewIntersection(IReadOnlyState<Bounds3> volumeBounds, IReadOnlyState<Matrix44> viewToVolume, IReadOnlyState<IntegerSize2> viewDimensions)
            : this(volumeBounds, viewToVolume, viewDimensions, new ReadWriteState<double>(0.0))
        {

        }

        public VolumeViewIntersection(IReadOnlyState<Bounds3> volumeBounds, IReadOnlyState<Matrix44> viewToVolume, IReadOnlyState<IntegerSize2> viewDimensions, IReadOnlyState<double> erosion)
            : this(new VolumePlaneIntersection(volumeBounds, viewToVolume, erosion), viewDimensions)
        {

        }

        public VolumeViewIntersection(IReadOnlyState<Polygon> volumePlaneIntersection, IReadOnlyState<IntegerSize2> viewDimensions)
        {
            PreconditionHelper.CheckNotNull(volumePlaneIntersection, "volumePlaneIntersection");
            PreconditionHelper.CheckNotNull(viewDimensions, "viewDimensions");
            _volumePlaneIntersection = volumePlaneIntersection;
            _viewDimensions = viewDimensions;
            AcceptInput("VolumePlaneIntersection", _volumePlaneIntersection);
            AcceptInput("ViewDimensions", _viewDimensions);
        }

        protected override Polygon DoComputation()
        {
            // A non-convex polygon is rejected before the intersection is attempted.
            if (!_volumePlaneIntersection.Value.Valid || !_volumePlaneIntersection.Value.IsConvex)
            {
                return default(Polygon);
            }
            // The view polygon is rebuilt from the current view dimensions on each computation,
            // and the volume polygon is intersected with it.
            var viewPolygon = TransformSpaceHelpers.ViewPolygon(_viewDimensions.Value);
            return _volumePlaneIntersection.Value.Intersection(viewPolygon);
        }

        /// <summary>
        /// Returning true makes invalid inputs produce the default polygon as a value rather than
        /// no value.
        /// </summary>
        protected override bool TryDoComputationInvalidInputs(out Polygon value)
        {
            value = default(Polygon);
            return true;
        }
    }
}
