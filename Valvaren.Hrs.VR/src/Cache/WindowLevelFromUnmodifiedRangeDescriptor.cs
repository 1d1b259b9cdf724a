/*
 * Computes the base window level of an intensity transform, before any adjustment factors are
 * applied. DataHelpers.MinMaxVolumeUnitsFor turns the range descriptor, histogram, rescale slope
 * and intercept, and DICOM window level into an integer range. That range is converted to a
 * floating-point range and then to a window level.
 */
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.VR.Cache
{
    internal class WindowLevelFromUnmodifiedRangeDescriptor : SimpleDerivedStateCache<WindowLevel>
    {
        private readonly IReadOnlyState<IntensityTransform> _intensityTransform;
        private readonly IReadOnlyState<RescaleSlopeAndIntercept> _rescaleSlopeAndIntercept;
        private readonly IReadOnlyState<IHistogram> _histogram;
        private readonly IReadOnlyState<WindowLevel> _dicomWindowLevel;
        
        public WindowLevelFromUnmodifiedRangeDescriptor(IReadOnlyState<IntensityTransform> intensityTransform, IReadOnlyState<RescaleSlopeAndIntercept> rescaleSlopeAndIntercept, IReadOnlyState<IHistogram> histogram, IReadOnlyState<WindowLevel> dicomWindowLevel)
        {
            PreconditionHelper.CheckNotNull(intensityTransform, "intensityTransform");
            PreconditionHelper.CheckNotNull(rescaleSlopeAndIntercept, "rescaleSlopeAndIntercept");
            PreconditionHelper.CheckNotNull(histogram, "histogram");
            PreconditionHelper.CheckNotNull(dicomWindowLevel, "dicomWindowLevel");

            _intensityTransform = intensityTransform;
            _rescaleSlopeAndIntercept = rescaleSlopeAndIntercept;
            _histogram = histogram;
            _dicomWindowLevel = dicomWindowLevel;

            AcceptInput("IntensityTransform", _intensityTransform);
            AcceptInput("RescaleSlopeAndIntercept", _rescaleSlopeAndIntercept);
            AcceptInput("Histogram", _histogram);
            AcceptInput("DicomWindowLevel", _dicomWindowLevel);
        }

        protected override WindowLevel DoComputation()
        {
            // Trace: the integer range 0 to 99 gives window 100 and level 50, which becomes the
            // floating range 0 to 100 and then window 100, level 50. The integer maximum counts as
            // inclusive, so the window is one wider than Max minus Min.
            return WindowLevelHelpers.WindowLevelForCalibratedRange(
                WindowLevelHelpers.ConvertFromIntegerRangeToFloatingPoint(
                    DataHelpers.MinMaxVolumeUnitsFor(
                        _intensityTransform.Value.RangeDescriptor,
                        _histogram.Value,
                        _rescaleSlopeAndIntercept.Value,
                        _dicomWindowLevel.Value)));
        }
    }
}
