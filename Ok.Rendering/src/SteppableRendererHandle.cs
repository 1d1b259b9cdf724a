/*
 * Holds pointer-owning handles for a steppable renderer and a render spec, plus the static
 * MemoryManager and its singleton. Each handle stores one native pointer, and its op_Assign runs
 * Delete before storing a replacement. Dispose and the finalizer both end in Delete. MemoryManager
 * reports itself initialized only once _Singleton is non-null, and Instance throws until then.
 * InitializeStandardMemoryManager passes the native manager from Module1.zg to SetMemoryManager.
 * MemoryManagerSingleton hands out the pointer of the MemoryManagerHandle it owns and disposes
 * that handle when disposed.
 */
using System;
using std;
using System.Runtime.InteropServices;
using Microsoft.VisualC;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;

namespace Ok.Rendering
{
  public partial class SteppableRendererHandle : IDisposable
  {
    [SpecialName]
    public unsafe void op_Assign(VxrImageStackSteppableRenderer* ptr)
    {
      // Releases the previously held renderer first so that replacing it does not leave the old
      // one behind; MprRenderer relies on this when it selects a renderer.
      Delete();
      this.m_ptr00 = ptr;
    }

    /// Get the pointer for this wrapper
    public unsafe VxrImageStackSteppableRenderer* Pointer()
    {
      VxrImageStackSteppableRenderer* __ret0 = this.m_ptr00;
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
        // The finalizer path runs Delete as well, so a handle that is never disposed still
        // releases its pointer when collected.
        DeleteOnFinalize();
      }
    }

    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    ~SteppableRendererHandle()
    {
      this.Dispose(false);
    }

    unsafe VxrImageStackSteppableRenderer * m_ptr00;

   /// <summary>
   /// Leaves the pointer null until op_Assign stores one.
   /// </summary>
   public SteppableRendererHandle () {}
  }
}

namespace Ok.Rendering
{
  public partial class RenderSpecHandle : IDisposable
  {
    /// <summary>
    /// Stores the pointer as given; this handle then owns it and deletes it on Dispose or
    /// finalization.
    /// </summary>
    public unsafe RenderSpecHandle (VxrRenderSpec* ptr)
    {
      this.m_ptr00 = ptr;
    }

    [SpecialName]
    public unsafe VxrRenderSpec* op_MemberSelection()
    {
      VxrRenderSpec* __ret0 = this.m_ptr00;
      return __ret0;
    }

    /// Get the pointer for this wrapper
    public unsafe VxrRenderSpec* Pointer()
    {
      VxrRenderSpec* __ret0 = this.m_ptr00;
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

    ~RenderSpecHandle()
    {
      this.Dispose(false);
    }

    unsafe VxrRenderSpec * m_ptr00;

    public RenderSpecHandle () {}

    [SpecialName]
    public unsafe void op_Assign(VxrRenderSpec* ptr)
    {
      // Same replace rule as the renderer handle: the current spec is deleted before the new
      // pointer is stored.
      Delete();
      this.m_ptr00 = ptr;
    }
  }
}

namespace Ok.Rendering
{
  partial class MemoryManager
  {
      private partial class MemoryManagerSingleton : IDisposable
      {
      /// <summary>
      /// The h lib memory manager
      /// </summary>
      private readonly MemoryManagerHandle m_memory_manager;

      /// <summary>
      /// Gets a pointer to the C++ memory manager.
      /// </summary>
      public unsafe VxrMemoryManager* Instance
      {
        get
        {
          // Returns the pointer held by the owned handle.
          VxrMemoryManager* __ret0 = this.m_memory_manager.Pointer();
          return __ret0;
        }
      }

      public void ReleaseSingletonState()
      {
      }

      protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool cppDtorCalled)
      {
        // The finally ensures m_memory_manager is disposed even if ReleaseSingletonState throws; a
        // false argument does nothing.
        if (cppDtorCalled) {
          try {
            ReleaseSingletonState();
          }
          finally {
            ((IDisposable)this.m_memory_manager).Dispose();
          }
        }
      }

      public void Dispose()
      {
        this.Dispose(true);
        GC.SuppressFinalize(this);
      }
    }
  }
}

namespace std
{
  /// <summary>
  /// Its single method forwards two struct pointers unchanged to Module1.so.
  /// </summary>
  internal struct NativeAssignable
  {
    [SpecialName]
    public static unsafe void AssignStruct(NativeAssignable* r, NativeAssignable* t)
    {
      Module1.so(r, t);
    }
  }
}

namespace Ok.Rendering
{
  /// <summary>
  /// To consolidate the different memory management routines (msl, vxl, etc),
  /// all the libs now use a common VXR_memoryManager object
  /// 
  /// This class is used to learn the instance of that memory manager
  /// </summary>
  sealed partial class MemoryManager
  {
    /// <summary>
    /// The private constructor means MemoryManager is used only through its static members.
    /// </summary>
    private MemoryManager()
    {
    }

    /// <summary>
    /// Singleton object
    /// </summary>
    private static MemoryManagerSingleton _Singleton = null;

    internal static unsafe void InitializeStandardMemoryManager()
    {
      // SetMemoryManager receives the pointer returned by Module1.zg.
      MemoryManager.SetMemoryManager(Module1.zg());
    }

    internal static bool StandardMemoryManagerInitialized
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        int l_value;

        // Initialized means only that _Singleton is non-null.
        if (MemoryManager._Singleton != null)
          l_value = 1;
        else
          l_value = 0;
        return l_value != 0;
      }
    }

    internal static unsafe VxrMemoryManager* Instance
    {
      get
      {
        // Fails fast with InvalidOperationException instead of dereferencing a null singleton;
        // every caller, such as MprRenderer, depends on initialization having run first.
        if (MemoryManager._Singleton == null)
          throw new System.InvalidOperationException("No memory manager has been initialized.");

        VxrMemoryManager* __ret0 = MemoryManager._Singleton.Instance;
        return __ret0;
      }
    }
  }
}
