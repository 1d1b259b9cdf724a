using System;

using Valvaren.Hrs.DomainObjects;

namespace Valvaren.Hrs
{
    public static class DataHelpers
    {
        /// <summary>
        /// Converts an input value from a stored value into displayed Volume Units
        /// </summary>
        /// <param name="storedValue">
        /// the actual data point read from the dataset
        /// </param>
        /// <param name="rescaleSlopeAndIntercept">
        /// the selected rescale slope and intercept previously loaded from the data file
        /// </param>
        /// <returns>
        /// the resulting converted value.
        /// </returns>
        public static double StoredValueToVolumeUnits(double storedValue, RescaleSlopeAndIntercept rescaleSlopeAndIntercept)
        {
            return StoredValueToVolumeUnits(storedValue, rescaleSlopeAndIntercept.Slope, rescaleSlopeAndIntercept.Intercept);
        }

        /// <summary>
        /// Converts an input value from a stored value into displayed Volume Units
        /// </summary>
        /// <param name="storedValue">
        /// the actual data point read from the dataset
        /// </param>
        /// <param name="rescaleSlope">
        /// the selected rescale slope previously loaded from the data file
        /// </param>
        /// <param name="rescaleIntercept">
        /// the selected rescale intercept previously loaded from the data file
        /// </param>
        /// <returns>
        /// the resulting converted value.
        /// </returns>
        public static double StoredValueToVolumeUnits(double storedValue, double rescaleSlope, double rescaleIntercept)
        {
            // Linear rescale. Example: stored 1000 with slope 1 and intercept -1024 gives -24.
            return (storedValue * rescaleSlope) + rescaleIntercept;
        }

        /// <summary>
        /// Converts an input value from a "Volume Units" to a "stored" value.
        /// </summary>
        /// <param name="volumeUnitsValue">
        /// the value which is in Volume Unit scale
        /// </param>
        /// <param name="rescaleSlopeAndIntercept">
        /// the selected rescale slope and intercept previously loaded from the data file
        /// </param>
        /// <returns>
        /// the resulting converted value.
        /// </returns>
        public static double VolumeUnitsValueToStoredValue(double volumeUnitsValue, RescaleSlopeAndIntercept rescaleSlopeAndIntercept)
        {
            return VolumeUnitsValueToStoredValue(volumeUnitsValue, rescaleSlopeAndIntercept.Slope, rescaleSlopeAndIntercept.Intercept);
        }

        /// <summary>
        /// Converts an input value from a "Volume Units" to a "stored" value.
        /// </summary>
        /// <param name="volumeUnitsValue">
        /// the value which is in Volume Unit scale
        /// </param>
        /// <param name="rescaleSlope">
        /// the selected rescale slope previously loaded from the data file
        /// </param>
        /// <param name="rescaleIntercept">
        /// the selected rescale intercept previously loaded from the data file
        /// </param>
        /// <returns>
        /// the resulting converted value.
        /// </returns>
        public static double VolumeUnitsValueToStoredValue(double volumeUnitsValue, double rescaleSlope, double rescaleIntercept)
        {
            // Inverse of the rescale above. Example: -24 with slope 1 and intercept -1024 gives
            // 1000. The math is on doubles, so a slope of zero gives infinity or NaN rather than
            // an exception.
            return (volumeUnitsValue - rescaleIntercept) / rescaleSlope;
        }

        /// <summary>
        /// Converts from a RescaleType attainted from DICOM headers to a localized string label for the UI
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "System.ArgumentException.#ctor(System.String)")]
        public static string RescaleTypeString(RescaleType rescaleType)
        {
            // Only Unspecified and HounsfieldUnits have labels; any other value throws
            // ArgumentException.
            switch (rescaleType)
            {
                case RescaleType.Unspecified:
                    return Localized._unspecifiedIntensityUnitLabel;
                case RescaleType.HounsfieldUnits:
                    return Localized._hounsfeldIntensityUnitLabel;
                default:
                    throw new ArgumentException("Unknown RescaleType specified");
            }
        }

        /// <summary>
        /// Turns the window/level bounds into stored values, rounding each down to an integer. With
        /// a negative slope the converted min ends up above the converted max.
        /// </summary>
        public static Range RangeFor(WindowLevel windowLevel, RescaleSlopeAndIntercept rescaleSlopeAndIntercept)
        {
            IntegerRange minMaxVolumeUnits = MinMaxFor(windowLevel);
            double rescaleSlope = rescaleSlopeAndIntercept.Slope;
            double rescaleIntercept = rescaleSlopeAndIntercept.Intercept;

            int min = (int)Math.Floor(VolumeUnitsValueToStoredValue(minMaxVolumeUnits.Min, rescaleSlope, rescaleIntercept));
            int max = (int)Math.Floor(VolumeUnitsValueToStoredValue(minMaxVolumeUnits.Max, rescaleSlope, rescaleIntercept));

            return new Range(min, max);
        }

        public static IntegerRange MinMaxFor(WindowLevel windowLevel)
        {
            // Windows under 1 are rejected, because the width minus one would make max fall below
            // min.
            if (windowLevel.Window < 1.0)
            {
                throw new ArgumentOutOfRangeException("windowLevel", string.Format("WindowLevel.Window ({0}) must be greater than or equal to 1.", windowLevel.Window));
            }

            // The range holds exactly Window integer values centred on Level. Example: window 400,
            // level 40 gives min floor(40 - 199.5) = -160 and max -160 + 399 = 239.
            int min = (int)Math.Floor(windowLevel.Level - ((windowLevel.Window - 1) / 2.0));
            int max = (int)Math.Floor(min + windowLevel.Window - 1);

            return new IntegerRange(min, max);
        }

        public static IntegerRange MinMaxVolumeUnitsFor(RangeDescriptor descriptor, IHistogram histogram, RescaleSlopeAndIntercept rescaleSlopeAndIntercept, WindowLevel dicomWindowLevel)
        {
            // default to 16 bits
            int min = 0x0000;
            // When descriptor is null or none of the three known kinds, the result is the full
            // 16-bit range 0 to 65535.
            int max = 0xFFFF;

            // The fixed descriptor is checked first and its bounds are used as they stand, with no
            // rescaling.
            FixedRangeDescriptor fixedRangeDescriptor = descriptor as FixedRangeDescriptor;
            if (fixedRangeDescriptor != null)
            {
                min = fixedRangeDescriptor.Minimum;
                max = fixedRangeDescriptor.Maximum;
            }
            else if (descriptor is DicomWindowLevelRangeDescriptor)
            {
                // Returns straight away; the histogram and rescale values are not used for this
                // kind.
                return MinMaxFor(dicomWindowLevel);
            }
            else if (descriptor is MinMaxRangeDescriptor)
            {
                // Only this kind reads the histogram, so histogram may be null for the others. Its
                // stored extremes are rescaled and rounded down.
                min = (int)Math.Floor(StoredValueToVolumeUnits(histogram.Minimum, rescaleSlopeAndIntercept.Slope, rescaleSlopeAndIntercept.Intercept));
                max = (int)Math.Floor(StoredValueToVolumeUnits(histogram.Maximum, rescaleSlopeAndIntercept.Slope, rescaleSlopeAndIntercept.Intercept));
            }

            return new IntegerRange(min, max);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "System.ArgumentException.#ctor(System.String)")]
        public static string PatientOrientationDisplayLabel(PatientOrientation orientation)
        {
            // Inferior is shown with the foot label and Superior with the head label; any other
            // value throws ArgumentException.
            switch (orientation)
            {
                case PatientOrientation.Left:
                    return Localized._patientOrientationLabelLeft;
                case PatientOrientation.Right:
                    return Localized._patientOrientationLabelRight;
                case PatientOrientation.Anterior:
                    return Localized._patientOrientationLabelAnterior;
                case PatientOrientation.Inferior:
                    return Localized._patientOrientationLabelFoot;
                case PatientOrientation.Posterior:
                    return Localized._patientOrientationLabelPosterior;
                case PatientOrientation.Superior:
                    return Localized._patientOrientationLabelHead;
                default:
                    throw new ArgumentException("Unknown Patient Orientation specified");
            }
        }
    }
}
