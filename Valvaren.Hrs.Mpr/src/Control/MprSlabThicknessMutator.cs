using System;

using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Mpr.Control;

namespace Valvaren.Hrs.Mpr.Control
{
    public class MprSlabThicknessMutator : ISlabThicknessMutator
    {
        public MprSlabThicknessMutator(
            IReadWriteState<double> slabThickness,
            IReadOnlyState<double> maximumSlabThickness,
            IReadOnlyState<double> minimumSlabThickness
            )
        {
            PreconditionHelper.CheckNotNull(slabThickness, "slabThickness");
            PreconditionHelper.CheckNotNull(maximumSlabThickness, "maximumSlabThickness");
            PreconditionHelper.CheckNotNull(minimumSlabThickness, "minimumSlabThickness");

            _slabThickness = slabThickness;
            _maximumSlabThickness = maximumSlabThickness;
            _minimumSlabThickness = minimumSlabThickness;
        }

        /// <summary>
        /// Uses a constrained value, possibly zero (zero returns to no slab mode).
        /// </summary>
        /// <param name="slabThickness">In mm</param>
        public void SetSlabThickness(double slabThickness)
        {
            // The stored value is always constrained; callers never write the raw request.
            _slabThickness.Value = ConstrainedSlabThickness(slabThickness, _maximumSlabThickness.Value, _minimumSlabThickness.Value);
        }

        /// <summary>
        /// Maps requested slab thickness to slab thickness.
        /// </summary>
        /// <param name="requestedSlabThickness">Requested slab thickness</param>
        /// <param name="maximum">Largest allowable slab thickness</param>
        /// <param name="minimum">Smallest allowable slab thickness. The slider at some wft value
        /// shows a max size stop, here you've chosen a slab size between pixels, pick the one closest
        /// to what you chose to keep the wysiwyg feel.</param>
        /// <remarks>This is a total hack but works for the current version.</remarks>
        /// <returns>wysiwyg slab thickness value.</returns>
        public static double ConstrainedSlabThickness(double requestedSlabThickness, double maximum, double minimum)
        {
            if (requestedSlabThickness <= minimum)
            {
                return 0.0;
            }
            if (requestedSlabThickness >= maximum)
            {
                return maximum;
            }
            // Math.Round uses banker's rounding here, so 1.25 * 2 = 2.5 rounds to 2, giving 1.0.
            double slabThickness = Math.Round(requestedSlabThickness * 2) / 2;
            double minDelta = Math.Abs(requestedSlabThickness - minimum);
            double slabDelta = Math.Abs(requestedSlabThickness - slabThickness);
            return minDelta <= slabDelta ? 0.0 : slabThickness;
        }

        private readonly IReadWriteState<double> _slabThickness;
        private readonly IReadOnlyState<double> _maximumSlabThickness;
        private readonly IReadOnlyState<double> _minimumSlabThickness;
    }
}
