/*
 * Owns a native image stack downsizer pointer. op_Assign replaces it after deleting the old one,
 * op_MemberSelection lends the raw pointer, and Delete, which Dispose also reaches, frees it
 * through the native delete. No finalizer is declared, so the held pointer is freed only by
 * Dispose, Delete or a later op_Assign.
 */
using System;
using System.Runtime.InteropServices;

namespace Ok.Rendering
{
  public class ImageStackDownsizerHandle : IDisposable
  {
    private unsafe VxrImageStackDownsizer* m_ptr00;

    #region Generated Constructors

    public ImageStackDownsizerHandle()
    {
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

    #region Pinvoke Operators

    [global::System.Runtime.CompilerServices.SpecialName]
    public unsafe VxrImageStackDownsizer* op_MemberSelection()
    {
      return (m_ptr00);
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public unsafe void op_Assign(VxrImageStackDownsizer* ptr)
    {
      Delete();
      m_ptr00 = ptr;
    }

    public unsafe void Delete()
    {
      // The null check lets Delete run any number of times without freeing twice.
      if (m_ptr00 != null)
      {
        NativeMethods.VxrImageStackDownsizer_operator_Delete(m_ptr00);
        m_ptr00 = null;
      }
    }

    #endregion
  }
}
