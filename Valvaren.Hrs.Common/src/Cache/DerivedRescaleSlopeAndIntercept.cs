using System;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Common.Cache
{
    /// <summary>
    /// The rescale slope and intercept that map the volume service's stored values to volume units:
    /// the volume's own (slope 1 and intercept 0 where it has none), with the intercept moved down
    /// by 32768 slopes when the original pixel data was signed (the service stores it shifted into
    /// unsigned words).
    /// </summary>
    public class DerivedRescaleSlopeAndIntercept : SimpleDerivedStateCache<RescaleSlopeAndIntercept>
    {
        private readonly IReadOnlyState<double?> _rescaleSlope;
        private readonly IReadOnlyState<double?> _rescaleIntercept;
        private readonly RescaleType _rescaleType;
        private readonly IReadOnlyState<bool> _originalPixelDataIsSigned;

        public DerivedRescaleSlopeAndIntercept(IReadOnlyState<double?> rescaleSlope, IReadOnlyState<double?> rescaleIntercept,
            RescaleType rescaleType, IReadOnlyState<bool> originalPixelDataIsSigned)
        {
            _rescaleSlope = PreconditionHelper.CheckNotNull(rescaleSlope, "rescaleSlope");
            _rescaleIntercept = PreconditionHelper.CheckNotNull(rescaleIntercept, "rescaleIntercept");
            _originalPixelDataIsSigned = PreconditionHelper.CheckNotNull(originalPixelDataIsSigned, "originalPixelDataIsSigned");
            _rescaleType = rescaleType;

            AcceptInput("RescaleSlope", _rescaleSlope);
            AcceptInput("RescaleIntercept", _rescaleIntercept);
            AcceptInput("OriginalPixelDataIsSigned", _originalPixelDataIsSigned);
        }

        protected override RescaleSlopeAndIntercept DoComputation()
        {
            return RescaleSlopeAndInterceptHelpers.AdjustedRescaleSlopeAndIntercept(_originalPixelDataIsSigned.Value,
                _rescaleSlope.Value ?? 1.0, _rescaleIntercept.Value ?? 0.0, _rescaleType);
        }
    }
}
