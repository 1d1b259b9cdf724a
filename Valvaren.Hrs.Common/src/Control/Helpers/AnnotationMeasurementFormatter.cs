using System;
using System.Globalization;

namespace Valvaren.Hrs.Common.Control.Helpers
{
    /// <summary>
    /// Class for formatting values displayed within Annotations.
    /// Updates the number of decimal values returned depending on the Annotation measurement precision.
    /// Integor values are always returned as whole numbers.
    /// </summary>
    public class AnnotationMeasurementFormatter
    {
        private IReadOnlyState<int> _measurementPrecision;

        /// <summary>
        /// Constructor
        /// </summary>
        public AnnotationMeasurementFormatter(IReadOnlyState<int> measurementPrecision)
        {
            if (measurementPrecision == null)
            {
                throw new ArgumentNullException("measurementPrecision");
            }
            _measurementPrecision = measurementPrecision;
        }

        /// <summary>
        /// Returns an Integor value as a string.
        /// </summary>
        public static string FormatValue(int value)
        {
            return value.ToString("F0", CultureInfo.CurrentUICulture);
        }

        /// <summary>
        /// Returns an Integor value as a string.
        /// </summary>
        public static string FormatValue(long value)
        {
            return value.ToString("F0", CultureInfo.CurrentUICulture);
        }

        /// <summary>
        /// Returns a double value as a string.
        /// </summary>
        /// <param name="value">The double value to format.</param>
        /// <returns>A formatted string</returns>
        public string FormatValue(double value)
        {
            // Precision counts significant digits, not decimal places.
            int measurementPrecision = _measurementPrecision.Value;
            int decimalPlaces;

            if (Math.Abs(value) < 1)
            {
                // For values under 1 leading zeros after the point add places; 0.0123 with
                // precision 2 gives 1 + 2 = 3 places, "0.012". A value of 0 gives Log10 of
                // negative infinity and is not handled specially.
                int placesLeftOfDecimal = -((int)Math.Truncate(Math.Log10(Math.Abs(value))));
                decimalPlaces = placesLeftOfDecimal + measurementPrecision;
            }
            else
            {
                int placesLeftOfDecimal = ((int)Math.Truncate(Math.Log10(Math.Abs(value)))) + 1;
                // For 123.4 with precision 2 there are 3 integer digits, giving 0 places, "123".
                decimalPlaces = measurementPrecision - placesLeftOfDecimal + 1;
            }

            // Large values would need negative places; they are shown as whole numbers instead of
            // being rounded to tens.
            if (decimalPlaces < 0)
            {
                return value.ToString("F0", CultureInfo.CurrentUICulture);
            }

            return value.ToString("F" + decimalPlaces, CultureInfo.CurrentUICulture);
        }
    }
}
