/*
 * Holds three types over native rendering objects. IpVrRaycaster sets up a native target finder
 * from the render inputs, then asks it where a ray through a point meets the image stack.
 * OrthoBtipRendererHandle owns the native orthographic renderer pointer. IpVrRenderer keeps a
 * render spec, that renderer handle and a light, plus a render state, and disposes them in a fixed
 * order. Each disposal step sits in nested try/finally blocks, so a throw from one step still lets
 * the later ones run.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.InteropServices;
using Ok.Primitives;

namespace Ok.Rendering
{
  public partial class IpVrRaycaster : IIpVrRaycaster
  {
    #region Private Fields

    private readonly RenderSpecHandle _raycasterSpec;
    private readonly TargetFinderHandle _raycaster;

    #endregion

    #region IDisposable Members

    /// <summary>
    /// Disposes the target finder before its render spec; the finally nesting means the spec is
    /// still released if the finder's disposal throws.
    /// </summary>
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      if (disposing)
      {
        try
        {
          CleanUp();
        }
        finally
        {
          try
          {
            this._raycaster.Dispose();
          }
          finally
          {
            try
            {
              this._raycasterSpec.Dispose();
            }
            finally
            {
            }
          }
        }
      }
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    #endregion

    #region IIpVrRaycaster Members

    [SuppressMessage("Microsoft.Reliability", "CA2004:RemoveCallsToGCKeepAlive")]
    [return: MarshalAs(UnmanagedType.U1)]
    public virtual bool TryGetTargetCoordinate(RasterImage renderCanvas, Matrix44 volumeToViewTransform, ProjectionMode projectionMode, BitVolume sculptObject, BitVolume thresholdSegmentedObject, Bounds3 clippedVolumeBounds, ushort unusedValue, ImageStack imageStack, Vector3 pointOfInterest, out Vector3 pointHit)
    {
      // A failed setup throws InvalidOperationException rather than returning false, so a false
      // result from this method comes only from the native query finding no intersection.
      if (!this.SetupTargetFinder(renderCanvas, volumeToViewTransform, projectionMode, sculptObject, thresholdSegmentedObject, clippedVolumeBounds, unusedValue))
      {
        throw new InvalidOperationException("Failed to set up IP raycaster");
      }

      try
      {
        return this.TryGetTargetCoordinate(imageStack, pointOfInterest, out pointHit);
      }
      finally
      {
        // The managed wrappers passed to setup stay reachable until the query ends, because the
        // native finder may still refer to their unmanaged data.
        GC.KeepAlive(renderCanvas);
        GC.KeepAlive(sculptObject);
        GC.KeepAlive(thresholdSegmentedObject);
        GC.KeepAlive(this);
      }
    }

    #endregion

    #region Private Methods

    void CleanUp()
    {
    }

    [SuppressMessage("Microsoft.Reliability", "CA2004:RemoveCallsToGCKeepAlive")]
    [return: MarshalAs(UnmanagedType.U1)]
    private unsafe bool TryGetTargetCoordinate(ImageStack imageStack, Vector3 pointOfInterest, out Vector3 pointHit)
    {
      try
      {
        // Queries through the raw finder pointer with the raw spec pointer. The fourth argument is
        // 0f here, where VrFusionRaycaster passes 0.8f in the same position.
        return this._raycaster.Pointer()->TryGetTargetCoordinate(
            this._raycasterSpec.Pointer(),
            imageStack,
            pointOfInterest,
            0f,
            out pointHit
          );
      }
      finally
      {
        GC.KeepAlive(imageStack);
        GC.KeepAlive(this);
      }
    }

    #endregion
  }

  public partial class OrthoBtipRendererHandle : IDisposable
  {
    private unsafe VxrImageStackOrthoBTIPRenderer* m_ptr00;

    #region Generated Constructors

    public OrthoBtipRendererHandle()
    {
    }

    #endregion

    #region Pinvoke Operators

    [global::System.Runtime.CompilerServices.SpecialName]
    public unsafe void op_Assign(VxrImageStackOrthoBTIPRenderer* ptr)
    {
      // Any renderer already held is deleted before the new pointer is stored.
      Delete();
      m_ptr00 = ptr;
    }

    /// <summary>
    /// Returns the raw pointer without giving up ownership; the handle still deletes it on
    /// disposal.
    /// </summary>
    public unsafe VxrImageStackOrthoBTIPRenderer* Pointer()
    {
      return (m_ptr00);
    }

    #endregion

    #region IDisposable Members

    private void CleanUp()
    {
      Delete();
    }

    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      if (disposing)
      {
        CleanUp();
      }
      else
      {
        CleanUp();
      }
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    #endregion
  }

  /// <summary>
  /// VxrImageStackOrthoBTIPRenderer
  /// </summary>
  /// <remarks>
  /// Renders an image given a volume image and render specification
  /// </remarks>
  public partial class IpVrRenderer : IIpVrRenderer
  {
    #region Private Types

    /// <summary>
    /// Names the three stages a render passes through: not configured, configured, and rendering.
    /// </summary>
    enum RenderState
    {
      /// <summary>
      /// Not yet configured
      /// </summary>
      e_reset,
      /// <summary>
      /// Configured, but no rendering yet
      /// </summary>
      e_setup,
      /// <summary>
      /// Configured and rendering in process
      /// </summary>
      e_rendering
    };

    #endregion Private Types

    #region IDisposable Members

    private void CleanUp()
    {
    }

    /// <summary>
    /// Releases the light, then the orthographic renderer, then the render spec, and attempts each
    /// one even if an earlier one throws.
    /// </summary>
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      if (disposing)
      {
        try
        {
          CleanUp();
        }
        finally
        {
          try
          {
            m_light.Dispose();
          }
          finally
          {
            try
            {
              m_mip_renderer.Dispose();
            }
            finally
            {
              try
              {
                m_render_spec.Dispose();
              }
              finally
              {
              }
            }
          }
        }
      }
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    #endregion
    #region Private Members

    RenderState m_render_state;
    readonly RenderSpecHandle m_render_spec;
    readonly OrthoBtipRendererHandle m_mip_renderer;
    readonly LightHandle m_light;
    #endregion
  }
}
