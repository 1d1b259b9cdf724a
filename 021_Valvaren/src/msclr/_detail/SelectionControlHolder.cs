/*
 * Stores a raw selection-control interface pointer as given and returns it unchanged from
 * MemberSelection. Only explicit Dispose calls ReleasePointer; with no finalizer declared, a
 * holder that is never disposed never calls it.
 */
using System;

namespace msclr._detail
{
    internal partial class SelectionControlHolder : IDisposable
    {
        private unsafe DPControl.IMcKEXSelectionControl* ptr;

        public unsafe SelectionControlHolder(DPControl.IMcKEXSelectionControl* p)
        {
            ptr = p;
        }

        public unsafe DPControl.IMcKEXSelectionControl* MemberSelection()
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
