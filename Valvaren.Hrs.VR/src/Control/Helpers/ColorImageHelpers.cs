using System;
using Valvaren.Hrs.Framework.Services;

namespace Valvaren.Hrs.VR.Control.Helpers
{
    /// <summary>
    /// Helper methods for dealing with RGBA buffers.
    /// </summary>
    public static class ColorImageHelpers
    {
        /// <summary>
        /// Converts a buffer of 32bit RGBA integers (<see cref="IBuffer{UInt32}"/>)
        /// into a buffer of <see cref="System.Drawing.Color"/> pixels. Alpha is
        /// always set to fully opaque.
        /// </summary>
        public static unsafe void CopyFromRgbaBufferToArray(
            IBuffer<UInt32> srcBuffer,
            IntPtr data)
        {
            // The copy length comes from the source size only, so the destination must hold at
            // least SizeInBytes bytes or the loop writes past it.
            uint* srcPointer = (uint*)srcBuffer.Pointer;
            uint* dstPointer = (uint*)data.ToPointer();

            // Element count is bytes divided by four, e.g. 4096 bytes gives 1024 pixels; a size
            // not divisible by four drops the trailing bytes.
            uint* copyEnd = dstPointer + (srcBuffer.SizeInBytes / sizeof(UInt32));

            while (dstPointer < copyEnd)
            {
                *dstPointer++ = *srcPointer++ | 0xff000000;
            }

            // Keeps both objects reachable until the raw pointer loop ends, so the buffer cannot
            // be collected while pointers into it are used.
            GC.KeepAlive(srcBuffer);
            GC.KeepAlive(data);
        }                    
    }
}
