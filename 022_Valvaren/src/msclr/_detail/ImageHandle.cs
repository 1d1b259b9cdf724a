/*
 * Holds a native image interface pointer, returns it unchanged for member access, and releases it
 * when disposed.
 */
using System;
using DO;

namespace msclr._detail
{
    internal unsafe partial class ImageHandle : IDisposable
    {
        private IMcKDOImage* ptr;

        public ImageHandle(IMcKDOImage* p)
        {
            ptr = p;
        }

        public IMcKDOImage* op_MemberSelection()
        {
            return ptr;
        }

        /// <summary>
        /// Release happens only when disposing is true; a call with false leaves the pointer held.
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
