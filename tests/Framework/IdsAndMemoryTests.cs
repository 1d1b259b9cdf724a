/*
 * Checks that a ToolId survives a DataContract round trip with equality and hash kept, and that
 * volume identity states match as dictionary keys whatever the order of their images. Also checks
 * the worst-case VR memory estimate for a 512 x 512 x 100 CT volume with one, four and eight
 * threads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using Ok.Primitives;
using Valvaren.Hrs;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Tools;
using Xunit;
using Vector3 = Valvaren.Hrs.Vector3;

namespace Tests.Framework
{
    public class IdsAndMemoryTests
    {
        [Fact]
        public void AToolIdRoundTripsThroughItsDataContract()
        {
            var id = new ToolId("Tool.Sculpt.InsideShape");
            var serializer = new DataContractSerializer(typeof(ToolId));
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, id);
                stream.Position = 0;
                var read = (ToolId)serializer.ReadObject(stream);

                Assert.Equal("Tool.Sculpt.InsideShape", read.Id);
                // The == operator compares by id, so the deserialized copy equals the original.
                Assert.True(read == id);
                Assert.Equal(id.GetHashCode(), read.GetHashCode());
                Assert.False(read == new ToolId("Tool.Sculpt.OutsideShape"));
            }
        }

        [Fact]
        public void VolumeIdentityStatesOfTheSameImagesFindEachOtherAsKeys()
        {
            // b and c share a UID and differ only in the first argument, so all three are distinct
            // images.
            ImageId a = new ImageId(0, "1.2.3.1"), b = new ImageId(0, "1.2.3.2"), c = new ImageId(1, "1.2.3.2");
            var loaded = new Dictionary<VolumeIdentity.State, string> { { new VolumeIdentity.State(new[] { a, b, c }), "loaded" } };

            // The same three images in another order must give an equal key.
            Assert.True(loaded.ContainsKey(new VolumeIdentity.State(new[] { c, a, b })));
            // A subset of the images is not equal to the key.
            Assert.False(loaded.ContainsKey(new VolumeIdentity.State(new[] { a, b })));
        }

        [Fact]
        public void VRMemoryRequirementsFollowTheVolumeAndTheThreadCount()
        {
            // 512 x 512 images, 100 voxels deep: padded planes of 652 x 652 voxels, 4 x 16 x 16
            // subcubes of 32 voxels, and the data volume (one bit a voxel) counted three times.
            var volume = new VolumeInformation(Guid.NewGuid(), 1, 51200, new IntegerSize2(512, 512), 0.5,
                new Vector3(0, 0, 0), 100, Modalities.CT, new RescaleSlopeAndIntercept(1, -1024, RescaleType.HounsfieldUnits),
                AnatomicalRegion.All, false, new ImmutableCollection<ImageId>(new ImageId[0]));

            // One thread: 8 bytes a padded voxel for each of the two binary volumes.
            Assert.Equal(53923, MemoryRequirementsCalculator.CalculateWorstCaseVRMemoryRequirementsInKB(volume, 1));
            // More threads: 4 bytes a padded voxel, whatever their number.
            Assert.Equal(50602, MemoryRequirementsCalculator.CalculateWorstCaseVRMemoryRequirementsInKB(volume, 4));
            // Four and eight threads give the same figure, so only one thread versus several
            // matters. One thread costs 3321 KB more: 53923 against 50602.
            Assert.Equal(50602, MemoryRequirementsCalculator.CalculateWorstCaseVRMemoryRequirementsInKB(volume, 8));
        }
    }
}
