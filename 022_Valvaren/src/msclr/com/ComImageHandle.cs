/*
 * Keeps a native image alive through a runtime callable wrapper and hands out ImageHandle objects
 * for it; disposing releases the wrapper.
 */
using System;
using System.Runtime.InteropServices;
using DO;
using msclr._detail;

namespace msclr.com
{
    internal unsafe partial class ComImageHandle : IDisposable
    {
        private object obj_rcw;

        public ComImageHandle(IMcKDOImage* p)
        {
            obj_rcw = null;
            // A null pointer leaves the wrapper null, and op_LogicalNot then reports true.
            if (p != null)
            {
                IntPtr unknown = new IntPtr((void*)p);
                // GetUniqueObjectForIUnknown creates a wrapper that is not shared with other
                // lookups of the same pointer, so releasing it here leaves other managed
                // references to that COM object untouched.
                obj_rcw = Marshal.GetUniqueObjectForIUnknown(unknown);
            }
        }

        public void op_MemberSelection(ref ImageHandle result)
        {
            // The temporary handle is disposed when the block ends, after result has been built
            // from it.
            using (ImageHandle temporary = new ImageHandle(GetInterface()))
            {
                result = new ImageHandle(temporary);
            }
        }

        public bool op_LogicalNot()
        {
            return obj_rcw == null;
        }

        private void Release()
        {
            object rcw = obj_rcw;
            if (rcw != null)
            {
                Marshal.ReleaseComObject(rcw);
                // Clearing the field makes later calls do nothing.
                obj_rcw = null;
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
    }
}
