/*
 * Configures adaptive slab sampling for MPR views. It hands the base class four sampling
 * strategies (even spacing, integer sampling, extents spacing and low quality), each built on the
 * same slab thickness and voxel size states. The projection mode and those same two states are
 * passed along as well.
 */
using Valvaren.Hrs.Common.Model;
using Valvaren.Hrs.DomainObjects.Primitives;
using Valvaren.Hrs.Common.Tools;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework;

namespace Valvaren.Hrs.Common.Cache
{
    public class MprAdaptiveSlabSampling : AdaptiveSlabSampling
    {
        public MprAdaptiveSlabSampling(
            IReadOnlyState<ProjectionMode> projectionMode,
            IReadOnlyState<double> slabThicknessMM,
            IReadOnlyState<double> voxelDimensionsMM)
            : base(
                new EvenSpacingSlabSampling(slabThicknessMM, voxelDimensionsMM),
                new IntegerSamplingSlabSampling(slabThicknessMM, voxelDimensionsMM),
                new ExtentsSpacingSlabSampling(slabThicknessMM, voxelDimensionsMM),
                new LowQualitySlabSampling(slabThicknessMM, voxelDimensionsMM),
                projectionMode,
                slabThicknessMM,
                voxelDimensionsMM)
        {
        }
    }
}
