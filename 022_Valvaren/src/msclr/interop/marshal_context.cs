/*
 * Objects that own unmanaged memory for marshalling, plus a context that disposes them together.
 * marshal_context disposes each IDisposable entry in _clean_up_list when it is itself disposed.
 * NativeMemory and UnmanagedString each free their own block on Dispose or, if never disposed,
 * from their finalizer.
 */
using System;
using System.Collections.Generic;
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

    /// <summary>
    ///    The context within which subsequent marshalling operations occur. This class is
    ///    disposable and disposes every object in its clean-up list.
    /// </summary>
    internal class marshal_context : IDisposable
    {
        internal readonly LinkedList<object> _clean_up_list = new LinkedList<object>();

        public marshal_context()
        {
        }

        private void CleanUp()
        {
            // Entries that are not IDisposable are skipped. The list is not cleared, so disposing
            // the context twice disposes each entry again.
            foreach (object item in _clean_up_list)
            {
                IDisposable disposable = item as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                CleanUp();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public class CleanUpScope
        {
            public CleanUpScope()
            {
            }
        }
    }

    internal class NativeMemory : context_node_base, IDisposable
    {
        private unsafe sbyte* _ptr;

        ~NativeMemory()
        {
            Dispose(false);
        }

        protected virtual unsafe void Dispose(bool disposing)
        {
            // Runs from both Dispose and the finalizer, so the block is freed by whichever comes
            // first.
            Module1.FreeTaskMem((void*)_ptr);
            _ptr = null;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    internal class UnmanagedString : context_node_base, IDisposable
    {
        private IntPtr _ip;

        public unsafe UnmanagedString(char** _to_object, string _from_object)
        {
            // Copies the string as null-terminated UTF-16 into global heap memory and writes its
            // address to the caller's pointer. That address stays valid only until this object is
            // disposed or finalized. A null string yields IntPtr.Zero.
            _ip = Marshal.StringToHGlobalUni(_from_object);
            *_to_object = (char*)_ip.ToPointer();
        }

        ~UnmanagedString()
        {
            Dispose(false);
        }

        private void FreeString()
        {
            // The zero check makes a second call do nothing.
            if (_ip != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(_ip);
                _ip = IntPtr.Zero;
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            FreeString();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
