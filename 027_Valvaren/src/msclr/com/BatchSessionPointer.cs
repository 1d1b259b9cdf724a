/*
 * Keeps a batch session COM object as a runtime callable wrapper in obj_rcw, the only state that
 * members read or clear. assign wraps a non-null raw pointer with GetUniqueObjectForIUnknown.
 * Release, ReleaseObject and Dispose release the wrapper once and set it to null, so repeated
 * calls do nothing. op_MemberSelection yields a BatchSessionHandle over the interface, and
 * op_Implicit and op_LogicalNot report whether a wrapper is held.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace msclr.com
{
    /// <summary>
    /// Managed holder of a batch session interface pointer.
    /// </summary>
    internal partial class BatchSessionPointer : IDisposable
    {
        private object obj_rcw;

        public BatchSessionPointer()
        {
            obj_rcw = null;
        }

        public unsafe void CreateInstance(_GUID* rclsid)
        {
            // Forwards to the three-argument CreateInstance with a null second argument.
            CreateInstance(rclsid, null, 23u);
        }

        public void Release()
        {
            object rcw = obj_rcw;
            if (rcw != null)
            {
                Marshal.ReleaseComObject(rcw);
                obj_rcw = null;
            }
        }

        [SpecialName]
        public void op_MemberSelection(ref msclr._detail.BatchSessionHandle handle)
        {
            // The temporary handle is disposed at the end of the using block, after the caller's
            // handle has been built from it.
            using (msclr._detail.BatchSessionHandle temporary = CreateHandle())
            {
                handle = new msclr._detail.BatchSessionHandle(temporary);
            }
        }

        private unsafe msclr._detail.BatchSessionHandle CreateHandle()
        {
            return new msclr._detail.BatchSessionHandle(GetInterface());
        }

        public string op_Implicit()
        {
            if (obj_rcw != null)
            {
                // Returns one of two marker strings rather than a bool; whether obj_rcw is null
                // decides which one.
                return _detail_class._safe_true;
            }
            else
            {
                return _detail_class._safe_false;
            }
        }

        [SpecialName]
        public bool op_LogicalNot()
        {
            return obj_rcw == null;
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
        /// Calls ReleaseComObject without a null check, so a wrapper must be held when destroy
        /// runs.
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

        private unsafe void assign(SAL.IMcKSTBatchSession* p)
        {
            if (p != null)
            {
                // GetUniqueObjectForIUnknown gives a wrapper that is not shared with other
                // wrappers of the same pointer; a null pointer leaves obj_rcw untouched.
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
