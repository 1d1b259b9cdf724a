/*
 * Declares eight commands for managing and applying 3D presets, all in the WindowLevel3D category
 * with fixed GUIDs. Seven use the None class type and ActiveView and pass literal strings. The
 * presets-editor command instead takes its text and name from Localized, uses FocusOrActiveView,
 * and picks its class type from the application settings. Every field is set once, when the type
 * is initialized, and each property returns that stored instance.
 */
using System;
using Valvaren.Hrs.Configuration;
using Valvaren.Hrs.Input;

namespace Valvaren.Hrs.Input
{
    public static class WindowLevel3DCommands
    {
        /// <summary>
        /// Each getter returns an instance built at type initialization. The editor command's class
        /// type is therefore fixed by the setting's value at that moment.
        /// </summary>
        public static RoutedHrsCommand Save3DPreset { get { return _save3DPreset; } }
        public static RoutedHrsCommand Update3DPreset { get { return _update3DPreset; } }
        public static RoutedHrsCommand Delete3DPreset { get { return _delete3DPreset; } }
        public static RoutedHrsCommand ShowAll3DPresets { get { return _showAll3DPresets; } }
        public static RoutedHrsCommand Show3DPresetsEditor { get { return _show3DPresetsEditor; } }
        public static RoutedHrsCommand SetSite3DPresets { get { return _setSite3DPresets; } }
        public static RoutedHrsCommand Apply3DPresetByName { get { return _apply3DPresetByName; } }
        public static RoutedHrsCommand ApplyDefault3DPreset { get { return _applyDefault3DPreset; } }

        /// <summary>
        /// For most commands here the two strings differ only in spacing: "Save3DPreset" and "Save
        /// 3D Preset".
        /// </summary>
        private static RoutedHrsCommand _save3DPreset =
            new RoutedHrsCommand(new Guid("518791E6-452A-41d5-B09C-46C3C578861B"),
                                    CommandCategories.WindowLevel3D,
                                    HrsCommandClassTypes.None,
                                    HrsCommandViewType.ActiveView,
                                    "Save3DPreset",
                                    "Save 3D Preset");

        private static RoutedHrsCommand _update3DPreset =
            new RoutedHrsCommand(new Guid("7D9034EA-084D-47ed-A2B4-18B0B5C0F86E"),
                                    CommandCategories.WindowLevel3D,
                                    HrsCommandClassTypes.None,
                                    HrsCommandViewType.ActiveView,
                                    "Update3DPreset",
                                    "Update 3D Preset");

        private static RoutedHrsCommand _delete3DPreset =
            new RoutedHrsCommand(new Guid("676F0063-F940-449f-8B23-F97693E15C22"),
                                    CommandCategories.WindowLevel3D,
                                    HrsCommandClassTypes.None,
                                    HrsCommandViewType.ActiveView,
                                    "Delete3DPreset",
                                    "Delete 3D Preset");

        private static RoutedHrsCommand _showAll3DPresets =
            new RoutedHrsCommand(new Guid("9AD410DD-8711-4bb3-A0B0-53456C93007F"),
                                    CommandCategories.WindowLevel3D,
                                    HrsCommandClassTypes.None,
                                    HrsCommandViewType.ActiveView,
                                    "ShowAll3DPresets",
                                    "Show All 3D Presets");

        /// <summary>
        /// The class type is decided once, during type initialization: true for
        /// Invoke3DPresetEditor gives MouseWheelClass, false gives None. Changing the setting
        /// afterwards does not change the command. An exception while reading the setting surfaces
        /// as a TypeInitializationException on any use of this class.
        /// </summary>
        private static RoutedHrsCommand _show3DPresetsEditor =
            new RoutedHrsCommand(new Guid("9B21CDEC-F5BD-439c-B1BC-A0F55D3892DD"),
                                    CommandCategories.WindowLevel3D,
                                    ApplicationSettings.Instance.Presets3DSettings.Invoke3DPresetEditor ?
                                    HrsCommandClassTypes.MouseWheelClass : HrsCommandClassTypes.None,
                                    HrsCommandViewType.FocusOrActiveView,
                                    Localized.presets3DShowPresetsEditorText,
                                    Localized.presets3DShowPresetsEditorName);

        /// <summary>
        /// The second string here is "Set Site3D Presets", spaced differently from the pattern of
        /// the other preset commands.
        /// </summary>
        private static RoutedHrsCommand _setSite3DPresets =
            new RoutedHrsCommand(new Guid("253887F2-03C4-4571-9AEF-98376D4503DC"),
                                    CommandCategories.WindowLevel3D,
                                    HrsCommandClassTypes.None,
                                    HrsCommandViewType.ActiveView,
                                    "SetSite3DPresets",
                                    "Set Site3D Presets");

        /// <summary>
        /// This command and ApplyDefault3DPreset pass the same string twice, unlike the spaced
        /// second strings of the save, update, delete and show commands.
        /// </summary>
        private static RoutedHrsCommand _apply3DPresetByName =
            new RoutedHrsCommand(new Guid("6834B323-0442-4ea4-87DC-A63303B899A7"),
                                    CommandCategories.WindowLevel3D,
                                    HrsCommandClassTypes.None,
                                    HrsCommandViewType.ActiveView,
                                    "Apply3DPresetByName",
                                    "Apply3DPresetByName");

        private static RoutedHrsCommand _applyDefault3DPreset =
            new RoutedHrsCommand(new Guid("281FA954-CD38-45fe-9073-4B0832B23909"),
                                    CommandCategories.WindowLevel3D,
                                    HrsCommandClassTypes.None,
                                    HrsCommandViewType.ActiveView,
                                    "ApplyDefault3DPreset",
                                    "ApplyDefault3DPreset");
    }
}
