/*
 * Holds two near-identical handle classes, each owning one native pointer, one for a colour
 * opacity table and one for an object. Both expose the pointer through op_MemberSelection and
 * Pointer and free it through Delete, which Dispose and the finalizer both reach. Delete clears
 * the field, so later calls from either path find null and do nothing.
 */
using System;
using std;
using System.Runtime.InteropServices;
using Microsoft.VisualC;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;

namespace Ok.Rendering
{
  public class ReleasableResourceHandle : IDisposable
  {
    public unsafe ReleasableResourceHandle (NativeColorOpacityTable* ptr)
    {
      this.m_ptr00 = ptr;
    }

    /// <summary>
    /// Returns the same stored pointer as Pointer; both are null after Delete.
    /// </summary>
    [SpecialName]
    public unsafe NativeColorOpacityTable* op_MemberSelection()
    {
      NativeColorOpacityTable* __ret0 = this.m_ptr00;
      return __ret0;
    }

    /// Get the pointer for this wrapper
    public unsafe NativeColorOpacityTable* Pointer()
    {
      NativeColorOpacityTable* __ret0 = this.m_ptr00;
      return __ret0;
    }

    /// Explicitly free unmanaged members
    public unsafe void Delete()
    {
      // The outer null check makes repeated Delete calls no-ops. The pointer goes to Module1.ug
      // with 1u, its return is discarded, and the field is then cleared.
      if (this.m_ptr00 != null) {
        NativeColorOpacityTable* __target0 = this.m_ptr00;
        void * tmp1;
        if (__target0 != null)
          tmp1 = Module1.ug(__target0, 1u);
        else
          tmp1 = null;
        this.m_ptr00 = null;
      } /* end if */
    }

    private void DeleteOnDispose()
    {
      Delete();
    }

    private void DeleteOnFinalize()
    {
      Delete();
    }

    /// <summary>
    /// Both branches end in Delete: true comes from Dispose and false from the finalizer.
    /// </summary>
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool cppDtorCalled)
    {
      if (cppDtorCalled) {
        try {
          DeleteOnDispose();
        }
        finally {
        }
      }
      else {
        DeleteOnFinalize();
      }
    }

    public void Dispose()
    {
      this.Dispose(true);
      // After an explicit Dispose the finalizer no longer runs; even if it did, Delete would find
      // a null pointer.
      GC.SuppressFinalize(this);
    }

    ~ReleasableResourceHandle()
    {
      this.Dispose(false);
    }

    unsafe NativeColorOpacityTable * m_ptr00;
  }
}

namespace Ok.Rendering
{
  /// <summary>
  /// Mirrors ReleasableResourceHandle for NativeObject pointers, using Module1.uh in Delete.
  /// </summary>
  public class ReleasableObjectHandle : IDisposable
  {
    public unsafe ReleasableObjectHandle (NativeObject* ptr)
    {
      this.m_ptr00 = ptr;
    }

    [SpecialName]
    public unsafe NativeObject* op_MemberSelection()
    {
      NativeObject* __ret0 = this.m_ptr00;
      return __ret0;
    }

    /// Get the pointer for this wrapper
    public unsafe NativeObject* Pointer()
    {
      NativeObject* __ret0 = this.m_ptr00;
      return __ret0;
    }

    /// Explicitly free unmanaged members
    public unsafe void Delete()
    {
      // As above, the field is cleared after the native call so Dispose followed by finalization
      // cannot pass the pointer twice.
      if (this.m_ptr00 != null) {
        NativeObject* __target0 = this.m_ptr00;
        void * tmp1;
        if (__target0 != null)
          tmp1 = Module1.uh(__target0, 1u);
        else
          tmp1 = null;
        this.m_ptr00 = null;
      } /* end if */
    }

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
        try {
          DeleteOnDispose();
        }
        finally {
        }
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

    ~ReleasableObjectHandle()
    {
      this.Dispose(false);
    }

    unsafe NativeObject * m_ptr00;
  }
}
