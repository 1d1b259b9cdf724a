using System.IO;
using System.Runtime.Serialization;
using Tests.VR;
using Valvaren.Hrs;
using Xunit;

namespace Tests.Hrs005
{
    public class IntensityTransformTests
    {
        [Fact]
        public void AViewsIntensityTransformStateIsSavedAndReadBack()
        {
            var state = new ReadWriteState<IntensityTransform>(VRViewTests.Preset(FixedRangeDescriptor.CT));
            var serializer = new DataContractSerializer(typeof(ReadWriteState<IntensityTransform>));
            var stream = new MemoryStream();
            serializer.WriteObject(stream, state);
            stream.Position = 0;

            var read = (ReadWriteState<IntensityTransform>)serializer.ReadObject(stream);
            Assert.Equal(state.Value, read.Value);
            Assert.Equal(-1024, ((FixedRangeDescriptor)read.Value.RangeDescriptor).Minimum);
        }
    }
}
