/*
 * Builds a small 4 by 4 by 3 grayscale stack and 4 by 4 canvases to check the status codes
 * IpVrRenderer returns for aborted and empty input. It also checks that an unknown projection mode
 * and a BiLinear MprRenderer are refused. A second test checks that disposing an
 * ImageStackDownsizer releases the level stacks it made but not the stack it was given.
 */
using System;
using System.Drawing;
using Ok.Primitives;
using Ok.Rendering;
using Xunit;

namespace Tests.Ok
{
    public class RenderingTests
    {
        // A made-up 4x4x3 volume.
        private static ImageStack MakeStack()
        {
            var stack = new ImageStack();
            for (int z = 0; z < 3; ++z)
            {
                var pixels = new byte[32];
                var slice = new MemoryRasterImage();
                // A stride of 8 bytes is 4 pixels of 2 bytes each, and 4 such rows fill the
                // 32-byte buffer.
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

        [Fact]
        public void RendersReportAbortAndEmptyStacksAndRefuseUnknownModes()
        {
            // Each test calls Initialize itself, so neither relies on the other having run first.
            Initializer.Initialize();
            using (var stack = MakeStack())
            using (var empty = new ImageStack())
            using (var canvas = Canvas(new GrayscalePixelFormat(2, false)))
            using (var ip = new IpVrRenderer())
            using (var aborter = new Aborter())
            {
                // The aborter fires before Render, so Aborted is expected even though the stack
                // holds data; Reset then clears it for the calls that follow.
                aborter.Abort();
                Assert.Equal(StatusCode.Aborted, ip.Render(new Matrix44(), ProjectionMode.Maximum, null, null, null, 0, stack, canvas, aborter));
                aborter.Reset();
                Assert.Equal(StatusCode.NoOperation, ip.Render(new Matrix44(), ProjectionMode.Maximum, null, null, null, 0, empty, canvas, aborter));
                Assert.Throws<ArgumentException>(() => ip.Render(new Matrix44(), (ProjectionMode)7, null, null, null, 0, stack, canvas, aborter));
                // The BiLinear mode is refused at construction, before any rendering takes place.
                Assert.Throws<ArgumentException>(() => new MprRenderer(InterpolationMode.BiLinear));
            }
        }

        [Fact]
        public void DisposingADownsizerFreesItsLevelsAndLeavesTheGivenStack()
        {
            Initializer.Initialize();
            using (var stack = MakeStack())
            using (var canvas = Canvas(new GrayscalePixelFormat(2, false)))
            using (var ip = new IpVrRenderer())
            using (var aborter = new Aborter())
            {
                var downsizer = new ImageStackDownsizer(stack, 2);
                ImageStack level1 = downsizer.GetImageStack(1);
                // Only the downsizer is disposed here; the source stack stays owned by its using
                // block.
                downsizer.Dispose();

                // Level 1's unmanaged pointer is zero once the downsizer is disposed. The stack
                // passed in keeps its pointer and still renders with Success.
                Assert.Equal(IntPtr.Zero, (IntPtr)level1.UnmanagedVxrImageStackPointer);
                Assert.NotEqual(IntPtr.Zero, (IntPtr)stack.UnmanagedVxrImageStackPointer);
                Assert.Equal(StatusCode.Success, ip.Render(new Matrix44(), ProjectionMode.Maximum, null, null, null, 0, stack, canvas, aborter));
            }
        }
    }
}
