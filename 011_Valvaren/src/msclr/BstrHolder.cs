/*
 * Copies a managed string into a newly allocated BSTR, writes its address into a caller-supplied
 * char* slot, and frees it on Dispose. internal_discard zeroes the handle after freeing, so
 * repeated Dispose calls free it only once.
 */
namespace msclr
{
    namespace interop
    {
        internal class BstrHolder : context_node_base, System.IDisposable
        {
            /// <summary>
            /// The pointer written to *_to_object is valid only until this holder is disposed.
            /// </summary>
            public unsafe BstrHolder(char** _to_object, string from)
            {
                _ip = System.Runtime.InteropServices.Marshal.StringToBSTR(from);
                *_to_object = (char*)_ip.ToPointer();
            }

            private void internal_discard()
            {
                if (_ip != System.IntPtr.Zero)
                {
                    System.Runtime.InteropServices.Marshal.FreeBSTR(_ip);
                    _ip = System.IntPtr.Zero;
                }
            }

            protected virtual void Dispose(bool disposing)
            {
                internal_discard();
            }

            public void Dispose()
            {
                Dispose(true);
                System.GC.SuppressFinalize(this);
            }

            private System.IntPtr _ip;
        }
    }
}
