using System;

namespace Valvaren.Hrs.Framework.Presentation
{
    /// <summary>
    /// This class is used to query information about the current video adapters.
    /// </summary>
    public static class AdapterManager
    {
        //query the graphic system parameters to determine the state of the graphics 
        //cards and monitors
        //1) 8-bit adapter(s)
        private static Boolean? _EightBitAdapterFound;

        /// <summary>
        /// Determines if any monitors are being driven by an 8-bit adapter.
        /// If any adapter is found with a bit depth of Eight (8), returns true.  
        /// Otherwise, returns false.
        /// </summary>
        /// <returns>True if found, false otherwise</returns>
        public static bool AreAnyAdaptersEightBit()
        {
            // The result is cached for the life of the process, so monitors changed later are not
            // seen.
            if (_EightBitAdapterFound.HasValue)
            {
                return _EightBitAdapterFound.Value;
            }
            else
            {
                // Set to false before enumerating so the callback only has to flip it to true and
                // the Value read below cannot throw.
                _EightBitAdapterFound = false;
                IntPtr desktop = NativeMethods.GetDC(IntPtr.Zero);
                try
                {
                    // The delegate stays referenced in a local until EnumDisplayMonitors returns,
                    // so it is not collected while native code calls it.
                    NativeMethods.EnumMonitorsDelegate callback = new NativeMethods.EnumMonitorsDelegate(FoundMonitor);
                    //should ultimatly call FoundMonitor
                    NativeMethods.EnumDisplayMonitors(desktop, IntPtr.Zero, callback, IntPtr.Zero);
                    return _EightBitAdapterFound.Value;
                }
                finally
                {
                    // The desktop DC from GetDC must be released even if the enumeration throws.
                    NativeMethods.ReleaseDC(IntPtr.Zero, desktop);
                }
            }
        }       
        
        /// <summary>
        /// Called once for each monitor that EnumDisplayMonitors reports.
        /// </summary>
        private static bool FoundMonitor(IntPtr hMonitor, IntPtr hdcMonitor, ref NativeMethods.Rect lprcMonitor, IntPtr dwData)
        {
            int val = NativeMethods.GetDeviceCaps(hdcMonitor, NativeMethods.BITSPIXEL);
            // Only exactly 8 bits per pixel counts; 16, 24 and 32-bit monitors leave the flag as
            // it is.
            if (val == 8)
            {
                _EightBitAdapterFound = true;
            }
            // Returning true keeps the enumeration going, so every monitor is checked.
            return true;
        }
    }
}
