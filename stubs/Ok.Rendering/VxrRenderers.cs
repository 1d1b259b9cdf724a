// Stands in for the Vxr renderer's native render, target-finder and helper entry points (C++,
// not rebuilt). A render fills the canvas by the simplest sampling of the image stack:
// nearest-neighbour slab sampling for MPR, the maximum (minimum, mean) along the ray for IP,
// a front-to-back composite for VR, where each voxel takes the color/opacity table of the last
// visible segmented object whose presence volume holds it, its opacity scaled by that object's
// dimmer. Only voxels outside the sculpt object and inside the threshold object (when given)
// take part. It leaves aside the light, each object's shading flag, the patient-to-volume
// transform and the super-sampling level: colors are the tables' own, one ray a pixel.
using System;
using System.Runtime.InteropServices;
using Ok.Primitives;

namespace Ok.Rendering
{
  /// <summary>
  /// Interop's setters fill the render-spec fields that the renderers read. Each render inverts the
  /// spec's volume-to-view transform, maps every canvas pixel and depth step into the volume, and
  /// samples there through Sample. Sample applies clip bounds, sculpt and threshold masks and
  /// padding, and looks up the segmented object, before the render writes gray or color into the
  /// canvas. Renders check the aborter once per canvas row and return StatusAborted or
  /// StatusSuccess. The target finder walks one ray with the same sampling. VxrBug passes its text
  /// to the installed handler as an ANSI copy that it frees afterwards, and throws when no handler
  /// is set.
  /// </summary>
  internal unsafe delegate void VxrBugCallback(sbyte* reason);

  internal static unsafe partial class NativeMethods
  {
    private static VxrBugCallback _bugHandler;

    internal static void VxrSetBugHandler(VxrBugCallback handler)
    {
      _bugHandler = handler;
    }

    /// <summary>A renderer bug: reported through the installed handler, else thrown.</summary>
    private static void VxrBug(string reason)
    {
      if (_bugHandler == null)
        throw new RenderingException(reason);
      IntPtr text = Marshal.StringToHGlobalAnsi(reason);
      try
      {
        _bugHandler((sbyte*)text);
      }
      finally
      {
        Marshal.FreeHGlobal(text);
      }
    }

    internal const int StatusSuccess = 0;
    internal const int StatusAborted = 2;

    internal static void VxrVector3_VxrVector3(VxrVector3* v, float x, float y, float z)
    {
      v->x = x;
      v->y = y;
      v->z = z;
    }

    internal static void VxrRgbColorSpec_VxrRgbColorSpec(VxrRgbColorSpec* spec, int id, int bytesPerPixel)
    {
      spec->id = id;
      spec->bytesPerPixel = bytesPerPixel;
    }

    internal static void VxrRgbColorSpec_operator_Assign(VxrRgbColorSpec* spec, int red, int green, int blue, int alpha)
    {
      spec->redMask = (uint)red;
      spec->greenMask = (uint)green;
      spec->blueMask = (uint)blue;
      spec->alphaMask = (uint)alpha;
    }

    internal static void VxrRgbColorSpec_operator_Delete(VxrRgbColorSpec* spec) { VxrHeap.Free(spec); }
    internal static void VxrLight_operator_Delete(VxrLight* light) { VxrHeap.Free(light); }
    internal static void VxrImageStackDownsizer_operator_Delete(VxrImageStackDownsizer* downsizer) { VxrHeap.Free(downsizer); }
    internal static void VxrExtrudedShapeBitTreeGenerator_operator_Delete(VxrExtrudedShapeBitTreeGenerator* generator) { VxrHeap.Free(generator); }
    internal static void VxrBitTreeInformation_operator_Delete(VxrBitTreeInformation* information) { VxrHeap.Free(information); }

    internal static void MemoryRasterImage_SetVxrRgbColorSpec(VxrMemoryRasterImage* image, VxrRgbColorSpec* spec)
    {
      VxrHeap.Free(image->colorSpec);
      image->colorSpec = spec;
    }

    private static int Channel(uint pixel, uint mask)
    {
      if (mask == 0)
        return 0;
      int shift = 0;
      while (((mask >> shift) & 1) == 0)
        ++shift;
      uint max = mask >> shift;
      return (int)(((pixel & mask) >> shift) * 255 / max);
    }

    /// <summary>Luminosity (0.299 R + 0.587 G + 0.114 B) of each source pixel into a one-byte destination.</summary>
    internal static void ColorToGrayScale_LuminosityConversion(VxrRasterImage* source, VxrRgbColorSpec* spec, VxrRasterImage* destination, bool inPlace)
    {
      for (int y = 0; y < source->height; ++y)
        for (int x = 0; x < source->width; ++x)
        {
          byte* s = Module1.zr(source, x, y);
          uint pixel = 0;
          for (int b = 0; b < source->bytesPerPixel; ++b)
            pixel |= (uint)s[b] << (8 * b);
          double gray = 0.299 * Channel(pixel, spec->redMask) + 0.587 * Channel(pixel, spec->greenMask) + 0.114 * Channel(pixel, spec->blueMask);
          *Module1.zr(destination, x, y) = (byte)Math.Min(255, (int)(gray + 0.5));
        }
    }

    // the image stack: the slices it renders from
    internal static void VxrImageStack_Insert(VxrImageStack* stack, int index, VxrRasterImage* image, double zCoord)
    {
      if (stack->count == stack->capacity)
      {
        int capacity = Math.Max(16, stack->capacity * 2);
        VxrRasterImage** images = (VxrRasterImage**)VxrHeap.Bytes((long)capacity * sizeof(IntPtr));
        double* zCoords = (double*)VxrHeap.Bytes((long)capacity * sizeof(double));
        for (int i = 0; i < stack->count; ++i)
        {
          images[i] = stack->images[i];
          zCoords[i] = stack->zCoords[i];
        }
        VxrHeap.Free(stack->images);
        VxrHeap.Free(stack->zCoords);
        stack->images = images;
        stack->zCoords = zCoords;
        stack->capacity = capacity;
      }
      for (int i = stack->count; i > index; --i)
      {
        stack->images[i] = stack->images[i - 1];
        stack->zCoords[i] = stack->zCoords[i - 1];
      }
      stack->images[index] = image;
      stack->zCoords[index] = zCoord;
      ++stack->count;
    }

    internal static void VxrImageStack_Remove(VxrImageStack* stack, int index)
    {
      for (int i = index; i < stack->count - 1; ++i)
      {
        stack->images[i] = stack->images[i + 1];
        stack->zCoords[i] = stack->zCoords[i + 1];
      }
      --stack->count;
    }

    internal static void VxrImageStack_SetZ(VxrImageStack* stack, int index, double zCoord)
    {
      stack->zCoords[index] = zCoord;
    }

    internal static void VxrRenderSpec_Delete(VxrRenderSpec* spec)
    {
      if (spec == null)
        return;
      VxrHeap.Free(spec->objects);
      VxrHeap.Free(spec);
    }

    internal static void VxrImageStack_Delete(VxrImageStack* stack)
    {
      if (stack == null)
        return;
      VxrHeap.Free(stack->images);
      VxrHeap.Free(stack->zCoords);
      VxrHeap.Free(stack);
    }

    // sampling
    private struct Affine
    {
      internal double m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23;

      internal void Apply(double x, double y, double z, out double u, out double v, out double w)
      {
        u = m00 * x + m01 * y + m02 * z + m03;
        v = m10 * x + m11 * y + m12 * z + m13;
        w = m20 * x + m21 * y + m22 * z + m23;
      }
    }

    /// <summary>The view-to-volume transform: the inverse of the spec's volume-to-view transform.</summary>
    private static Affine ViewToVolume(VxrRenderSpec* spec)
    {
      double* m = spec->volumeToView.m;
      double a = m[0], b = m[1], c = m[2], d = m[4], e = m[5], f = m[6], g = m[8], h = m[9], i = m[10];
      double det = a * (e * i - f * h) - b * (d * i - f * g) + c * (d * h - e * g);
      if (det == 0)
        VxrBug("The volume to view transform cannot be inverted");
      Affine r = new Affine();
      r.m00 = (e * i - f * h) / det; r.m01 = (c * h - b * i) / det; r.m02 = (b * f - c * e) / det;
      r.m10 = (f * g - d * i) / det; r.m11 = (a * i - c * g) / det; r.m12 = (c * d - a * f) / det;
      r.m20 = (d * h - e * g) / det; r.m21 = (b * g - a * h) / det; r.m22 = (a * e - b * d) / det;
      r.m03 = -(r.m00 * m[3] + r.m01 * m[7] + r.m02 * m[11]);
      r.m13 = -(r.m10 * m[3] + r.m11 * m[7] + r.m12 * m[11]);
      r.m23 = -(r.m20 * m[3] + r.m21 * m[7] + r.m22 * m[11]);
      return r;
    }

    /// <summary>
    /// Nearest-neighbour sample of the stack at a volume point, and the segmented object that holds
    /// it (null if none); false outside the stack.
    /// </summary>
    private static bool Sample(VxrImageStack* stack, VxrRenderSpec* spec, double x, double y, double z, out ushort value, out VxrSegmentedObject* segmentedObject)
    {
      value = 0;
      segmentedObject = null;
      if (stack->count == 0)
        return false;
      int nearest = -1;
      double best = double.MaxValue;
      for (int k = 0; k < stack->count; ++k)
      {
        double distance = Math.Abs(stack->zCoords[k] - z);
        if (distance < best)
        {
          best = distance;
          nearest = k;
        }
      }
      double spacing = stack->count > 1 ? Math.Abs(stack->zCoords[stack->count - 1] - stack->zCoords[0]) / (stack->count - 1) : 1.0;
      if (best > Math.Max(0.5, spacing / 2))
        return false;
      VxrRasterImage* image = stack->images[nearest];
      int xi = (int)Math.Floor(x + 0.5), yi = (int)Math.Floor(y + 0.5);
      if (xi < 0 || yi < 0 || xi >= image->width || yi >= image->height)
        return false;
      if (spec->clipped && (xi < spec->clipLeft || xi >= spec->clipRight || yi < spec->clipTop || yi >= spec->clipBottom || z < spec->clipFront || z >= spec->clipBack))
        return false;
      if (spec->sculpt != null && Module1.xm(spec->sculpt, xi, yi, nearest))
        return false;
      if (spec->threshold != null && !Module1.xm(spec->threshold, xi, yi, nearest))
        return false;
      for (int i = spec->objectCount - 1; i >= 0 && segmentedObject == null; --i)
        if (spec->objects[i].visible && spec->objects[i].presence != null && Module1.xm(spec->objects[i].presence, xi, yi, nearest))
          segmentedObject = spec->objects + i;
      byte* p = Module1.zr(image, xi, yi);
      value = image->bytesPerPixel == 1 ? (ushort)(p[0] << 8) : (ushort)(p[0] | (p[1] << 8));
      if (stack->hasPadding && value == stack->paddingValue)
        return false;
      return true;
    }

    private static void WriteGray(VxrRasterImage* canvas, int u, int v, ushort value)
    {
      byte* p = Module1.zr(canvas, u, v);
      byte gray = (byte)(value >> 8);
      switch (canvas->bytesPerPixel)
      {
        case 1: p[0] = gray; break;
        case 2: p[0] = (byte)value; p[1] = (byte)(value >> 8); break;
        default:
          p[0] = p[1] = p[2] = gray;
          if (canvas->bytesPerPixel > 3)
            p[3] = 255;
          break;
      }
    }

    private static void WriteColor(VxrRasterImage* canvas, int u, int v, uint argb)
    {
      byte* p = Module1.zr(canvas, u, v);
      if (canvas->bytesPerPixel < 3)
      {
        WriteGray(canvas, u, v, (ushort)(((argb >> 16 & 0xFF) * 77 + (argb >> 8 & 0xFF) * 150 + (argb & 0xFF) * 29) ));
        return;
      }
      for (int b = 0; b < canvas->bytesPerPixel; ++b)
        p[b] = (byte)(argb >> (8 * b));
    }

    private static double Depth(VxrImageStack* stack)
    {
      VxrRasterImage* image = stack->images[0];
      double zExtent = stack->zCoords[stack->count - 1] - stack->zCoords[0];
      return Math.Sqrt((double)image->width * image->width + (double)image->height * image->height + zExtent * zExtent) + 1;
    }

    private static bool Aborted(VxrAborter* aborter)
    {
      return aborter != null && (aborter->aborted != 0 || (aborter->deadlineTicks != 0 && DateTime.UtcNow.Ticks > aborter->deadlineTicks));
    }

    /// <summary>MPR: per canvas pixel, the slab of sliceCount samples along the view depth combined by the slab mode.</summary>
    internal static int VxrImageStackSteppableRenderer_Render(VxrImageStackSteppableRenderer* renderer, VxrRenderSpec* spec, VxrImageStack* stack, VxrAborter* aborter)
    {
      VxrRasterImage* canvas = spec->canvas;
      Affine toVolume = ViewToVolume(spec);
      int slices = Math.Max(1, spec->sliceCount);
      for (int v = 0; v < canvas->height; ++v)
      {
        if (Aborted(aborter))
          return StatusAborted;
        for (int u = 0; u < canvas->width; ++u)
        {
          double sum = 0, combined = 0;
          int found = 0;
          for (int s = 0; s < slices; ++s)
          {
            double w = (s - (slices - 1) / 2.0) * spec->sliceSpacing;
            double x, y, z;
            toVolume.Apply(u, v, w, out x, out y, out z);
            ushort value;
            if (!Sample(stack, spec, x, y, z, out value, out _))
              continue;
            sum += value;
            if (found == 0 || (spec->slabMode == (int)VxrSlabMode.VxrSlabModeEnum.Maximum && value > combined) || (spec->slabMode == (int)VxrSlabMode.VxrSlabModeEnum.Minimum && value < combined))
              combined = value;
            ++found;
          }
          if (found == 0)
            WriteGray(canvas, u, v, spec->unusedValue);
          else
            WriteGray(canvas, u, v, (ushort)(spec->slabMode == (int)VxrSlabMode.VxrSlabModeEnum.Mean ? sum / found : combined));
        }
      }
      return StatusSuccess;
    }

    /// <summary>IP: the maximum (minimum, mean) of the samples along each ray through the stack.</summary>
    internal static int VxrImageStackOrthoBTIPRenderer_Render(VxrImageStackOrthoBTIPRenderer* renderer, VxrRenderSpec* spec, VxrImageStack* stack, VxrAborter* aborter)
    {
      VxrRasterImage* canvas = spec->canvas;
      Affine toVolume = ViewToVolume(spec);
      double depth = stack->count == 0 ? 0 : Depth(stack);
      for (int v = 0; v < canvas->height; ++v)
      {
        if (Aborted(aborter))
          return StatusAborted;
        for (int u = 0; u < canvas->width; ++u)
        {
          double sum = 0, combined = 0;
          int found = 0;
          for (double w = -depth; w <= depth; w += 1.0)
          {
            double x, y, z;
            toVolume.Apply(u, v, w, out x, out y, out z);
            ushort value;
            if (!Sample(stack, spec, x, y, z, out value, out _))
              continue;
            sum += value;
            if (found == 0 || (spec->ipMode == (int)VxrRenderSpec.VxrIPRenderMode.e_vxr_ipm_mip && value > combined) || (spec->ipMode == (int)VxrRenderSpec.VxrIPRenderMode.e_vxr_ipm_minip && value < combined))
              combined = value;
            ++found;
          }
          WriteGray(canvas, u, v, found == 0 ? (ushort)0 : (ushort)(spec->ipMode == (int)VxrRenderSpec.VxrIPRenderMode.e_vxr_ipm_meanip ? sum / found : combined));
        }
      }
      return StatusSuccess;
    }

    private static uint TableEntry(NativeColorOpacityTable* table, ushort value)
    {
      int index = Math.Min(Math.Max((int)value, table->range.Min), table->range.Max) - table->range.Min;
      return *table->EntryAt(index);
    }

    /// <summary>VR: front-to-back composite of the color/opacity table's entries along each ray over the background.</summary>
    internal static int VxrImageStackSteppableRenderer_RenderVr(VxrImageStackSteppableRenderer* renderer, VxrRenderSpec* spec, VxrImageStack* stack, VxrAborter* aborter)
    {
      VxrRasterImage* canvas = spec->canvas;
      Affine toVolume = ViewToVolume(spec);
      double depth = stack->count == 0 ? 0 : Depth(stack);
      for (int v = 0; v < canvas->height; ++v)
      {
        if (Aborted(aborter))
          return StatusAborted;
        for (int u = 0; u < canvas->width; ++u)
        {
          double r = 0, g = 0, b = 0, a = 0;
          for (double w = -depth; w <= depth && a < 0.99; w += 1.0)
          {
            double x, y, z;
            toVolume.Apply(u, v, w, out x, out y, out z);
            ushort value;
            VxrSegmentedObject* segmentedObject;
            if (!Sample(stack, spec, x, y, z, out value, out segmentedObject) || segmentedObject == null)
              continue;
            uint entry = TableEntry(segmentedObject->colorTable, value);
            double alpha = (entry >> 24) / 255.0 * segmentedObject->dimmer * (1 - a);
            r += alpha * (entry >> 16 & 0xFF);
            g += alpha * (entry >> 8 & 0xFF);
            b += alpha * (entry & 0xFF);
            a += alpha;
          }
          uint background = spec->background;
          r += (1 - a) * (background >> 16 & 0xFF);
          g += (1 - a) * (background >> 8 & 0xFF);
          b += (1 - a) * (background & 0xFF);
          WriteColor(canvas, u, v, 0xFF000000u | (uint)Math.Min(255, (int)(r + 0.5)) << 16 | (uint)Math.Min(255, (int)(g + 0.5)) << 8 | (uint)Math.Min(255, (int)(b + 0.5)));
        }
      }
      return StatusSuccess;
    }

    /// <summary>
    /// Walks the ray through a canvas point: with segmented objects (VR), the first sample whose
    /// object's dimmed opacity reaches the threshold; without (IP), the maximum along the ray.
    /// </summary>
    internal static bool VxrImageStackTargetFinder_Find(VxrRenderSpec* spec, VxrImageStack* stack, double u, double v, float opacityThreshold, out double hitX, out double hitY, out double hitZ)
    {
      hitX = hitY = hitZ = 0;
      if (stack->count == 0)
        return false;
      Affine toVolume = ViewToVolume(spec);
      double depth = Depth(stack);
      bool found = false;
      double best = -1;
      for (double w = -depth; w <= depth; w += 1.0)
      {
        double x, y, z;
        toVolume.Apply(u, v, w, out x, out y, out z);
        ushort value;
        VxrSegmentedObject* segmentedObject;
        if (!Sample(stack, spec, x, y, z, out value, out segmentedObject))
          continue;
        if (spec->objectCount > 0)
        {
          if (segmentedObject != null && (TableEntry(segmentedObject->colorTable, value) >> 24) / 255.0 * segmentedObject->dimmer >= opacityThreshold)
          {
            hitX = x; hitY = y; hitZ = z;
            return true;
          }
        }
        else if (value > best)
        {
          best = value;
          hitX = x; hitY = y; hitZ = z;
          found = true;
        }
      }
      return found;
    }
  }

  static partial class Interop
  {
    internal static unsafe int VxrIntBBox3_get_width(VxrIntBBox3* bounds) { return ((VxrIntRange*)bounds)[0].Size; }
    internal static unsafe int VxrIntBBox3_get_height(VxrIntBBox3* bounds) { return ((VxrIntRange*)bounds)[1].Size; }
    internal static unsafe int VxrIntBBox3_get_depth(VxrIntBBox3* bounds) { return ((VxrIntRange*)bounds)[2].Size; }

    internal static unsafe void VxrRenderSpec_set_volume_to_view_transform(VxrRenderSpec* spec, VxrMatrix34 transform) { spec->volumeToView = transform; }
    internal static unsafe void VxrRenderSpec_set_canvas(VxrRenderSpec* spec, VxrRasterImage* canvas) { spec->canvas = canvas; }
    internal static unsafe void VxrRenderSpec_set_zbuffer_container(VxrRenderSpec* spec, void* container) { spec->zbufferContainer = container; }
    internal static unsafe void VxrRenderSpec_set_zbuffer_enabled(VxrRenderSpec* spec, bool enabled) { spec->zbufferEnabled = enabled; }
    internal static unsafe void VxrRenderSpec_set_super_sampling(VxrRenderSpec* spec, int superSampling) { spec->superSampling = superSampling; }
    internal static unsafe void VxrRenderSpec_set_patient_to_volume_transform(VxrRenderSpec* spec, VxrMatrix34 transform) { spec->patientToVolume = transform; }
    internal static unsafe void VxrRenderSpec_set_slab_mode(VxrRenderSpec* spec, VxrSlabMode.VxrSlabModeEnum mode) { spec->slabMode = (int)mode; }
    internal static unsafe void VxrRenderSpec_set_slice_count(VxrRenderSpec* spec, int count) { spec->sliceCount = count; }
    internal static unsafe void VxrRenderSpec_set_slice_spacing(VxrRenderSpec* spec, float spacing) { spec->sliceSpacing = spacing; }
    internal static unsafe void VxrRenderSpec_set_ip_render_mode(VxrRenderSpec* spec, VxrRenderSpec.VxrIPRenderMode mode) { spec->ipMode = (int)mode; }
    internal static unsafe void VxrRenderSpec_set_unused_value(VxrRenderSpec* spec, ushort value) { spec->unusedValue = value; }
    internal static unsafe void VxrRenderSpec_set_sculpt_object(VxrRenderSpec* spec, VxrBlockedBitTree* sculpt) { spec->sculpt = sculpt; }
    internal static unsafe void VxrRenderSpec_set_threshold_segmented_object(VxrRenderSpec* spec, VxrBlockedBitTree* threshold) { spec->threshold = threshold; }
    internal static unsafe void VxrRenderSpec_set_clipping_enabled(VxrRenderSpec* spec, bool enabled) { spec->clipped = enabled; }
    internal static unsafe void VxrRenderSpec_set_background_color(VxrRenderSpec* spec, byte red, byte green, byte blue) { spec->background = (uint)red << 16 | (uint)green << 8 | blue; }
    internal static unsafe void VxrRenderSpec_set_light(VxrRenderSpec* spec, VxrLight* light) { spec->light = light; }

    internal static unsafe void VxrRenderSpec_set_clip_bounds(VxrRenderSpec* spec, double left, double top, double front, double right, double bottom, double back)
    {
      spec->clipLeft = left;
      spec->clipTop = top;
      spec->clipFront = front;
      spec->clipRight = right;
      spec->clipBottom = bottom;
      spec->clipBack = back;
    }

    /// <summary>Room for count segmented objects, none visible until set.</summary>
    internal static unsafe void VxrRenderSpec_set_object_count(VxrRenderSpec* spec, int count)
    {
      VxrHeap.Free(spec->objects);
      spec->objects = (VxrSegmentedObject*)VxrHeap.Bytes((long)count * sizeof(VxrSegmentedObject));
      spec->objectCount = count;
    }

    internal static unsafe void VxrRenderSpec_set_object(VxrRenderSpec* spec, int index, NativeColorOpacityTable* colorTable, VxrBlockedBitTree* presence, bool visible, bool shaded, double dimmer)
    {
      VxrSegmentedObject* segmentedObject = spec->objects + index;
      segmentedObject->colorTable = colorTable;
      segmentedObject->presence = presence;
      segmentedObject->visible = visible;
      segmentedObject->shaded = shaded;
      segmentedObject->dimmer = dimmer;
    }
  }
}

public unsafe struct VxrImageStackTargetFinder
{
  internal int reserved;

  /// <summary>Finds the volume point hit through the canvas point of interest (stand-in of the native finder).</summary>
  public bool TryGetTargetCoordinate(VxrRenderSpec* spec, Ok.Rendering.ImageStack imageStack, Vector3 pointOfInterest, float opacityThreshold, out Vector3 pointHit)
  {
    double x, y, z;
    bool hit = Ok.Rendering.NativeMethods.VxrImageStackTargetFinder_Find(spec, imageStack.UnmanagedImageStack, pointOfInterest.X, pointOfInterest.Y, opacityThreshold, out x, out y, out z);
    pointHit = new Vector3(x, y, z);
    return hit;
  }
}
