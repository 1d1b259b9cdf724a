/*
 * Holds one monitor's geometry, pixel density, colour depth and role flags. It places or scales
 * rectangles against either the whole display area or the view context area. Instances are built
 * from a configuration record, from a full set of values, or from a short list with defaults.
 * Every property has a private setter, so UpdateMoitorInformation is the only way to change one
 * afterwards, and it notifies subscribers only when the size of the view context area in screen
 * coordinates changes. The region-based methods return false and an empty Rect for any region
 * other than the two handled.
 */
using System;
using System.Windows;

namespace Valvaren.Hrs
{
    using Valvaren.Hrs.Configuration;

    /// <summary>
    /// Separate from the Configuration.MonitorInformation type it is built from. Inside this
    /// namespace the unqualified name resolves to this class, which is why the constructor below
    /// spells out the full name.
    /// </summary>
    public sealed class MonitorInformation
    {
        /// <summary>
        /// Copies every field from the configuration record; PixelDensity becomes PixelsPerMM and
        /// TabIndex becomes DATabIndex.
        /// </summary>
        public MonitorInformation(Valvaren.Hrs.Configuration.MonitorInformation source)
        {
            DisplayArea = source.DisplayArea;
            PixelsPerMM = source.PixelDensity;
            Calibrated = source.Calibrated;
            Index = source.Index;
            DATabIndex = source.TabIndex;
            Guid = source.Guid;
            ColorDepth = source.ColorDepth;
            Auxiliary = source.Auxiliary;
            VisibleForDP = source.VisibleForDP;
            Floating = source.Floating;
            ViewContextArea = source.ViewContextArea;
            ViewContextAreaInScreenCoordinates = source.ViewContextAreaInScreenCoordinates;
            PatientBannerHeight = source.PatientBannerHeight;
            ToolbarHeight = source.ToolbarHeight;
            ThumbnailHeight = source.ThumbnailHeight;
            Visible = source.Visible;
        }

        public MonitorInformation(Rect displayArea, bool calibrated, double pixelsPerMM, int index, int tabIndex, Guid id,
            int colorDepth, bool auxiliary, bool visibleForDP, bool floating, bool visible, Rect viewContextArea, Rect viewContextAreaInScreenCoordinates,
            double patientBannerHeight, double toolBarHeight, double thumbnailHeight)
        {
            DisplayArea = displayArea;
            Calibrated = calibrated;
            PixelsPerMM = pixelsPerMM;
            Index = index;
            DATabIndex = tabIndex;
            Guid = id;
            ColorDepth = colorDepth;
            Auxiliary = auxiliary;
            VisibleForDP = visibleForDP;
            Floating = floating;
            Visible = visible;
            ViewContextArea = viewContextArea;
            ViewContextAreaInScreenCoordinates = viewContextAreaInScreenCoordinates;
            PatientBannerHeight = patientBannerHeight;
            ToolbarHeight = toolBarHeight;
            ThumbnailHeight = thumbnailHeight;
        }

        /// <summary>
        /// Fills the rest with defaults: an empty Guid, 32-bit colour, and a monitor that is
        /// visible, non-auxiliary, non-floating and shown for DP. Both view context areas equal
        /// displayArea, and all heights are zero.
        /// </summary>
        public MonitorInformation(Rect displayArea, bool calibrated, double pixelsPerMM, int index, int tabIndex)
        {
            DisplayArea = displayArea;
            Calibrated = calibrated;
            PixelsPerMM = pixelsPerMM;
            Index = index;
            DATabIndex = tabIndex;
            Guid = System.Guid.Empty;
            ColorDepth = 32;
            Auxiliary = false;
            VisibleForDP = true;
            Floating = false;
            Visible = true;
            ViewContextArea = displayArea;
            ViewContextAreaInScreenCoordinates = displayArea;
            PatientBannerHeight = 0;
            ToolbarHeight = 0;
            ThumbnailHeight = 0;
        }

        /// <summary>
        /// Overwrites every property from source, including Guid. Only the size of
        /// ViewContextAreaInScreenCoordinates is compared, so a move that keeps width and height
        /// raises no event. Changes to any other property raise none either.
        /// </summary>
        public void UpdateMoitorInformation(MonitorInformation source)
        {
            DisplayArea = source.DisplayArea;
            PixelsPerMM = source.PixelsPerMM;
            Calibrated = source.Calibrated;
            Index = source.Index;
            DATabIndex = source.DATabIndex;
            Guid = source.Guid;
            ColorDepth = source.ColorDepth;
            Auxiliary = source.Auxiliary;
            VisibleForDP = source.VisibleForDP;
            Floating = source.Floating;
            Visible = source.Visible;
            ViewContextArea = source.ViewContextArea;
            // Saved before the overwrite so the size comparison below can see the old value.
            var oldViewContextAreaInScreenCoordinates = ViewContextAreaInScreenCoordinates;
            ViewContextAreaInScreenCoordinates = source.ViewContextAreaInScreenCoordinates;
            PatientBannerHeight = source.PatientBannerHeight;
            ToolbarHeight = source.ToolbarHeight;
            ThumbnailHeight = source.ThumbnailHeight;

            // The size comparison runs only when a handler is attached.
            if(MonitorInformationUpdated != null)
            {
                if(oldViewContextAreaInScreenCoordinates.Width != source.ViewContextAreaInScreenCoordinates.Width ||
                    oldViewContextAreaInScreenCoordinates.Height != source.ViewContextAreaInScreenCoordinates.Height)
                {
                    EventHelper.RaiseEvent(MonitorInformationUpdated);
                }
            }
        }

        /// <summary>
        /// Carries no arguments, so handlers read the new values from this instance.
        /// </summary>
        public event Action MonitorInformationUpdated;

        public Rect DisplayArea { get; private set; }
        public Rect ViewContextArea { get; private set; }
        public Rect ViewContextAreaInScreenCoordinates { get; private set; }
        public double PatientBannerHeight { get; private set; }
        public double ToolbarHeight { get; private set; }
        public double ThumbnailHeight { get; private set; }
        public bool Calibrated { get; private set; }
        public double PixelsPerMM { get; private set; }
        /// <summary>
        /// Millimetres in one inch, used to turn PixelsPerMM into PixelsPerInch.
        /// </summary>
        public const double MM_PER_INCH = 25.4;
        /// <summary>
        /// For example, 4 pixels per mm gives 101.6 pixels per inch.
        /// </summary>
        public double PixelsPerInch { get { return PixelsPerMM * MM_PER_INCH; } }
        public int Index { get; private set; }
        public int DATabIndex { get; private set; }
        public Guid Guid { get; private set; }
        public int ColorDepth { get; private set; }
        /// <summary>
        /// A depth of 8 bits or less counts as grayscale, so the 32-bit default does not.
        /// </summary>
        public bool Grayscale { get { return ColorDepth <= GRAYSCALE_DEPTH; } }
        public bool Auxiliary { get; private set; }
        public bool VisibleForDP { get; private set; }
        public bool Floating { get; private set; }
        public bool Visible { get; private set; }

        const int GRAYSCALE_DEPTH = 8;

        /// <summary>
        /// Only the size of the chosen area serves as the cap, and the result keeps source's
        /// position.
        /// </summary>
        public bool BoundedRectSize(Rect source, Size minSize, MonitorRegion monitorRegion, out Rect adjusted)
        {
            switch(monitorRegion)
            {
                case MonitorRegion.VirtualDesktopSpace:
                    adjusted = RectPlacment.BoundedRectSize(source, minSize, this.DisplayArea.Size);
                    return true;

                case MonitorRegion.ViewContextArea:
                    adjusted = RectPlacment.BoundedRectSize(source, minSize, this.ViewContextArea.Size);
                    return true;

                default:
                    adjusted = new Rect();
                    return false;
            }
        }
        /// <summary>
        /// Here the chosen area's position matters: the centre must lie inside it, and the result
        /// is shifted to fit within it.
        /// </summary>
        public bool BoundedCenterRect(Rect source, double centerX, double centerY, MonitorRegion monitorRegion, out Rect adjusted)
        {
            switch(monitorRegion)
            {
                case MonitorRegion.VirtualDesktopSpace:
                    return RectPlacment.BoundedCenterRect(source, this.DisplayArea, centerX, centerY, out adjusted);

                case MonitorRegion.ViewContextArea:
                    return RectPlacment.BoundedCenterRect(source, this.ViewContextArea, centerX, centerY, out adjusted);

                default:
                    adjusted = new Rect();
                    return false;
            }
        }
        /// <summary>
        /// For ViewContextArea the fractions are scaled against ViewContextAreaInScreenCoordinates,
        /// so the result is in screen coordinates.
        /// </summary>
        public bool ConvertToAbsoluteSize(Rect target, MonitorRegion monitorRegion, out Rect absoluteSize)
        {
            switch(monitorRegion)
            {
                case MonitorRegion.VirtualDesktopSpace:
                    absoluteSize = RectPlacment.ConvertToAbsoluteSize(target, this.DisplayArea);
                    return true;

                case MonitorRegion.ViewContextArea:
                    absoluteSize = RectPlacment.ConvertToAbsoluteSize(target, this.ViewContextAreaInScreenCoordinates);
                    return true;

                default:
                    absoluteSize = new Rect();
                    return false;
            }
        }
        /// <summary>
        /// For ViewContextArea this divides by ViewContextArea rather than by the screen-coordinate
        /// rectangle that ConvertToAbsoluteSize scales against.
        /// </summary>
        public bool ConvertToRelativeSize(Rect target, MonitorRegion monitorRegion, out Rect relativeSize)
        {
            switch(monitorRegion)
            {
                case MonitorRegion.VirtualDesktopSpace:
                    relativeSize = RectPlacment.ConvertToRelativeSize(target, this.DisplayArea);
                    return true;

                case MonitorRegion.ViewContextArea:
                    relativeSize = RectPlacment.ConvertToRelativeSize(target, this.ViewContextArea);
                    return true;

                default:
                    relativeSize = new Rect();
                    return false;
            }
        }

    }
}
