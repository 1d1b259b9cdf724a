namespace Ok.Rendering
{
  using System;
  using System.Collections.Generic;
  using System.Runtime.InteropServices;

  public partial class ImageStackDownsizer : IDisposable
  {
    readonly ImageStackDownsizerHandle m_downsizer;
    readonly MemoryPressureValve m_pressure_valve;
    readonly List<ImageStack> m_downsized_stacks;

    private void CleanUp()
    {
      // Level 0 is the caller's stack; only the levels made here are disposed.
      for (int level = 1; level < m_downsized_stacks.Count; ++level)
        m_downsized_stacks[level].Dispose();
    }

    /// <summary>
    /// The index runs from 0 to NumberOfDownsizes - 1; anything outside that range makes the list
    /// throw ArgumentOutOfRangeException.
    /// </summary>
    public ImageStack GetImageStack(int downsize_level)
    {
      return m_downsized_stacks[downsize_level];
    }

    public int NumberOfDownsizes
    {
      get
      {
        return m_downsized_stacks.Count;
      }
    }

    #region IDisposable Members

    /// <summary>
    /// The downsized stacks in the list (level 1 up) are disposed here, and the valve and the
    /// native downsizer are released; level 0, the given stack, stays with its owner.
    /// </summary>
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      if (disposing)
      {
        try
        {
          CleanUp();
        }
        finally
        {
          try
          {
            m_pressure_valve.Dispose();
          }
          finally
          {
            try
            {
              m_downsizer.Dispose();
            }
            finally
            {
            }
          }
        }
      }
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    #endregion
  }
}
