using System;
using System.Runtime.InteropServices;

namespace Ok.Rendering
{
  /// <summary>
  /// Helper class that encapsulated calls to GC.AddMemoryPressure() and its counterpart.
  /// </summary>
  public class MemoryPressureValve : IDisposable
  {
    /// <summary>
    /// Amount currently registered with the GC. Zero means nothing is registered, which keeps every
    /// add matched by exactly one remove.
    /// </summary>
    private Int64 m_pressure;

    /// <summary>
    /// Registers the given amount at once. The caller must dispose the valve to remove it again.
    /// </summary>
    public MemoryPressureValve(Int64 pressure)
    {
      this.m_pressure = pressure;
      this.ApplyPressure();
    }

    /// <summary>
    /// Starts at zero pressure. Nothing is registered until Pressure is set.
    /// </summary>
    public MemoryPressureValve()
    {
    }


    public Int64 Pressure
    {
      get
      {
        Int64 __ret0 = m_pressure;
        return __ret0;
      }

      set
      {
        // The old amount is removed before the new one is added, so the GC never counts both.
        // Setting 0 just clears the registration.
        RemovePressure();
        m_pressure = value;
        ApplyPressure();
      }
    }

    // Applies the pressure to the system
    private void ApplyPressure()
    {
      if (m_pressure != 0) {
        GC.AddMemoryPressure(m_pressure);
      }
    }

    // Removes the pressure from the system, if there was any
    private void RemovePressure()
    {
      if (m_pressure != 0) {
        GC.RemoveMemoryPressure(m_pressure);
        m_pressure = 0;
      }
    }

    /// <summary>
    /// Both paths end in RemovePressure. That call zeroes the field, so Dispose followed by the
    /// finalizer, or a second Dispose, removes nothing twice.
    /// </summary>
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool cppDtorCalled)
    {
      if (cppDtorCalled) {
        try {
          RemovePressureOnDispose();
        }
        finally {
        }
      }
      else {
        RemovePressureOnFinalize();
      }
    }

    public void Dispose()
    {
      this.Dispose(true);
      // The pressure is already removed at this point, so the finalizer has nothing left to do.
      GC.SuppressFinalize(this);
    }

    ~MemoryPressureValve()
    {
      this.Dispose(false);
    }

    private void RemovePressureOnDispose()
    {
      // we're being cleaned up deterministically
      // all the owned objects are the one who are supposed to clean themselves up
      // but let's do it anyway, just in case!
      this.RemovePressure();
    }

    private void RemovePressureOnFinalize()
    {
      // we're being cleaned up from Dtor, so all the owned objects are the
      // one who are supposed to clean themselves up - there is no point left to do in here

      // we don't really need this, but the standard suggests we keep it just in case uncleaned Dispose-based
      // classes may survive somewhere
      this.RemovePressure();
    }
  }
}
