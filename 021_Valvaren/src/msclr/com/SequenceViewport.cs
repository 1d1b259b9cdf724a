using System;
using msclr._detail;

namespace msclr.com
{
    /// <summary>
    /// The com::ptr of a presentation element (a study context, display protocol, stage, display
    /// area, view or add-on): one wrapper of the element until released.
    /// </summary>
    internal class SequenceViewport : DomainObjectHolder<HRS.IRenterixPEPresentationElement>
    {
        public SequenceViewport()
        {
        }

        public unsafe SequenceViewport(HRS.IRenterixPEPresentationElement* p) : base(p)
        {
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
            return !viewport.op_LogicalNot();
        }

        public string op_Implicit()
        {
            return !op_LogicalNot() ? _detail_class._safe_true : _detail_class._safe_false;
        }
    }
}
