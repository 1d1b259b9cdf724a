/*
 * Serves one settings property, "Presets3DSettings", from a single in-memory
 * WindowLevel3DPresetsSettings object that the constructor creates. GetPropertyValues hands that
 * same object back on each call and logs a warning for any other requested name. Initialize
 * registers the provider under its own type name.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Globalization;

using log4net;

namespace Valvaren.Hrs.Configuration
{
    internal sealed class WindowLevel3DPresetsSettingsProvider : SettingsProvider, System.ComponentModel.INotifyPropertyChanged
    {
        private static readonly ILog _log = LogManager.GetLogger(typeof(WindowLevel3DPresetsSettingsProvider));

        private WindowLevel3DPresetsSettings _settings;

        public WindowLevel3DPresetsSettingsProvider()
        {
            // The full type name becomes the provider's name, and Initialize later passes it to
            // the base class.
            ApplicationName = GetType().ToString();

            if (_settings == null)
            {
                _settings = new WindowLevel3DPresetsSettings();
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public override string ApplicationName
        {
            get;
            set;
        }

        public override void Initialize(string name, NameValueCollection col)
        {
            // The name argument is ignored, so the base class always gets the type name set in the
            // constructor.
            base.Initialize(ApplicationName, col);
        }

        public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection collection)
        {
            var values = new SettingsPropertyValueCollection();

            // Iterate through the settings to be retrieved
            foreach (SettingsProperty setting in collection)
            {
                // The comparison ignores case, so a request for "presets3dsettings" also matches.
                if (string.Compare(setting.Name, "Presets3DSettings", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    var value = new SettingsPropertyValue(setting);

                    if (_settings == null)
                    {
                        _settings = new WindowLevel3DPresetsSettings();
                    }

                    // Each call returns the same instance, so every caller shares it and sees the
                    // others' changes.
                    value.PropertyValue = _settings;
                    value.SerializedValue = _settings;      // Serialize full class rather than serializing individual sub-properties

                    // Dirty flag to indicate that the value has not changed since it was retrieved
                    value.IsDirty = false;

                    values.Add(value);
                }
                else
                {
                    // Unknown names get no entry in the returned collection; they are only logged.
                    _log.Warn(string.Format(CultureInfo.InvariantCulture, "Setting Property {0} is not known by ViewMenuConfigurationSettingsProvider.", setting.Name));
                }
            }

            return values;
        }

        public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection collection)
        {
        }
    }
}
