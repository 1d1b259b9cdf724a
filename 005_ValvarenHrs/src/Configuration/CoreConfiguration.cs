/*
 * Holds the fixed key names and numeric codes used when reading two configuration files, one for
 * command shortcuts and one for a right-click image menu. Both structs expose only static
 * read-only properties over private static fields, so they act as named constant tables and never
 * hold per-instance state. Many shortcut keys are composite-format patterns, meant to be filled
 * with a command index, and sometimes a second index, before lookup.
 */
using System;
using System.Security.Permissions;

namespace Valvaren.Hrs.Configuration
{
    /// <summary>
    /// Constants about the shortcut configuration file.
    /// </summary>
    internal struct ShorcutConfigurationGroup
    {
        /// <summary>
        /// Name of the configuration file that holds the shortcut entries; ConfigurationGroup names
        /// the group inside it.
        /// </summary>
        private static string _configurationFile = "EMShortcut";
        public static string ConfigurationFile
        {
            get { return _configurationFile; }
        }

        private static string _configurationGroup = "Shortcuts";
        public static string ConfigurationGroup
        {
            get { return _configurationGroup; }
        }

        // Entries 

        private static string _commandCount = "CMD_COUNT";
        /// <summary>
        /// Key whose value is the number of commands, which bounds the indexes substituted into the
        /// per-command patterns below.
        /// </summary>
        public static string CommandCount
        {
            get { return _commandCount; }
        }

        /// <summary>
        /// The {0:d} placeholder takes an integer command index, so
        /// string.Format(CommandDescription, 3) gives "COMMAND_3.A.DESCRIPTION". A non-integer
        /// argument makes the d specifier throw FormatException.
        /// </summary>
        private static string _commandDescription = "COMMAND_{0:d}.A.DESCRIPTION";
        public static string CommandDescription
        {
            get { return _commandDescription; }
        }

        /// <summary>
        /// The letters A to H after each command index put one command's field keys in alphabetical
        /// order in the key text.
        /// </summary>
        private static string _commandGuid = "COMMAND_{0:d}.B.GUID";
        public static string CommandGuid
        {
            get { return _commandGuid; }
        }

        private static string _commandClassId = "COMMAND_{0:d}.C.CLASS_ID";
        public static string CommandClassId
        {
            get { return _commandClassId; }
        }

        /// <summary>
        /// Trigger type, modifiers and virtual key are three separate keys for the same command
        /// index.
        /// </summary>
        private static string _commandTriggerEventType = "COMMAND_{0:d}.D.TRIGGER_EVENT.TYPE";
        public static string CommandTriggerEventType
        {
            get { return _commandTriggerEventType; }
        }

        /// <summary>
        /// The value stored under this key would use the AltEvent, CtrlEvent, ShiftEvent and
        /// WindowsEvent codes, which are distinct powers of two.
        /// </summary>
        private static string _commandTriggerEventModifiers = "COMMAND_{0:d}.E.TRIGGER_EVENT.MODIFIERS";
        public static string CommandTriggerEventModifiers
        {
            get { return _commandTriggerEventModifiers; }
        }

        private static string _commandTriggerEventVirtualKey = "COMMAND_{0:d}.F.TRIGGER_EVENT.VIRTUAL_KEY";
        public static string CommandTriggerEventVirtualKey
        {
            get { return _commandTriggerEventVirtualKey; }
        }

        /// <summary>
        /// Gives how many alternate-behavior entries a command has, which is the range for the
        /// second index of CommandAlternativeBehavior.
        /// </summary>
        private static string _commandAlternativeBehaviorSize = "COMMAND_{0:d}.G.ALTERNATE_BEHAVIOR_SIZE";
        public static string CommandAlternativeBehaviorSize
        {
            get { return _commandAlternativeBehaviorSize; }
        }

        /// <summary>
        /// Takes two integer arguments. string.Format(CommandAlternativeBehavior, 2, 5) gives
        /// "COMMAND_2.H.ALTERNATE_BEHAVIOR_5".
        /// </summary>
        private static string _commandAlternativeBehavior = "COMMAND_{0:d}.H.ALTERNATE_BEHAVIOR_{1:d}";
        public static string CommandAlternativeBehavior
        {
            get { return _commandAlternativeBehavior; }
        }

        // Double click constants.
        private static string _commandDoubleClickDescription = "COMMAND_DOUBLE_CLICK.DESCRIPTION";
        /// <summary>
        /// The double-click keys have no placeholder, so there is a single double-click command
        /// rather than one per index.
        /// </summary>
        public static string CommandDoubleClickDescription
        {
            get { return _commandDoubleClickDescription; }
        }

        private static string _commandDoubleClickGuid = "COMMAND_DOUBLE_CLICK.GUID";
        public static string CommandDoubleClickGuid
        {
            get { return _commandDoubleClickGuid; }
        }

        // Class type constants.
        private static int _pointingDeviceMovementClass = 1;
        /// <summary>
        /// The class codes 1, 2, 4, 8, 16, 32, 64 and 128 are each a different single bit. Several
        /// classes can therefore be combined with bitwise OR, for example 4 | 32 = 36, and tested
        /// with AND.
        /// </summary>
        public static int PointingDeviceMovementClass
        {
            get { return _pointingDeviceMovementClass; }
        }

        private static int _wheelRotationClass = 2;
        public static int WheelRotationClass
        {
            get { return _wheelRotationClass; }
        }

        private static int _keyDownClass = 4;
        public static int KeyDownClass
        {
            get { return _keyDownClass; }
        }

        private static int _mouseButtonUpClass = 8;
        public static int MouseButtonUpClass
        {
            get { return _mouseButtonUpClass; }
        }

        private static int _dragAndDropClass = 16;
        public static int DragAndDropClass
        {
            get { return _dragAndDropClass; }
        }

        private static int _mouseButtonDownClass = 32;
        public static int MouseButtonDownClass
        {
            get { return _mouseButtonDownClass; }
        }

        private static int _explicitClass = 64;
        public static int ExplicitClass
        {
            get { return _explicitClass; }
        }

        private static int _mouseButtonDoubleClickClass = 128;
        public static int MouseButtonDoubleClickClass
        {
            get { return _mouseButtonDoubleClickClass; }
        }

        // Event constants
        private static int _unknownEvent = 0;
        /// <summary>
        /// The event codes 0 to 4 are plain sequential values, not bits, so they are compared for
        /// equality rather than combined.
        /// </summary>
        public static int UnknownEvent
        {
            get { return _unknownEvent; }
        }


        private static int _mouseMoveEvent = 1;
        public static int MouseMoveEvent
        {
            get { return _mouseMoveEvent; }
        }

        private static int _mouseWheelEvnet = 2;
        public static int MouseWheelEvent
        {
            get { return _mouseWheelEvnet; }
        }

        private static int _keyButtonUpEvent = 3;
        public static int KeyButtonUpEvent
        {
            get { return _keyButtonUpEvent; }
        }

        private static int _keyButtonDownEvent = 4;
        public static int KeyButtonDownEvent
        {
            get { return _keyButtonDownEvent; }
        }

        /// <summary>
        /// Modifier codes restart at 1, so AltEvent has the same number as MouseMoveEvent. Which
        /// meaning applies depends on the key the value was read from.
        /// </summary>
        private static int _altEvent = 1;
        public static int AltEvent
        {
            get { return _altEvent; }
        }

        private static int _ctrlEvent = 2;
        public static int CtrlEvent
        {
            get { return _ctrlEvent; }
        }

        private static int _shiftEvent = 4;
        public static int ShiftEvent
        {
            get { return _shiftEvent; }
        }

        private static int _windowsEvent = 8;
        public static int WindowsEvent
        {
            get { return _windowsEvent; }
        }

    }


    /// <summary>
    /// Constants about the view menu configuration file.
    /// </summary>
    internal struct ViewMenuConfigurationGroup
    {
        /// <summary>
        /// Name of the configuration file for the right-click image menu; ConfigurationGroup names
        /// the group inside it.
        /// </summary>
        private static string _configurationFile = "EMImageMenu";
        public static string ConfigurationFile
        {
            get { return _configurationFile; }
        }

        private static string _configurationGroup = "RightClickMenuItems";
        public static string ConfigurationGroup
        {
            get { return _configurationGroup; }
        }

        // Fixed entries constants.

        private static string _menuEntriesCount = "MENU_ENTRIES";
        /// <summary>
        /// Key whose value gives how many menu entries the group holds.
        /// </summary>
        public static string MenuEntriesCount
        {
            get { return _menuEntriesCount; }
        }

        /// <summary>
        /// Entry keys are built by joining pieces rather than formatting a pattern. The section
        /// suffixes start with a dot, so joining this prefix, an entry number and a suffix gives
        /// keys such as "MENU_3.ENTRY.GUID".
        /// </summary>
        private static string _menuSectionStart = "MENU_";
        public static string MenuSectionStart
        {
            get { return _menuSectionStart; }
        }

        /// <summary>
        /// Each suffix in this group names one field of a menu entry and is joined after the prefix
        /// and entry number.
        /// </summary>
        private static string _menuEntryTypeNameSection = ".ENTRY.CATEGORY_TYPE_NAME";
        public static string MenuEntryTypeNameSection
        {
            get { return _menuEntryTypeNameSection; }
        }

        private static string _menuEntryDisplayNameSection = ".ENTRY.DISPLAY_NAME";
        public static string MenuEntryDisplayNameSection
        {
            get { return _menuEntryDisplayNameSection; }
        }

        private static string _menuEntryGuidSection = ".ENTRY.GUID";
        public static string MenuEntryGuidSection
        {
            get { return _menuEntryGuidSection; }
        }

        private static string _menuEntryToolGuidSection = ".ENTRY.TOOL_GUID";
        public static string MenuEntryToolGuidSection
        {
            get { return _menuEntryToolGuidSection; }
        }
    }
}
