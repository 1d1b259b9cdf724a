/*
 * Builds an annotation plane in patient space from the polygon where the view plane cuts the
 * volume. The polygon's 2D bounding box is mapped through the view-to-patient matrix to get a
 * corner point, a width and a height. The plane's two axes are the view's across and down
 * directions mapped by the same matrix. The intersection state can be passed in, or built here
 * from volume bounds, a view-to-volume matrix and an erosion. An invalid or non-convex
 * intersection gives null.
 */
#region Using Directives

using Valvaren.Hrs.Common.Tools;
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Tools;

#endregion

namespace Valvaren.Hrs.Common.Cache
{
    public class DerivedAnnotationPlane : SimpleDerivedStateCache<AnnotationPlane?>
    {
        private readonly IReadOnlyState<Matrix44> _viewToPatient;
        private readonly IReadOnlyState<Polygon> _volumePlaneIntersection;

        public DerivedAnnotationPlane(IReadOnlyState<Matrix44> viewToPatient, IReadOnlyState<Polygon> volumePlaneIntersection)
        {
            PreconditionHelper.CheckNotNull(viewToPatient, nameof(viewToPatient));
            PreconditionHelper.CheckNotNull(volumePlaneIntersection, nameof(volumePlaneIntersection));

            _viewToPatient = viewToPatient;
            _volumePlaneIntersection = volumePlaneIntersection;

            AcceptInput("ViewToPatient", _viewToPatient);
            AcceptInput("VolumePlaneIntersection", _volumePlaneIntersection);
        }

        public DerivedAnnotationPlane(IReadOnlyState<Matrix44> viewToPatient, IReadOnlyState<Bounds3> volumeBounds, IReadOnlyState<Matrix44> viewToVolume, IReadOnlyState<double> erosion)
            : this(viewToPatient, new VolumePlaneIntersection(volumeBounds, viewToVolume, erosion))
        {
            // EMPTY
        }

        protected override AnnotationPlane? DoComputation()
        {
            if (!_volumePlaneIntersection.Value.Valid || !_volumePlaneIntersection.Value.IsConvex)
            {
                return null;
            }

            var bounds = new Bounds2(_volumePlaneIntersection.Value.Points);
            // All three corners lie at view depth 0, so width is the patient-space length of the
            // box's top edge and height that of its left edge. For example, a 100 by 50 box under
            // a matrix that scales uniformly by 0.5 gives 50 by 25.
            var left = _viewToPatient.Value.Transform(new Vector3(bounds.LeftTop, 0));
            var up = _viewToPatient.Value.Transform(new Vector3(bounds.RightTop, 0));
            var across = _viewToPatient.Value.Transform(new Vector3(bounds.LeftBottom, 0));
            var width = (up - left).Magnitude();
            var height = (across - left).Magnitude();

            return new AnnotationPlane(_viewToPatient.Value.Transform33(TransformSpaceHelpers.ViewAcross), _viewToPatient.Value.Transform33(TransformSpaceHelpers.ViewDown), left, new Size2(width, height));
        }

        /// <summary>
        /// Invalid inputs give null and report success, which is the same result as an unusable
        /// intersection.
        /// </summary>
        protected override bool TryDoComputationInvalidInputs(out AnnotationPlane? value)
        {
            value = null;
            return true;
        }
    }
}
