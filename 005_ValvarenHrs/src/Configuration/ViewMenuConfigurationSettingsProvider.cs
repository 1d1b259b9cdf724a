using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Configuration;
using System.Globalization;
using log4net;

namespace Valvaren.Hrs.Configuration
{
    /// <summary>
    /// Provides the view menu configuration. Reads the configured view menu entries
    /// from the view menu configuration file and notifies subscribers when it changes.
    /// </summary>
    internal class ViewMenuConfigurationSettingsProvider : SettingsProvider, INotifyPropertyChanged
    {
        private static ILog _log = LogManager.GetLogger(typeof(ViewMenuConfigurationSettingsProvider));
        private string _applicationName;
        private HrsConfiguration _hrsConfiguration;

        /// <summary>
        /// Creates an instance of <see cref="ViewMenuConfigurationSettingsProvider"/>
        /// </summary>
        public ViewMenuConfigurationSettingsProvider()
        {
            // ApplicationName defaults to the full type name. Initialize passes this value to the
            // base class in place of the supplied name, so the provider's Name always ends up as
            // the type name.
            _applicationName = this.GetType().ToString(); 
            _hrsConfiguration = HrsConfiguration.Instance;

            // The view menu file is loaded once here, so later reads in GetPropertyValues can look
            // up its keys.
            _hrsConfiguration.LoadConfigurationFile(ViewMenuConfigurationGroup.ConfigurationFile);
            // The shared HrsConfiguration instance now holds a reference to this handler. The
            // subscription is removed only in the finalizer.
            _hrsConfiguration.ConfigurationChanged += ConfigurationChanged;
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~ViewMenuConfigurationSettingsProvider()
        {
            _hrsConfiguration.ConfigurationChanged -= ConfigurationChanged;
            _hrsConfiguration = null;
        }

        #region Event handlers
        /// <summary>
        /// Event handler for when configuration changes. When a property in the monitored configuration
        /// has been changed, this event is raised to notify the subscriber of the new configuration.
        /// </summary>
        /// <param name="sender">Instance of the ConfigurationFile that called the event</param>
        /// <param name="e">Arguments associated with the event</param>
        private void ConfigurationChanged(object sender, HrsConfigurationEventArgs e)
        {
            // Other files and groups also raise this event on the shared instance. Only changes to
            // the view menu file and group are passed on to subscribers.
            if (e.ConfigurationFile == ViewMenuConfigurationGroup.ConfigurationFile
                && (e.ConfigurationGroup == ViewMenuConfigurationGroup.ConfigurationGroup))
            {
                _log.Debug(string.Format(CultureInfo.InvariantCulture,
                    "Configuration Changed in Configuration File: {0} Configuration Group {1}",
                    e.ConfigurationFile, e.ConfigurationGroup));

                // The property name raised is this provider's type name, not "ViewMenuItems".
                // Subscribers that filter on PropertyName have to match the type name.
                OnPropertyChanged(this.GetType().ToString());
            }
        }
        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Surfaces the PropertyChanged event from the centrally managed configuration
        /// repository. Any change to the configuration serialized to AppData
        /// will raise this event.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region SettingsProvider Overrides

        /// <summary>
        /// Intializes the configuration provider.
        /// </summary>
        /// <param name="name">The ConfigurationContainer in the configuration file to retrieve settings from.</param>
        /// <param name="col">A collection of configuration key-value pairs.</param>
        public override void Initialize(string name, NameValueCollection col)
        {
            // The name argument is ignored, so every instance registers under ApplicationName.
            base.Initialize(this.ApplicationName, col);
        }

        /// <summary>
        /// Gets the current configuration provider context. This property only returns the 
        /// Process container for the machine & applications.
        /// </summary>
        public override string ApplicationName
        {
            get
            {
                return _applicationName;
            }
            set
            {
                _applicationName = value;
            }
        }

        /// <summary>
        /// Returns the collection of settings property values for the specified application instance and settings property group. 
        /// </summary>
        /// <param name="context">A System.Configuration.SettingsContext describing the current application use.</param>
        /// <param name="collection">A System.Configuration.SettingsPropertyCollection containing the settings property group whose values are to be retrieved.</param>
        /// <returns>A System.Configuration.SettingsPropertyValueCollection containing the values for the specified settings property group.</returns>
        public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection collection)
        {
            SettingsPropertyValueCollection settingsCollection = new SettingsPropertyValueCollection();
            ViewMenuItems menuItems;
            SettingsPropertyValue setting;

            foreach (SettingsProperty setProperty in collection)
            {
                _log.Debug(string.Format(CultureInfo.InvariantCulture,
                    "GetPropertyValues for SettingProperty {0}.", setProperty.Name));

                // Only "ViewMenuItems" is matched, ignoring case. Any other property is logged and
                // left out, so the returned collection can hold fewer values than were requested.
                if (string.Compare(setProperty.Name, "ViewMenuItems", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    menuItems = null;
                    // The lookup always starts at the User level. If no entries are found, no
                    // value is added for this property at all.
                    if (TryGetViewMenuConfigurationForLevel(ConfigurationLevel.User, out menuItems))
                    {
                        setting = new SettingsPropertyValue(setProperty);
                        setting.PropertyValue = menuItems;
                        // SerializedValue is set to the object itself, so the settings base never
                        // deserializes it. IsDirty false means a save does not treat it as
                        // changed.
                        setting.SerializedValue = menuItems;
                        setting.IsDirty = false;

                        settingsCollection.Add(setting);
                    }
                }
                else
                {
                    _log.Warn(string.Format(CultureInfo.InvariantCulture,
                        "Setting Property {0} is not known by ViewMenuConfigurationSettingsProvider.", setProperty.Name));
                }
            }
            return settingsCollection;
        }

        /// <summary>
        /// Sets the values of the specified group of property settings. 
        /// </summary>
        /// <param name="context">A System.Configuration.SettingsContext describing the current application usage.</param>
        /// <param name="values">A System.Configuration.SettingsPropertyValueCollection representing the group of property settings to set.</param>
        public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection values)
        {
            // Values are only logged here and nothing is stored, so changes made through the
            // settings object are not persisted by this provider.
            foreach (SettingsPropertyValue propVal in values)
            {
                _log.Debug(string.Format(CultureInfo.InvariantCulture,
                    "{0} SetPropertyValues called for SettingProperty {1} IsDirty: {2}.", this.Name, propVal.Name, propVal.IsDirty));
            }
        }
        #endregion SettingsProvider Overrides

        #region Private Methods
        /// <summary>
        /// Gets the view menu configuration from all configuration levels up to the passed.
        /// Lower configuration levels take precedence over higher configuration levels.
        /// Configuration level will be upped to the allowable configurations common to each property
        /// (i.e. if user is passed the configuration level could be updated to global when retrieving
        /// the configuration for the global level).
        /// </summary>
        /// <param name="configLevel">The index of the lowest configuration level to get the configuration from.</param>
        /// <param name="menuItems">The constructed page view menu items (null if configuration cannot be found or constructed).</param>
        /// <returns>True/false on success/failure in retrieving configuration for passed configuration level.</returns>
        private bool TryGetViewMenuConfigurationForLevel(ConfigurationLevel configLevel, out ViewMenuItems menuItems)
        {
            menuItems = null;
            // The most specific flag that is set picks the level, checked in the order User,
            // Site, Base, with Top as the default. For example, Base | Site resolves to Site. A
            // value with none of these flags set is rejected.
            var level = ConfigurationLevel.Top;

            // Use configuration level from in order to choose the default config level to
            // retrieve the config entry from
            if ((configLevel & ConfigurationLevel.User) == ConfigurationLevel.User)
            {
                level = ConfigurationLevel.User;
            }
            else if ((configLevel & ConfigurationLevel.Site) == ConfigurationLevel.Site)
            {
                level = ConfigurationLevel.Site;
            }
            else if ((configLevel & ConfigurationLevel.Base) == ConfigurationLevel.Base)
            {
                level = ConfigurationLevel.Base;
            }
            else if ((configLevel & ConfigurationLevel.Top) != ConfigurationLevel.Top)
            {
                _log.Error(string.Format(CultureInfo.InvariantCulture, "Can only retrieve View Menu Configuration for specific configuration levels."));
                return false;
            }

            // The items are tagged with the requested configLevel, not the resolved level.
            menuItems = new ViewMenuItems(configLevel, _hrsConfiguration.Username);

            // Get the configuration for the configured entries up to the minimum level specified
            int menuEntryCount = 0;
            // If the count is missing or not positive, the list stays empty and the method returns
            // false. menuItems is then an empty collection, not null.
            if (_hrsConfiguration.TryGetConfigLong(ViewMenuConfigurationGroup.ConfigurationFile, level, ViewMenuConfigurationGroup.MenuEntriesCount, out menuEntryCount)
                && menuEntryCount > 0)
            {
                // With a count of 3, entries 1, 2 and 3 are read.
                for (long i = 0; i < menuEntryCount; i++)
                {
                    // Have to use '+ 1' here as indices are 1-based for menu entries
                    ViewMenuItem menuItem = null;
                    // An entry whose view or tool GUID is missing is skipped and does not count
                    // toward the success check below.
                    if (TryGetMenuItemHelper(level, i + 1, out menuItem))
                    {
                        menuItems.MenuItems.Add(menuItem);
                    }
                }
            }

            return menuItems.MenuItems.Count > 0;
        }

        /// <summary>
        /// Constructs the view menu item config key for the passed arguments and
        /// gets the view menu item based on the config key.
        /// </summary>
        /// <param name="level"></param>
        /// <param name="menuEntryIndex"></param>
        /// <param name="menuItem"></param>
        /// <returns>True if view menu configuration key exists; otherwise, false.</returns>
        private bool TryGetMenuItemHelper(ConfigurationLevel level, long menuEntryIndex, out ViewMenuItem menuItem)
        {
            menuItem = null;

            // Get view config key
            string configKey = string.Format(CultureInfo.InvariantCulture,
                "{0}{1}{2}",  ViewMenuConfigurationGroup.MenuSectionStart, menuEntryIndex, ViewMenuConfigurationGroup.MenuEntryGuidSection);
            Guid viewGuid;
            if (_hrsConfiguration.TryGetConfigGuid(ViewMenuConfigurationGroup.ConfigurationFile, level, configKey, out viewGuid))
            {
                // Get tool config key
                configKey = string.Format(CultureInfo.InvariantCulture,
                   "{0}{1}{2}", ViewMenuConfigurationGroup.MenuSectionStart, menuEntryIndex, ViewMenuConfigurationGroup.MenuEntryToolGuidSection);
                Guid toolGuid;
                // The tool GUID is read only after the view GUID is found. Both are required, or
                // no item is created.
                if (_hrsConfiguration.TryGetConfigGuid(ViewMenuConfigurationGroup.ConfigurationFile, level, configKey, out toolGuid))
                {
                    // Create menu item
                    menuItem = new ViewMenuItem(viewGuid, toolGuid);
                }
            }

            return menuItem != null;
        }

        /// <summary>
        /// Raises the PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">PropertyName that changed.</param>
        private void OnPropertyChanged(string propertyName)
        {
            // PropertyChanged is passed by value at this moment, so handlers added or removed
            // while the event is being raised do not affect this call.
            EventHelper.RaiseEvent(PropertyChanged, this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

    } // End class ViewMenuConfigurationSettingsProvider

} // End namespace Valvaren.Hrs.Configuration
