/*
 * Supplies one read-only setting, OafShortcutCommands, to the .NET settings system by reading
 * shortcut definitions from the OAF shortcuts configuration file through HrsConfiguration.
 * GetPropertyValues answers each requested property, and for that one name it hands back the
 * sequence built by GetOafShortcutCommands. That iterator walks the app list, then each app's
 * shortcut list, builds lookup keys from OafShortcutsConfigurationGroup constants, and yields one
 * RoutedHrsCommand per shortcut that has a function id. The constructor calls
 * LoadConfigurationFile before any lookup runs, and SetPropertyValues stores nothing.
 */
using Valvaren.Hrs.Input;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Collections.Specialized;
using System.Globalization;
using log4net;

namespace Valvaren.Hrs.Configuration
{
    /// <summary>
    /// OafShortcutsConfigurationSettingsProvider.
    /// </summary>
    internal class OafShortcutsConfigurationSettingsProvider : SettingsProvider, INotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        /// Shared by all instances; it records a debug trace for each requested property and a
        /// warning for each unrecognized name.
        /// </summary>
        private static ILog _log = LogManager.GetLogger(typeof(OafShortcutsConfigurationSettingsProvider));

        #endregion

        #region Constructors

        public OafShortcutsConfigurationSettingsProvider()
            : base()
        {
            // Loads the same file that GetOafShortcutCommands later queries by name, so this call
            // must come before any property is read.
            HrsConfiguration.Instance.LoadConfigurationFile(OafShortcutsConfigurationGroup.ConfigurationFile);
            // The full type name becomes the application name, and Initialize passes it to the
            // base in place of its own name argument.
            ApplicationName = this.GetType().ToString();
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region SettingsProvider Members
        
        public override void Initialize(string name, NameValueCollection col)
        {
            base.Initialize(ApplicationName, col);
        }

        public override string ApplicationName { get; set; }

        public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection collection)
        {
            SettingsPropertyValueCollection values = new SettingsPropertyValueCollection();

            foreach (SettingsProperty prop in collection)
            {
                _log.Debug(string.Format(CultureInfo.InvariantCulture, "GetPropertyValues for SettingProperty {0}.", prop.Name));

                // The match is ordinal and ignores case, so "oafshortcutcommands" also matches.
                // Any other name is logged as a warning and left out of the returned collection.
                if (string.Compare(prop.Name, "OafShortcutCommands", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // This is a deferred iterator. The configuration is read only when the
                    // consumer enumerates the sequence, and it is read again on every enumeration.
                    IEnumerable<RoutedHrsCommand> OafShortcutCommands = GetOafShortcutCommands();

                    SettingsPropertyValue spv = new SettingsPropertyValue(prop);
                    spv.PropertyValue = OafShortcutCommands;
                    // The same object serves as the serialized value, so no string conversion
                    // takes place. Setting IsDirty to false marks the value as unchanged.
                    spv.SerializedValue = OafShortcutCommands;
                    spv.IsDirty = false;

                    values.Add(spv);
                }
                else
                {
                    _log.Warn(string.Format(CultureInfo.InvariantCulture, "Setting Property {0} is not known by OafShortcutsConfigurationSettingsProvider.", prop.Name));
                }
            }

            return values;
        }

        public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection collection)
        {
            //Do nothing because this is internal only.  Not supported in this provider.
        }

        #endregion

        #region Private Methods

        private IEnumerable<RoutedHrsCommand> GetOafShortcutCommands()
        {                        
            string filename = OafShortcutsConfigurationGroup.ConfigurationFile;

            // Cycle through list of OAFs, then for each OAF, cycle through list of shortcuts.
            var config = HrsConfiguration.Instance;

            string[] appList;
            // If the app list entry is missing or cannot be read, the method yields no commands at
            // all.
            if (config.TryGetConfigVectorString(filename, ConfigurationLevel.Top, OafShortcutsConfigurationGroup.ListOfApps, out appList))
            {
                foreach (var appName in appList)
                {                    
                    string[] shortcutList;
                    // Keys are joined without separators. For app A, the list key is A followed by
                    // the Shortcuts constant. For shortcut S, the per-shortcut prefix is A, then
                    // the Shortcut constant, then S.
                    string shortcutsCategoryString = appName + OafShortcutsConfigurationGroup.Shortcuts;
                    if (config.TryGetConfigVectorString(filename, ConfigurationLevel.Top, shortcutsCategoryString, out shortcutList))
                    {
                        foreach (var shortcut in shortcutList)
                        {
                            string shortcutCategoryString = appName + OafShortcutsConfigurationGroup.Shortcut + shortcut;

                            Guid functionGuid;
                            // A shortcut without a readable function id is skipped. Category, name
                            // and description are optional and fall back to empty strings.
                            if (config.TryGetConfigGuid(filename, ConfigurationLevel.Top, shortcutCategoryString + OafShortcutsConfigurationGroup.FunctionId, out functionGuid))
                            {
                                string category, name, description;
                                if (!config.TryGetConfigString(filename, ConfigurationLevel.Top, shortcutCategoryString + OafShortcutsConfigurationGroup.Category, out category))
                                {
                                    category = ""; // set to an empty string.
                                }
                                if (!config.TryGetConfigString(filename, ConfigurationLevel.Top, shortcutCategoryString + OafShortcutsConfigurationGroup.Name, out name))
                                {
                                    name = ""; // set to an empty string.
                                }
                                if (!config.TryGetConfigString(filename, ConfigurationLevel.Top, shortcutCategoryString + OafShortcutsConfigurationGroup.Description, out description))
                                {
                                    description = ""; // set to an empty string.
                                }

                                // When the category entry is missing, an empty string is still
                                // passed to this lookup.
                                CommandCategory cat = CommandCategories.GetCategoryFromHrsCategoryType(category);

                                // Every command is built as a key-down class command with no view
                                // type. This constructor takes description before name.
                                var rhc = new RoutedHrsCommand(
                                    functionGuid,
                                    cat,
                                    HrsCommandClassTypes.KeyDownClass,
                                    HrsCommandViewType.None,
                                    description,
                                    name);

                                yield return rhc;                                
                            }
                        }
                    }
                }
            }
        }
        
        #endregion
    }
}
