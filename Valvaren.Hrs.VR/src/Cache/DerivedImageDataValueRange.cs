/*
 * Derives the image data value range from the current window level and the rescale slope and
 * intercept, leaving the arithmetic to DataHelpers.RangeFor.
 */
using System;

using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Cache;

namespace Valvaren.Hrs.VR.Cache
{
    public class DerivedImageDataValueRange : SimpleDerivedStateCache<Range>
    {
        private readonly IReadOnlyState<RescaleSlopeAndIntercept> _rescaleSlopeAndIntercept;
        private readonly IReadOnlyState<WindowLevel> _windowLevel;

        /// <summary>
        /// Neither argument is checked here. Both are registered as inputs exactly as they are
        /// passed in, window level first.
        /// </summary>
        public DerivedImageDataValueRange(IReadOnlyState<WindowLevel> windowLevel,
            IReadOnlyState<RescaleSlopeAndIntercept> rescaleSlopeAndIntercept)
        {
            _rescaleSlopeAndIntercept = rescaleSlopeAndIntercept;
            _windowLevel = windowLevel;

            AcceptInput("WindowLevel", _windowLevel);
            AcceptInput("RescaleSlopeAndIntercept", _rescaleSlopeAndIntercept);
        }

        protected override Range DoComputation()
        {
            return DataHelpers.RangeFor(_windowLevel.Value, _rescaleSlopeAndIntercept.Value);
        }
    }
}
