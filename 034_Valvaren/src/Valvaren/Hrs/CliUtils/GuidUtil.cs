/*
 * Converts a native GUID structure, reached through a pointer, into a managed System.Guid by
 * reading its fields at fixed byte offsets. The class has only a static method and a private
 * constructor, so it cannot be created from outside.
 */
using System;

namespace Valvaren.Hrs.CliUtils
{
    /// <summary>
    /// Utilities for Guid
    /// </summary>
    class GuidUtil
    {
        /// <summary>
        /// Constructor 
        /// </summary>
        private GuidUtil()
        {
            
        }
        #region Public API

        /// <summary>
        /// Convert from native GUID structure to a managed Guid object.
        /// </summary>
        /// <param name="guid">GUID structure.</param>
        /// <returns>Managed Guid object.</returns>
        public static unsafe System.Guid FromGUID(_GUID* guid)
        {
            // The caller must pass a pointer to 16 readable bytes. Data1 is the first four bytes,
            // read as one uint in the machine's byte order, with no byte swapping.
            uint a = *(uint*)guid;
            // Data2 starts at offset 4, right after the uint.
            ushort b = *(ushort*)((byte*)guid + sizeof(int));
            // Data3 starts at offset 6 (4 + 2).
            ushort c = *(ushort*)((byte*)guid + sizeof(int) + sizeof(ushort));
            // The last eight bytes are copied one at a time, from offset 8 for d[0] up to offset
            // 15 for d[7].
            byte[] d = new byte[8];
            d[0] = *(((byte*)guid) + sizeof(int) + sizeof(ushort) + sizeof(ushort));
            d[1] = *(((byte*)guid) + sizeof(int) + sizeof(ushort) + sizeof(ushort) + sizeof(byte));
            d[2] = *(((byte*)guid) + sizeof(int) + sizeof(ushort) + sizeof(ushort) + sizeof(byte) + sizeof(byte));
            d[3] = *(((byte*)guid) + sizeof(int) + sizeof(ushort) + sizeof(ushort) + sizeof(byte) + sizeof(byte) + sizeof(byte));
            d[4] = *(((byte*)guid) + sizeof(int) + sizeof(ushort) + sizeof(ushort) + sizeof(byte) + sizeof(byte) + sizeof(byte)
                + sizeof(byte));
            d[5] = *(((byte*)guid) + sizeof(int) + sizeof(ushort) + sizeof(ushort) + sizeof(byte) + sizeof(byte) + sizeof(byte)
                + sizeof(byte) + sizeof(byte));
            d[6] = *(((byte*)guid) + sizeof(int) + sizeof(ushort) + sizeof(ushort) + sizeof(byte) + sizeof(byte) + sizeof(byte)
                + sizeof(byte) + sizeof(byte) + sizeof(byte));
            d[7] = *(((byte*)guid) + sizeof(int) + sizeof(ushort) + sizeof(ushort) + sizeof(byte) + sizeof(byte) + sizeof(byte)
                + sizeof(byte) + sizeof(byte) + sizeof(byte) + sizeof(byte));
            // This Guid constructor takes every field by value, so the result no longer depends on
            // the native memory once the method returns.
            Guid guid2 = new Guid(a, b, c, (byte)d[0], (byte)d[1], (byte)d[2], (byte)d[3], (byte)d[4], (byte)d[5], (byte)d[6], (byte)d[7]);
            return (guid2);
        }

        #endregion
    }
}
