/*
 * Checks how an aspect ratio is fitted inside an integer size, and how colors pack in the 32-, 24-
 * and 16-bit RGB layouts. It also checks that pixel formats survive a BinaryFormatter round trip
 * and still pack the same way afterwards.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Ok.Primitives;
using Ok.Rendering;
using Xunit;

namespace Tests.Ok
{
    public class PrimitivesTests
    {
        [Fact]
        public void MaximalSubsetFitsTheAspectInsideTheSize()
        {
            // A 200 by 100 size with aspect 1.0 gives the largest square, 100 by 100; a 2:1 aspect
            // inside 100 by 200 is limited by width, giving 100 by 50.
            Assert.Equal(new IntegerSize2(100, 100), new IntegerSize2(200, 100).MaximalSubset(1.0));
            Assert.Equal(new IntegerSize2(100, 50), new IntegerSize2(100, 200).MaximalSubset(new IntegerSize2(2, 1)));
            Assert.Throws<ArgumentException>(() => new IntegerSize2(10, 10).MaximalSubset(new IntegerSize2(0, 5)));
        }

        [Fact]
        public void PackAndUnpackKeepChannelsInThirtyTwoAndTwentyFourBitPackings()
        {
            var argb = new RGBPixelFormat(RGBPackingFormat.ARGB32);
            int packed = argb.PackColor(0x12, 0x34, 0x56, 0x78);
            // Alpha lands in the top byte, followed by red, green and blue, so 0x78 leads 0x12,
            // 0x34, 0x56.
            Assert.Equal(0x78123456, packed);
            byte r, g, b, a;
            argb.UnpackColor(packed, out r, out g, out b, out a);
            Assert.Equal(new byte[] { 0x12, 0x34, 0x56, 0x78 }, new[] { r, g, b, a });

            var bgr = new RGBPixelFormat(RGBPackingFormat.BGR24);
            // BGR24 puts blue in the high byte and red in the low one; unpacking a layout without
            // alpha reports alpha as 0xFF.
            Assert.Equal(0x563412, bgr.PackColor(0x12, 0x34, 0x56));
            bgr.UnpackColor(0x563412, out r, out g, out b, out a);
            Assert.Equal(0xFF, a);
        }

        [Fact]
        public void SixteenBitPackingKeepsTheTopBitsOfAnEightBitChannel()
        {
            var rgb16 = new RGBPixelFormat(RGBPackingFormat.RGB16);
            // The 16-bit layout is 5-6-5: red fills the mask 0xF800 and green the mask 0x07E0.
            Assert.Equal(0xF800, rgb16.PackColor((byte)0xFF, (byte)0, (byte)0));
            Assert.Equal(0x07E0, rgb16.PackColor((byte)0, (byte)0xFF, (byte)0));
            // Half intensity lands in the upper half of the 5-bit red field, not at zero.
            int half = rgb16.PackColor((byte)0x80, (byte)0x80, (byte)0x80);
            // 0x80 maps to 15, which matches 128 × 31 / 255 rounded down; a plain shift right by
            // three would give 16.
            Assert.Equal(0x0F, (half >> 11) & 0x1F);
            byte r, g, b;
            // Full-scale fields expand back to 0xFF and an empty field to 0, so these channels
            // come back exactly.
            rgb16.UnpackColor(rgb16.PackColor((byte)0xFF, (byte)0xFF, (byte)0), out r, out g, out b);
            Assert.Equal(new byte[] { 0xFF, 0xFF, 0 }, new[] { r, g, b });
        }

        private static object RoundTrip(object value)
        {
            var formatter = new BinaryFormatter();
            var stream = new MemoryStream();
            formatter.Serialize(stream, value);
            // The stream is rewound after writing so that Deserialize reads from the start of what
            // was just written.
            stream.Position = 0;
            return formatter.Deserialize(stream);
        }

        [Fact]
        public void PixelFormatsComeBackFromTheRuntimeSerializerAndStillPack()
        {
            var gray = (GrayscalePixelFormat)RoundTrip(new GrayscalePixelFormat(2, true));
            Assert.Equal(new GrayscalePixelFormat(2, true), gray);

            var rgb16 = (RGBPixelFormat)RoundTrip(new RGBPixelFormat(RGBPackingFormat.RGB16));
            Assert.Equal(new RGBPixelFormat(RGBPackingFormat.RGB16), rgb16);
            Assert.Equal(0xF800, rgb16.PackColor((byte)0xFF, (byte)0, (byte)0));
        }
    }
}
