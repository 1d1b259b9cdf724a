/*
 * Declares the zoom-in and zoom-out-around-a-point commands. Both have fixed GUIDs, the ZoomPan
 * category, the None class type and the FocusView view type. Their text and name strings come from
 * Localized and are read once, when the type is initialized.
 */
using System;

namespace Valvaren.Hrs.Input
{
    public static class ManagedZoomPanCommands
    {
        /// <summary>
        /// The fields come before the properties that return them, but that order does not matter,
        /// because the getters only read fields that are already set.
        /// </summary>
        private static RoutedHrsCommand _zoomInAroundPoint =
            new RoutedHrsCommand(new Guid("3B51C427-E287-4d58-83B2-CF5A2A412615"),
                                    CommandCategories.ZoomPan,
                                    HrsCommandClassTypes.None,
                                    HrsCommandViewType.FocusView,
                                    Localized._zoomInAroundPointText,
                                    Localized._zoomInAroundPointName);

        private static RoutedHrsCommand _zoomOutAroundPoint =
            new RoutedHrsCommand(new Guid("695BADF3-EDB9-4167-9BFF-DA6C049F0FC4"),
                                    CommandCategories.ZoomPan,
                                    HrsCommandClassTypes.None,
                                    HrsCommandViewType.FocusView,
                                    Localized._zoomOutAroundPointText,
                                    Localized._zoomOutAroundPointName);

        public static RoutedHrsCommand ZoomInAroundPoint { get { return _zoomInAroundPoint; } }
        public static RoutedHrsCommand ZoomOutAroundPoint { get { return _zoomOutAroundPoint; } }
    }
}
