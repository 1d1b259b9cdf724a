using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using Valvaren.Hrs.Input;
using log4net;

namespace Valvaren.Hrs.Configuration
{
    using ModifierKeys = System.Windows.Input.ModifierKeys;
    using KeyGesture = System.Windows.Input.KeyGesture;

    /// <summary>  
    /// Provides a Configuration settings provider for ShortcutsConfiguration that works 
    /// with settings stored in the HrsConfigurationData.xml file. 
    /// </summary>  
    internal sealed class ShortcutsConfigurationSettingsProvider : SettingsProvider, INotifyPropertyChanged
    {
        #region Private Static Fields
        private static ILog _log = LogManager.GetLogger(typeof(ViewMenuConfigurationSettingsProvider));
        #endregion

        #region Private Fields
        string _applicationName;
        HrsConfiguration _hrsConfiguration;
        #endregion

        #region Static MouseWheelUp/Down commands dictionary
        static Dictionary<RoutedHrsCommand, WheelRotationCommandPair> _wheelCommands;
        struct WheelRotationCommandPair
        {
            /// <summary>
            /// The call to this() zero-initializes the struct. Without it, assigning the
            /// auto-properties in the constructor is a compile error in this language version.
            /// </summary>
            public WheelRotationCommandPair(RoutedHrsCommand up, RoutedHrsCommand down)
                : this()
            {
                Up = up;
                Down = down;
            }

            public RoutedHrsCommand Up
            {
                get;
                private set;
            }
            public RoutedHrsCommand Down
            {
                get;
                private set;
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor instantiates configuration file locator, loads configuration file and
        /// resolves configuration file path.
        /// </summary>
        public ShortcutsConfigurationSettingsProvider()
        {
            // This yields the full type name,
            // "Valvaren.Hrs.Configuration.ShortcutsConfigurationSettingsProvider". It is used both
            // as ApplicationName and as the provider Name.
            _applicationName = this.GetType().ToString();
            _hrsConfiguration = HrsConfiguration.Instance;
            // The file is loaded before the handler is attached, and the configuration instance is
            // shared with other providers.
            _hrsConfiguration.LoadConfigurationFile(ShorcutConfigurationGroup.ConfigurationFile);
            _hrsConfiguration.ConfigurationChanged += new EventHandler<HrsConfigurationEventArgs>(ConfigurationChanged);

            // This map is static but is rebuilt by every constructor. AddShortcut reads it, so an
            // instance must be constructed before any shortcut is parsed.
            _wheelCommands = new Dictionary<RoutedHrsCommand, WheelRotationCommandPair>();
            _wheelCommands.Add(ZoomPanCommands.InteractiveZoomInPlace,
                new WheelRotationCommandPair(ManagedZoomPanCommands.ZoomInAroundPoint,
                ManagedZoomPanCommands.ZoomOutAroundPoint));
        }

        /// <summary>
        /// Destructor clears event handlers
        /// </summary>
        ~ShortcutsConfigurationSettingsProvider()
        {
            if (_hrsConfiguration != null)
            {
                // Detach any event handlers
                _hrsConfiguration.ConfigurationChanged -= new EventHandler<HrsConfigurationEventArgs>(ConfigurationChanged);
                _hrsConfiguration = null;
            }
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Handles configuration file changed events. This is passed to the configuration system
        /// so that it is informed when the configuration file changes.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ConfigurationChanged(object sender, HrsConfigurationEventArgs e)
        {
            // Changes to other files or groups are ignored.
            if (e.ConfigurationFile == ShorcutConfigurationGroup.ConfigurationFile &&
                    e.ConfigurationGroup == ShorcutConfigurationGroup.ConfigurationGroup)
            {
                _log.Debug(String.Format(CultureInfo.InvariantCulture, "Configuration Changed in Configuration File: {0} Configuration Group {1}",
                    e.ConfigurationFile, e.ConfigurationGroup));
                // Shortcut Property is the only Shortcut Setting setting that we are supporting via the ShortcutConfigurationSettingsProvider at this time
                OnPropertyChanged(this.GetType().ToString());
            }
        }

        #endregion

        #region INotifyPropertyChanged implementation
        /// <summary>
        /// Property Changed Event Handler.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region SettingsProvider implementation
        /// <summary>
        /// Initializes a ShortcutsConfigurationSettingsProvider.
        /// </summary>
        /// <param name="name">Name of the process calling the method.</param>
        /// <param name="col">A collection of name-value pairs.</param>
        public override void Initialize(string name, NameValueCollection col)
        {
            //Maintain ApplicationName consistency
            base.Initialize(ApplicationName, col);
        }

        /// <summary>
        /// Gets or sets the current application name.
        /// </summary>
        /// <returns>
        /// The name of the currently running application. 
        /// </returns>
        public override string ApplicationName
        {
            get { return _applicationName; }
            set { _applicationName = value; }
        }

        /// <summary>
        /// Gets values for sepcified set of properties.
        /// </summary>
        /// <param name="context">The System.Configuration.SettingsContext associated with the System.Configuration.SettingsPropertyCollection.</param>
        /// <param name="collection">A System.Configuration.SettingPropertyValueCollection containing the settings property group whose values are to be retrieved.</param>
        /// <returns>A System.Configuration.SettingsPropertyValueCollection containing the values for the specified settings property group.</returns>
        public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context,
            SettingsPropertyCollection collection)
        {
            SettingsPropertyValueCollection values = new SettingsPropertyValueCollection();
            foreach (SettingsProperty setting in collection)
            {
                _log.Debug(String.Format(CultureInfo.InvariantCulture, "GetPropertyValues for SettingProperty {0}.",
                    setting.Name));                
                // Shortcut Property is the only Shortcut setting that we are supporting via the ShortcutConfigurationSettingsProvider at this time
                if (String.Compare(setting.Name, "Shortcuts", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // Rebuilt from configuration on every call; nothing is cached between reads.
                    Shortcuts shortcuts = GetShortcutConfiguration();
                    SettingsPropertyValue value = new SettingsPropertyValue(setting);
                    // Populate the PropertyValue for the Setting
                    value.PropertyValue = shortcuts;
                    // Populate the SerializedValue for the Setting                    
                    value.SerializedValue = shortcuts;
                    // Clean the value so SetPropertyValues won't be called for this setting.
                    value.IsDirty = false;
                    values.Add(value);
                }
                else
                {
                    _log.Warn(String.Format(CultureInfo.InvariantCulture, "Setting Property {0} is not known by ShortcutsConfigurationSettingsProvider.",
                        setting.Name));
                }
            }        

            return values;
        }

        /// <summary>
        /// This method is not implemented because changes to the configuration are propogated
        /// directly to the configuration files.
        /// </summary>
        /// <param name="context">The System.Configuration.SettingsContext associated with the System.Configuration.SettingsPropertyValueCollection.</param>
        /// <param name="values">A System.Configuration.SettingsPropertyValueCollection to be saved.</param>
        public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection values)
        {
            // Only logs the call; nothing is written back to configuration.
            foreach (SettingsPropertyValue settingValue in values)
            {
                _log.Debug(String.Format(CultureInfo.InvariantCulture, "{0} SetPropertyValues called for SettingProperty {1} IsDirty: {2}.",
                    this.Name, settingValue.Name, settingValue.IsDirty));
            }
        }
        #endregion 

        #region Helpers
        /// <summary>
        /// Gets user's active shortcut configurations, merges them, and wraps
        /// them in a Shortcuts object.
        /// </summary>
        private Shortcuts GetShortcutConfiguration()
        {
            Shortcuts shortcuts = null;            

            Shortcuts baseConfigShortcuts = null;
            TryGetKeyboardConfigurationForLevel(ConfigurationLevel.Base, out baseConfigShortcuts);

            Shortcuts siteConfigShortcuts = null;
            TryGetKeyboardConfigurationForLevel(ConfigurationLevel.Site, out siteConfigShortcuts);

            Shortcuts userConfigShortcuts = null;
            TryGetKeyboardConfigurationForLevel(ConfigurationLevel.User, out userConfigShortcuts);
            
            shortcuts = ConsolidateShortcuts(baseConfigShortcuts, siteConfigShortcuts, userConfigShortcuts);

            KeyValuePair<RoutedHrsCommand, InputGesture> doubleClickShortcut;
            if (TryGetDoubleClickCommand(out doubleClickShortcut))
            {
                // Appended after consolidation, so the double-click binding is not subject to
                // level precedence or to "no assignment" clearing.
                shortcuts.ActiveShortcuts.Add(doubleClickShortcut);
            }

            return shortcuts;
        }

        /// <summary>
        /// From HrsConfigurationData.xml file, gets shorcut preferences and
        /// wraps them in a Shortcut object.
        /// </summary>
        private bool TryGetKeyboardConfigurationForLevel(ConfigurationLevel configLevel, out Shortcuts shortcuts)
        {
            shortcuts = new Shortcuts(configLevel, _hrsConfiguration.Username);

            int shortcutsCount = 0;
            if (_hrsConfiguration.TryGetConfigLong(ShorcutConfigurationGroup.ConfigurationFile, configLevel, ShorcutConfigurationGroup.CommandCount, out shortcutsCount) 
                && shortcutsCount > 0)
            {
                // Indices run from zero. A count of 3 reads entries 0, 1 and 2, each index being
                // formatted into the per-entry setting names. A missing or non-positive count
                // yields an empty Shortcuts.
                for (long index = 0; index < shortcutsCount; index++)
                {
                    int shortcutClasses = ShorcutConfigurationGroup.KeyDownClass | ShorcutConfigurationGroup.WheelRotationClass | ShorcutConfigurationGroup.MouseButtonUpClass | ShorcutConfigurationGroup.DragAndDropClass;
                    GetCommandHelper(shortcutClasses, configLevel, index, shortcuts.ActiveShortcuts);
                }
            }

            return shortcuts.ActiveShortcuts.Count > 0;
        }

        /// <summary>
        /// Gets shortcuts out of the configuration file
        /// </summary>
        private void GetCommandHelper(int commandClassId, ConfigurationLevel configLevel, long commandId, Collection<KeyValuePair<RoutedHrsCommand, InputGesture>> shortcuts)
        {
            string configFile = ShorcutConfigurationGroup.ConfigurationFile;
            string commandClassIdentifier = String.Format(CultureInfo.InvariantCulture, ShorcutConfigurationGroup.CommandClassId, commandId);
            int commandClass = 0;
            // Entries with a missing class, or a class sharing no bit with the requested mask, are
            // skipped before any other key for that index is read.
            if (!_hrsConfiguration.TryGetConfigLong(configFile, configLevel, commandClassIdentifier, out commandClass) || ((commandClass & commandClassId) == 0))
            {
                return;
            }

            string commandGuidIdentifier = String.Format(CultureInfo.InvariantCulture, ShorcutConfigurationGroup.CommandGuid, commandId);
            Guid commandGuid = Guid.Empty;
            // A missing GUID, an unknown command, or a missing modifier, key or event-type value
            // each drop the entry silently. Nothing is added, not even a "no assignment" pair.
            if (_hrsConfiguration.TryGetConfigGuid(configFile, configLevel, commandGuidIdentifier, out commandGuid))
            {
                RoutedHrsCommand routedHrsCmd = null;
                if (HrsCommandsUtils.TryGetCommand(commandGuid, out routedHrsCmd))
                {
                    string modifierIdentifier = String.Format(CultureInfo.InvariantCulture, ShorcutConfigurationGroup.CommandTriggerEventModifiers, commandId);
                    int modifier = 0;
                    if (!_hrsConfiguration.TryGetConfigLong(configFile, configLevel, modifierIdentifier, out modifier))
                    {
                        return;
                    }
                    string keyIdentifier = String.Format(CultureInfo.InvariantCulture, ShorcutConfigurationGroup.CommandTriggerEventVirtualKey, commandId);
                    int virtualKey = 0;
                    if (!_hrsConfiguration.TryGetConfigLong(configFile, configLevel, keyIdentifier, out virtualKey))
                    {
                        return;
                    }

                    string eventTypeIdentifier = String.Format(CultureInfo.InvariantCulture, ShorcutConfigurationGroup.CommandTriggerEventType, commandId);
                    int eventType = 0;
                    if (!_hrsConfiguration.TryGetConfigLong(configFile, configLevel, eventTypeIdentifier, out eventType))
                    {
                        return;
                    }

                    // The same virtual-key value feeds both the Key and the MouseButton mapping,
                    // and the class bits decide which of them AddShortcut uses.
                    AddShortcut(routedHrsCmd,
                        KeyInterop.KeyFromVirtualKey(virtualKey),
                        MapToSystemModifierKey(modifier),
                        MapToMouseButton(virtualKey),
                        commandClass,
                        eventType,
                        shortcuts);
                }
            }
        }

        /// <summary>
        /// Adds a Shortcut to the list
        /// </summary>
        private static void AddShortcut(RoutedHrsCommand routedHrsCmd,
            Key key,
            ModifierKeys modifiers,
            MouseButton? button,
            int classId,
            int eventType,
            Collection<KeyValuePair<RoutedHrsCommand, InputGesture>> shortcuts)
        {
            KeyValuePair<RoutedHrsCommand, InputGesture> pair = new KeyValuePair<RoutedHrsCommand, InputGesture>();
            InputGesture gesture = null;

            // The key-down check comes first. An entry whose class has several bits set and whose
            // virtual key maps to a real Key becomes a key gesture, even if the same value also
            // maps to a mouse button.
            if (((classId & ShorcutConfigurationGroup.KeyDownClass) != 0) && (key != Key.None))
            {              
                bool isDisallowedGesture = key == Key.LWin || key == Key.RWin || key == Key.Apps;
                // KeyGesture rejects most keys with no modifier or with Shift alone, so those
                // combinations use HrsKeyGesture. Windows and Apps keys also go to HrsKeyGesture
                // whatever the modifiers.
                switch (modifiers)
                {
                    case ModifierKeys.None:
                    case ModifierKeys.Shift:
                        gesture = new HrsKeyGesture(key, modifiers, false);
                        break;
                    default:
                        if (!isDisallowedGesture)
                        {
                            gesture = new KeyGesture(key, modifiers);
                        }
                        else
                        {
                            gesture = new HrsKeyGesture(key, modifiers, false);
                        }
                        break;
                }
            }
            else if (((classId & ShorcutConfigurationGroup.MouseButtonUpClass) != 0) && (button != null))
            {
                gesture = new HrsMouseGesture(button.Value, modifiers, MouseButtonState.Released);
            }
            else if (((classId & ShorcutConfigurationGroup.WheelRotationClass) != 0) && (eventType == ShorcutConfigurationGroup.MouseWheelEvent))
            {
                // zoom in/out around point and zoom out around point are mapped to mouse wheel commands.
                if (_wheelCommands.ContainsKey(routedHrsCmd))
                {
                    // The zoom in around point and zoom out around point are supported through the
                    // ZoomPanCommands.InteractiveZoomInPlace command. We need to map the
                    // ManagedZoomPanCommands to the input gesture mouse wheel directions. This
                    // is the reverse mapping of what we try to do with input gesture and the commands
                    // in our other CommandBindingInputGestureProvider
                    shortcuts.Add(new KeyValuePair<RoutedHrsCommand, InputGesture>(routedHrsCmd, null));

                    // Modifiers carry over unchanged, so Ctrl plus wheel up binds Ctrl to the Up
                    // command of the pair.
                    WheelRotationCommandPair wheelCommands = _wheelCommands[routedHrsCmd];
                    routedHrsCmd = wheelCommands.Up;
                    gesture = new MouseWheelUpGesture(modifiers);
                    pair = new KeyValuePair<RoutedHrsCommand, InputGesture>(routedHrsCmd, gesture);
                    shortcuts.Add(pair);

                    routedHrsCmd = wheelCommands.Down;
                    gesture = new MouseWheelDownGesture(modifiers);
                    pair = new KeyValuePair<RoutedHrsCommand, InputGesture>(routedHrsCmd, gesture);
                    shortcuts.Add(pair);

                    // Return early so the fall-through add below does not append a second, null
                    // pair for the original command.
                    return;
                }
            }
            else if (((classId & ShorcutConfigurationGroup.DragAndDropClass) != 0) && (button != null) && (eventType == ShorcutConfigurationGroup.KeyButtonDownEvent))
            {
                gesture = new HrsMouseGesture(button.Value, modifiers, MouseButtonState.Pressed);

                // zoom in and out is a tricky case since it can also perform pan but we currently
                // handle this by just having an empty entry for the ManagedZoomPanCommands for
                // those as a way to indicate that they have been handled. This is positioned in this
                // order so that the InteractiveZoomInPlace takes precedence in case of a collision and
                // comes later in the enumeration.
                if (routedHrsCmd == ZoomPanCommands.InteractiveZoomInPlace)
                {
                    // These null pairs are added before the drag pair that is added below. A drag
                    // assignment at this level therefore first erases lower-level wheel mappings
                    // for ZoomIn/ZoomOutAroundPoint.
                    shortcuts.Add(new KeyValuePair<RoutedHrsCommand, InputGesture>(ManagedZoomPanCommands.ZoomInAroundPoint, null));
                    shortcuts.Add(new KeyValuePair<RoutedHrsCommand, InputGesture>(ManagedZoomPanCommands.ZoomOutAroundPoint, null));
                }
            }

            // Only reached for non-wheel cases, or a wheel entry whose command has no wheel pair.
            // The sole caller skips entries whose class shares no bit with the mask, so classId is
            // never zero here. Every entry that yields no gesture is therefore still added as a
            // null pair. AddShortcutsToDictionaries treats that pair as "no assignment" and erases
            // the command's lower-level mappings.
            if ((gesture != null) || classId != 0) // indicates that other gestures (not drag) are overwritten with "no assignment"
            {
                pair = new KeyValuePair<RoutedHrsCommand, InputGesture>(routedHrsCmd, gesture);
                shortcuts.Add(pair);
            }
        }

        /// <summary>
        /// Converts one of our configuration modifiers to a system modifier
        /// </summary>
        private static ModifierKeys MapToSystemModifierKey(long modifier)
        {
            ModifierKeys modifierKey = ModifierKeys.None;

            if (modifier == 0)
            {
                modifierKey = ModifierKeys.None;
            }

            // Each flag is tested independently, so a value with several flag bits set maps to the
            // combined ModifierKeys.
            if ((modifier & ShorcutConfigurationGroup.AltEvent) == ShorcutConfigurationGroup.AltEvent)
            {
                modifierKey |= ModifierKeys.Alt;
            }

            if ((modifier & ShorcutConfigurationGroup.CtrlEvent) == ShorcutConfigurationGroup.CtrlEvent)
            {
                modifierKey |= ModifierKeys.Control;
            }

            if ((modifier & ShorcutConfigurationGroup.ShiftEvent) == ShorcutConfigurationGroup.ShiftEvent)
            {
                modifierKey |= ModifierKeys.Shift;
            }

            if ((modifier & ShorcutConfigurationGroup.WindowsEvent) == ShorcutConfigurationGroup.WindowsEvent)
            {
                modifierKey |= ModifierKeys.Windows;
            }

            return modifierKey;
        }
        
        /// <summary>
        /// Converts key int to MouseButton
        /// </summary>
        private static MouseButton? MapToMouseButton(int key)
        {
            // Only these five values name a button. Any other value yields null, which disables
            // both mouse-button branches in AddShortcut.
            switch (key)
            {
                case 1:
                    return MouseButton.Left;
                case 2:
                    return MouseButton.Right;
                case 4:
                    return MouseButton.Middle;
                case 5:
                    return MouseButton.XButton1;
                case 6:
                    return MouseButton.XButton2;
                default:
                    return null;
            }

        }

        /// <summary>
        /// Consolidates all shortcut preferences with the following precedence (from lowest to highest):
        ///         Application -> Site -> User 
        /// </summary>
        private Shortcuts ConsolidateShortcuts(Shortcuts baseShortcuts, Shortcuts siteShortcuts, Shortcuts userShortcuts)
        { 
            ConfigurationLevel configLevel = ConfigurationLevel.Base;
         
            // using a dictionary with the command as the key, since the shortcuts collection is by definition a collection of unique commands
            // each of which should apply only one shortcut mapping
            Dictionary<RoutedHrsCommand, InputGesture> keyShortcutsDict = new Dictionary<RoutedHrsCommand, InputGesture>();
            // Key and mouse gestures are kept in separate dictionaries, so one command can keep
            // one key gesture and one mouse gesture at the same time. A higher level only replaces
            // the gesture of the same kind.
            Dictionary<RoutedHrsCommand, InputGesture> mouseShortcutsDict = new Dictionary<RoutedHrsCommand, InputGesture>();

            // TryGetKeyboardConfigurationForLevel always hands back a non-null Shortcuts, even
            // when it returns false. With the sole caller, all three levels are therefore merged
            // in base, site, user order and marked in configLevel.
            if (baseShortcuts != null)
            {
                configLevel |= ConfigurationLevel.Base;
                AddShortcutsToDictionaries(baseShortcuts, keyShortcutsDict, mouseShortcutsDict);
            }
            if (siteShortcuts != null)
            {
                configLevel |= ConfigurationLevel.Site;
                AddShortcutsToDictionaries(siteShortcuts, keyShortcutsDict, mouseShortcutsDict);
            }
            if (userShortcuts != null)
            {
                configLevel |= ConfigurationLevel.User;
                AddShortcutsToDictionaries(userShortcuts, keyShortcutsDict, mouseShortcutsDict);
            }
            
            // Key entries are enumerated before mouse entries. Null values left by "no assignment"
            // entries are dropped here.
            IEnumerable<KeyValuePair<RoutedHrsCommand, InputGesture>> shortcuts = keyShortcutsDict.Concat(mouseShortcutsDict)
                .Where(pair => pair.Value != null);
            Shortcuts consolidatedShortcuts = new Shortcuts(configLevel, _hrsConfiguration.Username, shortcuts);
            return consolidatedShortcuts;
        }

        /// <summary>
        /// Helper for consolidating shortcuts into dictionaries
        /// </summary>
        private static void AddShortcutsToDictionaries(Shortcuts shortcuts, Dictionary<RoutedHrsCommand, InputGesture> keyShortcutsDict, Dictionary<RoutedHrsCommand, InputGesture> mouseShortcutsDict)
        {
            foreach (KeyValuePair<RoutedHrsCommand, InputGesture> shortcut in shortcuts.ActiveShortcuts)
            {
                // Special case where we need to override all upper level shortcuts with the
                // "no assignment" indication
                // This has been introduced currently for the ZoomIn around region shortcut since it's using the
                // InteractiveZoomInPlace (mouse drag) and ZoomIn/Out around point (mouse wheel)
                // We need to support the ability to only drag, only roll wheel or drag + roll wheel logic
                // This means that once we encounter an InteractiveZoomInPlace command with a missing command
                // inputgesture, we need to clear out anything above that basically contains any indication of
                // InteractiveZoomInPlace or ManagedZoomPanCommands.ZoomIn/OutAroundPoint commands.
                if ((shortcut.Value == null) && (shortcut.Key.ClassType != 0))
                {
                    if (keyShortcutsDict.ContainsKey(shortcut.Key))
                    {
                        keyShortcutsDict.Remove(shortcut.Key);
                    }

                    if (mouseShortcutsDict.ContainsKey(shortcut.Key))
                    {
                        mouseShortcutsDict.Remove(shortcut.Key);
                    }
                }
                else if ((shortcut.Value is HrsKeyGesture) || (shortcut.Value is KeyGesture))
                {
                    // The indexer overwrites, so the last level applied wins. For example, base
                    // Ctrl+O and then user Ctrl+Shift+O leave Ctrl+Shift+O. Add would throw on the
                    // second level instead.
                    keyShortcutsDict[shortcut.Key] = shortcut.Value;
                }
                else
                {
                    mouseShortcutsDict[shortcut.Key] = shortcut.Value;
                }
            }            
        }

        /// <summary>
        /// Looks up a dynamic command with the traslator class. These have to be special cased,
        /// because our shortcut configuration currently doesn't support them.
        /// </summary>
        private bool TryGetDoubleClickCommand(out KeyValuePair<RoutedHrsCommand, InputGesture> shortcut)
        {
            shortcut = new KeyValuePair<RoutedHrsCommand, InputGesture>();

            string configFile = ShorcutConfigurationGroup.ConfigurationFile;
            // Read from DefaultLevel only, not from the base, site or user levels merged above.
            ConfigurationLevel configLevel = ConfigurationLevel.Top;          
            Guid commandGuid = Guid.Empty;
            if (_hrsConfiguration.TryGetConfigGuid(configFile,
                configLevel,
                ShorcutConfigurationGroup.CommandDoubleClickGuid,
                out commandGuid))
            {
                RoutedHrsCommand routedHrsCmd = null;
                if (HrsCommandsUtils.TryGetCommand(commandGuid, out routedHrsCmd))
                {
                    // Fixed as a left-button double click with no modifiers. Configuration only
                    // chooses the command.
                    InputGesture gesture = new HrsMouseGesture(MouseButton.Left, ModifierKeys.None, MouseButtonState.Pressed, 2);
                    // Double click is a special case because avaialable shortcut options can be set
                    // through configuration xml file, but the actual double click commands are
                    // commands from lower level apps since each app has been implemented to handle
                    // common double click commands they support. This means that we need
                    // to provide a common mechanism to initiate these commands. We do this through
                    // SingleButtonClickCommands.DoubleClick command which is backed through a Dynamic
                    // Command and will be resolved based on active tool. Double click command itself needs to
                    // be listed in the configurable shortcuts since we will need to examine things like
                    // whether or not it has been mapped or disabled etc.
                    shortcut = new KeyValuePair<RoutedHrsCommand, InputGesture>(routedHrsCmd, gesture);
                    return true;
                }
            } // end if get config guid
            
            return false;
        }

        /// <summary>
        /// Raises the PropertyChanged event
        /// </summary>
        /// <param name="propertyName">Name of property that changed</param>
        private void OnPropertyChanged(String propertyName)
        {
            EventHelper.RaiseEvent(PropertyChanged, this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
