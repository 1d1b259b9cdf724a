/*
 * Wraps a native three-dimensional bit tree held in a BitTreeHandle, sending each query and
 * operation through that handle's pointer to a Module1 routine. Width, Height, Depth and IsSet
 * read from the tree, and Set passes coordinates in. Invert, Union, Intersection and Xor wrap the
 * native tree returned by their call in a new BitVolume, and CubicDilate does the same for a
 * positive dilation. Each Module1 call made by BitVolume sits in a try whose finally calls
 * GC.KeepAlive(this). Equality uses a native comparison, hashing uses only the three dimensions,
 * and Dispose releases a memory pressure valve and then the tree handle.
 */
using System;
using System.Collections;
using Ok.Primitives;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using std;
using System.Runtime.InteropServices;
using Microsoft.VisualC;
using System.Runtime.CompilerServices;

namespace Ok.Rendering
{
  [Serializable]
  [KnownType("GetKnownTypes")]
  public partial class BitVolume : ISerializable, IEquatable<BitVolume>, IDisposable
  {
    /// <summary>
    /// Width, Height and Depth share one pattern: the pointer from op_MemberSelection goes to a
    /// Module1 routine, and the result is cast to Int32.
    /// </summary>
    [SuppressMessage("Microsoft.Reliability", "CA2004:RemoveCallsToGCKeepAlive")]
    public virtual unsafe Int32 Width
    {
      get
      {
        try {
          Int32 __ret0 = (Int32)Module1.wt(this.m_unmanagedBitTree.op_MemberSelection());
          return __ret0;
        }
        finally {
          // Keeps this instance reachable until the native call returns; otherwise the collector
          // could finalize m_unmanagedBitTree mid-call, and that handle's finalizer runs Delete on
          // the pointer still in use.
          GC.KeepAlive(this);
        }
      }
    }

    [SuppressMessage("Microsoft.Reliability", "CA2004:RemoveCallsToGCKeepAlive")]
    public virtual unsafe Int32 Height
    {
      get
      {
        try {
          Int32 __ret0 = (Int32)Module1.wu(this.m_unmanagedBitTree.op_MemberSelection());
          return __ret0;
        }
        finally {
          GC.KeepAlive(this);
        }
      }
    }

    [SuppressMessage("Microsoft.Reliability", "CA2004:RemoveCallsToGCKeepAlive")]
    public virtual unsafe Int32 Depth
    {
      get
      {
        try {
          Int32 __ret0 = (Int32)Module1.wv(this.m_unmanagedBitTree.op_MemberSelection());
          return __ret0;
        }
        finally {
          GC.KeepAlive(this);
        }
      }
    }

    /// <summary>
    /// The return is marshaled as a one-byte bool; the coordinates go unchanged to Module1.xm.
    /// </summary>
    [SuppressMessage("Microsoft.Reliability", "CA2004:RemoveCallsToGCKeepAlive")]
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe Boolean IsSet(Int32 x, Int32 y, Int32 z)
    {
      bool __ret0;
      try {
        __ret0 = Module1.xm(this.m_unmanagedBitTree.op_MemberSelection(), x, y, z);
        return __ret0;
      }
      finally {
        GC.KeepAlive(this);
      }
    }

    /// <summary>
    /// Unlike Invert and the combining operations, this creates no new BitVolume and returns
    /// nothing.
    /// </summary>
    [SuppressMessage("Microsoft.Reliability", "CA2004:RemoveCallsToGCKeepAlive")]
    public unsafe void Set(Int32 x, Int32 y, Int32 z)
    {
      try {
        Module1.xn(this.m_unmanagedBitTree.op_MemberSelection(), x, y, z);
      }
      finally {
        GC.KeepAlive(this);
      }
    }

    [SuppressMessage("Microsoft.Reliability", "CA2004:RemoveCallsToGCKeepAlive")]
    public unsafe BitVolume Invert()
    {
      BitVolume __ret0;
      try {
        // The result is a separate BitVolume with its own Dispose, distinct from this one.
        __ret0 = new BitVolume(Module1.xr(this.m_unmanagedBitTree.Pointer()));
        return __ret0;
      }
      finally {
        GC.KeepAlive(this);
      }
    }

    [SuppressMessage("Microsoft.Reliability", "CA2004:RemoveCallsToGCKeepAlive")]
    public unsafe BitVolume Union(BitVolume bitVolume)
    {
      BitVolume __ret0;
      try {
        // A null bitVolume throws NullReferenceException when its property is read, before
        // Module1.xl is reached.
        __ret0 = new BitVolume(Module1.xl(this.m_unmanagedBitTree.Pointer(), bitVolume.UnmanagedBlockedBitTree));
        return __ret0;
      }
      finally {
        GC.KeepAlive(this);
      }
    }

    [SuppressMessage("Microsoft.Reliability", "CA2004:RemoveCallsToGCKeepAlive")]
    public unsafe BitVolume Intersection(BitVolume bitVolume)
    {
      BitVolume __ret0;
      try {
        __ret0 = new BitVolume(Module1.xk(this.m_unmanagedBitTree.Pointer(), bitVolume.UnmanagedBlockedBitTree));
        return __ret0;
      }
      finally {
        GC.KeepAlive(this);
      }
    }

    [SuppressMessage("Microsoft.Reliability", "CA2004:RemoveCallsToGCKeepAlive")]
    public unsafe BitVolume Xor(BitVolume bitVolume)
    {
      BitVolume __ret0;
      try {
        __ret0 = new BitVolume(Module1.xj(this.m_unmanagedBitTree.Pointer(), bitVolume.UnmanagedBlockedBitTree));
        return __ret0;
      }
      finally {
        GC.KeepAlive(this);
      }
    }

    [SuppressMessage("Microsoft.Reliability", "CA2004:RemoveCallsToGCKeepAlive")]
    public unsafe BitVolume CubicDilate(Int32 dilation)
    {
      BitVolume __ret0;
      // Zero or a negative dilation returns this same instance, not a copy, so disposing the
      // result of CubicDilate(0) disposes this volume.
      if (dilation <= 0)
        __ret0 = this;
      else {
        try {
          // The one dilation value is passed for all six extent parameters of Module1.xi.
          __ret0 = new BitVolume(Module1.xi(this.m_unmanagedBitTree.Pointer(), dilation, dilation, dilation, dilation, dilation, dilation));
        }
        finally {
          GC.KeepAlive(this);
        }
      } /* end if */
      return __ret0;
    }

    [SuppressMessage("Microsoft.Reliability", "CA2004:RemoveCallsToGCKeepAlive")]
    [return: MarshalAs(UnmanagedType.U1)]
    public virtual unsafe Boolean Equals(BitVolume other)
    {
      int l_value;
      bool __ret0;
      try {
        // A null other short-circuits to false without calling native code; otherwise Module1.xf
        // decides from both tree pointers.
        if (other != null && Module1.xf(this.m_unmanagedBitTree.Pointer(), other.m_unmanagedBitTree.Pointer()))
          l_value = 1;
        else
          l_value = 0;
        __ret0 = (l_value != 0);
        return __ret0;
      }
      finally {
        GC.KeepAlive(this);
      }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public override Boolean Equals(Object obj)
    {
      // The as cast yields null for null or non-BitVolume arguments, which the typed overload
      // turns into false.
      Boolean __ret0 = this.Equals(obj as BitVolume);
      return __ret0;
    }

    public override Int32 GetHashCode()
    {
      Int32 __ret0;
      // Only dimensions feed the hash, so volumes of equal size collide whatever bits they hold;
      // for 10×20×30 it is 170 + 13 + 380 + 690 = 1253.
      __ret0 = this.Width.GetHashCode() * 17 + 13 + this.Height.GetHashCode() * 19
        + this.Depth.GetHashCode() * 23;
      return __ret0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public static Boolean operator ==(BitVolume first, BitVolume second)
    {
      // Object.Equals returns true for the same reference or two nulls and false if only one is
      // null; otherwise it calls the virtual Equals(Object). This avoids recursing into this
      // operator.
      Boolean __ret0 = Object.Equals(first, second);
      return __ret0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public static Boolean operator !=(BitVolume first, BitVolume second)
    {
      int l_value;
      // Defined as the plain negation of ==, so both operators always agree.
      if (!(first == second))
        l_value = 1;
      else
        l_value = 0;
      Boolean __ret0 = (l_value != 0);
      return __ret0;
    }

    /// <summary>
    /// Gets the wrapped unmanaged <see cref="VxrBlockedBitTree"/> object.
    /// </summary>
    /// <value></value>
    internal unsafe VxrBlockedBitTree* UnmanagedBlockedBitTree
    {
      get
      {
        // Returns the raw pointer with no KeepAlive; the caller must keep this BitVolume reachable
        // while the pointer is used.
        VxrBlockedBitTree* __ret0 = this.m_unmanagedBitTree.Pointer();
        return __ret0;
      }
    }

    /// <summary>
    /// This is used by serialization.
    /// 
    /// Note: this is a method and not a field, see http://connect.microsoft.com/VisualStudio/feedback/ViewFeedback.aspx?FeedbackID=99864
    /// </summary>
    /// <returns></returns>        
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
    private static Type[] GetKnownTypes()
    {
      // Found by name through the KnownType attribute string, so renaming it breaks serialization;
      // it lists BitArray as the one extra known type.
      Type[] __ret0 = null;
      __ret0 = new Type[1];
      __ret0[0] = typeof(BitArray);
      Type[] l_knownTypes = __ret0;
      return l_knownTypes;
    }

    /// <summary>
    /// Empty hook that Dispose(true) runs before releasing the handles.
    /// </summary>
    public void ReleaseVolumeState()
    {
    }

    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool cppDtorCalled)
    {
      // A false argument does nothing here; the handles rely on their own finalizers in that case.
      if (cppDtorCalled) {
        try {
          ReleaseVolumeState();
        }
        finally {
          // Nested finally blocks ensure the valve and then the tree handle are disposed even if
          // an earlier step throws.
          try {
            ((IDisposable)this.m_pressure_valve).Dispose();
          }
          finally {
            try {
              ((IDisposable)this.m_unmanagedBitTree).Dispose();
            }
            finally {
            }
          }
        }
      }
    }

    /// <summary>
    /// Dispose class
    /// </summary>
    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Owns the native tree; every native call and pointer in this class comes from it.
    /// </summary>
    private readonly BitTreeHandle m_unmanagedBitTree;
    /// <summary>
    /// Disposing it removes the memory pressure it added with GC.AddMemoryPressure.
    /// </summary>
    private readonly MemoryPressureValve m_pressure_valve;
  }
}

namespace std
{
  /// <summary>
  /// Its single method forwards two struct pointers unchanged to Module1.yd.
  /// </summary>
  internal struct NativeMovable
  {
    [SpecialName]
    public static unsafe void MoveStruct(NativeMovable* r, NativeMovable* t)
    {
      Module1.yd(r, t);
    }
  }
}
