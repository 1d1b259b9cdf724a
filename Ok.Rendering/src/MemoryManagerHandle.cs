/*
 * Holds one native memory manager pointer and runs Delete on it from either Dispose or the
 * finalizer. Dispose also suppresses finalization. Pointer returns the stored value, which stays
 * null after the parameterless constructor.
 */
using System;
using System.Runtime.InteropServices;

namespace Ok.Rendering
{
  public partial class MemoryManagerHandle : IDisposable
  {
    unsafe VxrMemoryManager * m_ptr00;

    public MemoryManagerHandle () {}

    private void DeleteOnDispose()
    {
      Delete();
    }

    private void DeleteOnFinalize()
    {
      Delete();
    }

    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool cppDtorCalled)
    {
      if (cppDtorCalled) {
        DeleteOnDispose();
      }
      else {
        DeleteOnFinalize();
      }
    }

    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    ~MemoryManagerHandle()
    {
      this.Dispose(false);
    }

    public unsafe MemoryManagerHandle (VxrMemoryManager* ptr)
    {
      this.m_ptr00 = ptr;
    }

    /// Get the pointer for this wrapper
    public unsafe VxrMemoryManager* Pointer()
    {
      VxrMemoryManager* __ret0 = this.m_ptr00;
      return __ret0;
    }
  }
}
