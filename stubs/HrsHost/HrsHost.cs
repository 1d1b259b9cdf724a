// Stand-in for the native HRS host application (its display area windows, 2D viewports, LUTs,
// DPE state and modal-window list, reached by UIIntegration's UIHelpers). No host runs here: there
// are no display areas or 2D viewports, and registering a window as modal or modeless does nothing.
using System;
using System.Windows;
using Valvaren.Hrs.DomainObjects;

namespace Valvaren.Hrs.UIIntegration
{
    internal static class HrsHost
    {
        public static IntPtr GetFloatingDisplayAreaHandle() { return IntPtr.Zero; }

        public static IntPtr GetFirstDisplayAreaHandle() { return IntPtr.Zero; }

        public static IntPtr GetDisplayAreaHandleAtCursorPosition() { return IntPtr.Zero; }

        public static IntPtr GetDisplayAreaHandle(Guid displayAreaId) { return IntPtr.Zero; }

        public static bool TryGetDisplayAreaBounds(IntPtr displayAreaHandle, out Rect bounds)
        {
            bounds = Rect.Empty;
            return false;
        }

        public static Guid GetDisplayAreaIdFromPoint(Point position) { return Guid.Empty; }

        public static bool IsDpeActive() { return false; }

        public static bool IsAuxMonitorPresent() { return false; }

        public static bool IsMprStageActive() { return false; }

        public static Lut GetLut(IStudy study, Guid viewId) { return null; }

        public static bool TryGetAnchorImageIndex(Guid viewportId, out int index)
        {
            index = 0;
            return false;
        }

        public static bool IsViewportFiltered(Guid viewportId) { return false; }

        public static void RegisterWindow(IntPtr handle, bool modal, bool register) { }

        public static void Activate2DSequenceViewport(bool leftButtonPressed, bool rightButtonPressed) { }
    }
}
