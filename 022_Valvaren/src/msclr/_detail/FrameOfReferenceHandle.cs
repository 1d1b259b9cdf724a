/*
 * Wraps a native frame-of-reference interface pointer, hands it back unchanged for member access,
 * and releases it on disposal.
 */
using System;
using DO;

namespace msclr._detail
{
    internal unsafe partial class FrameOfReferenceHandle : IDisposable
    {
        private IMcKDOFrameOfReference* ptr;

        public FrameOfReferenceHandle(IMcKDOFrameOfReference* p)
        {
            ptr = p;
        }

        public IMcKDOFrameOfReference* op_MemberSelection()
        {
            return ptr;
        }

        /// <summary>
        /// The pointer is released only when disposing is true; a call with false leaves it held.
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
