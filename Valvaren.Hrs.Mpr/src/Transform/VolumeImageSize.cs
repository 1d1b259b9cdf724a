/*
 * Caches the physical extent of the volume's image in millimetres, derived from its pixel size and
 * the voxel dimension. Only the voxel dimension is registered as an input of the cache.
 */
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Mpr.Transform
{
    public class VolumeImageSize : SimpleDerivedStateCache<Size2>
    {
        private readonly IReadOnlyState<double> _voxelDimensionMM;
        private readonly IVolume3d _volume;
        
        public VolumeImageSize(IVolume3d volume, IReadOnlyState<double> voxelDimensionMM)
        {
            PreconditionHelper.CheckNotNull(volume, "volume");
            PreconditionHelper.CheckNotNull(voxelDimensionMM, "voxelDimensionMM");
            _volume = volume;
            _voxelDimensionMM = voxelDimensionMM;
            AcceptInput("VoxelDimensionMM", _voxelDimensionMM);
        }

        protected override Size2 DoComputation()
        {
            var size = _volume.ImageSizeInPixels;
            var voxelDim = _voxelDimensionMM.Value;
            // Subtracting one counts the intervals between pixels: 512 by 256 pixels at 0.5 mm
            // gives 255.5 by 127.5 mm.
            return new Size2((size.Width-1)*voxelDim, (size.Height-1)*voxelDim);
        }
    }
}
