/*
 * Stores a raw sequence-identifier interface pointer as given and hands it back from
 * MemberSelection. ReleasePointer runs only through explicit Dispose, since no finalizer is
 * declared.
 */
using System;

namespace msclr._detail
{
    internal partial class SequenceIdentifierHolder : IDisposable
    {
        private unsafe SE.IMcKDPSequenceIdentifier* ptr;

        public unsafe SequenceIdentifierHolder(SE.IMcKDPSequenceIdentifier* p)
        {
            ptr = p;
        }

        public unsafe SE.IMcKDPSequenceIdentifier* MemberSelection()
        {
            return ptr;
        }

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
