using System;
using Ok.Analysis;
using Ok.Analysis.Segmentation;
using Ok.Primitives;
using Ok.Rendering;
using Xunit;
using AnalysisImageStack = Ok.Analysis.ImageStack;

namespace Tests.Ok
{
    public class AnalysisTests
    {
        // A made-up 4x4x3 CT volume (rescale slope 1, intercept -1024): air around, soft tissue
        // (0 HU) in the middle of each slice, and bone (500 HU) at (1, 2) on the middle slice.
        private static ushort Raw(int x, int y, int z)
        {
            if (x == 1 && y == 2 && z == 1) return 1524;
            return (ushort)(x >= 1 && x <= 2 && y >= 1 && y <= 2 ? 1024 : 0);
        }

        private static AnalysisImageStack MakeStack()
        {
            var records = new ImageRecord[3];
            for (int z = 2; z >= 0; --z)
            {
                var pixels = new byte[32];
                for (int y = 0; y < 4; ++y)
                    for (int x = 0; x < 4; ++x)
                        BitConverter.GetBytes(Raw(x, y, z)).CopyTo(pixels, 2 * (4 * y + x));
                var image = new Image(new IntegerSize2(4, 4), new Vector3(1, 0, 0), new Vector3(0, 1, 0), new Vector3(0, 0, 1), new Vector3(0, 0, z),
                    1.0, Modality.CT, null, new GrayscalePixelFormat(2, false), pixels);
                records[2 - z] = new ImageRecord(image, z);
            }
            return new AnalysisImageStack(records);
        }

        private static void AssertMask(BitVolume mask, Func<int, int, int, bool> expected)
        {
            Assert.Equal(new[] { 4, 4, 3 }, new[] { mask.Width, mask.Height, mask.Depth });
            for (int z = 0; z < 3; ++z)
                for (int y = 0; y < 4; ++y)
                    for (int x = 0; x < 4; ++x)
                        Assert.Equal(expected(x, y, z), mask.IsSet(x, y, z));
        }

        [Fact]
        public void BodyAndBoneSegmentationsThresholdTheVolume()
        {
            var bounds = new Bounds3(new Vector3(0, 0, 0), new Vector3(4, 4, 3));
            using (var stack = MakeStack())
            using (var aborter = new global::Ok.Analysis.Aborter())
            {
                var body = (OutputDetails<BitVolume>)BodySegmentation.SegmentBody(stack, bounds, 1.0, -1024.0, 1, aborter);
                Assert.Equal(Algorithm.BodySegmentation, body.Algorithm);
                AssertMask(body.Output, (x, y, z) => Raw(x, y, z) >= 1024);

                var bone = (OutputDetails<BitVolume>)BoneSegmentation.SegmentBone(stack, bounds, 1.0, -1024.0, AnatomicalRegion.Abdomen, body.Output, 1, aborter);
                Assert.Equal(Algorithm.BoneSegmentation, bone.Algorithm);
                AssertMask(bone.Output, (x, y, z) => x == 1 && y == 2 && z == 1);
            }
        }

        [Fact]
        public void SegmentationStopsWhenAbortedAndRefusesAnUnknownRegion()
        {
            var bounds = new Bounds3(new Vector3(0, 0, 0), new Vector3(4, 4, 3));
            using (var stack = MakeStack())
            using (var aborter = new global::Ok.Analysis.Aborter())
            {
                Assert.Throws<InvalidOperationException>(() => BoneSegmentation.SegmentBone(stack, bounds, 1.0, -1024.0, (AnatomicalRegion)9, null, 1, aborter));
                aborter.Abort();
                Assert.Throws<AnalysisException>(() => BodySegmentation.SegmentBody(stack, bounds, 1.0, -1024.0, 1, aborter));
            }
        }
    }
}
