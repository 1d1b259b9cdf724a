using System;
using System.Linq;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework;
using Valvaren.Hrs.Framework.Primitives;
namespace Valvaren.Hrs.Common.Cache
{
    /// <summary>
    /// Derived state class that determines the amount of slicing to perform
    /// on a MPR from the slab thickness and the voxel dimensions.
    /// This slicing class always yields an odd sample count, with a minimum of 1
    /// when the slabThickness is 0.0
    /// </summary>
    public class OddIntegerSamplingSlabSampling : SimpleDerivedStateCache<SlabSampling>
    {
        private IReadOnlyState<double> _slabThicknessMM;
        /// <summary>
        /// The voxel size is fixed at construction; only the thickness is a tracked input.
        /// </summary>
        private double _voxelDimensionsMM;

        public OddIntegerSamplingSlabSampling(
            IReadOnlyState<double> slabThicknessMM,
            double voxelDimensionsMM)
        {
            _slabThicknessMM = slabThicknessMM;
            _voxelDimensionsMM = voxelDimensionsMM;

            AcceptInput("SlabThicknessMM", _slabThicknessMM);
        }

        protected override SlabSampling DoComputation()
        {
            var slabThickness = _slabThicknessMM.Value;

            // A negative thickness is clamped to 0 and is treated as a single plane.
            if (slabThickness < 0)
            {
                slabThickness = 0;
            }

            // Use nearest so we'll hit odd indexes as often as we can
            int numSamples = (int)Math.Round(slabThickness / _voxelDimensionsMM);

            // if you want a 0.0 slab thickness, you should get 1 sample plane.
            if (numSamples == 0)
            {
                numSamples = 1;
            }

            // Even counts are bumped up; for example 4 becomes 5, which leaves a centre sample.
            if (numSamples % 2 == 0)
            {
                numSamples++;
            }

            // The spacing is always one voxel, so the count alone sets the slab extent.
            return new SlabSampling(numSamples, 1.0f);
        }
    }
}
