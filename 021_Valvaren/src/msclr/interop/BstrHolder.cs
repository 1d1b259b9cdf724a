/*
 * Copies a managed string into a newly allocated BSTR, writes its address through the caller's
 * pointer, and frees it on Dispose or finalization. That written address is valid only until then.
 * FreeBstr zeroes _ip, so a second free never happens.
 */
using System;
using System.Runtime.InteropServices;

namespace msclr.interop
{
    internal class BstrHolder : context_node_base, IDisposable
    {
        private IntPtr _ip;

        public unsafe BstrHolder(char** toObject, string from)
        {
            _ip = Marshal.StringToBSTR(from);
            *toObject = (char*)_ip.ToPointer();
        }

        private void FreeBstr()
        {
            if (_ip != IntPtr.Zero)
            {
                Marshal.FreeBSTR(_ip);
                _ip = IntPtr.Zero;
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            FreeBstr();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~BstrHolder()
        {
            Dispose(false);
        }
    }
}
