/*
 * Owns a native light pointer. op_Assign deletes any held light before storing a new one, and
 * Pointer lends the pointer without transferring ownership. Delete, reached from Dispose or the
 * finalizer, frees the light and nulls the field, so this handle never frees it twice.
 */
using System;
using System.Runtime.InteropServices;

namespace Ok.Rendering
{
  public class LightHandle : IDisposable
  {
    private unsafe VxrLight* m_ptr00;

    #region Generated Constructors

    public LightHandle()
    {
    }

    #endregion

    #region Operators

    [global::System.Runtime.CompilerServices.SpecialName]
    public unsafe void op_Assign(VxrLight* ptr)
    {
      Delete();
      m_ptr00 = ptr;
    }

    public unsafe VxrLight* Pointer()
    {
      return (m_ptr00);
    }

    public unsafe void Delete()
    {
      if (m_ptr00 != null)
      {
        NativeMethods.VxrLight_operator_Delete(m_ptr00);
        m_ptr00 = null;
      }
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

    /// <summary>
    /// Both Dispose paths run CleanUp, so a handle that was never disposed still frees its light
    /// when it is finalized.
    /// </summary>
    ~LightHandle()
    {
      Dispose(false);
    }

    #endregion
  }
}
