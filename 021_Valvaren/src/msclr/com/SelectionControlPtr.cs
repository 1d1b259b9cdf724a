/*
 * Owns one runtime callable wrapper for a selection-control COM pointer in obj_rcw, where null
 * means empty. The constructor and Attach wrap a non-null raw pointer with
 * Marshal.GetUniqueObjectForIUnknown, giving this holder its own wrapper. Release and Dispose pass
 * that wrapper to Marshal.ReleaseComObject and clear the field, so repeated calls do nothing.
 */
using System;
using System.Runtime.InteropServices;
using msclr._detail;

namespace msclr.com
{
    internal partial class SelectionControlPtr : IDisposable
    {
        private object obj_rcw;

        public unsafe SelectionControlPtr(DPControl.IMcKEXSelectionControl* p)
        {
            obj_rcw = null;
            if (p != null)
            {
                obj_rcw = Marshal.GetUniqueObjectForIUnknown(new IntPtr(p));
            }
        }

        public SelectionControlPtr()
        {
            obj_rcw = null;
        }

        /// <summary>
        /// Throws when a wrapper is already held, so an existing one is never silently replaced; a
        /// null pointer leaves the holder empty.
        /// </summary>
        public unsafe void Attach(DPControl.IMcKEXSelectionControl* right)
        {
            if (valid())
            {
                throw new InvalidOperationException("COM::ptr.Attach");
            }

            if (right != null)
            {
                obj_rcw = Marshal.GetUniqueObjectForIUnknown(new IntPtr(right));
            }
        }

        public unsafe SelectionControlPtr Assign(DPControl.IMcKEXSelectionControl* right)
        {
            Attach(right);
            return this;
        }

        public void Release()
        {
            if (valid())
            {
                destroy();
            }
        }

        /// <summary>
        /// The returned holder is built from a temporary one, which the using block disposes before
        /// the method returns.
        /// </summary>
        public unsafe void MemberSelection(ref SelectionControlHolder holder)
        {
            using (SelectionControlHolder temporary = new SelectionControlHolder(GetInterface()))
            {
                holder = new SelectionControlHolder(temporary);
            }
        }

        /// <summary>
        /// Both operators dereference ptr, so a null reference throws rather than reading as false.
        /// </summary>
        public static implicit operator bool(SelectionControlPtr ptr)
        {
            return ptr.valid();
        }

        public static bool operator !(SelectionControlPtr ptr)
        {
            return !ptr.valid();
        }

        private void Cleanup()
        {
            if (valid())
            {
                destroy();
            }
        }

        /// <summary>
        /// Because the wrapper is unique to this holder, releasing it does not touch wrappers that
        /// other holders made for the same pointer.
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

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Cleanup();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
