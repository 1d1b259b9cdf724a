/*
 * Supplies the single TextOverlaysModeSettings property to the .NET settings system from the
 * overlays configuration file, and raises PropertyChanged when that file reports a change to a
 * text-overlays mode group. The constructor loads the file through the shared HrsConfiguration
 * instance, subscribes to its ConfigurationChanged event and creates one
 * OverlaysTextModeConfigurationSettings object that serves every later read. ConfigurationChanged
 * writes the changed group name into that object, and GetPropertyValues refreshes it with
 * UpdateConfiguration before handing it out, so the two share that one object. Written values are
 * accepted and dropped.
 */
using System;
using System.Configuration;
using System.Globalization;
using System.Linq;
using Valvaren.Hrs.PresentationModel;
using log4net;
using System.ComponentModel;

namespace Valvaren.Hrs.Configuration
{
    internal sealed class OverlaysTextModeSettingsProvider : SettingsProvider, INotifyPropertyChanged
    {
        /// <summary>
        /// Backing field for ApplicationName; the constructor fills it with the provider's runtime
        /// type name.
        /// </summary>
        private string _applicationName;
        private static ILog _log = LogManager.GetLogger(typeof(OverlaysConfigurationSettingsProvider));
        private OverlaysTextModeConfigurationSettings _configurationSettings;

        /// <summary>
        /// Initializes a new instance of the System.Configuration.SettingsProvider class.
        /// </summary>
        public OverlaysTextModeSettingsProvider()
        {
            _applicationName = this.GetType().ToString();
            // The overlays file is loaded before the handler is attached, and the event
            // subscription keeps this provider reachable from the shared HrsConfiguration instance
            // for as long as that instance lives.
            HrsConfiguration.Instance.LoadConfigurationFile(OverlaysConfigurationGroup.ConfigurationFile);
            HrsConfiguration.Instance.ConfigurationChanged += new EventHandler<HrsConfigurationEventArgs>(ConfigurationChanged);
            _configurationSettings = new OverlaysTextModeConfigurationSettings();
        }

        /// <summary>
        /// Reacts only to the overlays file, and matches the group with Contains rather than
        /// equality, so any group containing the text-overlays mode group name passes the filter.
        /// </summary>
        private void ConfigurationChanged(object sender, HrsConfigurationEventArgs e)
        {
            if (e.ConfigurationFile == OverlaysConfigurationGroup.ConfigurationFile &&
       e.ConfigurationGroup.Contains(OverlaysConfigurationGroup.TextOverlaysMode))
            {
                // The changed group name is stored on the shared settings object before listeners
                // are told, so a refresh started from PropertyChanged already sees the new group.
                _configurationSettings._modeConfigName = e.ConfigurationGroup;
                _log.Debug(String.Format(CultureInfo.InvariantCulture, "Configuration Changed in Configuration File: {0} Configuration Group {1}",
                    e.ConfigurationFile, e.ConfigurationGroup));
                    // The runtime type name is passed as the property name, so listeners get one
                    // notification for the whole provider rather than per setting.
                    OnPropertyChanged(this.GetType().ToString());
            }
        }

        /// <summary>
        /// PropertyChanged event
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
       
        /// <summary>
        /// Initialize SettingsProvider memmbers.
        /// </summary>
        public override void Initialize(string name, System.Collections.Specialized.NameValueCollection col)
        {
            base.Initialize(ApplicationName, col);           
        }

        /// <summary>
        /// Defaults to the runtime type name, and Initialize hands this value to the base class as
        /// the provider name.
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
        /// Get The Text Overlays Mode Configuration Settings.
        /// </summary>
        /// <returns>SettingsPropertyValueCollection</returns>
        public override SettingsPropertyValueCollection GetPropertyValues(System.Configuration.SettingsContext context, System.Configuration.SettingsPropertyCollection collection)
        {
            SettingsPropertyValueCollection values = new SettingsPropertyValueCollection();

            foreach (SettingsProperty setting in collection)
            {
                _log.Debug(
                    String.Format(CultureInfo.InvariantCulture, "GetPropertyValues for SettingProperty {0}.",
                                  setting.Name));
                if (
                    String.Compare(setting.Name, "TextOverlaysModeSettings", StringComparison.OrdinalIgnoreCase) ==
                    0)
                {
                    // Refreshed on every read, so each GetPropertyValues call reflects the
                    // configuration as it stands at that moment.
                    _configurationSettings.UpdateConfiguration();
                    SettingsPropertyValue spv = new SettingsPropertyValue(setting);
                    // The same settings instance is returned on every call; callers share it
                    // rather than getting a copy.
                    spv.PropertyValue = _configurationSettings;
                    spv.SerializedValue = _configurationSettings;
                    // Marked clean so the settings system treats the value as unchanged and has
                    // nothing to save.
                    spv.IsDirty = false;
                    values.Add(spv);
                }
                else
                {
                    // Any other property name is logged and left out of the result, so the
                    // returned collection can be shorter than the request, or empty.
                    _log.Warn(
                     String.Format(CultureInfo.InvariantCulture,
                     "Setting Property {0} is not known by OverlaysConfigurationSettingsProvider.", setting.Name));
                }

            }


            return values;
        }

        /// <summary>
        /// SetPropertyValues is not supported.
        /// </summary>
        public override void SetPropertyValues(System.Configuration.SettingsContext context, System.Configuration.SettingsPropertyValueCollection values)
        {
        }

        /// <summary>
        /// Thin wrapper that raises PropertyChanged through EventHelper with this provider as
        /// sender.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            EventHelper.RaiseEvent(PropertyChanged, this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
