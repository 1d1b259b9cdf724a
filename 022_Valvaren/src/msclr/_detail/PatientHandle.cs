/*
 * Owns a native patient interface pointer. op_MemberSelection returns it raw, and explicit Dispose
 * calls ReleasePointer.
 */
using System;
using System.Runtime.CompilerServices;

namespace msclr._detail
{
    internal partial class PatientHandle : IDisposable
    {
        private unsafe DO.IMcKDOPatient* ptr;

        public unsafe PatientHandle(DO.IMcKDOPatient* p)
        {
            ptr = p;
        }

        [SpecialName]
        public unsafe DO.IMcKDOPatient* op_MemberSelection()
        {
            return ptr;
        }

        protected virtual void Dispose(bool disposing)
        {
            // ReleasePointer runs only on explicit Dispose, never on a call with disposing false.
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
