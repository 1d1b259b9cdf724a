/*
 * Chooses the supersampling level for rendering from the patient-to-view matrix and a
 * pixels-per-millimetre value. The base is set up as valid only at the exact resolution, for Full,
 * Medium and Minimum, and any resolution other than Full gives Off. At Full, the unit x direction
 * is passed through Transform33, and its length divided by pixelsPerMM selects High above 2.5, Low
 * above 1.5, and Off otherwise.
 */
using System;

using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Primitives;

namespace Valvaren.Hrs.VR.Cache
{
    /// <summary>
    /// Returns None supersampling if the resolution is Medium or Minimum,
    /// and scales supersampling on high zoom for Full resolution.
    /// </summary>
    public class DerivedSuperSampling : DerivedStateCache<SuperSamplingLevel>
    {
        private readonly IReadOnlyState<Matrix44> _patientToView;
        private readonly IReadOnlyState<double> _pixelsPerMM;

        public DerivedSuperSampling(IReadOnlyState<Matrix44> patientToView, IReadOnlyState<double> pixelsPerMM)
            : base(UpdateType.ValidOnlyAtExactResolution, Resolution.Full, Resolution.Medium, Resolution.Minimum)
        {
            if (patientToView == null)
            {
                throw new ArgumentNullException("patientToView");
            }
            if (pixelsPerMM == null)
            {
                throw new ArgumentNullException("pixelsPerMM");
            }

            _patientToView = patientToView;
            _pixelsPerMM = pixelsPerMM;

            // The patient-to-view matrix is registered under the input name VolumeToView.
            AcceptInput("VolumeToView", _patientToView);
            AcceptInput("PixelsPerMM", _pixelsPerMM);
        }

        protected override bool TryDoComputation(IAborter aborter, Resolution resolution, bool freshStart, out SuperSamplingLevel value)
        {
            if (resolution != Resolution.Full)
            {
                value = SuperSamplingLevel.Off;
                return true;
            }

            var unitVolumeDirectionVector = new Vector3(1, 0, 0);

            var viewDirectionVector = _patientToView.Value.Transform33(unitVolumeDirectionVector);

            var viewMagnitude = viewDirectionVector.Magnitude();

            // If pixelsPerMM is zero, the double division gives positive infinity for a non-zero
            // magnitude, which selects High. A zero magnitude gives NaN instead, which fails both
            // comparisons and selects Off.
            var viewPixelCount = viewMagnitude / _pixelsPerMM.Value;

            // The thresholds are checked from highest to lowest. For example, 3.0 gives
            // High, 2.0 gives Low, and 1.0 gives Off.
            var ssOn = viewPixelCount > 2.5;
            // Both comparisons are strict: exactly 2.5 gives Low, and exactly 1.5 gives Off.
            var ssHigh = viewPixelCount > 1.5;

            if (ssOn)
            {
                value = SuperSamplingLevel.High;
            }
            else if (ssHigh)
            {
                value = SuperSamplingLevel.Low;
            }
            else
            {
                value = SuperSamplingLevel.Off;
            }

            return true;
        }
    }
}
