/*
 * Picks which of several precomputed slab samplings to use, based on the requested resolution, the
 * projection mode and how many voxels the slab spans. Every input state is registered with the
 * cache base class. TryDoComputation only reads the current input values and returns one of the
 * given samplings unchanged. Medium requests are raised to full before the base class handles
 * them.
 */
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Primitives;

namespace Valvaren.Hrs.Common.Cache
{
	public class AdaptiveSlabSampling : DerivedStateCache<SlabSampling>
	{
		private IReadOnlyState<SlabSampling> _aveIpSlab;
		private IReadOnlyState<SlabSampling> _thinSlab;
		private IReadOnlyState<SlabSampling> _thickSlab;
		private IReadOnlyState<SlabSampling> _lowQualitySlabSampling;
		private IReadOnlyState<ProjectionMode> _projectionMode;
		private IReadOnlyState<double> _slabThicknessMM;
		private IReadOnlyState<double> _voxelDimensionsMM;

		public AdaptiveSlabSampling(IReadOnlyState<SlabSampling> aveIPSlabSampling,
			IReadOnlyState<SlabSampling> thickNonAveIPSlabSampling,
			IReadOnlyState<SlabSampling> thinNonAveIPSlabSampling,
			IReadOnlyState<SlabSampling> lowQualitySlabSampling,
			IReadOnlyState<ProjectionMode> projectionMode,
			IReadOnlyState<double> slabThicknessMM,
			IReadOnlyState<double> voxelDimensionsMM)
			: base(UpdateType.ValidOnlyAtExactResolution, Resolution.Full,
				new[]
				{
					Resolution.Minimum
				})
		{
			_aveIpSlab = aveIPSlabSampling;
			_thickSlab = thickNonAveIPSlabSampling;
			_thinSlab = thinNonAveIPSlabSampling;
			_lowQualitySlabSampling = lowQualitySlabSampling;
			_projectionMode = projectionMode;
			_slabThicknessMM = slabThicknessMM;
			_voxelDimensionsMM = voxelDimensionsMM;

			AcceptInput("AveIpSlabSampling", _aveIpSlab);
			AcceptInput("ThickNonAveIpSlabSampling", _thickSlab);
			AcceptInput("ThinNonAveIpSlabSampling", _thinSlab);
			AcceptInput("LowQualitySlabSampling", _lowQualitySlabSampling);
			AcceptInput("ProjectionMode", _projectionMode);
			AcceptInput("SlabThickness", _slabThicknessMM);
			AcceptInput("VoxelDimensions", _voxelDimensionsMM);
		}

		/// <summary>
		/// Medium is mapped to Full here, so the base class handles a medium request as a full one.
		/// </summary>
		protected override Resolution TranslateUpdateResolution(Resolution requestedResolution)
		{
			if (requestedResolution == Resolution.Medium)
			{
				requestedResolution = Resolution.Full;
			}
			return base.TranslateUpdateResolution(requestedResolution);
		}

		protected override bool TryDoComputation(IAborter aborter, Resolution resolution, bool freshStart, out SlabSampling value)
		{
			// Any resolution other than Full, such as Minimum, gets the low quality sampling
			// whatever the projection mode.
			if (resolution != Resolution.Full)
			{
				value = _lowQualitySlabSampling.Value;
			}
			else if (_projectionMode.Value == ProjectionMode.Average)
			{
				value = _aveIpSlab.Value;
			}
			else
			{
				// Go from slabThickness and Voxel dimensions to number of slices. Then compare to 3 to determine Thin or thick.
				var result = _slabThicknessMM.Value/_voxelDimensionsMM.Value;
				// Example: a 2.0 mm slab over 0.8 mm voxels gives 2.5 slices, so thin is used. 3.0
				// mm over 1.0 mm gives exactly 3.0 and selects thick. A NaN ratio fails the
				// comparison and also selects thick.
				if (result < 3.0)
				{
					value = _thinSlab.Value;
				}
				else
				{
					value = _thickSlab.Value;
				}
			}

			return true;
		}
	}
}
