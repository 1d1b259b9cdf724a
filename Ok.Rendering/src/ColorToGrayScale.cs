/*
 * Converts an RGB24 raster image to grayscale by luminosity in native code, after checking both
 * images' pixel formats and sizes. The class only exposes this static method, since its
 * constructor is private.
 */
namespace Ok.Rendering
{
  using System.Diagnostics.CodeAnalysis;
  using System;
  using System.Drawing;

  public sealed partial class ColorToGrayScale
  {
    [SuppressMessage("Microsoft.Reliability", "CA2004:RemoveCallsToGCKeepAlive")]
    public unsafe static void LuminosityConversion(RasterImage source, RasterImage destination)
    {
      if (source == null) throw new ArgumentNullException("source");
      if (destination == null) throw new ArgumentNullException("destination");

      RGBPixelFormat source_pixel_format = new RGBPixelFormat(RGBPackingFormat.RGB24);
      GrayscalePixelFormat dest_pixel_format = new GrayscalePixelFormat(1, false);

      // pixel format matches
      if (source.PixelFormat.CompareTo(source_pixel_format) != 0)
      {
        throw new ArgumentException("Source image is in incorrect format");
      }
      // pixel format matches
      if (destination.PixelFormat.CompareTo(dest_pixel_format) != 0)
      {
        throw new ArgumentException("Destination image is in incorrect format");
      }

      // Sizes must match exactly; for example, a 640x480 source with a 640x479 destination throws
      // before any native work starts.
      Size new_raster_size = destination.Dimensions;
      if (source.Dimensions != new_raster_size)
      {
        throw new ArgumentException("Source and destination image must have the same dimensions");
      }

      RGBPixelFormat rgb_pixel_format = (RGBPixelFormat)source.PixelFormat;

      // The native color spec is wrapped in a handle, so it is released as soon as the conversion
      // call returns, even if that call throws.
      using (
        RgbColorSpecHandle charToIntSpec = new RgbColorSpecHandle(RGBPixelFormatToUByteAccessVxrRgbColorSpec(rgb_pixel_format))
      )
      {
        NativeMethods.ColorToGrayScale_LuminosityConversion(source.UnmanagedImage, charToIntSpec.Pointer(), destination.UnmanagedImage, false); // forever will be false in managed context
      }

      // Keeping both images reachable until here stops the collector from finalizing them while
      // the native routine still works on their unmanaged images.
      GC.KeepAlive(source);
      GC.KeepAlive(destination);
    }

    #region Private Constructors

    private ColorToGrayScale()
    {
    }

    #endregion
  }
}
