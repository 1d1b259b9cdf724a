/*
 * Raster image whose pixels can come from a caller's byte array or raw pointer. A byte array is
 * pinned so its address stays fixed, and that address is forwarded to the IntPtr SetBuffer
 * overload. Resizing drops the pin and reports the new pixel size to the memory pressure valve.
 * Dispose releases managed state, the base image, the valve and the pin, in that order.
 */
namespace Ok.Rendering
{
  using System;
  using System.Drawing;
  using System.Runtime.InteropServices;

  public partial class MemoryRasterImage : RasterImage
  {
    readonly PinnedBuffer m_pinned_managed_buffer;
    readonly MemoryPressureValve m_pressure_valve;
    unsafe VxrMemoryRasterImage* m_memory_raster_image;

    public unsafe void SetBuffer(PixelFormat pixel_format, int stride, Size size, Size scratch, Size safety, byte[] buffer)
    {
      // Setting PinnedItem pins the array and releases any earlier pin, so the pointer read next
      // stays valid while the image uses it.
      m_pinned_managed_buffer.PinnedItem = buffer;
      IntPtr pinned_buffer = new IntPtr(m_pinned_managed_buffer.Pointer);
      SetBuffer(pixel_format, stride, size, scratch, safety, pinned_buffer);
    }

    public void SetBuffer(PixelFormat pixel_format, int stride, Size size, IntPtr buffer)
    {
      // Size is reused for the scratch and safety sizes, so this call matches the six-argument
      // form with all three sizes equal.
      SetBuffer(pixel_format, stride, size, size, size, buffer);
    }

    public unsafe void SetBuffer(PixelFormat pixel_format, int stride, Size size, byte[] buffer)
    {
      m_pinned_managed_buffer.PinnedItem = buffer;
      IntPtr pinned_buffer = new IntPtr(m_pinned_managed_buffer.Pointer);
      SetBuffer(pixel_format, stride, size, size, size, pinned_buffer);
    }

    public override void Resize(PixelFormat pixel_format, Size size, Size scratch, Size safety)
    {
      base.Resize(pixel_format, size, scratch, safety);

      SetVxrRgbColorSpec(pixel_format);

      // After a resize the pinned array is released, so a buffer set earlier is no longer held
      // fixed.
      m_pinned_managed_buffer.UnPin();

      // pressure has probably changed, so track the new pressure
      m_pressure_valve.Pressure = (this.Dimensions.Width * this.Dimensions.Height) * BytesPerPixel;
    }

    /// <summary>
    /// Works like the four-size overload, except that the native RGB color spec is left unchanged.
    /// Pressure is width*height*BytesPerPixel; for example, 512x512 at 3 bytes per pixel gives
    /// 786,432.
    /// </summary>
    public override void Resize(PixelFormat pixel_format, Size size)
    {
      base.Resize(pixel_format, size);

      m_pinned_managed_buffer.UnPin();

      // pressure has probably changed, so track the new pressure
      m_pressure_valve.Pressure = (this.Dimensions.Width * this.Dimensions.Height) * BytesPerPixel;
    }


    unsafe void SetVxrRgbColorSpec(PixelFormat pixel_format)
    {
      // A non-RGB format gives null here and leaves the native spec as it was.
      RGBPixelFormat rgb_pixel_format = pixel_format as RGBPixelFormat;
      // if pixel format was changed to an RGB format, update the VXRRGBColorSpec
      if (rgb_pixel_format != null)
      {
        NativeMethods.MemoryRasterImage_SetVxrRgbColorSpec(
          m_memory_raster_image,
          PrimitiveConversions.RGBPixelFormatToVxrRgbColorSpec(rgb_pixel_format)
          );
      }
    }

    #region IDisposable Members

    public void ReleaseManagedImageState()
    {
    }

    protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      if (disposing)
      {
        try
        {
          ReleaseManagedImageState();
        }
        finally
        {
          try
          {
            base.Dispose(true);
          }
          finally
          {
            try
            {
              m_pressure_valve.Dispose();
            }
            finally
            {
              try
              {
                // The pin is released last, after the base image has been disposed.
                m_pinned_managed_buffer.Dispose();
              }
              finally
              {
              }
            }
          }
        }
      }
      else
      {
        // On the finalizer path only the base cleanup runs; the valve and the pinned buffer are
        // not touched here.
        base.Dispose(false);
      }
    }

    #endregion
  }
}
