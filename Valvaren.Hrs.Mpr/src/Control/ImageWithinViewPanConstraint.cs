/*
 * Clamps the pan so that each component stays within half the size difference between the image
 * and the view on that axis. This leaves a symmetric range about zero.
 */
namespace Valvaren.Hrs.Mpr.Control
{
    using System;

    using Valvaren.Hrs.Common.Model;
    using Valvaren.Hrs.Framework.Cache;
    using Valvaren.Hrs.Framework.Tools;

    public class ImageWithinViewPanConstraint : IPanConstraint
    {
        private readonly IReadOnlyState<Size2> _volumeImageSizeInImageSpace;

        private readonly IReadOnlyState<Size2> _viewSizeInImageSpaceState;

        public ImageWithinViewPanConstraint(IReadOnlyState<Size2> volumeImageSizeInImageSpace, IReadOnlyState<Size2> viewSizeInImageSpaceState)
        {
            _volumeImageSizeInImageSpace = PreconditionHelper.CheckNotNull(volumeImageSizeInImageSpace, "volumeImageSizeInImageSpace");
            _viewSizeInImageSpaceState = PreconditionHelper.CheckNotNull(viewSizeInImageSpaceState, "viewSizeInPatientMmState");
        }

        public Vector2 ConstrainedPan(Vector2 unconstrainedPan)
        {
            Size2 volumeImageExtents = _volumeImageSizeInImageSpace.Value;
            Size2 viewMmExtents = _viewSizeInImageSpaceState.Value;

            // Math.Abs makes the range the same whichever of the two sizes is larger. For example,
            // an image height of 300 in a view height of 200 gives ±50, and so does an image
            // height of 100 in the same view.
            double heightOverhangFromCenter = Math.Abs(volumeImageExtents.Height - viewMmExtents.Height) / 2.0;
            double widthOverhangFromCenter = Math.Abs(volumeImageExtents.Width - viewMmExtents.Width) / 2.0;
            
            // Equal sizes give a zero range, so that component is forced to 0.
            double minPanY = -heightOverhangFromCenter;
            double maxPanY = heightOverhangFromCenter;
            double minPanX = -widthOverhangFromCenter;
            double maxPanX = widthOverhangFromCenter;

            // clamp to allow OverhangFromCenter so we don't pan too far away and disappear image
            Vector2 mutatedPan = unconstrainedPan.WithX(Valvaren.Hrs.Helpers.Clamp(unconstrainedPan.X, minPanX, maxPanX))
                                                 .WithY(Valvaren.Hrs.Helpers.Clamp(unconstrainedPan.Y, minPanY, maxPanY));

            return mutatedPan;
        }
    }
}
