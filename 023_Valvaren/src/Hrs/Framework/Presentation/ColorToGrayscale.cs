using System;
using Valvaren.Hrs.Framework.Dictionary;
using Valvaren.Hrs.Logging;
using Ok.Rendering;

namespace Valvaren.Hrs.Framework.Presentation
{
    /// <summary>
    /// Provides a static method to perform an RGB to grayscale image conversion.
    /// </summary>
    public static class ColorToGrayscale
    {
        /// <summary>
        /// Performs a Luminosity conversion and stores it in the provided destination.
        /// </summary>
        /// <param name="sourceStart">The starting pointer to the source buffer.</param>
        /// <param name="destinationStart">The starting pointer of the destination buffer.</param>
        /// <param name="sourceStrideInBytes">The stride, in bytes, of the source buffer.</param>
        /// <param name="destinationStrideInBytes">The stride, in bytes, of the destination buffer.</param>
        /// <param name="width">The width, in pixels, of the source buffer.</param>
        /// <param name="height">The height, in pixels, of the source buffer.</param>
        public static void LuminosityConversion(IntPtr sourceStart, IntPtr destinationStart, int sourceStrideInBytes, 
            int destinationStrideInBytes, int width, int height)
        {
            // The timed event and both wrappers are disposed together when the conversion finishes
            // or throws.
            using (AutoTimedEvent timing = new AutoTimedEvent(TimedEventIds.LuminosityConversion))
            using (MemoryRasterImage sourceBuffer = new MemoryRasterImage())
            using (MemoryRasterImage destinationBuffer = new MemoryRasterImage())
            {
                // The source is read as packed 24-bit RGB, so each row needs at least width * 3
                // bytes; a 100-pixel row with stride 300 is tightly packed.
                sourceBuffer.SetBuffer(new RGBPixelFormat(RGBPackingFormat.RGB24), sourceStrideInBytes,
                    new System.Drawing.Size(width, height), sourceStart);
                // The destination takes one byte per pixel, so its stride must be at least width;
                // both buffers share the same width and height.
                destinationBuffer.SetBuffer(new GrayscalePixelFormat(1, false),
                    destinationStrideInBytes, new System.Drawing.Size(width, height), destinationStart);

                // The wrappers only point at the caller's memory, so the caller keeps ownership
                // and must keep both buffers alive during this call.
                Ok.Rendering.ColorToGrayScale.LuminosityConversion(sourceBuffer, destinationBuffer);
            }
        }     
    }
}
