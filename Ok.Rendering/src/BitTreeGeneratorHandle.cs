/*
 * Owns one native extruded-shape bit-tree generator pointer. op_Assign stores a new pointer after
 * releasing any it already holds, and op_MemberSelection lends the raw pointer without giving up
 * ownership. Delete, also reached through Dispose, frees the pointer through the native delete and
 * nulls the field.
 */
using System;
using System.Runtime.InteropServices;

namespace Ok.Rendering
{
  public class BitTreeGeneratorHandle : IDisposable
  {
    private unsafe VxrExtrudedShapeBitTreeGenerator* m_ptr00;

    #region Generated Constructors

    public BitTreeGeneratorHandle()
    {
    }

    #endregion

    #region Pinvoke Operators

    [global::System.Runtime.CompilerServices.SpecialName]
    public unsafe VxrExtrudedShapeBitTreeGenerator* op_MemberSelection()
    {
      return (m_ptr00);
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public unsafe void op_Assign(VxrExtrudedShapeBitTreeGenerator* ptr)
    {
      // Releasing first keeps a reassigned handle from leaking the generator it held before.
      Delete();
      m_ptr00 = ptr;
    }

    public unsafe void Delete()
    {
      // The null check makes Delete a no-op on a fresh or already deleted handle, so repeated
      // Dispose calls are harmless.
      if (m_ptr00 != null)
      {
        NativeMethods.VxrExtrudedShapeBitTreeGenerator_operator_Delete(m_ptr00);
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

    #endregion
  }
}
