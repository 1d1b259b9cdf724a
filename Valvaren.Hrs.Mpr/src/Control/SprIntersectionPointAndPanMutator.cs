/*
 * Wraps an intersection-point mutator so that setting the point also re-pans the image. The point
 * is first forwarded unchanged. It is then mapped through the inverse frame-of-reference transform
 * and the patient-to-image transform, and its negation becomes the new image pan.
 */
namespace Valvaren.Hrs.Mpr.Control
{
    using Valvaren.Hrs.Framework.Cache;
    using Valvaren.Hrs.Framework.Presentation;
    using Valvaren.Hrs.Framework.Tools;
    using Valvaren.Hrs.Framework.Transform;

    public class SprIntersectionPointAndPanMutator : IIntersectionPointMutator
    {
        private readonly IIntersectionPointMutator _intersectionPointMutator;

        private readonly IPanMutator _panMutator;

        private readonly IReadOnlyState<Matrix44> _patientToImage;

        public SprIntersectionPointAndPanMutator(
            IIntersectionPointMutator intersectionPointMutator,
            IPanMutator panMutator,
            IReadOnlyState<Matrix44> patientToImage)
        {
            PreconditionHelper.CheckNotNull(intersectionPointMutator, "intersectionPointMutator");
            PreconditionHelper.CheckNotNull(panMutator, "panMutator");
            PreconditionHelper.CheckNotNull(patientToImage, "patientToImage");
            _intersectionPointMutator = intersectionPointMutator;
            _panMutator = panMutator;
            _patientToImage = patientToImage;
        }

        public void SetIntersectionPoint(Vector3 intersectionPoint, Matrix44 frameOfReferenceTransform)
        {
            _intersectionPointMutator.SetIntersectionPoint(intersectionPoint, frameOfReferenceTransform);

            // Following implementation based on a selected point utilised for intersection.
            // This has the effect of centering the point in the viewport.
            Matrix44 transformationMatrix = frameOfReferenceTransform.Invert();
            // The frame transform is inverted so that the point is taken out of that frame before
            // the patient-to-image mapping is applied.
            Vector3 scanSpaceTransform = transformationMatrix.Transform(intersectionPoint);

            Vector3 imageSpaceTransform = _patientToImage.Value.Transform(scanSpaceTransform);
            // All three components are negated, including depth. For example, image point (10, -4,
            // 2) gives pan (-10, 4, -2).
            Vector3 negatedTransform = -imageSpaceTransform;

            _panMutator.SetImagePan(negatedTransform);
        }
    }
}
