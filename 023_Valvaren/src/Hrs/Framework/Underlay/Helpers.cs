/*
 * Offers two buffer utilities: converting a 16-bit buffer into the memory at a given pointer
 * through a brightness table, and copying raw bytes between two equal-sized buffers of one element
 * type.
 */
using System;
using Valvaren.Hrs.Framework.Services;
using Valvaren.Hrs.Framework.Primitives;

namespace Valvaren.Hrs.Framework.Underlay
{
	public static class Helpers
	{
		public static void ConvertFrom16BitTo32BitImage(this IBuffer<UInt16> buffer, IntPtr data, byte[] brightnessTable)
		{
			ColorLookup.SixteenToArgb(buffer, data, brightnessTable);
		}
		public static void CopySourceBufferToDestinationBuffer<TBuffer>(IBuffer<TBuffer> source, IBuffer<TBuffer> destination)
			where TBuffer : struct
		{
			if (source.SizeInBytes != destination.SizeInBytes)
			{
				throw new ArgumentException("The buffers are not the same size.");
			}

			// This can be reconsidered if this is ever needed for large images over 2GB.
			if (source.SizeInBytes > Int32.MaxValue)
			{
				throw new ArgumentException("The buffers are too large.");
			}

			// Sizes are checked first because the byte count is passed as a 32-bit unsigned value.
			ApplicationServices.Instance.PlatformServices.CopyMemory(destination.Pointer, source.Pointer, (uint) source.SizeInBytes);

			// These keep both buffers reachable until the raw-pointer copy has returned, so they
			// are not collected while only their pointers are in use.
			GC.KeepAlive(source);
			GC.KeepAlive(destination);
		}
	}
}
