/*
 * Decides whether the image fits within the view along one chosen axis: height is compared for Y
 * and width for X. The result is recomputed from three input states: the image size, the view size
 * and the axis.
 */
namespace Valvaren.Hrs.Mpr.Cache
{
    using System;

    using Framework.Cache;
    using Framework.Tools;

    using Common.Model;

    public class ImageDimensionIsLessThanOrEqualToViewDimension : SimpleDerivedStateCache<bool>
    {
        private readonly IReadOnlyState<Size2> _volumeImageSizeInImageSpace;
        private readonly IReadOnlyState<Size2> _viewSizeInImageSpaceState;
        private readonly IReadOnlyState<Axis2D> _comparisonDimension;

        public ImageDimensionIsLessThanOrEqualToViewDimension(IReadOnlyState<Size2> volumeImageSizeInImageSpace,
                                                              IReadOnlyState<Size2> viewSizeInImageSpaceState,
                                                              IReadOnlyState<Axis2D> comparisonDimension)
        {
            _volumeImageSizeInImageSpace = volumeImageSizeInImageSpace.CheckNotNull("volumeImageSizeInImageSpace");
            _viewSizeInImageSpaceState = viewSizeInImageSpaceState.CheckNotNull("viewSizeInPatientMmState");
            _comparisonDimension = comparisonDimension.CheckNotNull("comparisonDimension");
            AcceptInput("VolumeImageSizeInPatientMmState", _volumeImageSizeInImageSpace);
            AcceptInput("ViewSizeInPatientMmState", _viewSizeInImageSpaceState);
            AcceptInput("ComparisonDimension", _comparisonDimension);
        }

        protected override bool DoComputation()
        {
            Size2 imageSizeInPhysicalDisplaySpace = _volumeImageSizeInImageSpace.Value;
            Size2 viewSizeInImagePlane = _viewSizeInImageSpaceState.Value;

            switch (_comparisonDimension.Value)
            {
                case Axis2D.Y:
                    // SingleEpsilon is added to the view size, so sizes equal up to float rounding
                    // still count as fitting. An image height a hair above an equal view height
                    // still gives true.
                    return imageSizeInPhysicalDisplaySpace.Height <= viewSizeInImagePlane.Height + Helpers.SingleEpsilon;
                case Axis2D.X:
                    return imageSizeInPhysicalDisplaySpace.Width <= viewSizeInImagePlane.Width + Helpers.SingleEpsilon;
                default:
                    // Only X and Y are handled; any other Axis2D value throws instead of giving
                    // false.
                    throw new InvalidOperationException("Unknown axis.");
            }
        }
    }
}
