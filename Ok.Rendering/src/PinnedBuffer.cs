/*
 * Keeps one byte array pinned through a boxed GCHandle, so its address can be handed to native
 * code. Assigning a new array unpins the old one first, and Dispose unpins whatever is held.
 */
using System;
using System.Runtime.InteropServices;

namespace Ok.Rendering
{
  /// <summary>
  /// Simple little class to simplify the code required to allocate and free the pinned 
  /// buffer needed for MemoryRasterImages
  /// </summary>
  public partial class PinnedBuffer : IDisposable
  {
    private byte[] m_item;
    /// <summary>
    /// Boxed handle; null means nothing is pinned, which is what IsValid tests.
    /// </summary>
    private ValueType/*GCHandle*/ m_gchandle;

    public bool IsValid
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get { return m_gchandle != null; }
    }

    public unsafe void* Pointer
    {
      // Unboxing a null handle throws, so read this only while IsValid is true.
      get { return ((GCHandle)m_gchandle).AddrOfPinnedObject().ToPointer(); }
    }

    public byte[] PinnedItem
    {
      get { return m_item; }
      set
      {
        UnPin();

        // Alloc with Pinned fixes the array in memory until the handle is freed.
        GCHandle gcHandle = GCHandle.Alloc(value, GCHandleType.Pinned);
        m_gchandle = ((ValueType)gcHandle);
        m_item = value;
      }
    }

    #region IDisposable Members

    private void CleanUp()
    {
      UnPin();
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

    #region Generated Constructors

    public PinnedBuffer()
    {
      m_gchandle = null;
      m_item = null;
    }

    #endregion
  }
}
