using System;
using Ok.Primitives;

namespace Ok.Rendering
{
  static partial class Interop
  {
    internal static unsafe VxrMatrix34 ToVxrMatrix34(Matrix44 matrix)
    {
      VxrMatrix34 result = new VxrMatrix34();
      for (int row = 0; row < 3; ++row)
        for (int column = 0; column < 4; ++column)
          result.m[row * 4 + column] = matrix[row, column];
      return result;
    }

    internal static unsafe VxrAborter* UnmanagedAborter(IAborter aborter)
    {
      Aborter okAborter = aborter as Aborter;
      return okAborter == null ? null : okAborter.UnmanagedAborter;
    }

    internal static StatusCode ToStatusCode(int status, IAborter aborter)
    {
      if (status == NativeMethods.StatusAborted || (aborter != null && aborter.HasAborted()))
        return StatusCode.Aborted;
      return status == NativeMethods.StatusSuccess ? StatusCode.Success : StatusCode.Error;
    }

    /// <summary>
    /// The spec's clip box, sculpt object and canvas, shared by every render and target lookup.
    /// </summary>
    internal static unsafe void SetScene(VxrRenderSpec* spec, Matrix44 volumeToViewTransform, RasterImage renderCanvas, BitVolume sculptObject, Bounds3 clippedVolumeBounds)
    {
      SetVolumeToViewTransform(spec, ToVxrMatrix34(volumeToViewTransform));
      SetRenderCanvas(spec, renderCanvas);
      DetachZBuffer(spec);
      spec->sculpt = sculptObject == null ? null : sculptObject.UnmanagedBlockedBitTree;
      spec->clipped = clippedVolumeBounds != null;
      if (clippedVolumeBounds != null)
      {
        spec->clipLeft = clippedVolumeBounds.Left;
        spec->clipRight = clippedVolumeBounds.Right;
        spec->clipTop = clippedVolumeBounds.Top;
        spec->clipBottom = clippedVolumeBounds.Bottom;
        spec->clipFront = clippedVolumeBounds.Front;
        spec->clipBack = clippedVolumeBounds.Back;
      }
    }

    /// <summary>
    /// The table of the first visible curve (the renderer composites one object here).
    /// </summary>
    internal static unsafe NativeColorOpacityTable* VisibleColorTable(IColorOpacityCurve[] colorOpacityCurves, bool[] objectVisibilities)
    {
      if (colorOpacityCurves == null)
        return null;
      for (int i = 0; i < colorOpacityCurves.Length; ++i)
      {
        ColorOpacityCurve curve = colorOpacityCurves[i] as ColorOpacityCurve;
        if (curve != null && (objectVisibilities == null || i >= objectVisibilities.Length || objectVisibilities[i]))
          return curve.UnmanagedColorOpacityTable;
      }
      return null;
    }
  }

  public partial class MprRenderer
  {
    public unsafe MprRenderer(InterpolationMode interpolationMode)
    {
      _renderSpec = new RenderSpecHandle(VxrHeap.New<VxrRenderSpec>());
      _renderer = new SteppableRendererHandle();
      CreateRendererForInterpolationMode(interpolationMode);
    }

    public unsafe StatusCode Render(ImageStack imageStack, ushort unusedValue, Matrix44 volumeToViewTransform, ProjectionMode projectionMode, int sliceCount, float sliceSpacingVoxels, RasterImage renderCanvas, IAborter aborter)
    {
      if (aborter != null && aborter.HasAborted())
        return StatusCode.Aborted;
      if (imageStack.NumberOfImages == 0)
        return StatusCode.NoOperation;
      VxrRenderSpec* spec = _renderSpec.Pointer();
      Interop.SetScene(spec, volumeToViewTransform, renderCanvas, null, null);
      spec->slabMode = (int)ToVxrSlabEnum(projectionMode);
      spec->sliceCount = sliceCount;
      spec->sliceSpacing = sliceSpacingVoxels;
      spec->unusedValue = unusedValue;
      spec->colorTable = null;
      try
      {
        return Interop.ToStatusCode(NativeMethods.VxrImageStackSteppableRenderer_Render(_renderer.Pointer(), spec, imageStack.UnmanagedImageStack, Interop.UnmanagedAborter(aborter)), aborter);
      }
      finally
      {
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
      m_render_state = RenderState.e_reset;
    }

    public unsafe StatusCode Render(Matrix44 volumeToViewTransform, Matrix44 patientToVolumeTransform, IColorOpacityCurve[] colorOpacityCurves, BitVolume[] presenceSegmentedObjects, BitVolume sculptObject, BitVolume thresholdSegmentedObject, bool[] objectVisibilities, Vector3 lightLocation, float ambient, float diffuse, float specular, byte backgroundColorR, byte backgroundColorG, byte backgroundColorB, Bounds3 clippedVolumeBounds, bool[] isShadedValues, double[] dimmerValues, int superSampling, ImageStack imageStack, RasterImage renderCanvas, IAborter aborter)
    {
      if (aborter != null && aborter.HasAborted())
        return StatusCode.Aborted;
      if (imageStack.NumberOfImages == 0)
        return StatusCode.NoOperation;
      VxrRenderSpec* spec = m_render_spec.Pointer();
      Interop.SetScene(spec, volumeToViewTransform, renderCanvas, sculptObject, clippedVolumeBounds);
      Interop.SetSuperSampling(spec, superSampling);
      spec->colorTable = Interop.VisibleColorTable(colorOpacityCurves, objectVisibilities);
      spec->background = (uint)backgroundColorR << 16 | (uint)backgroundColorG << 8 | backgroundColorB;
      VxrLight* light = m_light.Pointer();
      PrimitiveConversions.Vector3(&light->location, lightLocation);
      light->ambient = ambient;
      light->diffuse = diffuse;
      light->specular = specular;
      m_render_state = RenderState.e_rendering;
      try
      {
        return Interop.ToStatusCode(NativeMethods.VxrImageStackSteppableRenderer_RenderVr(m_renderer.Pointer(), spec, imageStack.UnmanagedImageStack, Interop.UnmanagedAborter(aborter)), aborter);
      }
      finally
      {
        m_render_state = RenderState.e_setup;
        GC.KeepAlive(colorOpacityCurves);
        GC.KeepAlive(sculptObject);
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
      Interop.SetScene(spec, volumeToViewTransform, renderCanvas, sculptObject, clippedVolumeBounds);
      spec->ipMode = (int)PrimitiveConversions.ProjectionModeToVxrIPRenderMode(projectionMode);
      spec->unusedValue = unusedValue;
      spec->colorTable = null;
      m_render_state = RenderState.e_rendering;
      try
      {
        return Interop.ToStatusCode(NativeMethods.VxrImageStackOrthoBTIPRenderer_Render(m_mip_renderer.Pointer(), spec, imageStack.UnmanagedImageStack, Interop.UnmanagedAborter(aborter)), aborter);
      }
      finally
      {
        m_render_state = RenderState.e_setup;
        GC.KeepAlive(sculptObject);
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
      _raycaster = new TargetFinderHandle(VxrHeap.New<VxrImageStackTargetFinder>());
    }

    private unsafe bool SetupTargetFinder(RasterImage renderCanvas, Matrix44 volumeToViewTransform, IColorOpacityCurve[] colorOpacityCurves, BitVolume[] presenceSegmentedObjects, BitVolume sculptObject, BitVolume thresholdSegmentedObject, bool[] objectVisibilities, Bounds3 clippedVolumeBounds)
    {
      VxrRenderSpec* spec = _raycasterSpec.Pointer();
      Interop.SetScene(spec, volumeToViewTransform, renderCanvas, sculptObject, clippedVolumeBounds);
      spec->colorTable = Interop.VisibleColorTable(colorOpacityCurves, objectVisibilities);
      return spec->colorTable != null;
    }
  }

  public partial class IpVrRaycaster
  {
    public unsafe IpVrRaycaster()
    {
      _raycasterSpec = new RenderSpecHandle(VxrHeap.New<VxrRenderSpec>());
      _raycaster = new TargetFinderHandle(VxrHeap.New<VxrImageStackTargetFinder>());
    }

    private unsafe bool SetupTargetFinder(RasterImage renderCanvas, Matrix44 volumeToViewTransform, ProjectionMode projectionMode, BitVolume sculptObject, BitVolume thresholdSegmentedObject, Bounds3 clippedVolumeBounds, ushort unusedValue)
    {
      VxrRenderSpec* spec = _raycasterSpec.Pointer();
      Interop.SetScene(spec, volumeToViewTransform, renderCanvas, sculptObject, clippedVolumeBounds);
      spec->ipMode = (int)PrimitiveConversions.ProjectionModeToVxrIPRenderMode(projectionMode);
      spec->unusedValue = unusedValue;
      spec->colorTable = null;
      return true;
    }
  }
}
