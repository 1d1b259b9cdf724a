using System.Windows;

namespace Valvaren.Hrs.UIIntegration
{
    /// <summary>Where a window is placed from: its own top-left corner, or beside its parent's rectangle.</summary>
    public enum HrsWindowAlignment
    {
        TopLeft,
        ParentRect
    }

    /// <summary>The wished position of a window and the monitor it must stay on, in screen pixels.</summary>
    public class HrsWindowPosition
    {
        public Point TopLeft { get; set; }

        public Rect MonitorRect { get; set; }

        public Rect ParentRect { get; set; }

        public HrsWindowAlignment Alignment { get; set; }
    }

    /// <summary>The stage (application step) the host shows.</summary>
    public enum StageType
    {
        None,
        Mpr
    }
}
