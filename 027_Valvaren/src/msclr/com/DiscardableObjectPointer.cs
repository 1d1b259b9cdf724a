/*
 * Keeps a discardable COM object as a runtime callable wrapper in obj_rcw. Attach and assign wrap
 * a non-null raw pointer, and Attach refuses if a wrapper is already held. ReleaseObject and
 * Dispose release the wrapper once and null the field. op_MemberSelection exposes the interface
 * through a NativeObjectHandle.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace msclr.com
{
    /// <summary>
    /// Managed holder of a discardable object interface pointer.
    /// </summary>
    internal partial class DiscardableObjectPointer : IDisposable
    {
        private object obj_rcw;

        public DiscardableObjectPointer()
        {
            obj_rcw = null;
        }

        public unsafe void Attach(IMcKMMDiscardableObject* right)
        {
            // Attaching while a wrapper is held throws, so the current wrapper must be released
            // first.
            if (obj_rcw != null)
            {
                throw new InvalidOperationException("COM::ptr.Attach");
            }

            // A null pointer is accepted and simply leaves the holder empty.
            if (right != null)
            {
                obj_rcw = Marshal.GetUniqueObjectForIUnknown(new IntPtr((void*)right));
            }
        }

        [SpecialName]
        public void op_MemberSelection(ref msclr._detail.NativeObjectHandle handle)
        {
            // The temporary handle is disposed when the using block ends, after the caller's
            // handle has been built from it.
            using (msclr._detail.NativeObjectHandle temporary = CreateHandle())
            {
                handle = new msclr._detail.NativeObjectHandle(temporary);
            }
        }

        private unsafe msclr._detail.NativeObjectHandle CreateHandle()
        {
            return new msclr._detail.NativeObjectHandle(GetInterface());
        }

        private void ReleaseObject()
        {
            object rcw = obj_rcw;
            if (rcw != null)
            {
                Marshal.ReleaseComObject(rcw);
                obj_rcw = null;
            }
        }

        /// <summary>
        /// Unlike ReleaseObject, destroy releases without testing for null, so a wrapper must
        /// already be held.
        /// </summary>
        private void destroy()
        {
            Marshal.ReleaseComObject(obj_rcw);
            obj_rcw = null;
        }

        private bool valid()
        {
            return obj_rcw != null;
        }

        /// <summary>
        /// Does the same wrapping as Attach, but without the check for an existing wrapper.
        /// </summary>
        private unsafe void assign(IMcKMMDiscardableObject* p)
        {
            if (p != null)
            {
                obj_rcw = Marshal.GetUniqueObjectForIUnknown(new IntPtr((void*)p));
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                ReleaseObject();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
