/*
 * Declares fixed-size native-layout structs, each with a static helper that passes two pointers of
 * its type to a Module1 routine. It also holds AborterHandle and BitTreeHandle, which each own one
 * native pointer with replace-on-assign semantics and free it through Delete from Dispose or the
 * finalizer. Aborter disposes its AborterHandle when disposed. BitTreeHandle is the handle
 * BitVolume wraps.
 */
using System;
using Ok.Primitives;
using System.Diagnostics.CodeAnalysis;
using std;
using System.Runtime.InteropServices;
using Microsoft.VisualC;
using System.Runtime.CompilerServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal partial struct VxrIntRange
{
  /// <summary>
  /// Size = 8 fixes the struct's size at 8 bytes; the helper forwards both pointers to Module1.tr.
  /// </summary>
  [SpecialName]
  public static unsafe void CopyIntRange(VxrIntRange* r, VxrIntRange* t)
  {
    Module1.tr(r, t);
  }
}

/// <summary>
/// Fixed at 24 bytes; its helper forwards both pointers to Module1.vv.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 24)]
internal struct VxrIntBBox3
{
  [SpecialName]
  public static unsafe void CopyIntBBox3(VxrIntBBox3* r, VxrIntBBox3* t)
  {
    Module1.vv(r, t);
  }
}

/// <summary>
/// Fixed at 52 bytes; its helper forwards both pointers to Module1.vx.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 52)]
internal struct VxrMaterialProperties
{
  [SpecialName]
  public static unsafe void CopyMaterialProperties(VxrMaterialProperties* r, VxrMaterialProperties* t)
  {
    Module1.vx(r, t);
  }
}

namespace std
{
  /// <summary>
  /// Its single method forwards two struct pointers unchanged to Module1.wg.
  /// </summary>
  internal struct NativeCopyable
  {
    [SpecialName]
    public static unsafe void CopyStruct(NativeCopyable* r, NativeCopyable* t)
    {
      Module1.wg(r, t);
    }
  }
}

namespace Ok.Rendering
{
  public partial class AborterHandle : IDisposable
  {
    [SpecialName]
    public unsafe void op_Assign(VxrAborter* ptr)
    {
      // Deletes the aborter already held before storing the new pointer, so reassigning replaces
      // it.
      Delete();
      this.m_ptr00 = ptr;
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

    ~AborterHandle()
    {
      this.Dispose(false);
    }

    unsafe VxrAborter * m_ptr00;

    public AborterHandle () {}

    /// <summary>
    /// Returns the same stored pointer that op_Assign set, or null before any assignment.
    /// </summary>
    [SpecialName]
    public unsafe VxrAborter * op_MemberSelection()
    {
      VxrAborter* __ret0 = this.m_ptr00;
      return __ret0;
    }
  }
}

namespace Ok.Rendering
{
  public partial class Aborter : IAborter, IDisposable
  {
    public void DisposeAborterState()
    {
    }

    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool cppDtorCalled)
    {
      // The finally ensures _aborter is disposed even if DisposeAborterState throws; a false
      // argument does nothing.
      if (cppDtorCalled) {
        try {
          DisposeAborterState();
        }
        finally {
          ((IDisposable)this._aborter).Dispose();
        }
      }
    }

    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Underlying native Aborter object.
    /// </summary>
    private readonly AborterHandle _aborter;
  }
}

namespace Ok.Rendering
{
  public partial class BitTreeHandle : IDisposable
  {
    [SpecialName]
    public unsafe void op_Assign(VxrBlockedBitTree* ptr)
    {
      // Deletes the tree already held before storing the new one, so each BitTreeHandle owns at
      // most one tree at a time.
      Delete();
      this.m_ptr00 = ptr;
    }

    /// Get the pointer for this wrapper
    public unsafe VxrBlockedBitTree* Pointer()
    {
      VxrBlockedBitTree* __ret0 = this.m_ptr00;
      return __ret0;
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

    /// <summary>
    /// This finalizer runs Delete on the tree pointer, which is why BitVolume calls GC.KeepAlive
    /// around its native calls.
    /// </summary>
    ~BitTreeHandle()
    {
      this.Dispose(false);
    }

    unsafe VxrBlockedBitTree * m_ptr00;

    public BitTreeHandle () {}

    [SpecialName]
    public unsafe VxrBlockedBitTree * op_MemberSelection()
    {
      VxrBlockedBitTree* __ret0 = this.m_ptr00;
      return __ret0;
    }
  }
}
