/*
 * Marshalling helpers. marshal_context keeps a list of objects and, when disposed, disposes every
 * entry that implements IDisposable, in list order. UnicodeStringMarshaler copies a managed string
 * into unmanaged memory as UTF-16, hands the caller a char pointer to that copy, and frees it on
 * Dispose. NativeBufferHolder releases its native buffer through Module1.nrv. context_node_base is
 * their common base and carries a static flag that starts as true.
 */
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace msclr.interop
{
    internal class context_node_base
    {
        public context_node_base()
        {
        }

        public static bool _Needs_Context = true;
    }

    internal class marshal_context : IDisposable
    {
        /// <summary>
        /// Filled from outside the class through this internal field; disposing the context does
        /// not remove the entries.
        /// </summary>
        internal readonly LinkedList<object> _clean_up_list = new LinkedList<object>();

        public marshal_context()
        {
        }

        private void _dtor()
        {
            // Entries are disposed front to back; if one Dispose throws, the loop stops and later
            // entries are left undisposed.
            LinkedList<object>.Enumerator iter = _clean_up_list.GetEnumerator();
            if (iter.MoveNext())
            {
                do
                {
                    IDisposable disposable = iter.Current as IDisposable;
                    if (disposable != null)
                        disposable.Dispose();
                }
                while (iter.MoveNext());
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _dtor();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    internal unsafe class NativeBufferHolder : context_node_base, IDisposable
    {
        private sbyte* _ptr;

        private void ReleaseBuffer()
        {
            Module1.nrv((void*)_ptr);
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // On explicit disposal the pointer is also cleared after the release; the other
                // branch releases it without clearing.
                Module1.nrv((void*)_ptr);
                _ptr = null;
            }
            else
            {
                ReleaseBuffer();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    internal unsafe class UnicodeStringMarshaler : context_node_base, IDisposable
    {
        private IntPtr _ip;

        public UnicodeStringMarshaler(char** _to_object, string _from_object)
        {
            // StringToHGlobalUni copies the string with a terminating null character. A null
            // string yields IntPtr.Zero, so the caller receives a null pointer and FreeString has
            // nothing to free. The caller's pointer stays valid only until this marshaler is
            // disposed.
            IntPtr hglobal = Marshal.StringToHGlobalUni(_from_object);
            _ip = hglobal;
            *_to_object = (char*)_ip.ToPointer();
        }

        /// <summary>
        /// The zero check means a zero pointer is never passed to FreeHGlobal. _ip is cleared, so
        /// a second Dispose does not free it twice.
        /// </summary>
        private void FreeString()
        {
            if (_ip != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(_ip);
                _ip = IntPtr.Zero;
            }
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            // The memory is freed whatever the disposing flag says.
            FreeString();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
