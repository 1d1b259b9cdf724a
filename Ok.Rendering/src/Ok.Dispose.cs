/*
 * Thin helpers around native bounding-box and render-spec calls. One formats a box's width, height
 * and depth. One tests whether two boxes' widths differ by a power-of-two factor. The rest set or
 * clear render-spec fields and return true unconditionally.
 */
using Ok.Primitives;
using Ok.Rendering;
using System.Globalization;

namespace Ok.Rendering
{
    static partial class Interop
    {
        internal static unsafe string Invariant(VxrIntBBox3* bounds)
        {
            // The invariant culture keeps the formatted numbers independent of the current locale.
            string dimensions = string.Format(CultureInfo.InvariantCulture,"[Width={0}, Height={1}, Depth={2}]", VxrIntBBox3_get_width(bounds), VxrIntBBox3_get_height(bounds), VxrIntBBox3_get_depth(bounds));
            return dimensions;
	    }

        internal static unsafe bool projected_bounds_R2_to_memory(VxrIntBBox3* from, VxrIntBBox3* to)
        {
            // Float division followed by adding 0.5 and truncating rounds positive ratios to the
            // nearest integer. For example, widths 512 and 64 give 8.0, then 8, so true. Widths
            // 512 and 100 give 5.12, then 5, so false.
            float reduction = VxrIntBBox3_get_width(from) / (float)VxrIntBBox3_get_width(to);
            int rounded_reduction = (int)(reduction + 0.5);
            switch (rounded_reduction)
            {
             case 32:
             case 16:
             case 8:
             case 4:
             case 2:
				return true;
            }
            return false;
		}

        internal static unsafe bool SetVolumeToViewTransform(VxrRenderSpec* render_spec, VxrMatrix34 vxr_volume_to_view_transform)
        {
            VxrRenderSpec_set_volume_to_view_transform(render_spec, vxr_volume_to_view_transform);
            return true;
        }

        internal static unsafe bool SetRenderCanvas(VxrRenderSpec* render_spec, RasterImage render_canvas)
        {
            VxrRasterImage* canvas = render_canvas.UnmanagedImage;
            VxrRenderSpec_set_canvas(render_spec, canvas);
            return true;
        }

        internal static unsafe bool DetachZBuffer(VxrRenderSpec* render_spec)
        {
            VxrRenderSpec_set_zbuffer_container(render_spec, null);
            VxrRenderSpec_set_zbuffer_enabled(render_spec, false);
            return true;
        }

        internal static unsafe bool SetSuperSampling(VxrRenderSpec* render_spec, int superSampling)
        {
            VxrRenderSpec_set_super_sampling(render_spec, superSampling);
            return true;
        }
    }
}
