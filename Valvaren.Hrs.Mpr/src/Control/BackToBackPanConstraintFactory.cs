/*
 * Wires the back-to-back pan behaviour out of live input states. It converts the volume size and
 * the view size into image-space millimetres and finds the anterior-posterior axis from the
 * posterior image edge. From these it derives a back-to-back offset and a flag saying when that
 * offset applies. It then hands back three results: a combined pan constraint, the image pan with
 * the offset removed when the flag holds, and one change notifier covering every input. Every
 * result is a derived state or reads such states, so each one tracks later changes to its inputs.
 */
using IntegerSize2 = Ok.Primitives.IntegerSize2;
namespace Valvaren.Hrs.Mpr.Control
{
    using System.ComponentModel;

    using Valvaren.Hrs.Common.Model;
    using Valvaren.Hrs.Common.Tools;
    using Valvaren.Hrs.Framework.Cache;
    using Valvaren.Hrs.Framework.Presentation;
    using Valvaren.Hrs.Mpr.Cache;

    public static class BackToBackPanConstraintFactory
    {
        public static void Create(
            IReadOnlyState<Vector3> imagePanState,
            IReadOnlyState<IntegerSize2> viewSizeInPixelsState, // Mutable
            IReadOnlyState<double> imageRotationState, // Mutable
            IReadOnlyState<bool> enableB2BPlacementState, // Mutable
            IReadOnlyState<Size2> volumeImageSizeInMMState,
            IReadOnlyState<Matrix44> volumeMMToImageSpaceTransformState,
            IReadOnlyState<Matrix44> patientToImageTransformState,
            IReadOnlyState<double> patientMMToMonitorPixelsState,
            out IPanConstraint backToBackPanConstraint,
            out INotifyPropertyChanged notifyReapplyPanConstraints,
            out IReadOnlyState<Vector3> imagePanWithBackToBackImageOffsetConditionallyNegated)
        {
            // the volume image space size (fixed)
            var volumeImageSpaceSize = TransformStateHelpers.Transform33(volumeMMToImageSpaceTransformState, volumeImageSizeInMMState);

            // the view extents in volume image space (mutable)
            var viewExtentsInImageSpace = ConvertViewSizeToImageSpaceSize(viewSizeInPixelsState, imageRotationState, patientMMToMonitorPixelsState);

            // The posterior image edge comes from the patient-to-image transform. The axis
            // perpendicular to that edge serves as the anterior-posterior axis for both the apply
            // flag and the back-to-back constraint.
            var imageEdgeConvertedToViewEdge = new PosteriorImageEdge(patientToImageTransformState);
            var imageAxisConvertedFromViewEdge = imageEdgeConvertedToViewEdge.Derived(edge => ViewEdgeHelpers.AxisPerpendicularToEdge(edge));

            // The offset depends on the volume size, the view extents and the posterior edge, all
            // held in image space.
            var backToBackImageSpaceOffset = new DerivedBackToBackImageSpaceOffset(volumeImageSpaceSize, viewExtentsInImageSpace, imageEdgeConvertedToViewEdge);

            // The flag needs both the enable state and a size fit along the anterior-posterior
            // axis, so enabling placement alone does not turn the constraint on.
            var applyBackToBackConstraintState = CreateApplyBackToBackConstraintState(enableB2BPlacementState, volumeImageSpaceSize, viewExtentsInImageSpace, imageAxisConvertedFromViewEdge);

            // This output and the constraint share the same offset and flag states, so they switch
            // on and off together.
            imagePanWithBackToBackImageOffsetConditionallyNegated = CreateImagePanWithConditionalNegatedOffset(imagePanState, backToBackImageSpaceOffset, applyBackToBackConstraintState);
            // Constraints run in the order they are passed: first clamping to the view, then
            // centring any axis that fits, then the back-to-back override. On the
            // anterior-posterior axis the offset therefore wins over both earlier results.
            backToBackPanConstraint = CreateCombinedPanConstraint(backToBackImageSpaceOffset, volumeImageSpaceSize, viewExtentsInImageSpace, imageAxisConvertedFromViewEdge, applyBackToBackConstraintState);
            // One wrapper per input, eight in all, is merged into a single INotifyPropertyChanged.
            // A change to any input can then be observed in one place.
            notifyReapplyPanConstraints = new CompositeNotifyPropertyChanged(
                imagePanState.EagerDerived(),
                viewSizeInPixelsState.EagerDerived(),
                imageRotationState.EagerDerived(),
                enableB2BPlacementState.EagerDerived(),
                volumeImageSizeInMMState.EagerDerived(),
                volumeMMToImageSpaceTransformState.EagerDerived(),
                patientToImageTransformState.EagerDerived(),
                patientMMToMonitorPixelsState.EagerDerived());
        }

        private static IReadOnlyState<Size2> ConvertViewSizeToImageSpaceSize(IReadOnlyState<IntegerSize2> viewSizeInPixelsState, IReadOnlyState<double> imageRotationState, IReadOnlyState<double> patientMmToMonitorPixels)
        {
            // Pixel counts minus one are divided by the scale state. For example, a 513 by 257
            // pixel view at a factor of 2 gives 256 by 128 mm.
            var viewMmSizeState = DelegateDerivedState.Create(
                patientMmToMonitorPixels,
                viewSizeInPixelsState,
                (imageMmToViewPixelsScaleFactor, viewSize) => new Size2((viewSize.Width - 1) / imageMmToViewPixelsScaleFactor, (viewSize.Height - 1) / imageMmToViewPixelsScaleFactor));

            // The view size is turned by the negated image rotation about Z, so its extents are
            // expressed in the image's orientation rather than the screen's.
            IReadOnlyState<Matrix44> rotateAndMirrorViewMatrixState = imageRotationState.Derived(rotation => Matrix44.RotateZ(-rotation));
            IReadOnlyState<Size2> rotatedAndMirroredViewMmSizeState = TransformStateHelpers.Transform33(rotateAndMirrorViewMatrixState, viewMmSizeState);
            return rotatedAndMirroredViewMmSizeState;
        }

        private static IReadOnlyState<bool> CreateApplyBackToBackConstraintState(IReadOnlyState<bool> enableB2BPlacementState, IReadOnlyState<Size2> volumeImageExtentsInImageSpaceMM, IReadOnlyState<Size2> viewExtentsInImageSpaceMM, IReadOnlyState<Axis2D> anteriorPosteriorImageAxisState)
        {
            var imageDimensionIsLessThanOrEqualToViewDimension = new ImageDimensionIsLessThanOrEqualToViewDimension(volumeImageExtentsInImageSpaceMM, viewExtentsInImageSpaceMM, anteriorPosteriorImageAxisState);

            // Both conditions must hold: the feature is enabled, and the image dimension fits
            // along the anterior-posterior axis.
            var applyConstraint = DelegateDerivedState.Create(
                enableB2BPlacementState,
                imageDimensionIsLessThanOrEqualToViewDimension,
                (backToBackEnabled, imageFitsInView) => backToBackEnabled && imageFitsInView);
            return applyConstraint;
        }

        // note - treats offset as image -> 2d image 
        private static IReadOnlyState<Vector3> CreateImagePanWithConditionalNegatedOffset(IReadOnlyState<Vector3> imagePanState, IReadOnlyState<Vector2> backToBackPanOffsetState, IReadOnlyState<bool> applyBackToBackConstraintState)
        {
            // The 2D offset is converted to a 3D vector and subtracted from the full 3D pan.
            var imagePanWithOffsetNegated = DelegateDerivedState.Create(imagePanState, backToBackPanOffsetState, (pan, offset) => pan.Subtract((Vector3)offset));

            // The flag chooses between the pan minus the offset and the unchanged pan.
            var imagePanWithBackToBackImageOffsetConditionallyNegated = ConditionalState.Conditional(applyBackToBackConstraintState, imagePanWithOffsetNegated, imagePanState);
            return imagePanWithBackToBackImageOffsetConditionallyNegated;
        }

        private static IPanConstraint CreateCombinedPanConstraint(IReadOnlyState<Vector2> backToBackPanOffsetState, IReadOnlyState<Size2> volumeImageExtentsInImageSpaceMM, IReadOnlyState<Size2> viewExtentsInImageSpaceMM, IReadOnlyState<Axis2D> anteriorPosteriorImageAxisState, IReadOnlyState<bool> applyBackToBackConstraintState)
        {
            var backToBackPanConstraint = new BackToBackPanConstraint(backToBackPanOffsetState, anteriorPosteriorImageAxisState, applyBackToBackConstraintState);
            var imageWithinViewPanConstraint = new ImageWithinViewPanConstraint(volumeImageExtentsInImageSpaceMM, viewExtentsInImageSpaceMM);
            var centerImageIfWithinViewPanConstraint = new CenterImageIfWithinViewPanConstraint(volumeImageExtentsInImageSpaceMM, viewExtentsInImageSpaceMM);
            var combinedPanConstraint = new CombinedPanConstraint(imageWithinViewPanConstraint, centerImageIfWithinViewPanConstraint, backToBackPanConstraint);
            return combinedPanConstraint;
        }
    }
}
