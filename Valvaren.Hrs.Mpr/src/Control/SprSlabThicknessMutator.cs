/*
 * Limits a requested slab thickness to what this view can show. A request thinner than three
 * slices falls back to one slice spacing. Otherwise the request becomes an odd number of slices,
 * and the maximum thickness is cut to the largest odd slice count that fits. The result is clamped
 * to lie between one slice spacing and that cut maximum. Only the final value is written to the
 * shared thickness state.
 */
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Mpr.Control
{
    public class SprSlabThicknessMutator : ISlabThicknessMutator
    {
        private const double MinimumNumberOfSlices = 3.0;

        private readonly IReadWriteState<double> _slabThickness;
        private readonly IReadOnlyState<double> _maximumSlabThickness;
        private readonly IInvalidatingReadOnlyState<double> _sliceSpacing;

        public SprSlabThicknessMutator(IReadWriteState<double> slabThickness, IReadOnlyState<double> maximumSlabThickness, IInvalidatingReadOnlyState<double> sliceSpacing)
        {
            PreconditionHelper.CheckNotNull(slabThickness, "slabThickness");
            PreconditionHelper.CheckNotNull(maximumSlabThickness, "maximumSlabThickness");
            PreconditionHelper.CheckNotNull(sliceSpacing, "sliceSpacing");

            _slabThickness = slabThickness;
            _maximumSlabThickness = maximumSlabThickness;
            _sliceSpacing = sliceSpacing;
        }

        public void SetSlabThickness(double slabThickness)
        {
            _slabThickness.Value = ConstrainedSlabThickness(slabThickness, _maximumSlabThickness.Value, _sliceSpacing.Value);
        }

        private static double ConstrainedSlabThickness(double slabThickness, double maximumSlabThickness, double sliceSpacing)
        {
            double minimumSlabThickness = sliceSpacing * MinimumNumberOfSlices;
            // With 1.0 mm spacing, a request of 2.5 mm is under the 3.0 mm minimum and returns 1.0
            // mm.
            if (slabThickness < minimumSlabThickness)
            {
                return sliceSpacing;
            }

            double nominalSlabThickness = RoundToNearestIncrement(slabThickness, sliceSpacing);
            double maximumUniformSlabThickness = RoundToNearestIncrement(maximumSlabThickness, sliceSpacing);
            // Rounding can go above the limit: a 10 mm maximum at 1.0 mm spacing rounds to 11
            // slices, and removing two slices gives 9 mm, which is still odd.
            if (maximumUniformSlabThickness > maximumSlabThickness)
            {
                maximumUniformSlabThickness -= sliceSpacing * 2;
            }
            
            // A 20 mm request rounds to 21 mm and is clamped to 9 mm.
            return Valvaren.Hrs.Helpers.Clamp(nominalSlabThickness, sliceSpacing, maximumUniformSlabThickness);
        }

        private static double RoundToNearestIncrement(double slabThickness, double sliceSpacing)
        {
            double numberOfSlices = slabThickness / sliceSpacing;
            int nominalNumberOfSlices = RoundToNearestOddWholeNumber(numberOfSlices);
            return sliceSpacing * nominalNumberOfSlices;
        }

        private static int RoundToNearestOddWholeNumber(double value)
        {
            // Floors to the odd number at or below: 4.6 and 5.9 both give 5, while 6.0 gives 7.
            return 2 * (int)System.Math.Floor(value / 2) + 1;
        }
    }
}
