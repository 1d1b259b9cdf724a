/*
 * Declares two mouse-drag commands in the Miscellaneous category with ExplicitClass and
 * ActiveView. Their GUIDs come from Guid.NewGuid, so their identity changes on every run.
 */
using System;

namespace Valvaren.Hrs.Input
{
    public static class MouseCommands
    {
        /// <summary>
        /// The start and continuing drag commands differ only in their strings and run-time GUIDs.
        /// Code that has to tell them apart must compare the instances or the strings.
        /// </summary>
        private static RoutedHrsCommand _startMouseDragCommand =
                    new RoutedHrsCommand(Guid.NewGuid(),
                                            CommandCategories.Miscellaneous,
                                            HrsCommandClassTypes.ExplicitClass,
                                            HrsCommandViewType.ActiveView,
                                            "StartMouseDrag",
                                            "StartMouseDrag");

        private static RoutedHrsCommand _mouseDragCommand =
                    new RoutedHrsCommand(Guid.NewGuid(),
                                            CommandCategories.Miscellaneous,
                                            HrsCommandClassTypes.ExplicitClass,
                                            HrsCommandViewType.ActiveView,
                                            "MouseDrag",
                                            "MouseDrag");

        public static RoutedHrsCommand MouseDragCommand { get { return _mouseDragCommand; } }
        public static RoutedHrsCommand StartMouseDragCommand { get { return _startMouseDragCommand; } }
    }
}
