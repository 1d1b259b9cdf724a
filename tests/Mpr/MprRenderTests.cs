/*
 * Checks that a SixteenBitMprRenderedImage carries the projection mode and the slice count from
 * MprAdaptiveSlabSampling into its render requests. RecordingRenderer logs each reset, and each
 * request as size, mode and slice count, returning no buffer.
 */
using System.Collections.Generic;
using Valvaren.Hrs;
using Valvaren.Hrs.Common.Cache;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Services;
using Valvaren.Hrs.Mpr.Cache;
using Xunit;
using IntegerSize2 = Ok.Primitives.IntegerSize2;

namespace Tests.Mpr
{
    public class MprRenderTests
    {
        // The volume service's MPR renderer, reduced to what the image asks of it.
        private class RecordingRenderer : IAbortableRenderMprClient
        {
            public readonly List<string> Requests = new List<string>();
            public IBuffer<ushort> RenderMpr(int width, int height, Matrix44 volumeToViewTransform, ProjectionMode slabRenderingMode, int sliceCount, float sliceSpacingVoxels)
            {
                Requests.Add(width + "x" + height + " " + slabRenderingMode + " " + sliceCount);
                return null;
            }
            public void Abort() { }
            public void Reset() { Requests.Add("reset"); }
        }

        [Fact]
        public void SlabThicknessAndProjectionReachTheRenderRequest()
        {
            var renderer = new RecordingRenderer();
            var projection = new ReadWriteState<ProjectionMode>(ProjectionMode.Average);
            var slabThickness = new ReadWriteState<double>(0);
            var voxel = new ReadWriteState<double>(1);
            // The image is 8 by 4 with 1 in the voxel state; the slab starts at 0 with an average
            // projection.
            var image = new SixteenBitMprRenderedImage(renderer, new ReadWriteState<IntegerSize2>(new IntegerSize2(8, 4)), projection,
                new ReadWriteState<VolumeProperties>(), new ReadWriteState<Matrix44>(Matrix44.Identity),
                new MprAdaptiveSlabSampling(projection, slabThickness, voxel), new ReadWriteState<int>(1), new ReadWriteState<bool>(false));

            image.GetValueForResolution(Resolution.Full);
            // Both inputs change between renders, and the second full-resolution render must pick
            // up both.
            slabThickness.Value = 9;
            projection.Value = ProjectionMode.Maximum;
            image.GetValueForResolution(Resolution.Full);

            // Each render is preceded by a reset. A slab of 0 gives 1 slice, and a slab of 9
            // against a voxel value of 1 gives 9 slices with the maximum projection.
            Assert.Equal(new[] { "reset", "8x4 Average 1", "reset", "8x4 Maximum 9" }, renderer.Requests);
        }
    }
}
