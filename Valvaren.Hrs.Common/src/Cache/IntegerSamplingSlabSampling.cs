using System;
using Valvaren.Hrs.Framework;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Primitives;

namespace Valvaren.Hrs.Common.Cache
{
    /// <summary>
    /// Slab sampling of the slab, always using integer samples.
    /// There is more than one slice only if the slab is at least as thick as a voxel.
    /// </summary>
    public class IntegerSamplingSlabSampling : SimpleDerivedStateCache<SlabSampling>
    {
        private IReadOnlyState<double> _slabThicknessMM;
        private IReadOnlyState<double> _voxelDimensionsMM;

        public IntegerSamplingSlabSampling(IReadOnlyState<double> slabThicknessMM, IReadOnlyState<double> voxelDimensionsMM)
        {
            _slabThicknessMM = slabThicknessMM;
            _voxelDimensionsMM = voxelDimensionsMM;
            this.AcceptInput("SlabThickness", _slabThicknessMM);
            this.AcceptInput("VoxelDimensions", _voxelDimensionsMM);
        }

        /// <summary>
        /// Step is always one voxel. Thickness rounds to the nearest voxel count: 2.4 voxels
        /// gives 2 slices, 2.6 gives 3. Below one voxel, a single slice.
        /// </summary>
        protected override SlabSampling DoComputation()
        {
            double slabThickness = _slabThicknessMM.Value < 0 ? 0 : _slabThicknessMM.Value;
            double slabThicknessInVoxels = slabThickness / _voxelDimensionsMM.Value;
            return slabThicknessInVoxels < 1 ? new SlabSampling(1, 1.0f) : new SlabSampling((int)Math.Truncate(slabThicknessInVoxels + 0.5), 1.0f);
        }
    }
}
