/*
 * Owns one runtime callable wrapper for a native frame-of-reference interface pointer and releases
 * it on Dispose. A pointer enters through the constructor, Attach or op_Assign, each ending in
 * assign. Release frees the wrapper through ReleaseComObject only while one is held, then clears
 * it.
 */
using System;
using System.Runtime.InteropServices;
using msclr._detail;

namespace msclr.com
{
    internal partial class FrameOfReferenceComPtr : IDisposable
    {
        private object obj_rcw;

        public FrameOfReferenceComPtr()
        {
            obj_rcw = null;
        }

        public unsafe FrameOfReferenceComPtr(DO.IMcKDOFrameOfReference* p)
        {
            obj_rcw = null;
            assign(p);
        }

        public unsafe void op_MemberSelection(ref FrameOfReferenceHandle handle)
        {
            using (FrameOfReferenceHandle current = new FrameOfReferenceHandle(GetInterface()))
            {
                handle = new FrameOfReferenceHandle(current);
            }
        }

        private void Release()
        {
            if (valid())
            {
                destroy();
            }
        }

        private void destroy()
        {
            Marshal.ReleaseComObject(obj_rcw);
            obj_rcw = null;
        }

        private bool valid()
        {
            return obj_rcw != null;
        }

        private unsafe void assign(DO.IMcKDOFrameOfReference* p)
        {
            if (p != null)
            {
                IntPtr unknown = new IntPtr((void*)p);
                // GetUniqueObjectForIUnknown creates a wrapper that is not shared with other
                // callers, so the ReleaseComObject in destroy affects only this holder. A null
                // pointer leaves the holder empty.
                obj_rcw = Marshal.GetUniqueObjectForIUnknown(unknown);
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Release();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public unsafe void Attach(DO.IMcKDOFrameOfReference* _right)
        {
            // Attaching while a wrapper is held throws instead of replacing it; after Dispose the
            // holder is empty and accepts a new pointer.
            if (valid())
            {
                throw new InvalidOperationException("COM::ptr.Attach");
            }
            assign(_right);
        }

        public unsafe FrameOfReferenceComPtr op_Assign(DO.IMcKDOFrameOfReference* _right)
        {
            Attach(_right);
            return this;
        }

        public bool op_LogicalNot()
        {
            return !valid();
        }
    }
}
