/*
 * Turns drag increments into a slab thickness for this view. Each increment adds or removes two
 * slice spacings around the thickness at the start of the drag.
 */
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Mpr.Control
{
    public class SprSlabThicknessOverlay : SlabThicknessOverlayBase
    {
        private const double SliceIncrementMultiplier = 2.0;

        private readonly IInvalidatingReadOnlyState<double> _sliceSpacing;

        public SprSlabThicknessOverlay(IReadOnlyState<double> slabThickness, IReadOnlyState<double> sensitivity, IInvalidatingReadOnlyState<double> sliceSpacing)
            : base(slabThickness, sensitivity)
        {
            PreconditionHelper.CheckNotNull(sliceSpacing, "sliceSpacing");
            _sliceSpacing = sliceSpacing;
        }

        protected override double UpdatedSlabThickness(int increments)
        {
            if (increments == 0)
            {
                return InitialSlabThickness;    // Back to the original thickness, rather than a minimal thickness which would be back around the center slice.
            }

            // Two slices per step keep an odd slice count odd. With a 5 mm start and 1.0 mm
            // spacing, 3 increments give 11 mm and -1 gives 3 mm.
            return InitialSlabThickness + increments * _sliceSpacing.Value * SliceIncrementMultiplier;
        }
    }
}
