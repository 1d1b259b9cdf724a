using System;
using System.Windows.Controls;

namespace Valvaren.Hrs.Input
{
    /// <summary>
    /// The flag commands
    /// </summary>
    [Unmanaged]
    public static class FlagCommands
    {
        /// <summary>
        /// The display flag preferences command
        /// </summary>
        private static RoutedHrsCommand _displayFlaggingPreferences = new RoutedHrsCommand(new Guid("c9fe5277-7c10-4097-80fe-b6619078e831"), CommandCategories.Flag, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._displayFlaggingPreferencesText, Localized._displayFlaggingPreferencesName);
        
        /// <summary>
        /// Gets DisplayFlaggingPreferences.
        /// </summary>
        public static RoutedHrsCommand DisplayFlaggingPreferences
        {
            // Both flag preference commands are explicit with no view, so they are shown or hidden
            // from code rather than by user input.
            get
            {
                return _displayFlaggingPreferences;
            }
        }

        /// <summary>
        /// The hide flag preferences command
        /// </summary>
        private static RoutedHrsCommand _hideFlaggingPreferences = new RoutedHrsCommand(new Guid("620a3297-faa9-4fbd-9530-9e7706f349e9"), CommandCategories.Flag, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._hideFlaggingPreferencesText, Localized._hideFlaggingPreferencesName);
        
        /// <summary>
        /// Gets HideFlaggingPreferences.
        /// </summary>
        public static RoutedHrsCommand HideFlaggingPreferences
        {
            get
            {
                return _hideFlaggingPreferences;
            }
        }

        /// <summary>
        /// The toggle flag status command
        /// </summary>
        private static RoutedHrsCommand _toggleFlagStatus = new RoutedHrsCommand(new Guid("1b8e679c-5891-46e4-a3d5-fb30866b7f01"), CommandCategories.Flag, HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass, HrsCommandViewType.FocusOrActiveView, Localized._toggleFlagStatusText, Localized._toggleFlagStatusName);
        
        /// <summary>
        /// Gets ToggleFlagStatus.
        /// </summary>
        public static RoutedHrsCommand ToggleFlagStatus
        {
            // This is the one flag command that combines key down with mouse button up, and it
            // goes to the focus view or the active view, whichever applies.
            get
            {
                return _toggleFlagStatus;
            }
        }

        /// <summary>
        /// The auto flagging of the memory for persistent annotations
        /// </summary>
        private static RoutedHrsCommand _autoFlagDueToPersistentAnnotation = new RoutedHrsCommand(new Guid("cc0ff7dd-300f-451d-a87a-b0aa0f8341b8"), CommandCategories.Flag, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._autoFlagDueToPersistentAnnotationText, Localized._autoFlagDueToPersistentAnnotationName);

        /// <summary>
        /// Gets the command for the auto flagging due to Persistent annotations
        /// </summary>
        public static RoutedHrsCommand AutoFlagDueToPersistentAnnotation
        {
            // This command is explicit, so it is raised from code and is not something a user
            // triggers by input.
            get
            {
                return _autoFlagDueToPersistentAnnotation;
            }
        }
    }
}
