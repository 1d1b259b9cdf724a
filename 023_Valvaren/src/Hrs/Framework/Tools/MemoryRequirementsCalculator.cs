using System;

using Valvaren.Hrs.Framework.Primitives;

namespace Valvaren.Hrs.Framework.Tools
{
    /// <summary>
    /// Utility class for determine VR Render Engine memory usage
    /// </summary>
    public static class MemoryRequirementsCalculator
    {
        /// <summary>
        /// Calculate memory usage of VRRenderEngine in KiloBytes
        /// </summary>
        /// <param name="info">scan information</param>
        /// <param name="threads">number of threads used</param>
        /// <returns></returns>
        public static long CalculateWorstCaseVRMemoryRequirementsInKB(VolumeInformation info, int threads)
        {
            // Use worst case option
            #region worst case calcs
            var size = info.ImageSizeInPixels;
            // Each padded side adds the Z extent plus 40 voxels to the image side. For example, Z
            // 200 and width 512 give 752.
            var paddedK = info.ZExtentInVoxels + size.Width + 40.0;
            var paddedJ = info.ZExtentInVoxels + size.Height + 40.0;
            // Padded plane in voxels. With 752 by 752 this is 565504, kept as a double so later
            // factors do not truncate.
            var paddedImage = paddedJ * paddedK;

            // One float per padded voxel, so 565504 voxels take 2262016 bytes.
            var sizeofRawFloats = paddedImage * sizeof(float);
            // One bit per padded voxel.
            var sizeofAccept = paddedImage / 8;
            // 2 for each thread plus binarization
            double binRequireBytes = threads == 1 ? 1 : threads * 2;
            // threads / binRequireBytes is integer over double, giving 1 for one thread and 0.5
            // for more. So each binary volume is 8 or 4 bytes per voxel, whatever the thread
            // count.
            var bigBinaryVol = paddedImage * sizeof(long) * (threads / binRequireBytes);
            var bigBinaryOut = bigBinaryVol;
            double iMaxRequire = sizeofRawFloats + sizeofAccept + bigBinaryVol + bigBinaryOut;
            // skip 6 short

            var numSubCubes =
                Math.Ceiling(info.ZExtentInVoxels/32.0)*Math.Ceiling(size.Width/32.0)*Math.Ceiling(size.Height/32.0);
            // A fixed byte count per 32-cube subcube. Each axis is rounded up, so a partial cube
            // counts as a whole one.
            var sizeofSubcubeHighBin = numSubCubes*35968.0;
            // need 3 because binary volume can be max 3 times larger than data volume
            double 
                data = info.ZExtentInVoxels * size.Area() / 8.0; 
            #endregion
            
            // All the terms are in bytes, so dividing by 1024 gives KiB. The data volume is
            // counted three times.
            var total = (iMaxRequire + sizeofSubcubeHighBin + data * 3.0) / 1024;

            // Rounded up so the estimate never falls below the computed need.
            return (long)Math.Ceiling(total);
        }
    }
}
