/*
 * Describes the whole desktop as a set of monitors with one bounding rectangle. It answers which
 * monitor owns a screen point and which monitor holds a special role, and it fits rectangles
 * within the overall bounds. The monitor list and the bounding box are fixed at construction.
 * ReplaceMonitorInformation changes a matching monitor in place rather than changing the list. The
 * rectangle helpers pass BoundingBox to RectPlacment, so relative rectangles are fractions of the
 * full desktop.
 */
namespace Valvaren.Hrs
{
    using System;
    using System.Linq;
    using System.Windows;
    using System.Collections.Generic;

    public sealed class DesktopInformation
    {
        public DesktopInformation(IEnumerable<MonitorInformation> monitors)
        {
            this.Monitors = new ImmutableCollection<MonitorInformation>(monitors);
            // Starting from Rect.Empty works because its union with any rectangle yields that
            // rectangle. With no monitors, BoundingBox stays Rect.Empty. Union changes the local
            // struct in place.
            var sum = Rect.Empty;
            foreach(var monitor in monitors)
                sum.Union(monitor.DisplayArea);
            this.BoundingBox = sum;
        }

        public ImmutableCollection<MonitorInformation> Monitors { get; private set; }
        public Rect BoundingBox { get; private set; }
        public Rect BoundingBoxExcludingAuxiliary { get {
                // Aggregate has no seed here, so it throws when every monitor is auxiliary or when
                // there are no monitors.
                return Monitors.Where(mi => !mi.Auxiliary).Select(mi => mi.DisplayArea).Aggregate(
                            (bb, da) => Rect.Union(bb, da));
            } }
        /// <summary>
        /// True for an empty monitor list, because All holds when there is nothing to check.
        /// </summary>
        public bool Calibrated { get { return Monitors.All(mi => mi.Calibrated); } }
        public bool HasAuxiliaryMonitor { get { return Monitors.Any(mi => mi.Auxiliary); } }
        public bool HasFloatingMonitor { get { return Monitors.Any(mi => mi.Floating); } }

        public MonitorInformation AuxiliaryMonitor { get { return Monitors.FirstOrDefault(mi => mi.Auxiliary); } }

        public bool HasExcludedMonitor { get { return Monitors.Any(mi => !mi.Auxiliary && !mi.VisibleForDP); } }

        public MonitorInformation ExcludedMonitor { get { return Monitors.FirstOrDefault(mi => !mi.Auxiliary && !mi.VisibleForDP); } }

        public MonitorInformation FloatingMonitor { get { return Monitors.FirstOrDefault(mi => mi.Floating); } }

        public MonitorInformation GetMonitorInformationByGuid(Guid id)
        {
            return Monitors.FirstOrDefault(mi => { return mi.Guid == id; });
        }

        // This function mimics the behavior of User32's MonitorFromPoint
        public MonitorInformation GetMonitorInformationForPoint(Point point)
        {
            // last will find the floating window in cases when a floating window intersects a non-floating window
            var monitorInfo = Monitors.LastOrDefault(mi => mi.DisplayArea.Contains(point) && mi.Visible);

            // The next two fallbacks run only when no visible monitor contains the point.
            if(monitorInfo == null)
            {
                // this may be a floating window that is hung off the edge of the desktop and yet partially visible
                monitorInfo = Monitors.FirstOrDefault(mi =>
                {
                    var r = mi.DisplayArea;
                    // Only the horizontal span is tested here. A point above or below a visible
                    // monitor but within its left-to-right range matches the first such monitor.
                    return r.Left <= point.X && mi.DisplayArea.Right >= point.X && mi.Visible;
                });
            }

            if(monitorInfo == null)
            {
                // Still didn't find a monitor. Place this thing relative to its distance from the monitor display areas

                monitorInfo = Monitors.OrderBy(mi =>
                {
                    var r = mi.DisplayArea;
                    var pt = new { X = (r.Left + mi.DisplayArea.Right) / 2, Y = (mi.DisplayArea.Top + mi.DisplayArea.Bottom) / 2 };
                    // Distance is measured to each monitor's centre. For example, point (-100,
                    // 2000) with monitors (0,0,1920,1080) and (1920,0,1920,1080) gives distances
                    // of about 1804 and 3318, so the first monitor is picked. First throws if no
                    // monitor is visible.
                    return Math.Sqrt(Math.Pow(pt.X - point.X, 2) + Math.Pow(pt.Y - point.Y, 2));
                }).Where(mdi => mdi.Visible).First();
            }

            return monitorInfo;
        }

        public void ReplaceMonitorInformation(MonitorInformation newMonitor)
        {
            // Requires a floating monitor with the same Guid. If none matches, monitorInfo is null
            // and the next call throws. When several match, the last one is updated.
            var monitorInfo = Monitors.LastOrDefault(mi => mi.Guid.Equals(newMonitor.Guid) && mi.Floating.Equals(true));
            monitorInfo.UpdateMoitorInformation(newMonitor);
        }

        public Rect BoundedRectSize(Rect source, Size minSize)
        {
            // Raises the size to minSize, then caps it at the desktop's bounding size, so the cap
            // wins when minSize exceeds it. The position is kept.
            return RectPlacment.BoundedRectSize(source, minSize, this.BoundingBox.Size);
        }

        public bool BoundedCenterRect(Rect source, double centerX, double centerY, out Rect adjusted)
        {
            // Returns false, with adjusted left as a copy of source, when source is larger than
            // the bounding box or the centre lies outside it.
            return RectPlacment.BoundedCenterRect(source, this.BoundingBox, centerX, centerY, out adjusted);
        }

        public Rect ConvertToAbsoluteSize(Rect target)
        {
            // target holds fractions of the bounding box. With box (0,0,3840,1080), the target
            // (0.5,0,0.5,1) becomes (1920,0,1920,1080).
            return RectPlacment.ConvertToAbsoluteSize(target, this.BoundingBox);
        }

        public Rect ConvertToRelativeSize(Rect target)
        {
            // Divides position and size by the box's width and height; the box's own origin is not
            // used.
            return RectPlacment.ConvertToRelativeSize(target, this.BoundingBox);
        }
    }
}
