/*
 * Copies a native 16-byte GUID into a System.Guid: a uint at offset 0, ushorts at offsets 4 and 6,
 * then eight single bytes.
 */
using System;

namespace Valvaren.Hrs.CliUtils
{
	internal class GuidUtil
	{
		private GuidUtil()
		{
		}

		public static unsafe Guid FromGUID(_GUID* guid)
		{
			Guid value = new Guid(*(uint*)guid, *(ushort*)((byte*)guid + 4), *(ushort*)((byte*)guid + 6), *((byte*)guid + 8), *((byte*)guid + 9), *((byte*)guid + 10), *((byte*)guid + 11), *((byte*)guid + 12), *((byte*)guid + 13), *((byte*)guid + 14), *((byte*)guid + 15));
			return value;
		}
	}
}
