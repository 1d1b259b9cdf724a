/*
 * Holds a raw batch session interface pointer for a short scope: op_MemberSelection hands back the
 * stored pointer, and Dispose calls ReleasePointer.
 */
using System;
using System.Runtime.CompilerServices;

namespace msclr._detail
{
    /// <summary>
    /// Temporary holder of a raw batch session interface pointer.
    /// </summary>
    internal partial class BatchSessionHandle : IDisposable
    {
        /// <summary>
        /// Stored exactly as given; the constructor does not check for null.
        /// </summary>
        private unsafe SAL.IMcKSTBatchSession* ptr;

        public unsafe BatchSessionHandle(SAL.IMcKSTBatchSession* p)
        {
            ptr = p;
        }

        [SpecialName]
        public unsafe SAL.IMcKSTBatchSession* op_MemberSelection()
        {
            return ptr;
        }

        /// <summary>
        /// ReleasePointer runs only when disposing is true, which is what the public Dispose
        /// passes.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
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
