using System;
using Valvaren.Hrs.Framework;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Primitives;

namespace Valvaren.Hrs.Common.Cache
{
    /// <summary>
    /// Slab sampling of the slab. There will most definitly will be a slice at the slab start. And if there are any slabs at all, the last slice will be at the eends end.
    /// The sampling is made less quality by subsampling by a factor of 4. 
    /// 
    /// For use with DRR.
    /// </summary>
    /// <see cref="Valvaren.Hrs.Framework.Primitives.SlabSampling"/>
    /// <see cref="PatientDrrCalculator.ProjectionFunctionAtPixel(Ray, double, int, SlabSampling)"/>
    public class LowQualitySlabSampling : SimpleDerivedStateCache<SlabSampling>
    {
        private const double _SubSamplingFactor = 4.0;
        private IReadOnlyState<double> _slabThicknessMM;
        private IReadOnlyState<double> _voxelDimensionsMM;
        
        public LowQualitySlabSampling(IReadOnlyState<double> slabThicknessMM, IReadOnlyState<double> voxelDimensionsMM)
        {
            if (slabThicknessMM == null)
            {
                throw new ArgumentNullException("slabThicknessMM");
            }

            if(voxelDimensionsMM == null)
            {
                throw new ArgumentNullException("voxelDimensionsMM");
            }

            _slabThicknessMM = slabThicknessMM;
            _voxelDimensionsMM = voxelDimensionsMM;
            this.AcceptInput("SlabThickness", _slabThicknessMM);
            this.AcceptInput("VoxelDimensions", _voxelDimensionsMM);
        }

        /// <summary>
        /// Negative thickness is clamped to zero.
        /// </summary>
        protected override SlabSampling DoComputation()
        {
            double slabThickness = _slabThicknessMM.Value;
            if (slabThickness < 0)
            {
                slabThickness = 0;
            }
            
            double slabThicknessInVoxels = slabThickness / _voxelDimensionsMM.Value;
            // A quarter of the even-spacing slice count, plus one. Example: 30 voxels gives
            // truncate(20)/4 = 5, so 6 slices and step 30/5 = 6 voxels, placing the last slice at
            // the slab end.
            int numberOfSlices = (int)(Math.Truncate(slabThicknessInVoxels / 1.5)/_SubSamplingFactor) + 1;
            // Below 6 voxels (1.5 x 4) only one slice remains; returning here also avoids the
            // divide by numberOfSlices - 1 = 0.
            if (numberOfSlices == 1)
            {
                return new SlabSampling(1, 0);
            }

            float slabStep = (float)(slabThicknessInVoxels / (numberOfSlices - 1));

            return new SlabSampling(numberOfSlices, slabStep);
        }
    }
}
