/*
 * Takes ownership of a native RGB color spec at construction and deletes it on Dispose, unless
 * Detach has already handed it on. op_MemberSelection and Pointer both return the raw pointer
 * while the handle keeps ownership.
 */
using System;
using System.Runtime.InteropServices;

namespace Ok.Rendering
{
  public class RgbColorSpecHandle : IDisposable
  {
    private unsafe VxrRgbColorSpec* m_ptr00;

    #region Generated Constructors

    public unsafe RgbColorSpecHandle(VxrRgbColorSpec* ptr)
    {
      m_ptr00 = ptr;
    }

    #endregion

    #region Pinvoke Operators

    [global::System.Runtime.CompilerServices.SpecialName]
    public unsafe VxrRgbColorSpec* op_MemberSelection()
    {
      return (m_ptr00);
    }

    /// <summary>
    /// Clearing the field before returning means a later Dispose, such as a using block's, no
    /// longer deletes the spec.
    /// </summary>
    public unsafe VxrRgbColorSpec* Detach()
    {
      VxrRgbColorSpec* ptr = m_ptr00;
      m_ptr00 = null;
      return (ptr);
    }

    public unsafe void Delete()
    {
      // The null check makes Delete harmless after Detach or an earlier Delete.
      if (m_ptr00 != null)
      {
        NativeMethods.VxrRgbColorSpec_operator_Delete(m_ptr00);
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

    #region Operators

    public unsafe VxrRgbColorSpec* Pointer()
    {
      return (m_ptr00);
    }

    #endregion
  }
}
