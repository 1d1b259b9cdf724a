namespace Ok.Rendering
{
  using System;
  using System.Diagnostics.CodeAnalysis;
  using System.Runtime.InteropServices;

  public partial class ColorOpacityCurve : IColorOpacityCurve, IDisposable
  {
    // sized for 16 bit (64k) gray levels. Each entry represents a 32bit color and opacity value.
    private readonly ReleasableResourceHandle m_unmanaged_color_opacity_table;

    // sized for 16 bit (64k) raw voxel values. Each entry represents an opacity from 0 (totally transparent) to 255 (totally opaque) 
    private readonly ReleasableObjectHandle m_unmanaged_opacity_table;

    // signals unmanaged memory usage to the .NET memory subsystem 
    private readonly MemoryPressureValve m_pressure_valve;

    /// <summary>
    /// Runs first in Dispose, before the pressure valve and both native tables are released, so
    /// anything added here can still reach those resources.
    /// </summary>
    private void CleanUp()
    {
    }

    public unsafe NativeColorOpacityTable* UnmanagedColorOpacityTable
    {
      // The pointer is only usable while this object is reachable; callers that pass it to native
      // code should keep the curve alive for the whole call.
      get { return m_unmanaged_color_opacity_table.Pointer(); }
    }

    public unsafe NativeObject* UnmanagedOpacityTable
    {
      get { return m_unmanaged_opacity_table.Pointer(); }
    }

    /// <summary>
    /// Creates a safe copy of the color opacity table.
    /// </summary>
    /// <returns>A copy of the color opacity table.</returns>
    [SuppressMessage("Microsoft.Reliability", "CA2004:RemoveCallsToGCKeepAlive")]
    public uint[] CreateManagedColorOpacityTableCopy()
    {
      // The finally block keeps this object reachable until the copy completes, so the tables
      // cannot be released mid-copy.
      try
      {
        return MakeManagedCopy(m_unmanaged_color_opacity_table);
      }
      finally
      {
        GC.KeepAlive(this);
      }
    }

    [SuppressMessage("Microsoft.Reliability", "CA2004:RemoveCallsToGCKeepAlive")]
    public byte[] CreateManagedOpacityTableCopy()
    {
      try
      {
        // Same pattern as the color opacity copy: the try/finally exists only to hold this object
        // alive across the native read.
        return MakeManagedCopy(m_unmanaged_opacity_table);
      }
      finally
      {
        GC.KeepAlive(this);
      }
    }

    /// <summary>
    /// Pressure for 65535 elements is 65535 * 4 + 65535 = 327675 bytes, covering both tables
    /// together.
    /// </summary>
    private void SetMemoryPressure()
    {
      // 64k element color opacity and opacity tables, sized for 16bit monochrome
      const long ELEMENTS = 65535L;

      // color opacity entries are 32 bits each, opacity entries 8 bits each
      m_pressure_valve.Pressure =
        ELEMENTS * sizeof(uint) +
        ELEMENTS;
    }

    #region IDisposable Members

    /// <summary>
    /// Releases the valve first, then the opacity table, then the color opacity table; each nested
    /// finally ensures a throw in one step still releases the rest. Nothing is released when
    /// disposing is false.
    /// </summary>
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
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
              m_unmanaged_opacity_table.Dispose();
            }
            finally
            {
              try
              {
                m_unmanaged_color_opacity_table.Dispose();
              }
              finally
              {
              }
            }
          }
        }
      }
    }

    public void Dispose()
    {
      Dispose(true);
      // The finalizer is suppressed because Dispose(true) has already released every resource.
      GC.SuppressFinalize(this);
    }

    #endregion
  }
}
