using System;
using System.Globalization;
using Valvaren.Hrs.Common.Tools;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Primitives;

namespace Valvaren.Hrs.Common.Cache
{
    /// <summary>
    /// The callout text of a point analysis: the volume value sampled at the point, in the units
    /// of the rescale (for example "40 HU"); the invalid string while no sample is available.
    /// </summary>
    public class PointMeasurementText : SimpleDerivedStateCache<string>
    {
        private readonly IReadOnlyState<ISimplePixelBuffer> _measurementData;
        private readonly IReadOnlyState<RescaleSlopeAndIntercept> _rescaleSlopeAndIntercept;

        public PointMeasurementText(IReadOnlyState<ISimplePixelBuffer> measurementData, IReadOnlyState<RescaleSlopeAndIntercept> rescaleSlopeAndIntercept)
        {
            _measurementData = measurementData;
            _rescaleSlopeAndIntercept = rescaleSlopeAndIntercept;
            AcceptInput("MeasurementData", _measurementData);
            AcceptInput("RescaleSlopeAndIntercept", _rescaleSlopeAndIntercept);
        }

        protected override string DoComputation()
        {
            // Two bytes a pixel, as MeasurementData renders them; the first pixel is the point.
            byte[] pixels = _measurementData.Value.CopyPixels();
            ushort storedValue = BitConverter.ToUInt16(pixels, 0);
            var rescale = _rescaleSlopeAndIntercept.Value;
            int value = (int)Math.Round(DataHelpers.StoredValueToVolumeUnits(storedValue, rescale.Slope, rescale.Intercept));
            return value.ToString(CultureInfo.CurrentUICulture) + " " + LocaleHelper.GetLocalizedModalityUnitsText(rescale.Type);
        }

        protected override bool TryDoComputationInvalidInputs(out string value)
        {
            value = Localized.InvalidString;
            return true;
        }
    }
}
