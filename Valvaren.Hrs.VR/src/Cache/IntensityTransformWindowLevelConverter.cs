/*
 * Exposes an intensity transform's effective window level as a read-write state. Reading starts
 * from a base window level, which an internal WindowLevelFromUnmodifiedRangeDescriptor derives
 * from the range descriptor, and applies the descriptor's window and level adjustment factors to
 * it. Writing works backwards: it finds the factors that turn the base into the requested window
 * level and stores them in a new intensity transform. For CT with a
 * DicomWindowLevelRangeDescriptor, a write also switches to FixedRangeDescriptor.CT while keeping
 * the displayed window level.
 */
using System;

using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.VR.Cache
{
    public class IntensityTransformWindowLevelConverter : SimpleDerivedStateCache<WindowLevel>, IReadWriteState<WindowLevel>
    {
        private readonly IReadWriteState<IntensityTransform> _intensityTransform;

        private readonly IReadOnlyState<Modality> _modality;

        private readonly IReadOnlyState<WindowLevel> _windowLevelFromUnmodifiedRangeDescriptor;

        /// <summary>
        /// The public constructor builds the base-window-level cache on the same intensity
        /// transform state, so both caches read one shared transform.
        /// </summary>
        public IntensityTransformWindowLevelConverter(IReadWriteState<IntensityTransform> intensityTransform, IReadOnlyState<Modality> modality,
            IReadOnlyState<RescaleSlopeAndIntercept> rescaleSlopeAndIntercept, IReadOnlyState<IHistogram> histogram,
            IReadOnlyState<WindowLevel> dicomWindowLevel)
            : this(intensityTransform, modality, new WindowLevelFromUnmodifiedRangeDescriptor(intensityTransform, rescaleSlopeAndIntercept, histogram, dicomWindowLevel))
        {
        }

        private IntensityTransformWindowLevelConverter(IReadWriteState<IntensityTransform> intensityTransform, IReadOnlyState<Modality> modality,
            IReadOnlyState<WindowLevel> windowLevelFromUnmodifiedRangeDescriptor)
        {
            PreconditionHelper.CheckNotNull(intensityTransform, "intensityTransform");
            PreconditionHelper.CheckNotNull(modality, "modality");
            PreconditionHelper.CheckNotNull(windowLevelFromUnmodifiedRangeDescriptor, "windowLevelFromUnmodifiedRangeDescriptor");

            _intensityTransform = intensityTransform;
            _modality = modality;
            _windowLevelFromUnmodifiedRangeDescriptor = windowLevelFromUnmodifiedRangeDescriptor;

            AcceptInput("IntensityTransform", _intensityTransform);
            AcceptInput("Modality", _modality);
            AcceptInput("WindowLevelFromUnmodifiedRangeDescriptor", _windowLevelFromUnmodifiedRangeDescriptor);
        }

        /// <summary>
        /// Hides the base Value in order to add a setter. Because the class implements
        /// IReadWriteState&lt;WindowLevel&gt;, access through that interface reaches this property,
        /// while a reference typed as the base class gets only the getter.
        /// </summary>
        public new WindowLevel Value
        {
            get
            {
                return base.Value;
            }

            set
            {
                SetRangeDescriptorFromWindowLevel(value);
            }
        }

        protected override WindowLevel DoComputation()
        {
            return GetWindowLevelFromRangeDescriptorAndVolumeData();
        }

        private WindowLevel GetWindowLevelFromRangeDescriptorAndVolumeData()
        {
            var windowLevelFromUnmodifiedRangeDescriptor = _windowLevelFromUnmodifiedRangeDescriptor.Value;
            var rangeDescriptor = _intensityTransform.Value.RangeDescriptor;
            var windowLevelModifier = new WindowLevelModifier(rangeDescriptor.WindowAdjustmentFactor, rangeDescriptor.LevelAdjustmentFactor);
            var windowLevel = windowLevelModifier.ModifyWindowLevel(windowLevelFromUnmodifiedRangeDescriptor);

            return windowLevel;
        }

        private void SetRangeDescriptorFromWindowLevel(WindowLevel windowLevel)
        {
            var windowLevelFromRangeDescriptor = _windowLevelFromUnmodifiedRangeDescriptor.Value;
            // Example: a base of (400, 40) and a request of (600, 80) give a window factor of 0.5
            // and a level factor of 0.1.
            var windowLevelModifier = WindowLevelModifier.CreateWindowLevelModifier(windowLevelFromRangeDescriptor, windowLevel);

            var intensityTransform = _intensityTransform.Value;
            var rangeDescriptor = intensityTransform.RangeDescriptor;

            _intensityTransform.Value = intensityTransform.WithRangeDescriptor(rangeDescriptor.WithWindowAdjustmentFactor(windowLevelModifier.WindowAdjustmentFactor).WithLevelAdjustmentFactor(windowLevelModifier.LevelAdjustmentFactor));

            // The descriptor type is checked on the transform that was just written.
            if (_intensityTransform.Value.RangeDescriptor is DicomWindowLevelRangeDescriptor && _modality.Value.Equals(Modalities.CT))
            {
                ConvertRangeDescriptor(FixedRangeDescriptor.CT);
            }
        }

        private void ConvertRangeDescriptor(RangeDescriptor toRangeDescriptor)
        {
            // The displayed window level is captured before the swap, because after the swap the
            // old factors would apply to a different base.
            var actualWindowLevel = GetWindowLevelFromRangeDescriptorAndVolumeData();

            _intensityTransform.Value = _intensityTransform.Value.WithRangeDescriptor(toRangeDescriptor);

            // This is read after the swap, so the new factors are relative to the base for the new
            // descriptor. The transform is written twice: first with the plain descriptor, then
            // with its adjusted copy.
            var windowLevelFromRangeDescriptor = _windowLevelFromUnmodifiedRangeDescriptor.Value;
            var windowLevelModifier = WindowLevelModifier.CreateWindowLevelModifier(windowLevelFromRangeDescriptor, actualWindowLevel);

            _intensityTransform.Value = _intensityTransform.Value.WithRangeDescriptor(toRangeDescriptor.WithLevelAdjustmentFactor(windowLevelModifier.LevelAdjustmentFactor).WithWindowAdjustmentFactor(windowLevelModifier.WindowAdjustmentFactor));
        }
    }
}
