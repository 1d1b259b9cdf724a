/*
 * Wraps a native image stack pointer given at construction. Dispose or the finalizer deletes it
 * through CleanUp, unless Detach has first taken the pointer out and handed ownership to the
 * caller.
 */
using System;
using System.Runtime.InteropServices;

namespace Ok.Rendering
{
  public partial class ImageStackHandle : IDisposable
  {
    private unsafe VxrImageStack* m_ptr00;

    #region Generated Constructors

    public unsafe ImageStackHandle(VxrImageStack* ptr)
    {
      m_ptr00 = ptr;
    }

    #endregion

    #region Pinvoke Operators

    [global::System.Runtime.CompilerServices.SpecialName]
    public unsafe VxrImageStack* op_MemberSelection()
    {
      return (m_ptr00);
    }

    /// <summary>
    /// After Detach the handle holds null, so later disposal or finalization leaves the returned
    /// stack alone.
    /// </summary>
    public unsafe VxrImageStack* Detach()
    {
      VxrImageStack* ptr = m_ptr00;
      m_ptr00 = null;
      return (ptr);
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
        try
        {
          CleanUp();
        }
        finally
        {
        }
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

    /// <summary>
    /// Runs only if Dispose was not called, since Dispose suppresses finalization.
    /// </summary>
    ~ImageStackHandle()
    {
      Dispose(false);
    }

    #endregion
  }
}
