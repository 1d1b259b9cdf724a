/*
 * Owns a native study interface pointer. op_MemberSelection returns it raw, and explicit Dispose
 * calls ReleasePointer.
 */
using System;
using System.Runtime.CompilerServices;

namespace msclr._detail
{
    internal partial class StudyHandle : IDisposable
    {
        private unsafe DO.IMcKDOStudy* ptr;

        public unsafe StudyHandle(DO.IMcKDOStudy* p)
        {
            ptr = p;
        }

        [SpecialName]
        public unsafe DO.IMcKDOStudy* op_MemberSelection()
        {
            return ptr;
        }

        protected virtual void Dispose(bool disposing)
        {
            // If disposing is false, ptr stays as it is and ReleasePointer is not called.
            if (disposing)
            {
                ReleasePointer();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
