using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Ok.Rendering
{
  public abstract partial class RasterImage
  {
    /// <summary>
    /// Gives the image its format and size, with pixels of its own (scratch and safety are the
    /// margins the native image may keep around the visible size; the stand-in keeps none).
    /// </summary>
    public virtual unsafe void Resize(PixelFormat pixel_format, Size size, Size scratch, Size safety)
    {
      if (this.m_raster_image == null)
        this.SetUnmanagedRasterImage((VxrRasterImage*)VxrHeap.New<VxrMemoryRasterImage>(), true);
      this.SetPixelFormat(pixel_format);
      VxrRasterImage* image = this.m_raster_image;
      VxrHeap.Free(image->ownedPixels);
      image->width = size.Width;
      image->height = size.Height;
      image->bytesPerPixel = pixel_format.BytesPerPixel;
      image->stride = size.Width * pixel_format.BytesPerPixel;
      image->ownedPixels = VxrHeap.Bytes((long)image->stride * size.Height);
      image->origin = image->ownedPixels;
    }

    /// <summary>
    /// Frees the native image if this instance owns it.
    /// </summary>
    private unsafe void FreeImage()
    {
      if (this.m_raster_image != null && this.m_have_ownership)
      {
        VxrMemoryRasterImage* image = (VxrMemoryRasterImage*)this.m_raster_image;
        VxrHeap.Free(image->image.ownedPixels);
        VxrHeap.Free(image->colorSpec);
        VxrHeap.Free(image);
      }
      this.m_raster_image = null;
    }
  }

  public partial class MemoryRasterImage
  {
    public unsafe MemoryRasterImage()
    {
      m_pinned_managed_buffer = new PinnedBuffer();
      m_pressure_valve = new MemoryPressureValve();
      m_memory_raster_image = VxrHeap.New<VxrMemoryRasterImage>();
      SetUnmanagedRasterImage((VxrRasterImage*)m_memory_raster_image, true);
    }

    /// <summary>
    /// Renders into (or reads from) the caller's buffer, rows stride bytes apart.
    /// </summary>
    public unsafe void SetBuffer(PixelFormat pixel_format, int stride, Size size, Size scratch, Size safety, IntPtr buffer)
    {
      if (pixel_format == null) throw new ArgumentNullException("pixel_format");
      SetPixelFormat(pixel_format);
      VxrRasterImage* image = &m_memory_raster_image->image;
      VxrHeap.Free(image->ownedPixels);
      image->ownedPixels = null;
      image->width = size.Width;
      image->height = size.Height;
      image->bytesPerPixel = pixel_format.BytesPerPixel;
      image->stride = stride;
      image->origin = (byte*)buffer.ToPointer();
      SetVxrRgbColorSpec(pixel_format);
    }
  }

  public partial class PinnedBuffer
  {
    /// <summary>
    /// Releases the pin (if any), so the array can move again.
    /// </summary>
    public void UnPin()
    {
      if (m_gchandle != null)
      {
        ((GCHandle)m_gchandle).Free();
        m_gchandle = null;
      }
      m_item = null;
    }
  }
}
