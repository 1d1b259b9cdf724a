/*
 * Wraps a native publisher pointer in its own runtime callable wrapper and releases that wrapper
 * on dispose; member access hands out a pointer handle built from the current interface, and the
 * implicit conversion reports whether a wrapper is held.
 */
using System;
using System.Runtime.InteropServices;

namespace msclr.com
{
    /// <summary>
    /// Owns a runtime callable wrapper around a native publisher.
    /// </summary>
    internal partial class ComPublisherHandle : IDisposable
    {
        private object obj_rcw;

        public unsafe ComPublisherHandle(IRenterixPBPublisher* p)
        {
            obj_rcw = null;
            // A null pointer leaves obj_rcw null, which op_Implicit and valid then report as
            // empty.
            if (p != null)
            {
                var pointer = new IntPtr((void*)p);
                // GetUniqueObjectForIUnknown yields a wrapper not shared with other callers, so
                // releasing it later affects this handle alone.
                obj_rcw = Marshal.GetUniqueObjectForIUnknown(pointer);
            }
        }

        public unsafe void op_MemberSelection(ref msclr._detail.PublisherPointerHandle result)
        {
            using (var handle = new msclr._detail.PublisherPointerHandle(GetInterface()))
            {
                // result is built from the temporary handle before the using block disposes that
                // handle.
                result = new msclr._detail.PublisherPointerHandle(handle);
            }
        }

        public string op_Implicit()
        {
            return obj_rcw != null ? _detail_class._safe_true : _detail_class._safe_false;
        }

        private void Release()
        {
            object rcw = obj_rcw;
            if (rcw != null)
            {
                // Releasing and then clearing the field makes a second Release or Dispose call a
                // no-op.
                Marshal.ReleaseComObject(rcw);
                obj_rcw = null;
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

        private unsafe void assign(IRenterixPBPublisher* p)
        {
            if (p != null)
            {
                var pointer = new IntPtr((void*)p);
                obj_rcw = Marshal.GetUniqueObjectForIUnknown(pointer);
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
