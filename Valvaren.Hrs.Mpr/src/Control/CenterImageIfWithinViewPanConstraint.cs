/*
 * Resets to zero each pan component whose fit check passes. One check is built per axis from the
 * same image and view sizes, with the axis fixed to X or to Y.
 */
namespace Valvaren.Hrs.Mpr.Control
{
    using Valvaren.Hrs.Common.Model;
    using Valvaren.Hrs.Framework.Cache;
    using Valvaren.Hrs.Framework.Presentation;
    using Valvaren.Hrs.Mpr.Cache;

    public class CenterImageIfWithinViewPanConstraint : IPanConstraint
    {
        private readonly IReadOnlyState<bool> _imageXFitsInViewX;

        private readonly IReadOnlyState<bool> _imageYFitsInViewY;

        public CenterImageIfWithinViewPanConstraint(IReadOnlyState<Size2> volumeImageSizeInImageSpace, IReadOnlyState<Size2> viewSizeInImageSpaceState)
        {
            _imageXFitsInViewX = new ImageDimensionIsLessThanOrEqualToViewDimension(volumeImageSizeInImageSpace, viewSizeInImageSpaceState, ConstantState.Create(Axis2D.X));
            _imageYFitsInViewY = new ImageDimensionIsLessThanOrEqualToViewDimension(volumeImageSizeInImageSpace, viewSizeInImageSpaceState, ConstantState.Create(Axis2D.Y));
        }

        public Vector2 ConstrainedPan(Vector2 unconstrainedPan)
        {
            var mutatedPan = unconstrainedPan;
            // The two axes are tested independently, so one component can be zeroed while the
            // other passes through. If both checks pass, the result is (0, 0).
            if (_imageXFitsInViewX.Value)
            {
                mutatedPan = mutatedPan.WithX(0.0);
            }

            if (_imageYFitsInViewY.Value)
            {
                mutatedPan = mutatedPan.WithY(0.0);
            }

            return mutatedPan;
        }
    }
}
