using System;
using System.Collections;
using System.Runtime.Serialization;

namespace Ok.Rendering
{
  public partial class BitVolume
  {
    /// <summary>
    /// Takes ownership of a native bit tree.
    /// </summary>
    internal unsafe BitVolume(VxrBlockedBitTree* tree)
    {
      m_unmanagedBitTree = new BitTreeHandle();
      m_unmanagedBitTree.op_Assign(tree);
      m_pressure_valve = new MemoryPressureValve(((long)tree->width * tree->height * tree->depth + 7) / 8);
    }

    /// <summary>
    /// A width x height x depth volume, all bits set or all clear.
    /// </summary>
    public unsafe BitVolume(int width, int height, int depth, bool set)
      : this(NewTree(width, height, depth, set))
    {
    }

    /// <summary>
    /// The voxels of the stack's first zDimension 16-bit images whose value is above threshold;
    /// the volume has the images' width and height and zDimension slices.
    /// </summary>
    public unsafe BitVolume(ImageStack imageStack, int zDimension, int threshold)
      : this(NewTree(imageStack[0].Image.Width, imageStack[0].Image.Height, zDimension, false))
    {
      int depth = Math.Min(zDimension, imageStack.NumberOfImages);
      for (int z = 0; z < depth; ++z)
      {
        RasterImage image = imageStack[z].Image;
        for (int y = 0; y < Math.Min(Height, image.Height); ++y)
        {
          ushort* row = (ushort*)image.GetPixelAddress(0, y);
          for (int x = 0; x < Math.Min(Width, image.Width); ++x)
            if (row[x] > threshold)
              Set(x, y, z);
        }
      }
    }

    /// <summary>
    /// Deserialization: the dimensions and the bits, x fastest.
    /// </summary>
    protected unsafe BitVolume(SerializationInfo info, StreamingContext context)
      : this(NewTree(info.GetInt32("Width"), info.GetInt32("Height"), info.GetInt32("Depth"), false))
    {
      BitArray bits = (BitArray)info.GetValue("Bits", typeof(BitArray));
      int index = 0;
      for (int z = 0; z < Depth; ++z)
        for (int y = 0; y < Height; ++y)
          for (int x = 0; x < Width; ++x)
            if (bits[index++])
              Set(x, y, z);
    }

    private static unsafe VxrBlockedBitTree* NewTree(int width, int height, int depth, bool set)
    {
      if (width < 0 || height < 0 || depth < 0)
        throw new RenderingException("Negative bit volume dimensions");
      VxrBlockedBitTree* tree = Module1.NewBitTree(width, height, depth);
      if (set)
        for (long i = 0; i < (long)width * height * depth; ++i)
          tree->bits[i] = 1;
      return tree;
    }

    public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      BitArray bits = new BitArray(Width * Height * Depth);
      int index = 0;
      for (int z = 0; z < Depth; ++z)
        for (int y = 0; y < Height; ++y)
          for (int x = 0; x < Width; ++x)
            bits[index++] = IsSet(x, y, z);
      info.AddValue("Width", Width);
      info.AddValue("Height", Height);
      info.AddValue("Depth", Depth);
      info.AddValue("Bits", bits);
    }

    /// <summary>
    /// A copy scaled down to width x height x depth: a voxel is set when any voxel it covers is.
    /// </summary>
    public BitVolume WithBoundsDownsized(int width, int height, int depth)
    {
      if (width <= 0 || height <= 0 || depth <= 0 || width > Width || height > Height || depth > Depth)
        throw new RenderingException(string.Format(System.Globalization.CultureInfo.InvariantCulture,
          "Cannot downsize a {0}x{1}x{2} bit volume to {3}x{4}x{5}", Width, Height, Depth, width, height, depth));
      BitVolume result = new BitVolume(width, height, depth, false);
      for (int z = 0; z < Depth; ++z)
        for (int y = 0; y < Height; ++y)
          for (int x = 0; x < Width; ++x)
            if (IsSet(x, y, z))
              result.Set((int)((long)x * width / Width), (int)((long)y * height / Height), (int)((long)z * depth / Depth));
      return result;
    }

    public override string ToString()
    {
      return string.Format(System.Globalization.CultureInfo.InvariantCulture, "[Width={0}, Height={1}, Depth={2}]", Width, Height, Depth);
    }
  }
}
