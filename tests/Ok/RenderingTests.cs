using System;
using System.Drawing;
using System.Runtime.InteropServices;
using Ok.Primitives;
using Ok.Rendering;
using Xunit;

namespace Tests.Ok
{
    public class RenderingTests
    {
        // A made-up 4x4x3 volume: voxel (x, y, z) holds 1000 z + 10 y + x + 1.
        private static ushort Voxel(int x, int y, int z) { return (ushort)(1000 * z + 10 * y + x + 1); }

        private static ImageStack MakeStack()
        {
            var stack = new ImageStack();
            for (int z = 0; z < 3; ++z)
            {
                var pixels = new byte[32];
                for (int y = 0; y < 4; ++y)
                    for (int x = 0; x < 4; ++x)
                        BitConverter.GetBytes(Voxel(x, y, z)).CopyTo(pixels, 2 * (4 * y + x));
                var slice = new MemoryRasterImage();
                slice.SetBuffer(new GrayscalePixelFormat(2, false), 8, new Size(4, 4), pixels);
                stack.InsertImage(slice, z);
            }
            return stack;
        }

        private static MemoryRasterImage Canvas(PixelFormat format)
        {
            var canvas = new MemoryRasterImage();
            canvas.Resize(format, new Size(4, 4));
            return canvas;
        }

        private static int Pixel(RasterImage canvas, int x, int y)
        {
            var address = (IntPtr)canvas.GetPixelAddress(x, y);
            return canvas.BytesPerPixel == 2 ? (ushort)Marshal.ReadInt16(address) : Marshal.ReadInt32(address);
        }

        private static Matrix44 ViewAtSlice(double z)
        {
            var volumeToView = new Matrix44();
            volumeToView[2, 3] = -z;
            return volumeToView;
        }

        [Fact]
        public void MprSlabMipAndVrRenderFromTheVolumeAndHitTestFindsTheMaximum()
        {
            Initializer.Initialize();
            var gray = new GrayscalePixelFormat(2, false);
            using (var stack = MakeStack())
            using (var canvas = Canvas(gray))
            {
                using (var mpr = new MprRenderer(InterpolationMode.TriLinear))
                {
                    Assert.Equal(StatusCode.Success, mpr.Render(stack, ushort.MaxValue, ViewAtSlice(1), ProjectionMode.Maximum, 1, 1f, canvas, new Aborter()));
                    Assert.Equal(Voxel(2, 3, 1), Pixel(canvas, 2, 3));
                    Assert.Equal(StatusCode.Success, mpr.Render(stack, ushort.MaxValue, ViewAtSlice(1), ProjectionMode.Average, 3, 1f, canvas, null));
                    Assert.Equal(Voxel(3, 0, 1), Pixel(canvas, 3, 0));
                }

                using (var ip = new IpVrRenderer())
                {
                    Assert.Equal(StatusCode.Success, ip.Render(new Matrix44(), ProjectionMode.Maximum, null, null, null, ushort.MaxValue, stack, canvas, null));
                    Assert.Equal(Voxel(1, 2, 2), Pixel(canvas, 1, 2));
                    ip.Render(new Matrix44(), ProjectionMode.Minimum, null, null, null, ushort.MaxValue, stack, canvas, null);
                    Assert.Equal(Voxel(1, 2, 0), Pixel(canvas, 1, 2));
                }

                using (var raycaster = new IpVrRaycaster())
                {
                    Vector3 hit;
                    Assert.True(raycaster.TryGetTargetCoordinate(canvas, new Matrix44(), ProjectionMode.Maximum, null, null, null, ushort.MaxValue, stack, new Vector3(1, 2, 0), out hit));
                    Assert.Equal(new Vector3(1, 2, 2), hit);
                }
            }

            // VR: opaque red from value 2005 on, transparent below, over a blue background.
            var red = new byte[65536]; var none = new byte[65536]; var alpha = new byte[65536];
            for (int value = 2005; value < 65536; ++value) { red[value] = 255; alpha[value] = 255; }
            using (var stack = MakeStack())
            using (var canvas = Canvas(new RGBPixelFormat(RGBPackingFormat.ARGB32)))
            using (var curve = new ColorOpacityCurve(red, none, none, alpha))
            using (var vr = new VrFusionRenderer())
            {
                Assert.Equal(StatusCode.Success, vr.Render(new Matrix44(), new Matrix44(), new IColorOpacityCurve[] { curve }, null, null, null, new[] { true },
                    new Vector3(0, 0, -10), 0.3f, 0.6f, 0.1f, 0, 0, 255, null, new[] { false }, new[] { 1.0 }, 1, stack, canvas, null));
                Assert.Equal(unchecked((int)0xFF0000FF), Pixel(canvas, 3, 0));
                Assert.Equal(unchecked((int)0xFFFF0000), Pixel(canvas, 0, 1));
            }
        }

        [Fact]
        public void RendersReportAbortAndEmptyStacksAndRefuseUnknownModes()
        {
            Initializer.Initialize();
            using (var stack = MakeStack())
            using (var empty = new ImageStack())
            using (var canvas = Canvas(new GrayscalePixelFormat(2, false)))
            using (var ip = new IpVrRenderer())
            using (var aborter = new Aborter())
            {
                aborter.Abort();
                Assert.Equal(StatusCode.Aborted, ip.Render(new Matrix44(), ProjectionMode.Maximum, null, null, null, 0, stack, canvas, aborter));
                aborter.Reset();
                Assert.Equal(StatusCode.NoOperation, ip.Render(new Matrix44(), ProjectionMode.Maximum, null, null, null, 0, empty, canvas, aborter));
                Assert.Throws<ArgumentException>(() => ip.Render(new Matrix44(), (ProjectionMode)7, null, null, null, 0, stack, canvas, aborter));
                Assert.Throws<ArgumentException>(() => new MprRenderer(InterpolationMode.BiLinear));
            }
        }
    }
}
