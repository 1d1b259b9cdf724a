/*
 * Decides whether an annotation belongs on the current annotation plane. The non-generic abstract
 * class gives every annotation type one common base. The generic class returns false unless the
 * annotation was placed in the expected context and a current plane exists. It then tests that the
 * plane normals are parallel within tolerance and that the annotation's origin lies in the current
 * plane.
 */
using System;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Common.Tools;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.Common.Model;
using Valvaren.Hrs.Framework;

namespace Valvaren.Hrs.Common.Cache
{
    public abstract class IsAnnotationInView : SimpleDerivedStateCache<bool>
    {
        protected IsAnnotationInView()
        {
        }
    }

    public class IsAnnotationInView<TAnnotation> : IsAnnotationInView where TAnnotation : Annotation
    {
        private IReadOnlyState<TAnnotation> _annotation;
        private IReadOnlyState<AnnotationPlane?> _currentAnnotationPlane;
        private bool _planesMustPointSameWayAsWellAsBeCoplanar;
        /// <summary>
        /// The placement context an annotation must have to be considered at all. It is fixed at
        /// construction and is not registered as an input.
        /// </summary>
        private AnnotationPlacementContext _annotationSourceViewType;

        public IsAnnotationInView(IReadOnlyState<TAnnotation> annotation, IReadOnlyState<AnnotationPlane?> annotationPlane, bool planesMustPointSameWayAsWellAsBeCoplanar, AnnotationPlacementContext annotationPlacementContext)
        {
            PreconditionHelper.CheckNotNull(annotation, "annotation");
            PreconditionHelper.CheckNotNull(annotationPlane, "annotationPlane");
            _annotation = annotation;
            _currentAnnotationPlane = annotationPlane;
            _planesMustPointSameWayAsWellAsBeCoplanar = planesMustPointSameWayAsWellAsBeCoplanar;
            _annotationSourceViewType = annotationPlacementContext;
            AcceptInput("Annotation", _annotation);
            AcceptInput("DerivedAnnotationPlane", _currentAnnotationPlane);
        }

        protected override bool DoComputation()
        {
            if (_annotation.Value.PlacementContext.Equals(_annotationSourceViewType) && 
                _currentAnnotationPlane.Value != null)
            {
                /* Test whether the annotation lies in the current annotation plane.
                 * Early exit if planes not on top of each other (early-out because z-axes are not aligned)
                 */

                var annotationPlane = _annotation.Value.AnnotationPlane;
                // The null check above ensures the nullable plane has a value here.
                var planeToTest = _currentAnnotationPlane.Value.Value;

                var zA = annotationPlane.ZAxis;
                var zB = planeToTest.ZAxis;

                //cosValue
                var cosValue = zB.DotProduct(zA);

                // Unless the planes must face the same way, the absolute cosine lets opposite
                // normals count as parallel. Otherwise a cosine of -1 gives 1 - cos = 2, which
                // fails the test.
                if (!_planesMustPointSameWayAsWellAsBeCoplanar)
                {
                    cosValue = Math.Abs(cosValue);
                }

                var oneMinusCos = 1.0 - cosValue;
                if (Helpers.IsLessThanOrEqual(oneMinusCos, AnnotationTolerances.OneMinusCosAngle, Helpers.DoubleEpsilon))
                {
                    //both normals are parallel within tolerance

                    //pointWithinRemote
                    var translatedOrigin = annotationPlane.Origin;

                    // Origins that coincide within the distance tolerance end the test at once,
                    // before the offset is normalized.
                    if (translatedOrigin.Equals(planeToTest.Origin, AnnotationTolerances.DistanceInMM))
                    {
                        return true;
                    }

                    var pointWithinRemote = translatedOrigin.Subtract(planeToTest.Origin);

                    //normalImage
                    var normalImage = pointWithinRemote.Normalize();

                    //distanceAlongNormal
                    var distanceAlongNormal = Math.Abs(normalImage.DotProduct(zA));

                    // The normalized offset between the origins must be nearly perpendicular to
                    // the annotation normal, whatever its length. An offset along the plane's
                    // x-axis gives 0 and passes; an offset along the normal gives 1 and fails.
                    return Helpers.IsLessThanOrEqual(distanceAlongNormal, AnnotationTolerances.AngleInRadians, Helpers.DoubleEpsilon);
                }
            }
            return false;
        }
    }
}
