/*
 * Converts a slab thickness in millimetres into a slice count and a step in voxels. The count is
 * one slice plus one more for each full 1.5 voxels of thickness, and the thickness is divided
 * evenly among the slices. A negative thickness counts as zero.
 */
using System;
using Valvaren.Hrs.Framework;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Primitives;

namespace Valvaren.Hrs.Common.Cache
{
    /// <summary>
    /// SlabSampling of the slab. If there is more than one slice in the slab, there are both end-slices, and the slices are equidistant.
    /// </summary>
    public class EvenSpacingSlabSampling : SimpleDerivedStateCache<SlabSampling>
    {
        private IReadOnlyState<double> _slabThicknessMM;
        private IReadOnlyState<double> _voxelDimensionsMM;

        public EvenSpacingSlabSampling(IReadOnlyState<double> slabThicknessMM, IReadOnlyState<double> voxelDimensionsMM)
        {
            _slabThicknessMM = slabThicknessMM;
            _voxelDimensionsMM = voxelDimensionsMM;
            this.AcceptInput("SlabThickness", _slabThicknessMM);
            this.AcceptInput("VoxelDimensions", _voxelDimensionsMM);
        }

        protected override SlabSampling DoComputation()
        {
            double slabThickness = _slabThicknessMM.Value < 0 ? 0 : _slabThicknessMM.Value;
            double slabThicknessInVoxels = slabThickness / _voxelDimensionsMM.Value;
            // Example: 6 mm at 1 mm voxels is 6 voxels, and 6 / 1.5 = 4, giving 5 slices with a
            // step of 1.2 voxels. Zero thickness gives 1 slice with a step of 0.
            int numberOfSlices = (int)Math.Truncate(slabThicknessInVoxels / 1.5) + 1;
            double slabStep = slabThicknessInVoxels / numberOfSlices;

            return new SlabSampling(numberOfSlices, (float)slabStep);
        }
    }
}
