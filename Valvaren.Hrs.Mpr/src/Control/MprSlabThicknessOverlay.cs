namespace Valvaren.Hrs.Mpr.Control
{
    using System;
    using System.Collections.Generic;
    using Valvaren.Hrs.Mpr.Control.Helpers;
    using Valvaren.Hrs.Framework.Tools;
    using Valvaren.Hrs.Framework.Cache;

    /// <summary>
    /// Manages the SlabThickness in Native MPR mode.
    /// </summary>
    public class MprSlabThicknessOverlay : SlabThicknessOverlayBase
    {
        // Constants for speeding up SlabThickness
        private static readonly List<SlabThicknessFactor> _SlabThicknessFactors =
             new List<SlabThicknessFactor>
             {
                new SlabThicknessFactor(10.0, 0.5),
                new SlabThicknessFactor(20.0, 1.0),
                new SlabThicknessFactor(30.0, 2.0)
             };

        private readonly IReadOnlyState<double> _voxelDimensionMM;

        public MprSlabThicknessOverlay(IReadOnlyState<double> slabThickness, IReadOnlyState<double> sensitivity, IReadOnlyState<double> voxelDimensionMM)
            : base(slabThickness, sensitivity)
        {
            PreconditionHelper.CheckNotNull(voxelDimensionMM, "voxelDimensionMM");

            _voxelDimensionMM = voxelDimensionMM;
        }

        /// <summary>
        /// Calculates the updated SlabThickness.
        /// </summary>
        /// <param name="increments">The number of increment steps from the initial value.</param>
        /// <returns>The slab thickness represented by the current increment number.</returns>
        protected override double UpdatedSlabThickness(int increments)
        {
            double updatedSlabThickness = InitialSlabThickness;
            bool decrement = increments < 0;

            increments = Math.Abs(increments);

            if (increments > 0)
            {
                double voxelDimensionMM = _voxelDimensionMM.Value;
                for (int costep = 0; costep < increments; costep++)
                {
                    // Only the first upward step from a slab no thicker than one voxel snaps to
                    // the voxel size.
                    if (costep == 0 && InitialSlabThickness <= voxelDimensionMM && voxelDimensionMM != 0.0
                        && !decrement)
                    {
                        // the first increment from within a voxel goes to the voxel dimension rounded to half a mm,
                        // then the standard increments follow.
                        double newSlab = Math.Round(voxelDimensionMM * 2.0) / 2;
                        if (newSlab == updatedSlabThickness)
                        {
                            // If the snap would not change the value, a normal step is taken
                            // instead, so the increment is never lost.
                            newSlab += DetermineFactor(updatedSlabThickness, _SlabThicknessFactors);
                        }

                        updatedSlabThickness = newSlab;
                    }
                    else
                    {
                        // get an increment that depends on volume thickness
                        updatedSlabThickness += DetermineFactor(updatedSlabThickness, _SlabThicknessFactors)
                            * (decrement ? -1 : 1);
                    }
                }
            }

            return updatedSlabThickness;
        }

        /// <summary>
        /// Determines the factor by which we should increase or decrease the
        /// SlabThickness when the SlabThickness is increased or decreased.
        /// </summary>
        /// <param name="value">SlabThickness value to test.</param>
        /// <param name="factors">Slab thickness factor array to check.</param>
        /// <returns>The factor by which we should increase or decrease the SlabThickness.</returns>
        private static double DetermineFactor(double value, IList<SlabThicknessFactor> factors)
        {
            // Values above the last threshold get the largest factor, values between two
            // thresholds get the upper one's factor, and anything below the second threshold falls
            // through to factors[0]. For example, 25 gives 2.0 and 15 gives 1.0.
            for (int i = factors.Count - 1; i >= 1; i--)
            {
                if (value > factors[i].Threshold)
                {
                    return factors[i].Factor;
                }

                if (value <= factors[i].Threshold)
                {
                    if (value >= factors[i - 1].Threshold)
                    {
                        return factors[i].Factor;
                    }
                }
            }

            return factors[0].Factor;
        }
    }
}
