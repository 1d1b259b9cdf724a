/*
 * Stores a raw presentation element pointer given by its creator and returns it unchanged on
 * member access; disposing hands cleanup to ReleasePointer.
 */
using System;

namespace msclr._detail
{
    /// <summary>
    /// Holds a raw presentation element pointer for member access.
    /// </summary>
    internal partial class ElementPointerHandle : IDisposable
    {
        private unsafe HRS.IRenterixPEPresentationElement* ptr;

        public unsafe ElementPointerHandle(HRS.IRenterixPEPresentationElement* p)
        {
            ptr = p;
        }

        public unsafe HRS.IRenterixPEPresentationElement* op_MemberSelection()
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
