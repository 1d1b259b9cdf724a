using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using Valvaren.Hrs;
using Xunit;

namespace Tests.Hrs005
{
    public class IntensityTransformTests
    {
        private static IntensityTransform Bone()
        {
            var shape = new ImmutableDictionary<double, FloatColor>(new Dictionary<double, FloatColor>
            {
                { 0.0, new FloatColor(0, 0, 0, 0) },
                { 1.0, new FloatColor(1, 1, 1, 1) }
            });
            var function = new PiecewiseLinear(shape, true, 1.0);
            return new IntensityTransform(function,
                new ImmutableDictionary<string, TransferFunction>(new Dictionary<string, TransferFunction> { { "Bone", function } }),
                GlossinessType.High, VRProjectionMode.Shaded, FixedRangeDescriptor.CT);
        }

        [Fact]
        public void AViewsIntensityTransformStateIsSavedAndReadBack()
        {
            var state = new ReadWriteState<IntensityTransform>(Bone());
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
