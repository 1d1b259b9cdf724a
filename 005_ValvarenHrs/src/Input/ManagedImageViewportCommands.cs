/*
 * Declares six image-viewport commands for row, page and power-scroll movement. Each is a
 * RoutedHrsCommand created once, when the class is initialized, and returned unchanged by a
 * read-only property. All six share the ImageViewport category, the None class type and the
 * FocusView view type, and each passes its name string twice. Only the hard-coded GUID and that
 * string tell them apart.
 */
using System;

namespace Valvaren.Hrs.Input
{
    public static class ManagedImageViewportCommands
    {
        /// <summary>
        /// Every getter returns the single instance held in its field and never builds a new
        /// command. Code that registers against a property and code that raises it later therefore
        /// work with the same object.
        /// </summary>
        public static RoutedHrsCommand RowBackward { get { return _rowBackward; } }
        public static RoutedHrsCommand RowForward { get { return _rowForward; } }
        public static RoutedHrsCommand PageBackward { get { return _pageBackward; } }
        public static RoutedHrsCommand PageForward { get { return _pageForward; } }
        /// <summary>
        /// The two power-scroll commands are set up exactly like the row and page commands. Any
        /// handling that branches only on category, class type or view type cannot tell these six
        /// apart.
        /// </summary>
        public static RoutedHrsCommand PowerScrollSlab { get { return _powerScrollSlab; } }
        public static RoutedHrsCommand PowerScrollSlice { get { return _powerScrollSlice; } }


        /// <summary>
        /// A hard-coded GUID keeps the command's identity the same on every run, unlike the
        /// Guid.NewGuid commands elsewhere in this namespace. Editing the string gives the command
        /// a new identity. Copying it into another command would leave two commands with one GUID.
        /// </summary>
        private static RoutedHrsCommand _rowBackward =
            new RoutedHrsCommand(new Guid("7D351966-06AF-471f-99C6-DEE2240596F6"),
                                    CommandCategories.ImageViewport,
                                    HrsCommandClassTypes.None,
                                    HrsCommandViewType.FocusView,
                                    "RowBackward",
                                    "RowBackward");

        private static RoutedHrsCommand _rowForward =
            new RoutedHrsCommand(new Guid("1D4FF2E9-E263-4053-84C9-C4F12A1D8D8B"),
                                    CommandCategories.ImageViewport,
                                    HrsCommandClassTypes.None,
                                    HrsCommandViewType.FocusView,
                                    "RowForward",
                                    "RowForward");

        private static RoutedHrsCommand _pageBackward =
            new RoutedHrsCommand(new Guid("0E158CA3-29C6-49fb-A203-8D924CBE1F72"),
                                    CommandCategories.ImageViewport,
                                    HrsCommandClassTypes.None,
                                    HrsCommandViewType.FocusView,
                                    "PageBackward",
                                    "PageBackward");

        private static RoutedHrsCommand _pageForward =
            new RoutedHrsCommand(new Guid("89058161-5A18-46e2-B898-F27D4CD9EBCC"),
                                    CommandCategories.ImageViewport,
                                    HrsCommandClassTypes.None,
                                    HrsCommandViewType.FocusView,
                                    "PageForward",
                                    "PageForward");

        private static RoutedHrsCommand _powerScrollSlab =
            new RoutedHrsCommand(new Guid("596EDE52-B1A7-4383-8CFD-90EEA70D1ACF"),
                                    CommandCategories.ImageViewport,
                                    HrsCommandClassTypes.None,
                                    HrsCommandViewType.FocusView,
                                    "PowerScrollSlab",
                                    "PowerScrollSlab");

        private static RoutedHrsCommand _powerScrollSlice =
            new RoutedHrsCommand(new Guid("D1A7F0C1-E2A3-4cf2-AE1C-FF87614E0BB0"),
                                    CommandCategories.ImageViewport,
                                    HrsCommandClassTypes.None,
                                    HrsCommandViewType.FocusView,
                                    "PowerScrollSlice",
                                    "PowerScrollSlice");
    }
}
