/*
 * Keeps a render spec, a steppable renderer handle and a light, plus a stage flag, and frees the
 * three native holders on Dispose. The stage enum runs from not configured, to configured, to
 * rendering.
 */
namespace Ok.Rendering
{
  using System;
  using System.Runtime.InteropServices;

  public partial class VrFusionRenderer : IVrRenderer
  {
    #region Private Types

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
    /// Frees the light first, then the renderer, then the spec; the nested finally blocks keep a
    /// throw from one step from skipping the rest. Nothing is released on the finalizer path.
    /// </summary>
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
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
              m_renderer.Dispose();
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
    readonly SteppableRendererHandle m_renderer;
    readonly LightHandle m_light;
    #endregion
  }
}
