/*
 * Supplies the linking settings (the apply-registration prompt flag, the cross-reference line
 * option and two threshold angles) to the .NET settings system. It reads them from the shared
 * HrsConfiguration singleton and writes back only the prompt flag, at user level. The constructor
 * loads the linking configuration file and subscribes to configuration changes. When a change
 * arrives for that file and one of four groups, PropertyChanged is raised with the provider's type
 * name so listeners know to re-read. GetPropertyValues and SetPropertyValues match setting names
 * case-insensitively and hand off to typed Try helpers, which substitute defaults when a read
 * fails.
 */
namespace Valvaren.Hrs.Configuration
{
    using System;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Configuration;
    using System.Globalization;
    using System.Runtime.CompilerServices;
    using Valvaren.Hrs.PresentationModel;

    internal sealed class LinkingConfigurationSettingsProvider : SettingsProvider, INotifyPropertyChanged
    {
        static private log4net.ILog _log = log4net.LogManager.GetLogger(typeof (LinkingConfigurationSettingsProvider));
        
        private  HrsConfiguration _hrsConfiguration;
        public LinkingConfigurationSettingsProvider()
        {
            // The full type name also becomes the provider's Name, because Initialize passes
            // ApplicationName to the base class in place of the name it receives.
            ApplicationName = this.GetType().ToString();

            _hrsConfiguration = HrsConfiguration.Instance;
            _hrsConfiguration.LoadConfigurationFile(LinkingConfigurationGroup.ConfigurationFile);
            // Subscribing after the file is loaded means the first notification can only come from
            // a later change.
            _hrsConfiguration.ConfigurationChanged += ConfigurationChanged;            
        }

        ~LinkingConfigurationSettingsProvider()
        {
            _hrsConfiguration.ConfigurationChanged -= ConfigurationChanged;
            _hrsConfiguration = null;
        }

        private void ConfigurationChanged(object sender, HrsConfigurationEventArgs e)
        {
            // Changes to other files, or to groups this provider does not read, are ignored.
            if (e.ConfigurationFile == LinkingConfigurationGroup.ConfigurationFile)
            {
                if (e.ConfigurationGroup == LinkingConfigurationGroup.ConfigurationGroup ||
                    e.ConfigurationGroup == LinkingConfigurationGroup.DPConfigurationGroup ||
                    e.ConfigurationGroup == LinkingConfigurationGroup.XRefConfigurationGroup ||
                    e.ConfigurationGroup == LinkingConfigurationGroup.ApplyRegistration)
                {
                    _log.Debug(string.Format(CultureInfo.InvariantCulture, 
                                             "Configuration Changed in Configuration File: {0} Configuration Group {1}",
                                             e.ConfigurationFile,
                                             e.ConfigurationGroup));
                    // The property name is the type name rather than one setting, so a single
                    // notification stands for all four settings.
                    OnPropertyChanged(this.GetType().ToString());
                }
            }
        }

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion // INotifyPropertyChanged       

        #region SettingsProvider

        public override void Initialize(String name, NameValueCollection col)
        {
            // The incoming name is discarded; the base class stores ApplicationName as Name, which
            // SetPropertyValues writes to the log.
            base.Initialize(this.ApplicationName, col);
        }

        public override String ApplicationName { get; set; }

        /// <summary>
        /// Builds one value per recognised setting. Unrecognised names are logged and left out, so
        /// the result can hold fewer entries than were requested. Each helper falls back to a
        /// default and its success flag is not checked here, so a failed read never fails the call.
        /// </summary>
        public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection collection)
        {
            SettingsPropertyValueCollection values = new SettingsPropertyValueCollection();

            foreach (SettingsProperty settingProperty in collection)
            {
                _log.Debug(string.Format(CultureInfo.InvariantCulture,
                                         "GetPropertyValues for SettingProperty {0}.",
                                         settingProperty.Name));                

                if (string.Compare(settingProperty.Name, "DoNotAskMeAgainApplyRegistration", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    Boolean setting = false;
                    // A failed or empty read yields false, so the flag is true only when it was
                    // stored as true.
                    TryGetBooleanConfiguration(LinkingConfigurationGroup.ApplyRegistration, out setting);
                    AddValue(values, settingProperty, setting);
                }
                else if (string.Compare(settingProperty.Name, "XRefOption", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    CrossReferenceLinesToShow setting = CrossReferenceLinesToShow.All;
                    // The helper always assigns its out value, so after a failed read the result
                    // is None rather than the All set above.
                    TryGetXRefOptionConfiguration(out setting);

                    AddValue(values, settingProperty, setting);
                }
                else if (string.Compare(settingProperty.Name, "CrossReferenceThresholdAngle", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    Double setting = 0.698; //40 Degrees is the documented Default
                    // Angles are stored in whole degrees and returned in radians: the 40-degree
                    // default used on a failed read becomes 40 × π / 180 ≈ 0.698.
                    TryGetAngleConfiguration(LinkingConfigurationGroup.CrossReferenceThresholdAngle, 40, out setting);
                    AddValue(values, settingProperty, setting);
                }
                else if (string.Compare(settingProperty.Name, "LinkedScrollThresholdAngle", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    Double setting = 25; //25 Degrees is the documented Default
                    // The 25-degree default used on a failed read becomes 25 × π / 180 ≈ 0.436
                    // radians.
                    TryGetAngleConfiguration(LinkingConfigurationGroup.LinkedScrollThresholdAngle, 25, out setting);
                    AddValue(values, settingProperty, setting);
                }                
                else
                {
                    _log.Warn(string.Format(CultureInfo.InvariantCulture,
                                          "Setting Property {0} is not known by LinkingConfigurationSettingsProvider.",
                                          settingProperty.Name));                                          
                }

            }
            return values;
        }

        /// <summary>
        /// Only DoNotAskMeAgainApplyRegistration is persisted, at user level, and it is written
        /// whether or not IsDirty is set; every other value is only logged.
        /// </summary>
        public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection values)
        {
            foreach (SettingsPropertyValue settingValue in values)
            {
                _log.Debug(string.Format(CultureInfo.InvariantCulture,
                                         "{0} SetPropertyValues called for SettingProperty {1} IsDirty: {2}.",
                                         this.Name,
                                         settingValue.Name,
                                         settingValue.IsDirty));                

                if (string.Compare(settingValue.Name, "DoNotAskMeAgainApplyRegistration", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    //Save the current state of the DoNotAskMeAgainApplyRegistration...
                    if (!TrySetBooleanConfiguration(LinkingConfigurationGroup.ApplyRegistration, (Boolean)settingValue.PropertyValue))
                    {
                         _log.Error(string.Format(CultureInfo.InvariantCulture,
                                             "Setting Property {0} failed LinkingConfigurationSettingsProvider.",
                                             settingValue.Name));                                                       
                    }
                }
                else
                {
                    _log.Warn(string.Format(CultureInfo.InvariantCulture,
                                          "Setting Property {0} is not known by LinkingConfigurationSettingsProvider.",
                                          settingValue.Name));                                            
                }
            }
        }

        private Boolean TrySetBooleanConfiguration(string configVariable, Boolean value)
        {
            return _hrsConfiguration.TrySetConfigBool(LinkingConfigurationGroup.ConfigurationFile, ConfigurationLevel.User, configVariable, value);
        }

        /// <summary>
        /// Returns whether the store read succeeded. The value is false both when the read fails
        /// and when it succeeds without a value, so callers cannot tell an absent flag from a
        /// stored false.
        /// </summary>
        private Boolean TryGetBooleanConfiguration(string configVariable, out Boolean value)
        {
            ValueType tempValue;
            Boolean successStatus = _hrsConfiguration.TryGetConfigBool(LinkingConfigurationGroup.ConfigurationFile,
                                                                     ConfigurationLevel.User,
                                                                     configVariable,
                                                                     out tempValue);
            if (successStatus && tempValue != null)
                value = (bool)tempValue;
            else
                value = false;
            return successStatus;
        }

        /// <summary>
        /// Maps the stored text case-insensitively: CURRENT to CurrentPlane, ALL to All, HIDE to
        /// None. Any other text and a failed read both give None, but only the failed read returns
        /// false.
        /// </summary>
        private Boolean TryGetXRefOptionConfiguration(out CrossReferenceLinesToShow value)
        {

            String temp = String.Empty;
            Boolean successStatus = _hrsConfiguration.TryGetConfigString(LinkingConfigurationGroup.ConfigurationFile,
                                                         ConfigurationLevel.User,
                                                         LinkingConfigurationGroup.XRefOption,
                                                         out temp);
            if (successStatus)
            {
                if (String.Compare(temp, "CURRENT", StringComparison.OrdinalIgnoreCase) == 0)
                    value = CrossReferenceLinesToShow.CurrentPlane;
                else if (String.Compare(temp, "ALL", StringComparison.OrdinalIgnoreCase) == 0)
                    value = CrossReferenceLinesToShow.All;
                else if (String.Compare(temp, "HIDE", StringComparison.OrdinalIgnoreCase) == 0)
                    value = CrossReferenceLinesToShow.None;
                else
                    value = CrossReferenceLinesToShow.None;
            }
            else
            {
                value = CrossReferenceLinesToShow.None;
            }

            return successStatus;
       }

        //Returns the Angle in Radians
        private Boolean TryGetAngleConfiguration(string configVariable, int defaultValue, out Double angle)
        {
            // The default is reassigned after the call as well, because the out argument replaces
            // tempAngle whatever the outcome of the read.
            int tempAngle = defaultValue;
            Boolean success = _hrsConfiguration.TryGetConfigLong(LinkingConfigurationGroup.ConfigurationFile,
                                                         ConfigurationLevel.User,
                                                         configVariable,
                                                         out tempAngle);
            if (!success)
                tempAngle = defaultValue;
            // Converts degrees to radians. If the read failed, the default value is converted
            // instead.
            angle = tempAngle * Math.PI / 180.0;
            return success;
        }

        /// <summary>
        /// Both the live and the serialized value hold the same object. IsDirty is cleared last
        /// because assigning PropertyValue sets it, so the loaded value counts as unchanged.
        /// </summary>
        private static void AddValue<T>(SettingsPropertyValueCollection values, SettingsProperty setting, T v)
        {
            SettingsPropertyValue value = new SettingsPropertyValue(setting);
            value.PropertyValue = v;
            value.SerializedValue = v;
            value.IsDirty = false;           
            values.Add(value);
        }

        #endregion

        #region OnPropertyChanged Method

        /// <summary>
        /// Raised through EventHelper with the name the caller passes, which in this class is the
        /// type name.
        /// </summary>
        void OnPropertyChanged(string propertyName)
        {
            EventHelper.RaiseEvent(PropertyChanged, this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion // OnPropertyChanged Method
    }
}
