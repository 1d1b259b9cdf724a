/*
 * Builds a native render spec from managed arguments and runs the native MPR, VR and IP renderers
 * over an image stack, or prepares the raycasters' target lookups. Each renderer owns its spec,
 * and reuses it, through a handle. A Render call first checks the aborter and the stack size, then
 * fills the spec through the shared Interop helpers (SetScene, then the mode's own settings). It
 * then calls the native renderer with the stack's and aborter's native pointers and maps the
 * native status to a StatusCode. The finally blocks keep every managed object whose native data
 * the spec points at alive until the native call returns.
 */
using System;
using Ok.Primitives;

namespace Ok.Rendering
{
  static partial class Interop
  {
    /// <summary>
    /// Copies the top three rows of the 4x4 matrix row-major into the 12-element array, and drops
    /// the fourth row: element [row, column] lands at row * 4 + column, so [2, 3] goes to index 11.
    /// </summary>
    internal static unsafe VxrMatrix34 ToVxrMatrix34(Matrix44 matrix)
    {
      VxrMatrix34 result = new VxrMatrix34();
      for (int row = 0; row < 3; ++row)
        for (int column = 0; column < 4; ++column)
          result.m[row * 4 + column] = matrix[row, column];
      return result;
    }

    /// <summary>
    /// Only the concrete Aborter has a native counterpart the renderer can poll; any other
    /// IAborter, or null, yields a null pointer, and is then honored only by the HasAborted check
    /// in ToStatusCode after the native call has returned.
    /// </summary>
    internal static unsafe VxrAborter* UnmanagedAborter(IAborter aborter)
    {
      Aborter okAborter = aborter as Aborter;
      return okAborter == null ? null : okAborter.UnmanagedAborter;
    }

    /// <summary>
    /// An abort wins over the native status, whether the native call reported it or the aborter
    /// shows it afterwards: a render that succeeded while the aborter's deadline passed still
    /// returns Aborted. Any other status except success maps to Error.
    /// </summary>
    internal static StatusCode ToStatusCode(int status, IAborter aborter)
    {
      if (status == NativeMethods.StatusAborted || (aborter != null && aborter.HasAborted()))
        return StatusCode.Aborted;
      return status == NativeMethods.StatusSuccess ? StatusCode.Success : StatusCode.Error;
    }

    /// <summary>
    /// The spec's canvas, sculpt and threshold objects and clip box, shared by every render and
    /// target lookup.
    /// </summary>
    internal static unsafe void SetScene(VxrRenderSpec* spec, Matrix44 volumeToViewTransform, RasterImage renderCanvas, BitVolume sculptObject, BitVolume thresholdSegmentedObject, Bounds3 clippedVolumeBounds)
    {
      SetVolumeToViewTransform(spec, ToVxrMatrix34(volumeToViewTransform));
      SetRenderCanvas(spec, renderCanvas);
      DetachZBuffer(spec);
      VxrRenderSpec_set_sculpt_object(spec, UnmanagedBitTree(sculptObject));
      VxrRenderSpec_set_threshold_segmented_object(spec, UnmanagedBitTree(thresholdSegmentedObject));
      // A null bounds only disables clipping; no clip bounds are written in that case.
      VxrRenderSpec_set_clipping_enabled(spec, clippedVolumeBounds != null);
      if (clippedVolumeBounds != null)
        VxrRenderSpec_set_clip_bounds(spec, clippedVolumeBounds.Left, clippedVolumeBounds.Top, clippedVolumeBounds.Front, clippedVolumeBounds.Right, clippedVolumeBounds.Bottom, clippedVolumeBounds.Back);
    }

    /// <summary>
    /// A null volume gives a null native pointer, so callers can pass null for any optional object.
    /// </summary>
    internal static unsafe VxrBlockedBitTree* UnmanagedBitTree(BitVolume bitVolume)
    {
      return bitVolume == null ? null : bitVolume.UnmanagedBlockedBitTree;
    }

    /// <summary>
    /// Each segmented object at its index: its curve's table, its presence volume, and whether it
    /// is visible and shaded, and its dimmer (a target lookup has neither: unshaded, undimmed).
    /// </summary>
    internal static unsafe void SetSegmentedObjects(VxrRenderSpec* spec, IColorOpacityCurve[] colorOpacityCurves, BitVolume[] presenceSegmentedObjects, bool[] objectVisibilities, bool[] isShadedValues, double[] dimmerValues)
    {
      // Every array is indexed up to the curves' length, so presenceSegmentedObjects and
      // objectVisibilities must be at least that long, while isShadedValues and dimmerValues may
      // be null (unshaded, dimmer 1.0). The cast means each curve must be a ColorOpacityCurve; any
      // other IColorOpacityCurve throws InvalidCastException.
      VxrRenderSpec_set_object_count(spec, colorOpacityCurves.Length);
      for (int i = 0; i < colorOpacityCurves.Length; ++i)
        VxrRenderSpec_set_object(spec, i, ((ColorOpacityCurve)colorOpacityCurves[i]).UnmanagedColorOpacityTable, UnmanagedBitTree(presenceSegmentedObjects[i]),
          objectVisibilities[i], isShadedValues != null && isShadedValues[i], dimmerValues == null ? 1.0 : dimmerValues[i]);
    }
  }

  public partial class MprRenderer
  {
    public unsafe MprRenderer(InterpolationMode interpolationMode)
    {
      // The spec handle takes ownership of the heap-allocated spec; the renderer handle is created
      // empty before CreateRendererForInterpolationMode runs.
      _renderSpec = new RenderSpecHandle(VxrHeap.New<VxrRenderSpec>());
      _renderer = new SteppableRendererHandle();
      CreateRendererForInterpolationMode(interpolationMode);
    }

    public unsafe StatusCode Render(ImageStack imageStack, ushort unusedValue, Matrix44 volumeToViewTransform, ProjectionMode projectionMode, int sliceCount, float sliceSpacingVoxels, RasterImage renderCanvas, IAborter aborter)
    {
      // An aborter that has already aborted returns Aborted before anything else, even for an
      // empty stack; an empty stack returns NoOperation without touching the spec.
      if (aborter != null && aborter.HasAborted())
        return StatusCode.Aborted;
      if (imageStack.NumberOfImages == 0)
        return StatusCode.NoOperation;
      VxrRenderSpec* spec = _renderSpec.Pointer();
      // MPR passes no sculpt, threshold or clip objects, so the spec's sculpt and threshold
      // pointers are set to null and clipping is disabled.
      Interop.SetScene(spec, volumeToViewTransform, renderCanvas, null, null, null);
      Interop.VxrRenderSpec_set_slab_mode(spec, ToVxrSlabEnum(projectionMode));
      Interop.VxrRenderSpec_set_slice_count(spec, sliceCount);
      Interop.VxrRenderSpec_set_slice_spacing(spec, sliceSpacingVoxels);
      Interop.VxrRenderSpec_set_unused_value(spec, unusedValue);
      try
      {
        return Interop.ToStatusCode(NativeMethods.VxrImageStackSteppableRenderer_Render(_renderer.Pointer(), spec, imageStack.UnmanagedImageStack, Interop.UnmanagedAborter(aborter)), aborter);
      }
      finally
      {
        // The native call works through raw pointers into these objects; KeepAlive stops them from
        // being collected, and their finalizers from freeing the native memory, until the call has
        // returned.
        GC.KeepAlive(imageStack);
        GC.KeepAlive(renderCanvas);
        GC.KeepAlive(this);
      }
    }
  }

  public partial class VrFusionRenderer
  {
    public unsafe VrFusionRenderer()
    {
      m_render_spec = new RenderSpecHandle(VxrHeap.New<VxrRenderSpec>());
      m_renderer = new SteppableRendererHandle();
      m_renderer.op_Assign(Module1.wk(MemoryManager.Instance, 0u));
      m_light = new LightHandle();
      m_light.op_Assign(VxrHeap.New<VxrLight>());
      // The state goes from e_reset here to e_rendering during a native render and to e_setup
      // after it, whether the render succeeded, aborted or threw.
      m_render_state = RenderState.e_reset;
    }

    public unsafe StatusCode Render(Matrix44 volumeToViewTransform, Matrix44 patientToVolumeTransform, IColorOpacityCurve[] colorOpacityCurves, BitVolume[] presenceSegmentedObjects, BitVolume sculptObject, BitVolume thresholdSegmentedObject, bool[] objectVisibilities, Vector3 lightLocation, float ambient, float diffuse, float specular, byte backgroundColorR, byte backgroundColorG, byte backgroundColorB, Bounds3 clippedVolumeBounds, bool[] isShadedValues, double[] dimmerValues, int superSampling, ImageStack imageStack, RasterImage renderCanvas, IAborter aborter)
    {
      if (aborter != null && aborter.HasAborted())
        return StatusCode.Aborted;
      if (imageStack.NumberOfImages == 0)
        return StatusCode.NoOperation;
      VxrRenderSpec* spec = m_render_spec.Pointer();
      Interop.SetScene(spec, volumeToViewTransform, renderCanvas, sculptObject, thresholdSegmentedObject, clippedVolumeBounds);
      Interop.SetSuperSampling(spec, superSampling);
      Interop.VxrRenderSpec_set_patient_to_volume_transform(spec, Interop.ToVxrMatrix34(patientToVolumeTransform));
      Interop.SetSegmentedObjects(spec, colorOpacityCurves, presenceSegmentedObjects, objectVisibilities, isShadedValues, dimmerValues);
      Interop.VxrRenderSpec_set_background_color(spec, backgroundColorR, backgroundColorG, backgroundColorB);
      VxrLight* light = m_light.Pointer();
      // The light is owned by m_light and the spec only receives its pointer, so its fields are
      // rewritten in place on each render.
      PrimitiveConversions.Vector3(&light->location, lightLocation);
      light->ambient = ambient;
      light->diffuse = diffuse;
      light->specular = specular;
      Interop.VxrRenderSpec_set_light(spec, light);
      m_render_state = RenderState.e_rendering;
      try
      {
        return Interop.ToStatusCode(NativeMethods.VxrImageStackSteppableRenderer_RenderVr(m_renderer.Pointer(), spec, imageStack.UnmanagedImageStack, Interop.UnmanagedAborter(aborter)), aborter);
      }
      finally
      {
        m_render_state = RenderState.e_setup;
        // The spec holds pointers to the curves' native tables and the volumes' native trees;
        // keeping the arrays alive keeps their elements reachable until the render returns.
        GC.KeepAlive(colorOpacityCurves);
        GC.KeepAlive(presenceSegmentedObjects);
        GC.KeepAlive(sculptObject);
        GC.KeepAlive(thresholdSegmentedObject);
        GC.KeepAlive(imageStack);
        GC.KeepAlive(renderCanvas);
        GC.KeepAlive(this);
      }
    }
  }

  public partial class IpVrRenderer
  {
    public unsafe IpVrRenderer()
    {
      m_render_spec = new RenderSpecHandle(VxrHeap.New<VxrRenderSpec>());
      m_mip_renderer = new OrthoBtipRendererHandle();
      m_mip_renderer.op_Assign(VxrHeap.New<VxrImageStackOrthoBTIPRenderer>());
      m_light = new LightHandle();
      m_light.op_Assign(VxrHeap.New<VxrLight>());
      m_render_state = RenderState.e_reset;
    }

    public unsafe StatusCode Render(Matrix44 volumeToViewTransform, ProjectionMode projectionMode, BitVolume sculptObject, BitVolume thresholdSegmentedObject, Bounds3 clippedVolumeBounds, ushort unusedValue, ImageStack imageStack, RasterImage renderCanvas, IAborter aborter)
    {
      if (aborter != null && aborter.HasAborted())
        return StatusCode.Aborted;
      if (imageStack.NumberOfImages == 0)
        return StatusCode.NoOperation;
      VxrRenderSpec* spec = m_render_spec.Pointer();
      Interop.SetScene(spec, volumeToViewTransform, renderCanvas, sculptObject, thresholdSegmentedObject, clippedVolumeBounds);
      // An IP render uses only the scene, the projection mode and the unused value; no segmented
      // objects or light are set on this spec.
      Interop.VxrRenderSpec_set_ip_render_mode(spec, PrimitiveConversions.ProjectionModeToVxrIPRenderMode(projectionMode));
      Interop.VxrRenderSpec_set_unused_value(spec, unusedValue);
      m_render_state = RenderState.e_rendering;
      try
      {
        return Interop.ToStatusCode(NativeMethods.VxrImageStackOrthoBTIPRenderer_Render(m_mip_renderer.Pointer(), spec, imageStack.UnmanagedImageStack, Interop.UnmanagedAborter(aborter)), aborter);
      }
      finally
      {
        m_render_state = RenderState.e_setup;
        GC.KeepAlive(sculptObject);
        GC.KeepAlive(thresholdSegmentedObject);
        GC.KeepAlive(imageStack);
        GC.KeepAlive(renderCanvas);
        GC.KeepAlive(this);
      }
    }
  }

  public partial class VrFusionRaycaster
  {
    public unsafe VrFusionRaycaster()
    {
      _raycasterSpec = new RenderSpecHandle(VxrHeap.New<VxrRenderSpec>());
      // The target finder handle takes ownership of the finder through its constructor; the
      // raycaster's spec is separate from any renderer's.
      _raycaster = new TargetFinderHandle(VxrHeap.New<VxrImageStackTargetFinder>());
    }

    /// <summary>
    /// Fills the raycaster's spec like a VR render, but passes null shading and dimmer arrays, so
    /// each object is unshaded with dimmer 1.0; it always returns true.
    /// </summary>
    private unsafe bool SetupTargetFinder(RasterImage renderCanvas, Matrix44 volumeToViewTransform, IColorOpacityCurve[] colorOpacityCurves, BitVolume[] presenceSegmentedObjects, BitVolume sculptObject, BitVolume thresholdSegmentedObject, bool[] objectVisibilities, Bounds3 clippedVolumeBounds)
    {
      VxrRenderSpec* spec = _raycasterSpec.Pointer();
      Interop.SetScene(spec, volumeToViewTransform, renderCanvas, sculptObject, thresholdSegmentedObject, clippedVolumeBounds);
      Interop.SetSegmentedObjects(spec, colorOpacityCurves, presenceSegmentedObjects, objectVisibilities, null, null);
      return true;
    }
  }

  public partial class IpVrRaycaster
  {
    public unsafe IpVrRaycaster()
    {
      _raycasterSpec = new RenderSpecHandle(VxrHeap.New<VxrRenderSpec>());
      _raycaster = new TargetFinderHandle(VxrHeap.New<VxrImageStackTargetFinder>());
    }

    /// <summary>
    /// Fills the raycaster's spec like an IP render: scene, projection mode and unused value; it
    /// always returns true.
    /// </summary>
    private unsafe bool SetupTargetFinder(RasterImage renderCanvas, Matrix44 volumeToViewTransform, ProjectionMode projectionMode, BitVolume sculptObject, BitVolume thresholdSegmentedObject, Bounds3 clippedVolumeBounds, ushort unusedValue)
    {
      VxrRenderSpec* spec = _raycasterSpec.Pointer();
      Interop.SetScene(spec, volumeToViewTransform, renderCanvas, sculptObject, thresholdSegmentedObject, clippedVolumeBounds);
      Interop.VxrRenderSpec_set_ip_render_mode(spec, PrimitiveConversions.ProjectionModeToVxrIPRenderMode(projectionMode));
      Interop.VxrRenderSpec_set_unused_value(spec, unusedValue);
      return true;
    }
  }
}
