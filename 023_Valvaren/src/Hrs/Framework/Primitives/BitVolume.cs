/*
 * Stores one bit per cell of a width-by-height-by-depth grid in a BitArray, with x varying
 * fastest, then y, then z. For data-contract serialization the bits travel as a byte array: they
 * are packed just before serializing and unpacked into a new BitArray after deserializing.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Runtime.Serialization;

namespace Valvaren.Hrs.Framework.Primitives
{
	[DataContract]
	public class BitVolume
	{
		public BitVolume(int width, int height, int depth)
		{
			if (width <= 0)
				throw new ArgumentOutOfRangeException("width");
			if (height <= 0)
				throw new ArgumentOutOfRangeException("height");
			if (depth <= 0)
				throw new ArgumentOutOfRangeException("depth");

			_width = width;
			_height = height;
			_depth = depth;

			_bitArray = new BitArray(width * height * depth);
		}

		public int Width
		{
			get { return _width; }
		}
		[DataMember(Name = "Width")]
		private readonly int _width;

		public int Height
		{
			get { return _height; }
		}
		[DataMember(Name = "Height")]
		private readonly int _height;

		public int Depth
		{
			get { return _depth; }
		}
		[DataMember(Name = "Depth")]
		private readonly int _depth;

		public void Set(int x, int y, int z)
		{
			_bitArray[GetIndex(x, y, z)] = true;
		}

		public bool IsSet(int x, int y, int z)
		{
			return _bitArray[GetIndex(x, y, z)];
		}

		[OnDeserialized]
		private void OnDeserialized(StreamingContext context)
		{
			// The BitArray is not a data member and must be rebuilt from the restored bytes; its
			// length is then a multiple of 8, possibly above the cell count, but GetIndex's checks
			// keep the extra bits unreachable.
			_bitArray = new BitArray(_bitArrayBytes);
			_bitArrayBytes = null;
		}

		[OnSerializing]
		private void OnSerializing(StreamingContext context)
		{
			_bitArrayBytes = new byte[(int)Math.Ceiling(_bitArray.Length / 8.0)];
			_bitArray.CopyTo(_bitArrayBytes, 0);
		}

		private int GetIndex(int x, int y, int z)
		{
			if (x >= Width || x < 0)
				throw new ArgumentOutOfRangeException("x");
			if (y >= Height || y < 0)
				throw new ArgumentOutOfRangeException("y");
			if (z >= Depth || z < 0)
				throw new ArgumentOutOfRangeException("z");

			// For a 4x3x2 volume, (1,2,1) maps to 12*1 + 2*4 + 1 = 21.
			return Width * Height * z + y * Width + x;
		}

		[DataMember(Name = "Data")]
		private Byte[] _bitArrayBytes;

		private BitArray _bitArray;

	}
}
