using System;

namespace Ok.Rendering
{
  // The Delete of each handle: frees the native object it owns (once; the pointer is nulled).
  public partial class SteppableRendererHandle
  {
    /// Explicitly free unmanaged members
    public unsafe void Delete()
    {
      VxrHeap.Free(this.m_ptr00);
      this.m_ptr00 = null;
    }
  }

  public partial class RenderSpecHandle
  {
    /// Explicitly free unmanaged members
    public unsafe void Delete()
    {
      NativeMethods.VxrRenderSpec_Delete(this.m_ptr00);
      this.m_ptr00 = null;
    }
  }

  public partial class TargetFinderHandle
  {
    /// <summary>Takes ownership of ptr.</summary>
    public unsafe TargetFinderHandle(VxrImageStackTargetFinder* ptr)
    {
      m_ptr00 = ptr;
    }

    /// Explicitly free unmanaged members
    public unsafe void Delete()
    {
      VxrHeap.Free(m_ptr00);
      m_ptr00 = null;
    }
  }

  public partial class OrthoBtipRendererHandle
  {
    /// Explicitly free unmanaged members
    public unsafe void Delete()
    {
      VxrHeap.Free(m_ptr00);
      m_ptr00 = null;
    }
  }

  public partial class ImageStackHandle
  {
    /// Explicitly free unmanaged members
    public unsafe void Delete()
    {
      NativeMethods.VxrImageStack_Delete(m_ptr00);
      m_ptr00 = null;
    }
  }

  public partial class MemoryManagerHandle
  {
    /// Explicitly free unmanaged members
    public unsafe void Delete()
    {
      VxrHeap.Free(this.m_ptr00);
      this.m_ptr00 = null;
    }
  }

  public partial class BitTreeHandle
  {
    /// Explicitly free unmanaged members
    public unsafe void Delete()
    {
      Module1.DeleteBitTree(this.m_ptr00);
      this.m_ptr00 = null;
    }
  }

  public partial class AborterHandle
  {
    /// Explicitly free unmanaged members
    public unsafe void Delete()
    {
      VxrHeap.Free(this.m_ptr00);
      this.m_ptr00 = null;
    }
  }

  partial class MemoryManager
  {
    /// <summary>
    /// Makes ptr the process-wide memory manager; the singleton owns it from then on.
    /// </summary>
    internal static unsafe void SetMemoryManager(VxrMemoryManager* ptr)
    {
      MemoryManager._Singleton = new MemoryManagerSingleton(new MemoryManagerHandle(ptr));
    }

    private partial class MemoryManagerSingleton
    {
      public MemoryManagerSingleton(MemoryManagerHandle memoryManager)
      {
        this.m_memory_manager = memoryManager;
      }
    }
  }

  partial class BugHandler
  {
    /// <summary>
    /// Routes the renderer's bug reports to managed code: a reason becomes a RenderingException.
    /// </summary>
    internal static unsafe void SetManagedBugHandler()
    {
      NativeMethods.VxrSetBugHandler(Interop.RaiseManagedException);
    }
  }

  /// <summary>
  /// Aborts a render: the renderer polls it between rows.
  /// </summary>
  public partial class Aborter
  {
    public unsafe Aborter()
    {
      _aborter = new AborterHandle();
      _aborter.op_Assign(VxrHeap.New<VxrAborter>());
    }

    /// <summary>
    /// An aborter that counts as aborted once the time limit, in milliseconds from now, has passed.
    /// </summary>
    public unsafe Aborter(long timeLimitMilliseconds)
      : this()
    {
      _aborter.op_MemberSelection()->deadlineTicks = DateTime.UtcNow.Ticks + timeLimitMilliseconds * TimeSpan.TicksPerMillisecond;
    }

    internal unsafe VxrAborter* UnmanagedAborter
    {
      get { return _aborter.op_MemberSelection(); }
    }

    public unsafe void Abort()
    {
      _aborter.op_MemberSelection()->aborted = 1;
    }

    public unsafe void Reset()
    {
      _aborter.op_MemberSelection()->aborted = 0;
      _aborter.op_MemberSelection()->deadlineTicks = 0;
    }

    public unsafe bool HasAborted()
    {
      VxrAborter* aborter = _aborter.op_MemberSelection();
      return aborter->aborted != 0 || (aborter->deadlineTicks != 0 && DateTime.UtcNow.Ticks > aborter->deadlineTicks);
    }

    public unsafe long TimeLeft()
    {
      VxrAborter* aborter = _aborter.op_MemberSelection();
      if (aborter->deadlineTicks == 0)
        return long.MaxValue;
      return Math.Max(0L, (aborter->deadlineTicks - DateTime.UtcNow.Ticks) / TimeSpan.TicksPerMillisecond);
    }
  }
}
