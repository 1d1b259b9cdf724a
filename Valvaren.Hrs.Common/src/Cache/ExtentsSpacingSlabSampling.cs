using System;
using Valvaren.Hrs.Framework;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Primitives;

namespace Valvaren.Hrs.Common.Cache
{
    /// <summary>
    /// Slab sampling of the slab. There will most definitly will be a slice at the slab's start. This fist slice will also not be
    /// a part of the computed affine step. The computed affine step will over step the last slice. It might lande before, exactly on,
    /// or after the slab end.
    /// 
    /// For use with DRR.
    /// </summary>
    /// <see cref="Valvaren.Hrs.Framework.Primitives.SlabSampling"/>
    /// <see cref="PatientDrrCalculator.ProjectionFunctionAtPixel(Ray, double, int, SlabSampling)"/>
    public class ExtentsSpacingSlabSampling : SimpleDerivedStateCache<SlabSampling>
    {
        private IReadOnlyState<double> _slabThicknessMM;
        private IReadOnlyState<double> _voxelDimensionsMM;

        public ExtentsSpacingSlabSampling(IReadOnlyState<double> slabThicknessMM, IReadOnlyState<double> voxelDimensionsMM)
        {
            _slabThicknessMM = slabThicknessMM;
            _voxelDimensionsMM = voxelDimensionsMM;
            this.AcceptInput("SlabThickness", _slabThicknessMM);
            this.AcceptInput("VoxelDimension", _voxelDimensionsMM);
        }

        /// <summary>
        /// Example: 6 mm slab, 1 mm voxels gives 6 voxels, truncate(4)+2 = 6 slices, step 1.0
        /// voxel, so the steps after the first slice cover 6 voxels and reach the slab end.
        /// </summary>
        protected override SlabSampling DoComputation()
        {
            double slabThickness = _slabThicknessMM.Value;
            // Zero or negative thickness samples only the slab start, with no step.
            if (slabThickness <= 0)
            {
                return new SlabSampling(1,0);
            }

            double slabThicknessInVoxels = slabThickness / _voxelDimensionsMM.Value;
            // The +2 (not +1 as in even spacing) keeps at least two slices for any positive
            // thickness.
            int numberOfSlices = (int)Math.Truncate(slabThicknessInVoxels / 1.5) + 2;
            double slabStep = slabThicknessInVoxels / numberOfSlices;

            return new SlabSampling(numberOfSlices, (float)slabStep);
        }
    }
}
