using System;
using msclr._detail;

namespace msclr.com
{
    /// <summary>
    /// The com::ptr of a presentation element (a study context, display protocol, stage, display
    /// area, view or add-on): one wrapper of the element until released.
    /// </summary>
    internal class SequenceViewport : IDisposable
    {
        private object obj_rcw;

        public SequenceViewport()
        {
        }

        public unsafe SequenceViewport(HRS.IRenterixPEPresentationElement* p)
        {
            Attach(p);
        }

        public unsafe void Attach(HRS.IRenterixPEPresentationElement* p)
        {
            if (obj_rcw != null)
            {
                throw new InvalidOperationException("COM::ptr.Attach");
            }
            if (p != null)
            {
                obj_rcw = Marshal.GetUniqueObjectForIUnknown(new IntPtr(p));
            }
        }

        /// <summary>The held element with a reference of its own, or null when empty.</summary>
        public unsafe HRS.IRenterixPEPresentationElement* GetInterface()
        {
            return obj_rcw == null ? null : (HRS.IRenterixPEPresentationElement*)Marshal.GetIUnknownForObject(obj_rcw).ToPointer();
        }

        public unsafe void op_MemberSelection(ref ElementPointerHandle handle)
        {
            using (ElementPointerHandle current = new ElementPointerHandle(GetInterface()))
            {
                handle = new ElementPointerHandle(current);
            }
        }

        public static implicit operator bool(SequenceViewport viewport)
        {
            return viewport.obj_rcw != null;
        }

        public string op_Implicit()
        {
            return obj_rcw != null ? _detail_class._safe_true : _detail_class._safe_false;
        }

        public void Release()
        {
            if (obj_rcw != null)
            {
                Marshal.ReleaseComObject(obj_rcw);
                obj_rcw = null;
            }
        }

        public void Dispose()
        {
            Release();
            GC.SuppressFinalize(this);
        }
    }
}
