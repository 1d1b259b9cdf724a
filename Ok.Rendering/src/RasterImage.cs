#pragma warning disable 108
using System;
using System.Drawing;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Microsoft.VisualC;
using System.Runtime.CompilerServices;
using std;

namespace Ok.Rendering
{
  public abstract partial class RasterImage : IDisposable
  {
    private void FreeOnDispose()
    {
      FreeImage();
    }

    /// <summary>
    /// Gets the width of this image.
    /// </summary>
    /// <value></value>
    public virtual unsafe Int32 Width
    {
      get
      {
        // Read from the native image on every call, so size changes made natively are seen at
        // once.
        Int32 __ret0 = Module1.zs(this.m_raster_image);
        return __ret0;
      }
    }

    /// <summary>
    /// Gets the height of this image.
    /// </summary>
    /// <value></value>
    public virtual unsafe Int32 Height
    {
      get
      {
        Int32 __ret0 = Module1.zt(this.m_raster_image);
        return __ret0;
      }
    }

    /// <summary>
    /// Gets the dimensions of this image.
    /// </summary>
    /// <value></value>
    public virtual unsafe Size Dimensions
    {
      get
      {
        Size __ret0;
        // Two separate native reads. A resize between them could mix old and new values.
        Size __temp0 = new Size(Module1.zs(this.m_raster_image), Module1.zt(this.m_raster_image));
        __ret0 = __temp0;
        return __ret0;
      }
    }

    /// <summary>
    /// Gets the number of bytes per pixel of this image.
    /// </summary>
    /// <value></value>
    public unsafe Int32 BytesPerPixel
    {
      get
      {
        Int32 __ret0 = Module1.zo(this.m_raster_image);
        return __ret0;
      }
    }

    /// <summary>
    /// Gets the pixel format.
    /// </summary>        
    public virtual PixelFormat PixelFormat
    {
      get
      {
        PixelFormat __ret0 = this.m_pixel_format;
        return __ret0;
      }
    }

    /// <summary>
    /// Gets the number of bytes stored in line in this image.
    /// </summary>        
    public virtual unsafe Int32 Stride
    {
      get
      {
        // Byte distance between row starts, taken from the native image. For example, 100 pixels
        // at 4 bytes per pixel need at least 400 bytes per row.
        Int32 __ret0 = Module1.zp(this.m_raster_image);
        return __ret0;
      }
    }

    /// <summary>
    /// Gets the origin address of this image.
    /// </summary>
    /// <value></value>
    public virtual unsafe nint OriginAddress
    {
      get
      {
        nint __ret0;
        Byte * l_value = Module1.zq(this.m_raster_image);
        // A null native address becomes IntPtr.Zero, so callers check for one sentinel value.
        if (l_value == null)
            __ret0 = (System.IntPtr)(IntPtr)0;
        else
          __ret0 = (System.IntPtr)(void*)l_value;
        return __ret0;
      }
    }

    /// <summary>
    /// Gets a pixel's address.
    /// </summary>        
    public virtual unsafe nint GetPixelAddress(Int32 x, Int32 y)
    {
      nint __ret0;
      // Coordinates are passed to native code unchecked. A null result comes back as IntPtr.Zero.
      Byte * l_value = Module1.zr(this.m_raster_image, x, y);
      if (l_value == null)
          __ret0 = (System.IntPtr)(IntPtr)0;
      else
        __ret0 = (System.IntPtr)(void*)l_value;
      return __ret0;
    }

    /// <summary>
    /// Resizes the image.
    /// </summary>        
    /// <param name="pixel_format">The new pixel format.</param>
    /// <param name="size">The new size for this object and all internal elements.</param>
    public virtual void Resize(PixelFormat pixel_format, Size size)
    {
      // Uses one size for the image and all of its internal elements.
      this.Resize(pixel_format, size, size, size);
    }

    /// <summary>
    /// Clears image's content with the specified pixel value.
    /// </summary>
    /// <param name="pixel_value">The pixel value.</param>
    public unsafe void Clear(UInt32 pixel_value)
    {
      // The bit pattern is reinterpreted as Int32. For example, 0xFFFFFFFF is passed as -1 with
      // the same bits. The true flag separates this from the zero clear below.
      Module1.zv(this.m_raster_image, true, (Int32)pixel_value);
    }

    /// <summary>
    /// Clears image's content with the zero value.
    /// </summary>
    public unsafe void Clear()
    {
      Module1.zv(this.m_raster_image, false, 0);
    }

    /// <summary>
    /// Copies the source image onto the current one.
    /// Source and accumulation images must have identical format and same size.
    /// </summary>
    /// <param name="other">The source image.</param>
    public unsafe void CopyFrom(RasterImage other)
    {
      // Only the pixel format is compared here. other must not be null.
      if (this.m_pixel_format.CompareTo(other.PixelFormat) != 0) {
        throw new ArgumentException("Image has different pixel format");
      }

      Module1.zu(this.m_raster_image, other.UnmanagedImage);
    }

    protected RasterImage ()
    {
    }

    /// <summary>
    /// Sets the pixel format.
    /// Should be called by derived classes internally.
    /// </summary>
    /// <param name="pixel_format">The pixel format.</param>
    protected void SetPixelFormat(PixelFormat pixel_format)
    {
      // Sets only the managed field. The native image is not changed, so derived classes must keep
      // the two in step.
      this.m_pixel_format = pixel_format;
    }

    internal unsafe VxrRasterImage* UnmanagedImage
    {
      get
      {
        VxrRasterImage* __ret0 = this.m_raster_image;
        return __ret0;
      }
    }

    /// <summary>
    /// Sets the specified raster image.
    /// </summary>
    /// <param name="raster_image">The raster image.</param>
    /// <param name="take_ownership">if set to true the ownership of the raster image will be taken by this instance of <see cref="RasterImage"/>.</param>
    internal unsafe void SetUnmanagedRasterImage(VxrRasterImage* raster_image, [MarshalAs(UnmanagedType.U1)] bool take_ownership)
    {
      // Frees the current image before replacing it. The stored flag decides whether this instance
      // frees the new one later.
      this.FreeImage();
      this.m_raster_image = raster_image;
      this.m_have_ownership = take_ownership;
    }

    /// <summary>
    /// No finalizer path, so the native image is freed only on Dispose.
    /// </summary>
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool cppDtorCalled)
    {
      if (cppDtorCalled) {
        try {
          FreeOnDispose();
        }
        finally {
        }
      }
    }

    /// <summary>
    /// Dispose class
    /// </summary>
    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    unsafe VxrRasterImage * m_raster_image;
    Boolean m_have_ownership;
    PixelFormat m_pixel_format;
  }
}
