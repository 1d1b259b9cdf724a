/*
 * Wraps a native linker interface pointer, exposes it through op_MemberSelection, and calls
 * ReleaseInterface only when Dispose is called explicitly.
 */
using System;

namespace msclr._detail
{
    internal unsafe partial class NativeLinkerPointer : IDisposable
    {
        private LINK.IMcKDPLinkerExplicit* ptr;

        public NativeLinkerPointer(LINK.IMcKDPLinkerExplicit* p)
        {
            ptr = p;
        }

        public LINK.IMcKDPLinkerExplicit* op_MemberSelection()
        {
            return ptr;
        }

        protected virtual void Dispose(bool disposing)
        {
            // No release happens when disposing is false.
            if (disposing)
            {
                ReleaseInterface();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
