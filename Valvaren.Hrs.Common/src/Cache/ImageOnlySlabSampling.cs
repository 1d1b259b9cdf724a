/*
 * Derives a slab sampling for image-only display. The slice count is the number of whole slice
 * spacings that fit in the slab thickness, forced to an odd number, and the step is the slice
 * spacing in voxel units. Counts of one or less fall back to a shared single-slice sampling.
 */
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Tools;
using System;

namespace Valvaren.Hrs.Common.Cache
{
	public class ImageOnlySlabSampling : SimpleDerivedStateCache<SlabSampling>
	{
		private readonly IReadOnlyState<double> _sliceSpacingMM;
		private readonly IReadOnlyState<double> _slabThicknessMM;
		private readonly IReadOnlyState<double> _voxelDimensionsMM;
		private static readonly SlabSampling _SingleSliceSampling = new SlabSampling(1, 0.0f);

		public ImageOnlySlabSampling(IReadOnlyState<double> sliceSpacingMM, IReadOnlyState<double> slabThicknessMM, IReadOnlyState<double> voxelDimensionsMM)
		{
			PreconditionHelper.CheckNotNull(sliceSpacingMM, "sliceSpacingMM");
			PreconditionHelper.CheckNotNull(slabThicknessMM, "slabThicknessMM");
			PreconditionHelper.CheckNotNull(voxelDimensionsMM, "voxelDimensionsMM");
			_sliceSpacingMM = sliceSpacingMM;
			_slabThicknessMM = slabThicknessMM;
			_voxelDimensionsMM = voxelDimensionsMM;

			AcceptInput("SliceSpacingMM", _sliceSpacingMM);
			AcceptInput("SlabThickness", _slabThicknessMM);
			AcceptInput("VoxelDimensionsMM", _voxelDimensionsMM);
		}

		protected override SlabSampling DoComputation()
		{
			var sliceSpacingMM = _sliceSpacingMM.Value;
			var slabCount = (int)Math.Truncate((_slabThicknessMM.Value/sliceSpacingMM));

			// Example: a 4.0 mm thickness at 1.0 mm spacing gives 4, lowered to 3, and with 0.5 mm
			// voxels the step is 2.0. A zero count becomes -1 and falls to the single-slice case.
			if (slabCount % 2 == 0)
			{
				--slabCount;
			}

			if (slabCount <= 1)
			{
				return _SingleSliceSampling;
			}

			var slabStep = (float)(sliceSpacingMM / _voxelDimensionsMM.Value);
			return new SlabSampling(slabCount, slabStep);
		}
	}
}
