/*
 * Exposes five power-scroll settings, PSEnable, PSSpeedRegion, PSMode, PSActivation and
 * PSOrientation, to the .NET settings system, reading each at site level from the power-scroll
 * configuration file through the shared HrsConfiguration instance. GetPropertyValues matches each
 * requested name case-insensitively and calls a TryGet helper that turns the stored text or number
 * into a typed value, substituting a default when the read fails or yields null; AddValue then
 * wraps the result. The constructor loads the file and subscribes to ConfigurationChanged, and the
 * handler raises PropertyChanged only for the power-scroll group. SetPropertyValues only logs, so
 * nothing is written back.
 */
using System;
using System.Configuration;
using System.Globalization;
using Valvaren.Hrs.PresentationModel;
using log4net;
using System.ComponentModel;

namespace Valvaren.Hrs.Configuration
{
    internal sealed class PowerScrollConfigurationSettingsProvider : SettingsProvider, INotifyPropertyChanged
    {
        private static ILog _log = LogManager.GetLogger(typeof(PowerScrollConfigurationSettingsProvider));
        /// <summary>
        /// Reference to the shared configuration singleton, kept so the finalizer can detach the
        /// handler and the helpers can read values.
        /// </summary>
        private HrsConfiguration _hrsConfiguration;

        /// <summary>
        /// Initializes a new instance of the System.Configuration.SettingsProvider class.
        /// </summary>
        public PowerScrollConfigurationSettingsProvider()
        {
            ApplicationName = this.GetType().ToString();
            _hrsConfiguration = HrsConfiguration.Instance;
            // The file must be loaded before any TryGet helper reads from it, which is why this
            // happens in the constructor.
            _hrsConfiguration.LoadConfigurationFile(PowerScrollConfigurationGroup.ConfigurationFile);
            _hrsConfiguration.ConfigurationChanged += new EventHandler<HrsConfigurationEventArgs>(ConfigurationChanged);
        }

        /// <summary>
        /// Removing a new delegate for the same method and target works because delegates with
        /// equal target and method compare equal, so this detaches the handler added in the
        /// constructor.
        /// </summary>
        ~PowerScrollConfigurationSettingsProvider()
        {
            _hrsConfiguration.ConfigurationChanged -= new EventHandler<HrsConfigurationEventArgs>(ConfigurationChanged);
            _hrsConfiguration = null;
        }

        private void ConfigurationChanged(object sender, HrsConfigurationEventArgs e)
        {
            // Both file and group must match exactly; changes to other groups of the same file
            // raise nothing.
            if (e.ConfigurationFile == PowerScrollConfigurationGroup.ConfigurationFile &&
                e.ConfigurationGroup == PowerScrollConfigurationGroup.PSConfigurationGroup)
            {
                _log.Debug(String.Format(CultureInfo.InvariantCulture, "Configuration Changed in Configuration File: {0} Configuration Group {1}",
                    e.ConfigurationFile, e.ConfigurationGroup));
                    // The runtime type name stands in for the property name, so listeners are told
                    // that the provider as a whole changed.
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
            // The base class receives ApplicationName, which the constructor set to the runtime
            // type name.
            base.Initialize(ApplicationName, col);           
        }

        public override string ApplicationName
        {
            get;
            set;
        }
        
        /// <summary>
        /// Get Power Scroll Configuration Settings.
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
                    String.Compare(setting.Name, "PSEnable", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // Each branch discards the helper's bool result and relies on the fallback
                    // value the helper always assigns to its out parameter.
                    bool psEnable = false;

                    TryGetBooleanConfiguration(PowerScrollConfigurationGroup.PSEnable, out psEnable);

                    AddValue(values, setting, psEnable);
                }
                else if (String.Compare(setting.Name, "PSSpeedRegion", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    int psSpeedRegion;
                    // 50 is the speed region returned when the site value cannot be read.
                    TryGetSpeedRegionConfiguration(50, out psSpeedRegion);

                    AddValue(values, setting, psSpeedRegion);
                }
                else if (String.Compare(setting.Name, "PSMode", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    ScrollMode mode;
                    TryGetModeConfiguration(out mode);

                    AddValue(values, setting, mode);
                }
                else if (String.Compare(setting.Name, "PSActivation", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    ScrollInteractionMode mode;
                    TryGetActivationConfiguration(out mode);

                    AddValue(values, setting, mode);
                }
                else if (String.Compare(setting.Name, "PSOrientation", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    ScrollDirection scrollDirection;
                    TryGetOrientationConfiguration(out scrollDirection);

                    AddValue(values, setting, scrollDirection);
                }
                else
                {
                    // Unrecognised names are logged and omitted, so the result holds at most one
                    // entry per recognised name.
                    _log.Warn(
                     String.Format(CultureInfo.InvariantCulture,
                     "Setting Property {0} is not known by PowerScrollConfigurationSettingsProvider.", setting.Name));
                }

            }


            return values;
        }

        /// <summary>
        /// SetPropertyValues is not supported.
        /// </summary>
        public override void SetPropertyValues(System.Configuration.SettingsContext context, System.Configuration.SettingsPropertyValueCollection values)
        {
            // Values are only logged with their dirty flag; nothing reaches the configuration
            // file.
            foreach (SettingsPropertyValue value in values)
            {
                _log.Debug(
            String.Format(CultureInfo.InvariantCulture, "{0} SetPropertyValues called for SettingProperty {1} IsDirty: {2}.", 
            this.Name, value.Name, value.IsDirty));
            }
        }

        /// <summary>
        /// Reads a site-level boolean; a failed read or a null result gives false, so a missing
        /// PSEnable means power scroll is off.
        /// </summary>
        private bool TryGetBooleanConfiguration(string configVariable, out bool value)
        {
            ValueType readValue;
            bool success = _hrsConfiguration.TryGetConfigBool(PowerScrollConfigurationGroup.ConfigurationFile, ConfigurationLevel.Site, configVariable, out readValue);
            if (success && readValue != null)
            {
                value = (bool)readValue;
            }
            else
            {
                value = false;
            }
            return success;

        }

        /// <summary>
        /// Only the text PROPORTIONAL, in any letter case, selects Proportional. For example
        /// "proportional" gives Proportional, while "velocity", an empty string, other text or a
        /// failed read all give Velocity.
        /// </summary>
        private bool TryGetModeConfiguration(out ScrollMode value)
        {
            string mode;
            bool success = _hrsConfiguration.TryGetConfigString(PowerScrollConfigurationGroup.ConfigurationFile, ConfigurationLevel.Site,
                                           PowerScrollConfigurationGroup.PSMode, out mode);


            if (success && mode != null)
            {
                if (String.Compare(mode, "PROPORTIONAL", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    value = ScrollMode.Proportional;
                }
                else
                {
                    value = ScrollMode.Velocity;
                }
            }
            else
            {
                value = ScrollMode.Velocity;
            }
            return success;
        }

        /// <summary>
        /// Only DRAG in any letter case selects Drag; "drag" gives Drag, while "click", other text
        /// or a failed read give Click.
        /// </summary>
        private bool TryGetActivationConfiguration(out ScrollInteractionMode value)
        {
            string mode;
            bool success = _hrsConfiguration.TryGetConfigString(PowerScrollConfigurationGroup.ConfigurationFile, ConfigurationLevel.Site,
                                           PowerScrollConfigurationGroup.PSActivation, out mode);

            if (success && mode != null)
            {
                if (String.Compare(mode, "DRAG", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    value = ScrollInteractionMode.Drag;
                }
                else
                {
                    value = ScrollInteractionMode.Click;
                }
            }
            else
            {
                value = ScrollInteractionMode.Click;
            }
            return success;
        }

        /// <summary>
        /// Only HORIZONTAL in any letter case selects Horizontal; "Horizontal" gives Horizontal,
        /// and anything else, including a failed read, gives Vertical.
        /// </summary>
        private bool TryGetOrientationConfiguration(out ScrollDirection value)
        {
            string mode;
            bool success = _hrsConfiguration.TryGetConfigString(PowerScrollConfigurationGroup.ConfigurationFile, ConfigurationLevel.Site,
                                           PowerScrollConfigurationGroup.PSOrientation, out mode);

            if (success && mode != null)
            {
                if (String.Compare(mode, "HORIZONTAL", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    value = ScrollDirection.Horizontal;
                }
                else
                {
                    value = ScrollDirection.Vertical;
                }
            }
            else
            {
                value = ScrollDirection.Vertical;
            }
            return success;
        }

        /// <summary>
        /// Reads PSSpeedRegion as a number through TryGetConfigLong and returns defaultValue when
        /// the read fails. With the caller's 50 and a failed read, speedRegion is 50; with a stored
        /// 30 it is 30.
        /// </summary>
        private bool TryGetSpeedRegionConfiguration(int defaultValue, out int speedRegion)
        {
            int localSpeedRegion = defaultValue;
            bool success = _hrsConfiguration.TryGetConfigLong(PowerScrollConfigurationGroup.ConfigurationFile, ConfigurationLevel.Site,
                                           PowerScrollConfigurationGroup.PSSpeedRegion, out localSpeedRegion);
            speedRegion = success ? localSpeedRegion : defaultValue;
            return success;
        }

        /// <summary>
        /// Wraps any typed value as an unchanged settings entry; the same object serves as both the
        /// live and the serialized value, and IsDirty false means the settings system sees nothing
        /// to save.
        /// </summary>
        private static void AddValue<T>(SettingsPropertyValueCollection values, SettingsProperty setting, T v)
        {
            SettingsPropertyValue spv = new SettingsPropertyValue(setting);
            spv.PropertyValue = v;
            spv.SerializedValue = v;
            spv.IsDirty = false;
            values.Add(spv);
        }

        /// <summary>
        /// Raises PropertyChanged through EventHelper with this provider as sender.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            EventHelper.RaiseEvent(PropertyChanged, this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
