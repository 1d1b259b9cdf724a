namespace Valvaren.Hrs.DomainObjects.IP
{
    public class RescaleSlopeIntercept
    {
        public RescaleSlopeIntercept(double slope, double intercept, RescaleType rescaleType)
        {
            Slope = slope;
            Intercept = intercept;
            RescaleType = rescaleType;
        }

        /// <summary>
        /// Slope for slope intercept linear transformation used to convert values 
        /// from an image with storedvalues to HU.
        /// 
        /// to get HU, given storedValue,
        ///     
        ///     hu = storedValue*slope + intercept
        ///     
        /// </summary>
        public double Slope { get; private set; }

        /// <summary>
        /// Intercept for slope intercept linear transformation used to convert values 
        /// from an image with stored values to HU.
        /// 
        /// to get HU, given storedValue,
        ///     
        ///     hu = storedValue*slope + intercept
        ///     
        /// </summary>
        public double Intercept { get; private set; }

        /// <summary>
        /// Convert from a StoredValue -> Hounsfield Units (HU).
        /// </summary>
        /// <param name="storedValue">
        /// A value in the range of possible values of the DICOM image
        /// </param>
        /// <returns>
        /// The value of the image, mapped to Hounsfield units. We only use this
        /// for reporting user facing numbers, so we do not round the double to an int
        /// </returns>
        public double ConvertToHounsfield(double storedValue)
        {
            // Linear map. With slope 1 and intercept -1024, a stored value of 1024 gives 0 HU.
            return (storedValue * Slope) + Intercept;
        }

        /// <summary>
        /// Convert a value from Hounsfield Units -> StoredValue
        /// </summary>
        /// <param name="hounsfieldValue">HU value</param>
        /// <returns>Stored value</returns>
        public double ConvertToStored(double hounsfieldValue)
        {
            // Inverse of ConvertToHounsfield. A slope of 0 gives infinity or NaN rather than an
            // exception, because this is floating-point division.
            return (hounsfieldValue - Intercept)/Slope;
        }
        /// <summary>
        /// Kept alongside the slope and intercept but not used by either conversion.
        /// </summary>
        public RescaleType RescaleType
        {
            get;
            private set;
        }
    }

}
