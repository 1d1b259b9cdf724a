using System;
using System.Collections.Specialized;
using System.Configuration;
using System.ComponentModel;
using System.Globalization;
using log4net;

namespace Valvaren.Hrs.Configuration
{
    /// <summary>
    /// Implementation of "Configuration Settings Provider" for the sole use
    /// to HMI configuration settings.
    /// </summary>
    public class HmiConfigurationSettingsProvider : SettingsProvider, INotifyPropertyChanged
    {
        private static ILog _log = LogManager.GetLogger(typeof(HmiConfigurationSettingsProvider));
        /// <summary>
        /// Stays null until the first matching property is requested.
        /// </summary>
        private HmiConfigurationSettings _settings;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public HmiConfigurationSettingsProvider()
        {
            // The full type name also serves as the provider name passed to the base Initialize.
            this.ApplicationName = this.GetType().ToString();
        }

        /// <summary>
        /// Setter to set the base class implementation of Initialize method.
        /// </summary>
        /// <param name="name">The friendly name of the provider (not used by this implementation).</param>
        /// <param name="config">A collection of label-value pairs (not used by this implementation).</param>
        public override void Initialize(string name, NameValueCollection config)
        {
            // Note: Call the base class's Initialize method with formats
            //       a friendly name for the provider since the base provider
            //       throws null reference exception when the default
            //       parameter is HmiConfigurationSettingsProvider type. 
            base.Initialize(this.ApplicationName, config);
        }

        /// <summary>
        /// Gets or sets the name of the currently running application.
        /// </summary>
        public override string ApplicationName { get; set; }
        
        /// <summary>
        /// Returns a collection of HMI configuration settings values.
        /// </summary>
        /// <param name="context">(not used by this implementation)</param>
        /// <param name="collection">The collection containing the settings property group
        /// whose values are to be retrieved.</param>
        /// <returns>A collection containing the <see cref="HmiConfigurationSettings"/> object
        /// which contains all settings values.</returns> 
        public override System.Configuration.SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection collection)
        {
            SettingsPropertyValue propValue;

            SettingsPropertyValueCollection propValueCollection = new SettingsPropertyValueCollection();

            foreach (SettingsProperty prop in collection)
            {
                _log.Debug(String.Format(CultureInfo.InvariantCulture, "GetPropertyValues for SettingProperty {0}.", prop.Name)); 
                // Only a property named "HmiConfigurationSettings" is served, matched ordinally
                // and ignoring case. Any other name gets no entry in the returned collection and
                // is only logged.
                if (String.Compare(prop.Name, "HmiConfigurationSettings", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    propValue = new SettingsPropertyValue(prop);

                    // The settings object is created on the first request and then reused, so
                    // every later request receives this same instance rather than a fresh copy.
                    if (_settings == null)
                    {
                        _settings = new HmiConfigurationSettings();
                    }
                    
                    propValue.PropertyValue = _settings;
                    propValue.SerializedValue = _settings;
                    // Marked as not dirty so the framework treats the value as unchanged since it
                    // was loaded.
                    propValue.IsDirty = false;

                    propValueCollection.Add(propValue);
                }
                else
                {
                    _log.Warn(String.Format(CultureInfo.InvariantCulture, "Setting Property {0} is not known by HmiConfigurationSettingsProvider.", prop.Name));
                }
           
            }

            // An empty input collection, or one with no matching name, yields an empty collection.
            return propValueCollection;
        }

        /// <summary>
        /// Sets the values of the specified group of property settings.
        /// </summary>
        /// <remarks>
        /// This implementation did not provide any logic to set the HMI configuration setting.
        /// </remarks>
        /// <param name="context">(not used by this implementation)</param>
        /// <param name="collection">(not used by this implementation)</param>
        public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection collection)
        {
            // Nothing is persisted, so changes made to the shared settings object last only for
            // the provider's lifetime.
            return;
        }
        
        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        /// <remarks>
        /// The property is a required by <see cref="INotifyPropertyChanged"/> interface.
        /// This implementation did not actually raise this event when the property
        /// does change.
        /// </remarks>
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
