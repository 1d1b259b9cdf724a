/*
 * Owns a native image stack target finder pointer and deletes it through CleanUp when disposed or
 * finalized. op_Assign replaces the held finder, deleting the old one first, and Pointer lends the
 * pointer without transferring ownership.
 */
using System;
using System.Runtime.InteropServices;

namespace Ok.Rendering
{
  public partial class TargetFinderHandle : IDisposable
  {
    private unsafe VxrImageStackTargetFinder* m_ptr00;

    #region Generated Constructors

    public TargetFinderHandle()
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

    /// <summary>
    /// Finalization frees the finder if Dispose was never called, since both Dispose paths run
    /// CleanUp.
    /// </summary>
    ~TargetFinderHandle()
    {
      Dispose(false);
    }

    #endregion

    #region Pinvoke Operators

    [global::System.Runtime.CompilerServices.SpecialName]
    public unsafe void op_Assign(VxrImageStackTargetFinder* ptr)
    {
      Delete();
      m_ptr00 = ptr;
    }

    // operators that do NOT deref
    public unsafe VxrImageStackTargetFinder* Pointer()
    {
      return (m_ptr00);
    }

    #endregion
  }
}
