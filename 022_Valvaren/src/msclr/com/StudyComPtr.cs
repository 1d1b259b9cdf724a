using System;
using System.Runtime.InteropServices;
using msclr._detail;

namespace msclr.com
{
/// <summary>
/// This class is similar to ATL class CComPtr.
/// </summary>
internal partial class StudyComPtr : IDisposable
{
  /// <summary>
  /// Runtime callable wrapper for the held interface; null means nothing is held.
  /// </summary>
  private object obj_rcw;

  /// <summary>
  /// Stores in e a handle to the held interface.
  /// This is used when we call a member method on *this.
  /// </summary>
  [System.Runtime.CompilerServices.SpecialName]
  public unsafe void op_MemberSelection(ref StudyHandle e)
  {
    // A temporary handle is built and then copied into e, so e does not share the temporary that
    // is disposed here.
    using (StudyHandle val = new StudyHandle(GetInterface()))
    {
      e = new StudyHandle(val);
    }
  }

  /// <summary>
  /// The wrapper is released only on explicit disposal; there is no finalizer here that would
  /// release it.
  /// </summary>
  protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
  {
    if (disposing)
    {
      Release();
    }
  }

  public void Dispose()
  {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Construct a smart pointer from raw pointer.
  /// This assigns ref count up.
  /// </summary>
  /// <param name="p">[in] can be null</param>
  public unsafe StudyComPtr(DO.IMcKDOStudy* p)
  {
    obj_rcw = null;
    if (p != null)
    {
      System.IntPtr unknown = new System.IntPtr((void*)p);
      // A unique wrapper is requested so that releasing it later affects only this holder and not
      // other managed users of the same native object.
      obj_rcw = Marshal.GetUniqueObjectForIUnknown(unknown);
    }
  }

  public StudyComPtr()
  {
    obj_rcw = null;
  }

  /// <summary>
  /// Construct a smart pointer by attach.
  /// </summary>
  /// <param name="_right">[in] can be null</param>
  /// <exception cref="T:System.InvalidOperationException">An object is already held.</exception>
  public unsafe void Attach(DO.IMcKDOStudy* _right)
  {
    // Attaching over a held object would drop it without release, so this throws instead.
    if (obj_rcw != null)
    {
      throw new System.InvalidOperationException("COM::ptr.Attach");
    }
    if (_right != null)
    {
      System.IntPtr unknown = new System.IntPtr((void*)_right);
      obj_rcw = Marshal.GetUniqueObjectForIUnknown(unknown);
    }
  }

  /// <summary>
  /// Assignment operator.
  /// This is like ATL operator= (CComPtr&amp;).
  /// </summary>
  [System.Runtime.CompilerServices.SpecialName]
  public unsafe StudyComPtr op_Assign(DO.IMcKDOStudy* _right)
  {
    // Throws InvalidOperationException if an object is already held, since Attach does.
    Attach(_right);
    return this;
  }

  /// <summary>
  /// True if nothing is held, false otherwise.
  /// </summary>
  [System.Runtime.CompilerServices.SpecialName]
  [return: MarshalAs(UnmanagedType.U1)]
  public bool op_LogicalNot()
  {
    return obj_rcw == null;
  }

  /// <summary>
  /// Assignment a raw pointer into *this.
  /// This assigns ref count up.
  /// </summary>
  /// <param name="p">[in] can be null</param>
  private unsafe void assign(DO.IMcKDOStudy* p)
  {
    // A null pointer leaves any currently held wrapper untouched.
    if (p != null)
    {
      System.IntPtr unknown = new System.IntPtr((void*)p);
      obj_rcw = Marshal.GetUniqueObjectForIUnknown(unknown);
    }
  }

  private void Release()
  {
    if (obj_rcw != null)
    {
      // Releasing the unique wrapper drops its native reference; clearing the field makes a second
      // Release a no-op.
      Marshal.ReleaseComObject(obj_rcw);
      obj_rcw = null;
    }
  }

  private void destroy()
  {
    // Unlike Release, this does not check for null first.
    Marshal.ReleaseComObject(obj_rcw);
    obj_rcw = null;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  private bool valid()
  {
    return obj_rcw != null;
  }
}
}
