/*
 * Wraps a COM interface pointer so that disposing or finalizing the handle gives up one reference
 * to it through Marshal.Release.
 */
using Microsoft.Win32.SafeHandles;
using System.Runtime.InteropServices;

namespace BitmapEffects
{
    public class COMSafeHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        internal COMSafeHandle(System.IntPtr handle)
            : base(true)
        {
            // If SetHandle fails, the finally block disposes the half-built wrapper at once rather
            // than leaving it for the finalizer.
            bool success = false;
            try
            {
                SetHandle(handle);
                success = true;
            }
            finally
            {
                if (!success)
                    Dispose(true);
            }
        }

        internal COMSafeHandle()
            : base(true)
        {
        }

        [return: MarshalAs(UnmanagedType.U1)]
        protected override bool ReleaseHandle()
        {
            // This runs only for a valid handle, because zero and minus one count as invalid;
            // returning true reports the release as done.
            Marshal.Release(handle);
            return true;
        }
    }
}
