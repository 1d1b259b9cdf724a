/*
 * Stores a raw publisher pointer given by its creator and returns it unchanged on member access;
 * disposing hands cleanup to ReleasePointer.
 */
using System;

namespace msclr._detail
{
    /// <summary>
    /// Holds a raw publisher pointer for member access.
    /// </summary>
    internal partial class PublisherPointerHandle : IDisposable
    {
        private unsafe IRenterixPBPublisher* ptr;

        public unsafe PublisherPointerHandle(IRenterixPBPublisher* p)
        {
            ptr = p;
        }

        public unsafe IRenterixPBPublisher* op_MemberSelection()
        {
            return ptr;
        }

        /// <summary>
        /// The public Dispose passes true, the path that runs ReleasePointer; a false call does
        /// nothing.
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
