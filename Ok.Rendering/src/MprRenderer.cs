/*
 * Chooses and holds a native steppable renderer for the requested interpolation mode, maps managed
 * projection modes to the native slab enum, and on disposal runs a managed hook and then disposes
 * the render spec handle and the renderer handle.
 */
using System;
using Ok.Primitives;
using System.Runtime.InteropServices;
using Microsoft.VisualC;
using System.Runtime.CompilerServices;
using std;
using System.Diagnostics.CodeAnalysis;

namespace Ok.Rendering
{
  public partial class MprRenderer : IMprRenderer
  {
    private unsafe void CreateRendererForInterpolationMode(InterpolationMode interpolationMode)
    {
      switch (interpolationMode) {
        case InterpolationMode.TriLinear:
          // op_Assign deletes any renderer already held before storing the new one, so switching
          // modes replaces it; MemoryManager.Instance throws InvalidOperationException if no
          // memory manager is initialized.
          _renderer.op_Assign(Module1.wk(MemoryManager.Instance, 0u));
          break;
        case InterpolationMode.TriCubic:
          _renderer.op_Assign(Module1.wj(MemoryManager.Instance, 0u));
          break;
        // Any mode other than TriLinear or TriCubic is rejected, with an invariant-culture message
        // naming the value.
        default:
          throw new ArgumentException(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                                                    "Unsupported interpolation mode: {0}", interpolationMode));
        }
    }

    private static VxrSlabMode.VxrSlabModeEnum ToVxrSlabEnum(ProjectionMode slabMode)
    {
      VxrSlabMode.VxrSlabModeEnum l_slab_mode;
      switch (slabMode) {
        case ProjectionMode.Maximum:
          l_slab_mode = VxrSlabMode.VxrSlabModeEnum.Maximum;
          break;
        case ProjectionMode.Minimum:
          l_slab_mode = VxrSlabMode.VxrSlabModeEnum.Minimum;
          break;
        case ProjectionMode.Average:
          // Average maps to the native Mean value; modes other than these three throw
          // ArgumentOutOfRangeException naming slabMode.
          l_slab_mode = VxrSlabMode.VxrSlabModeEnum.Mean;
          break;
        default:
          throw new ArgumentOutOfRangeException
              ("slabMode", string.Format(System.Globalization.CultureInfo.InvariantCulture,
                                         "Unsupported projection mode: {0}", slabMode));
        }

      return l_slab_mode;
    }

    private readonly RenderSpecHandle _renderSpec;
    private readonly SteppableRendererHandle _renderer;
  }

  /// <summary>
  /// MPR renderer.
  /// </summary>
  public partial class MprRenderer : IMprRenderer
  {
    /// <summary>
    /// The nested finally blocks dispose _renderSpec and then _renderer even if OnDisposeManaged or
    /// the first Dispose throws; a false argument does nothing.
    /// </summary>
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool cppDtorCalled)
    {
      if (cppDtorCalled) {
        try {
          OnDisposeManaged();
        }
        finally {
          try {
            this._renderSpec.Dispose();
          }
          finally {
            try {
              this._renderer.Dispose();
            }
            finally {
            }
          }
        }
      }
    }

    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    public void OnDisposeManaged()
    {
    }
  }
}
