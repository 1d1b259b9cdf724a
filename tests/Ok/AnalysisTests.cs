/*
 * Builds a tiny synthetic 4 by 4 by 3 CT volume and checks that segmentation refuses bad requests.
 * Bone segmentation refuses an unknown anatomical region, and body segmentation refuses to run
 * once the aborter has fired.
 */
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
        // A made-up 4x4x3 CT volume.
        private static AnalysisImageStack MakeStack()
        {
            var records = new ImageRecord[3];
            // Slices are built from z = 2 down to 0 and stored at index 2 - z, so index 0 holds z
            // = 2 and index 2 holds z = 0.
            for (int z = 2; z >= 0; --z)
            {
                // 32 bytes is 4 by 4 pixels at the 2 bytes per pixel of the grayscale format used
                // below.
                var pixels = new byte[32];
                var image = new Image(new IntegerSize2(4, 4), new Vector3(1, 0, 0), new Vector3(0, 1, 0), new Vector3(0, 0, 1), new Vector3(0, 0, z),
                    1.0, Modality.CT, null, new GrayscalePixelFormat(2, false), pixels);
                records[2 - z] = new ImageRecord(image, z);
            }
            return new AnalysisImageStack(records);
        }

        [Fact]
        public void SegmentationStopsWhenAbortedAndRefusesAnUnknownRegion()
        {
            var bounds = new Bounds3(new Vector3(0, 0, 0), new Vector3(4, 4, 3));
            using (var stack = MakeStack())
            using (var aborter = new global::Ok.Analysis.Aborter())
            {
                // The aborter has not fired yet, so this exception comes from region value 9 and
                // not from an abort.
                Assert.Throws<InvalidOperationException>(() => BoneSegmentation.SegmentBone(stack, bounds, 1.0, -1024.0, (AnatomicalRegion)9, null, 1, aborter));
                aborter.Abort();
                Assert.Throws<AnalysisException>(() => BodySegmentation.SegmentBody(stack, bounds, 1.0, -1024.0, 1, aborter));
            }
        }
    }
}
