/*
 * Supplies the list of LUT preset commands to the .NET settings system as a read-only setting. The
 * constructor loads the preset configuration file into the HrsConfiguration singleton.
 * GetPropertyValues then answers the LutPresetCommands setting with a sequence built from
 * base-level entries: a preset count, followed by a numbered name attribute and GUID attribute for
 * each preset. Values written back through SetPropertyValues are accepted and dropped.
 */
namespace Valvaren.Hrs.Configuration
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;                        
    using System.ComponentModel;
    using System.Configuration;
    using System.Globalization;
    using Valvaren.Hrs.Input;

    internal class LutPresetCommandsConfigurationSettingsProvider : SettingsProvider, INotifyPropertyChanged
    {
        static private log4net.ILog _log = log4net.LogManager.GetLogger(typeof (LutPresetCommandsConfigurationSettingsProvider));

        public LutPresetCommandsConfigurationSettingsProvider()
        {
            // The full type name becomes the provider's Name as well, since Initialize hands
            // ApplicationName to the base class.
            ApplicationName = this.GetType().ToString();
            HrsConfiguration.Instance.LoadConfigurationFile(LutPresetCommandsConfigurationGroup.ConfigurationFile);
        }

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion // INotifyPropertyChanged       

        #region SettingsProvider

        public override void Initialize(String name, NameValueCollection col)
        {
            base.Initialize(this.ApplicationName, col);
        }

        public override String ApplicationName { get; set; }

        public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection collection)
        {
            SettingsPropertyValueCollection values = new SettingsPropertyValueCollection();

            foreach (SettingsProperty settingProperty in collection)
            {
                _log.Debug(string.Format(CultureInfo.InvariantCulture,
                                         "GetPropertyValues for SettingProperty {0}.",
                                         settingProperty.Name));
                
                if (string.Compare(settingProperty.Name, "LutPresetCommands", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // GetLutPresetCommands is an iterator, so this is a lazy sequence: the
                    // configuration is read only when it is enumerated, and read again on every
                    // enumeration.
                    IEnumerable<RoutedHrsCommand> lutPresetCommands = this.GetLutPresetCommands();

                    SettingsPropertyValue value = new SettingsPropertyValue(settingProperty);
                    value.PropertyValue = lutPresetCommands;
                    value.SerializedValue = lutPresetCommands;
                    // Cleared after both values are assigned, so the freshly loaded list counts as
                    // unchanged.
                    value.IsDirty = false;

                    values.Add(value);
                }
                else
                {
                    _log.Warn(string.Format(CultureInfo.InvariantCulture,
                                          "Setting Property {0} is not known by ViewMenuConfigurationSettingsProvider.",
                                          settingProperty.Name));
                }
            }
            return values;
        }
        
        public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection collection)
        {
            // Configuration of the LUT lists is not supported....
        }

        #endregion

        /// <summary>
        /// Yields one command for each preset index from 0 to count − 1 that has both a name and a
        /// GUID. A failed count read, or a count of zero or less, yields an empty sequence.
        /// </summary>
        private IEnumerable<RoutedHrsCommand> GetLutPresetCommands()
        {
            ConfigurationLevel level = ConfigurationLevel.Base;

            String familyName = LutPresetCommandsConfigurationGroup.ConfigurationFile;

            int countOfPresets = 0;
            if( HrsConfiguration.Instance.TryGetConfigLong(familyName, level, LutPresetCommandsConfigurationGroup.PresetsCount, out countOfPresets) && 
                countOfPresets > 0)
            {
                // Determine the string.Format parameter that is used to create the Preset Prefix
                String format = string.Format("{{0}}{{1:D{0}}}", LutPresetCommandsConfigurationGroup.NumDigitsForPresetNumber);

                for (long countOfPresetList = 0; countOfPresetList < countOfPresets; ++countOfPresetList)
                {
                    // Create the Preset Name prefix and use it to create the name and guid attribute names
                    String presetPrefixName = string.Format(format, LutPresetCommandsConfigurationGroup.PresetPrefix, countOfPresetList);
                    // With a digit count of 3, the format built above is {0}{1:D3} (the doubled
                    // braces survive as literal braces), so index 7 gives the prefix followed by
                    // 007. This line and the next append the name and GUID suffixes to that
                    // prefix.
                    String presetNameName = string.Format("{0}{1}", presetPrefixName, LutPresetCommandsConfigurationGroup.PresetNameSuffix);
                    String presetIDName = string.Format("{0}{1}", presetPrefixName, LutPresetCommandsConfigurationGroup.PresetGuidSuffix);
                    
                    String presetName = null;
                    Guid presetGuid = Guid.Empty;
                    // The GUID is read only if the name read succeeds; a preset missing either
                    // value is skipped silently, and later indices are still tried.
                    if (HrsConfiguration.Instance.TryGetConfigString(familyName, level, presetNameName, out presetName) &&
                        HrsConfiguration.Instance.TryGetConfigGuid(familyName, level, presetIDName, out presetGuid))
                    {
                        // The stored GUID and name go straight into the command, with the name
                        // filling both text arguments.
                        yield return new RoutedHrsCommand(presetGuid,
                                                          CommandCategories.WindowLevel,
                                                          HrsCommandClassTypes.KeyDownClass,
                                                          HrsCommandViewType.FocusOrActiveView,
                                                          presetName,
                                                          presetName);
                    }
                }
            }
        }
    }
}
