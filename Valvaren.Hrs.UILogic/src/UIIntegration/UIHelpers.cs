/*
 * Static helpers that forward queries and commands to the host through HrsHost, plus one geometry
 * routine that places a window on a monitor. The Try methods turn the host's "not found" results
 * (IntPtr.Zero, Guid.Empty, a null LUT, a failed bounds or anchor lookup) into a false return. The
 * helpers keep no state of their own, so each call stands alone.
 */
using System;
using System.Windows;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Input;
using Valvaren.Hrs.UILogic;

namespace Valvaren.Hrs.UIIntegration
{
    /// <summary>
    /// Helpers that answer from the host (its display areas, 2D viewports, modal windows) and place
    /// windows on the monitors.
    /// </summary>
    public static class UIHelpers
    {
        public static IntPtr GetFloatingDisplayAreaHandle()
        {
            return HrsHost.GetFloatingDisplayAreaHandle();
        }

        public static IntPtr GetFirstDisplayAreaHandle()
        {
            return HrsHost.GetFirstDisplayAreaHandle();
        }

        public static IntPtr GetDisplayAreaHandleAtCursorPosition()
        {
            return HrsHost.GetDisplayAreaHandleAtCursorPosition();
        }

        /// <summary>
        /// The center is the midpoint of the bounds. For example, bounds with Left 100, Top 50,
        /// Width 800 and Height 600 give (500, 350). When there are no bounds, center is the
        /// default Point (0, 0) and the result is false.
        /// </summary>
        public static bool TryGetFirstDisplayAreaCenterPoint(out Point center)
        {
            Rect bounds;
            if (HrsHost.TryGetDisplayAreaBounds(GetFirstDisplayAreaHandle(), out bounds))
            {
                center = new Point(bounds.Left + bounds.Width / 2, bounds.Top + bounds.Height / 2);
                return true;
            }
            center = new Point();
            return false;
        }

        /// <summary>
        /// An IntPtr.Zero handle from the host means no display area has this id.
        /// </summary>
        public static bool TryGetDisplayAreaInfo(Guid displayAreaId, out IntPtr displayAreaHandle)
        {
            displayAreaHandle = HrsHost.GetDisplayAreaHandle(displayAreaId);
            return displayAreaHandle != IntPtr.Zero;
        }

        /// <summary>
        /// An empty Guid from the host means no display area lies under the point.
        /// </summary>
        public static bool TryGetDisplayAreaGuidFromPoint(Point position, out Guid displayAreaId)
        {
            displayAreaId = HrsHost.GetDisplayAreaIdFromPoint(position);
            return displayAreaId != Guid.Empty;
        }

        public static bool IsDpeActive()
        {
            return HrsHost.IsDpeActive();
        }

        public static bool IsAuxMonitorPresent()
        {
            return HrsHost.IsAuxMonitorPresent();
        }

        public static StageType CurrentStageType
        {
            get { return HrsHost.IsMprStageActive() ? StageType.Mpr : StageType.None; }
        }

        /// <summary>
        /// A null study skips the host call, so lut is null and the result is false.
        /// </summary>
        public static bool TryGetLut(IStudy study, Guid viewId, out Lut lut)
        {
            lut = study != null ? HrsHost.GetLut(study, viewId) : null;
            return lut != null;
        }

        /// <summary>
        /// Because index is passed by ref, the caller's value is overwritten only when the host
        /// reports an anchor, and is left as it was otherwise.
        /// </summary>
        public static bool TryGetAnchorImageIndexFromSequenceViewport(Guid viewportId, ref int index)
        {
            int anchor;
            if (HrsHost.TryGetAnchorImageIndex(viewportId, out anchor))
            {
                index = anchor;
                return true;
            }
            return false;
        }

        public static bool IsViewportFiltered(Guid viewportId)
        {
            return HrsHost.IsViewportFiltered(viewportId);
        }

        /// <summary>
        /// The true argument marks the window as modal. The register flag is passed through
        /// unchanged.
        /// </summary>
        public static void RegisterWindowAsModal(IntPtr handle, bool register)
        {
            HrsHost.RegisterWindow(handle, true, register);
        }

        /// <summary>
        /// The false argument marks the window as modeless.
        /// </summary>
        public static void RegisterWindowAsModless(IntPtr handle, bool register)
        {
            HrsHost.RegisterWindow(handle, false, register);
        }

        public static void Activate2DSequenceViewport(bool leftButtonPressed, bool rightButtonPressed)
        {
            HrsHost.Activate2DSequenceViewport(leftButtonPressed, rightButtonPressed);
        }

        /// <summary>Asks the host to stop coordinating its 2D views with the 3D views.</summary>
        public static void BreakHrsCoordination()
        {
            HrsCommandManager.SendCommandToHrs(MprCommands.BreakHrsCoordination, null);
        }

        /// <summary>
        /// Places a window of the given size (pixels) at the wished position, kept inside the
        /// monitor. Aligned to a parent rectangle, the window goes on the parent's right and, where
        /// that leaves the monitor, on its left.
        /// </summary>
        public static Rect FindPositionForWindow(HrsWindowPosition position, int width, int height)
        {
            double left = position.TopLeft.X;
            double top = position.TopLeft.Y;
            Rect monitor = position.MonitorRect;
            // Take a parent with Left 400, a TopLeft X of 1800, a width of 300 and a monitor Right
            // of 1920. Since 2100 > 1920, left becomes 400 − 300 = 100, which puts the window on
            // the parent's left.
            if (position.Alignment == HrsWindowAlignment.ParentRect && !position.ParentRect.IsEmpty
                && left + width > monitor.Right)
            {
                left = position.ParentRect.Left - width;
            }
            if (!monitor.IsEmpty)
            {
                // Min pulls the right edge back inside the monitor, then Max keeps the window at
                // or after the monitor's left edge. For example, with a monitor spanning 0 to
                // 1920, left 1800 and width 300, the result is min(1800, 1620) = 1620. A window
                // wider than the monitor starts at monitor.Left. An empty monitor rect skips
                // clamping.
                left = Math.Max(monitor.Left, Math.Min(left, monitor.Right - width));
                top = Math.Max(monitor.Top, Math.Min(top, monitor.Bottom - height));
            }
            return new Rect(left, top, width, height);
        }
    }
}
