using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Configuration;
using System.Globalization;
using log4net;

namespace Valvaren.Hrs.Configuration
{
    /// <summary>
    /// Provides configuration for storing/retrieving window level configurations
    /// </summary>
    public class WindowLevelConfigurationSettingsProvider : SettingsProvider, INotifyPropertyChanged
    {
        private static ILog _log = LogManager.GetLogger(typeof(AnnotationSettingsConfigurationSettingsProvider));

        private WindowLevelConfigurationSettings _settings;

        /// <summary>
        /// Creates an instance of <see cref="WindowLevelConfigurationSettingsProvider"/>
        /// </summary>
        public WindowLevelConfigurationSettingsProvider()
        {
            // ApplicationName defaults to the full type name. Initialize passes this value to the
            // base class in place of the supplied name.
            this.ApplicationName = this.GetType().ToString();
        }

        #region SettingsProvider Overrides

        /// <summary>
        /// Intializes the configuration provider.
        /// </summary>
        /// <param name="name">The ConfigurationContainer in the configuration file to retrieve settings from.</param>
        /// <param name="config">A collection of configuration key-value pairs.</param>
        public override void Initialize(string name, NameValueCollection config)
        {
            // The name argument is ignored, so the provider registers under ApplicationName.
            base.Initialize(this.ApplicationName, config);
        }

        /// <summary>
        /// Gets the current configuration provider context. This property only returns the 
        /// Process container for the machine & applications.
        /// </summary>
        public override string ApplicationName { get; set; }

        /// <summary>
        /// Returns the collection of settings property values for the specified application instance and settings property group. 
        /// </summary>
        /// <param name="context">A System.Configuration.SettingsContext describing the current application use.</param>
        /// <param name="collection">A System.Configuration.SettingsPropertyCollection containing the settings property group whose values are to be retrieved.</param>
        /// <returns>A System.Configuration.SettingsPropertyValueCollection containing the values for the specified settings property group.</returns>
        public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection collection)
        {
            SettingsPropertyValueCollection settingsCollection = new SettingsPropertyValueCollection();
            SettingsPropertyValue setting;

            foreach (SettingsProperty setProperty in collection)
            {
                _log.Debug(string.Format(CultureInfo.InvariantCulture,
                    "GetPropertyValues for SettingProperty {0}.", setProperty.Name));

                // Only "WindowLevelSettings" is matched, ignoring case. Any other property is
                // logged and left out of the result.
                if (string.Compare(setProperty.Name,
                    "WindowLevelSettings", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    setting = new SettingsPropertyValue(setProperty);
                    // The settings object is created on first request and then reused. Every later
                    // call, and every matching property, gets the same instance, so changes made
                    // by a caller are seen by all others for the provider's lifetime.
                    if (_settings == null)
                    {
                        _settings = new WindowLevelConfigurationSettings();
                    }
                    setting.PropertyValue = _settings;
                    // SerializedValue is set to the object itself, so no deserialization takes
                    // place. IsDirty false means a save does not treat the value as changed.
                    setting.SerializedValue = _settings;
                    setting.IsDirty = false;

                    settingsCollection.Add(setting);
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
        /// <param name="collection">A System.Configuration.SettingsPropertyValueCollection representing the group of property settings to set.</param>
        public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection collection)
        {
        }
        #endregion SettingsProvider Overrides

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Surfaces the PropertyChanged event from the centrally managed configuration
        /// repository. Any change to the configuration serialized to AppData
        /// will raise this event.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }

} // End namespace Valvaren.Hrs.Configuration
