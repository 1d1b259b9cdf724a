using System;
using Valvaren.Hrs.UIIntegration;

namespace Valvaren.Hrs
{
    internal unsafe partial class HrsDragDropHandler
    {
        /// <summary>
        /// The registered drop target whose window lies under the screen point: the window there or
        /// the nearest of its parents that was registered. Over the native montage window there is
        /// no managed target.
        /// </summary>
        private bool TryGetDropTarget(int x, int y, out IHrsDropTarget dropTarget)
        {
            dropTarget = null;
            tagPOINT pt;
            pt.x = x;
            pt.y = y;
            if (this._dropTargets == null || this.IsDropTargetMontageWindow(pt))
            {
                return false;
            }
            for (HWND__* hWnd = Module1.WindowFromPoint(pt); hWnd != null; hWnd = Module1.GetParent(hWnd))
            {
                if (this._dropTargets.TryGetValue((IntPtr)hWnd, out dropTarget))
                {
                    return true;
                }
            }
            return false;
        }

        private delegate Guid GetTargetIdDelegate(IHrsDropTarget target);

        private delegate bool IsUnmanagedViewportDelegate(Guid guid);
    }
}
