/*
 * Holds a raw discardable object interface pointer for a short scope: op_MemberSelection returns
 * it, and Dispose calls ReleasePointer.
 */
using System;
using System.Runtime.CompilerServices;

namespace msclr._detail
{
    /// <summary>
    /// Temporary holder of a raw discardable object interface pointer.
    /// </summary>
    internal partial class NativeObjectHandle : IDisposable
    {
        /// <summary>
        /// Kept exactly as passed in; a null pointer is not rejected here.
        /// </summary>
        private unsafe IMcKMMDiscardableObject* ptr;

        public unsafe NativeObjectHandle(IMcKMMDiscardableObject* p)
        {
            ptr = p;
        }

        [SpecialName]
        public unsafe IMcKMMDiscardableObject* op_MemberSelection()
        {
            return ptr;
        }

        /// <summary>
        /// ReleasePointer runs only on the disposing path, which the public Dispose takes.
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
