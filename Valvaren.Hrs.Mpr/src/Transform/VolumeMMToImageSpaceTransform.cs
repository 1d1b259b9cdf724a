/*
 * Builds a state for the transform from volume millimetres to image space. It scales by one over
 * the voxel size, so 0.5 mm voxels give a factor of 2, then connects that with the volume-to-image
 * transform.
 */
using Valvaren.Hrs.Common.Tools;
using Valvaren.Hrs.Framework.Cache;

namespace Valvaren.Hrs.Mpr.Transform
{
    public static class VolumeMMToImageSpaceTransform
    {
        public static IReadOnlyState<Matrix44> Create(IReadOnlyState<double> voxelDimensionInMMState, IReadOnlyState<Matrix44> volumeToImageTransformState)
        {
            var volumeToImageMMTransformState = voxelDimensionInMMState.Derived(fromVoxelsToMM => Matrix44.Scale(Vector3.Fill(1.0 / fromVoxelsToMM)));
            return TransformStateHelpers.ConnectSpaces(volumeToImageMMTransformState, volumeToImageTransformState);
        }
    }
}
