/*
 * Turns a managed string into a BSTR and writes its address into the caller's char* slot. The BSTR
 * is freed on Dispose or finalization, and the caller's pointer dangles after that.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace msclr.interop
{
    internal class BstrHolder : context_node_base, IDisposable
    {
        private IntPtr _ip;

        public unsafe BstrHolder(char** toObject, string from)
        {
            IntPtr bstr = Marshal.StringToBSTR(from);
            _ip = bstr;
            *toObject = (char*)_ip.ToPointer();
        }

        ~BstrHolder()
        {
            Dispose(false);
        }

        private void ReleaseBstr()
        {
            // Zeroing _ip after freeing makes any further release call a no-op, so the BSTR is
            // freed only once.
            if (_ip != IntPtr.Zero)
            {
                Marshal.FreeBSTR(_ip);
                _ip = IntPtr.Zero;
            }
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            ReleaseBstr();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
