using System;

namespace Valvaren.Hrs.Framework.Services
{
    /// <summary>
    /// Turns 16-bit intensities into gray ARGB pixels through a brightness table (one gray level
    /// per 16-bit value, e.g. a window/level applied to the data).
    /// </summary>
    public static class ColorLookup
    {
        /// <summary>
        /// Writes one 32-bit ARGB pixel to data for each 16-bit value of the buffer; data must hold
        /// as many pixels as the buffer holds values.
        /// </summary>
        public static unsafe void SixteenToArgb(IBuffer<UInt16> buffer, IntPtr data, byte[] brightnessTable)
        {
            if (buffer == null)
                throw new ArgumentNullException("buffer");
            if (brightnessTable == null)
                throw new ArgumentNullException("brightnessTable");
            if (data == IntPtr.Zero)
                throw new ArgumentNullException("data");

            int[] grayToArgb = IntensityToArgb.Map();
            int count = buffer.SizeInBytes / sizeof(UInt16);
            UInt16* source = (UInt16*)buffer.Bytes;
            int* destination = (int*)data;
            int lastEntry = brightnessTable.Length - 1;
            for (int i = 0; i < count; ++i)
            {
                int value = source[i];
                destination[i] = grayToArgb[brightnessTable[value > lastEntry ? lastEntry : value]];
            }
        }
    }
}
