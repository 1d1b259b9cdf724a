using System;
using Ok.Primitives;

namespace Ok.Rendering
{
  public sealed partial class ColorToGrayScale
  {
    /// <summary>
    /// The color spec through which the conversion reads the source channels a byte at a time.
    /// </summary>
    private static unsafe VxrRgbColorSpec* RGBPixelFormatToUByteAccessVxrRgbColorSpec(RGBPixelFormat rgb_pixel_format)
    {
      return PrimitiveConversions.RGBPixelFormatToVxrRgbColorSpec(rgb_pixel_format);
    }
  }

  public sealed partial class ExtrudedShapeBitTreeGenerator
  {
    public unsafe ExtrudedShapeBitTreeGenerator()
    {
      m_generator = new BitTreeGeneratorHandle();
      m_generator.op_Assign(VxrHeap.New<VxrExtrudedShapeBitTreeGenerator>());
    }

    /// <summary>
    /// A generator whose volumes, without a domain, have the size of the given bounds.
    /// </summary>
    public ExtrudedShapeBitTreeGenerator(Bounds3 volumeBounds)
      : this()
    {
      if (volumeBounds == null) throw new ArgumentNullException("volumeBounds");
      m_volumeBounds = volumeBounds;
    }

    private readonly Bounds3 m_volumeBounds;

    /// <summary>
    /// Extrudes the bitmap's non-zero pixels along Z through the segmentation volume: each pixel
    /// maps through bitmapToSegmentation to an (x, y) column. The volume has the domain's size
    /// (without a domain, the generator's bounds, or else the bitmap's, one slice deep) and keeps
    /// only voxels inside the domain.
    /// </summary>
    public BitVolume GenerateBitTreeFromBitmap(RasterImage bitmap, Matrix44 bitmapToSegmentation, BitVolume domain)
    {
      if (bitmap == null) throw new ArgumentNullException("bitmap");
      if (bitmapToSegmentation == null) throw new ArgumentNullException("bitmapToSegmentation");
      int width = domain != null ? domain.Width : m_volumeBounds != null ? (int)m_volumeBounds.Dimensions.X : bitmap.Width;
      int height = domain != null ? domain.Height : m_volumeBounds != null ? (int)m_volumeBounds.Dimensions.Y : bitmap.Height;
      int depth = domain != null ? domain.Depth : m_volumeBounds != null ? (int)m_volumeBounds.Dimensions.Z : 1;
      BitVolume extruded = new BitVolume(width, height, depth, false);
      for (int y = 0; y < bitmap.Height; ++y)
        for (int x = 0; x < bitmap.Width; ++x)
        {
          if (!PixelIsSet(bitmap, x, y))
            continue;
          int sx = (int)Math.Floor(bitmapToSegmentation[0, 0] * x + bitmapToSegmentation[0, 1] * y + bitmapToSegmentation[0, 3] + 0.5);
          int sy = (int)Math.Floor(bitmapToSegmentation[1, 0] * x + bitmapToSegmentation[1, 1] * y + bitmapToSegmentation[1, 3] + 0.5);
          if (sx < 0 || sy < 0 || sx >= width || sy >= height)
            continue;
          for (int z = 0; z < depth; ++z)
            if (domain == null || domain.IsSet(sx, sy, z))
              extruded.Set(sx, sy, z);
        }
      return extruded;
    }

    private static unsafe bool PixelIsSet(RasterImage bitmap, int x, int y)
    {
      byte* pixel = (byte*)bitmap.GetPixelAddress(x, y);
      for (int b = 0; b < bitmap.BytesPerPixel; ++b)
        if (pixel[b] != 0)
          return true;
      return false;
    }
  }

  public partial class ImageStackDownsizer
  {
    /// <summary>
    /// Level 0 is the given stack; level k holds every 2^k-th slice at 1/2^k of the width and
    /// height (nearest-neighbour), Z positions scaled alike.
    /// </summary>
    public unsafe ImageStackDownsizer(ImageStack imageStack, int levels)
    {
      if (imageStack == null) throw new ArgumentNullException("imageStack");
      m_downsizer = new ImageStackDownsizerHandle();
      m_downsizer.op_Assign(VxrHeap.New<VxrImageStackDownsizer>());
      m_pressure_valve = new MemoryPressureValve();
      m_downsized_stacks = new System.Collections.Generic.List<ImageStack>();
      m_downsized_stacks.Add(imageStack);
      long bytes = 0;
      for (int level = 1; level <= levels; ++level)
      {
        int factor = 1 << level;
        ImageStack downsized = new ImageStack();
        for (int index = 0; index < imageStack.NumberOfImages; index += factor)
        {
          RasterImage source = imageStack[index].Image;
          MemoryRasterImage image = new MemoryRasterImage();
          image.Resize(source.PixelFormat, new System.Drawing.Size(Math.Max(1, source.Width / factor), Math.Max(1, source.Height / factor)));
          for (int y = 0; y < image.Height; ++y)
            for (int x = 0; x < image.Width; ++x)
              Buffer.MemoryCopy((void*)source.GetPixelAddress(x * factor, y * factor), (void*)image.GetPixelAddress(x, y), image.BytesPerPixel, image.BytesPerPixel);
          bytes += (long)image.Stride * image.Height;
          downsized.InsertImage(image, imageStack[index].ZCoord / factor);
        }
        m_downsized_stacks.Add(downsized);
      }
      m_pressure_valve.Pressure = bytes;
    }
  }
}
