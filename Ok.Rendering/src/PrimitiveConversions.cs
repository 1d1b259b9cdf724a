/*
 * Converts managed primitives to native forms. A vector is built in place in native memory
 * supplied by the caller, and an RGB pixel format becomes a newly allocated native color spec that
 * the caller then owns. A projection mode maps to the matching native render mode.
 */
using System;
using System.Globalization;
using Ok.Primitives;

namespace Ok.Rendering
{
  internal static class PrimitiveConversions
  {
    public static unsafe VxrVector3* Vector3(VxrVector3* ptr, Vector3 vector)
    {
      // Each component goes through Convert.ToSingle, so any precision beyond float is lost; the
      // same pointer is returned so calls can be chained.
      NativeMethods.VxrVector3_VxrVector3(
        ptr,
        Convert.ToSingle(vector.X),
        Convert.ToSingle(vector.Y),
        Convert.ToSingle(vector.Z)
        );
      return ptr;
    }
    public static unsafe VxrRgbColorSpec* RGBPixelFormatToVxrRgbColorSpec(RGBPixelFormat rgb_pixel_format)
    {
      // The handle deletes the spec if anything below throws. On success Detach empties the
      // handle, so the using block's Dispose finds null and leaves the returned spec alone.
      using (RgbColorSpecHandle vxr_rgb_color_spec = new RgbColorSpecHandle(VxrRgbColorSpec.New()))
      {
        // The spec is chosen by bytes per pixel: 2 selects C5B6G5ID_, 3 selects C8B8G8ID_ and 4
        // selects C8B8G8A8ID_. Any other count throws; for example, 1 gives "Invalid bytes per
        // pixel: 1".
        switch (rgb_pixel_format.BytesPerPixel)
        {
          case sizeof(Int16):
            NativeMethods.VxrRgbColorSpec_VxrRgbColorSpec(
              vxr_rgb_color_spec.op_MemberSelection(),
              VxrRgbColorSpec.C5B6G5ID_,
              sizeof(Int16)
              );
            break;
          case sizeof(Byte) * 3:
            NativeMethods.VxrRgbColorSpec_VxrRgbColorSpec(
              vxr_rgb_color_spec.op_MemberSelection(),
              VxrRgbColorSpec.C8B8G8ID_,
              (sizeof(Byte) * 3)
              );
            break;
          case sizeof(UInt32) * 1:
            NativeMethods.VxrRgbColorSpec_VxrRgbColorSpec(
              vxr_rgb_color_spec.op_MemberSelection(),
              VxrRgbColorSpec.C8B8G8A8ID_,
              sizeof(UInt32) * 1
              );
            break;
          default:
            string message = string.Format(CultureInfo.InvariantCulture, "Invalid bytes per pixel: {0}", rgb_pixel_format.BytesPerPixel);
            throw new ArgumentException(message);
        }
        // assign the rgb color space specification  
        NativeMethods.VxrRgbColorSpec_operator_Assign(
          vxr_rgb_color_spec.op_MemberSelection(),
          rgb_pixel_format.RedMask,
          rgb_pixel_format.GreenMask,
          rgb_pixel_format.BlueMask,
          rgb_pixel_format.AlphaMask
          );

        return vxr_rgb_color_spec.Detach();
      }
    }

    public static VxrRenderSpec.VxrIPRenderMode ProjectionModeToVxrIPRenderMode(ProjectionMode projection_mode)
    {
      // Any value other than Maximum, Minimum or Average throws ArgumentException.
      switch (projection_mode)
      {
        case ProjectionMode.Maximum:
          return VxrRenderSpec.VxrIPRenderMode.e_vxr_ipm_mip;
        case ProjectionMode.Minimum:
          return VxrRenderSpec.VxrIPRenderMode.e_vxr_ipm_minip;
        case ProjectionMode.Average:
          return VxrRenderSpec.VxrIPRenderMode.e_vxr_ipm_meanip;
        default:
          throw new ArgumentException("Unknown projection mode", "projection_mode");
      }
    }
  }
}
