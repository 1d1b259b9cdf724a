/*
 * Supplies one TraceMode setting to the .NET settings system: it reads the trace configuration
 * through the static HrsConfiguration.TryGetTraceMode and builds a Valvaren.Hrs.TraceMode from a
 * converted level, the number of backup files and the log file location. Convert maps each flag of
 * the configuration-side TraceLevel onto the matching Valvaren.Hrs.TraceLevel flag. There is no
 * change notification, values are read afresh on each GetPropertyValues call, and
 * SetPropertyValues only logs, so nothing is stored.
 */
using System;
using System.Configuration;
using System.Globalization;
using log4net;

namespace Valvaren.Hrs.Configuration
{
    internal class TraceConfigurationSettingsProvider : SettingsProvider
    {
        private static ILog _log = LogManager.GetLogger(typeof(ViewMenuConfigurationSettingsProvider));
        /// <summary>
        /// Backing field for ApplicationName, filled with the runtime type name by the constructor.
        /// </summary>
        private string _applicationName;

        /// <summary>
        /// Initializes a new instance of the Valvaren.Hrs.Configuration.TraceConfigurationSettingsProvider class.
        /// </summary>
        public TraceConfigurationSettingsProvider()
        {
            ApplicationName = this.GetType().ToString();
        }

        /// <summary>
        /// Initialize SettingsProvider memmbers.
        /// </summary>
        public override void Initialize(string name, System.Collections.Specialized.NameValueCollection col)
        {
            // The base class is given ApplicationName, the runtime type name, as the provider
            // name.
            base.Initialize(ApplicationName, col);

           
        }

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
        /// Gets TraceMode properties.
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
                    String.Compare(setting.Name, "TraceMode", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    //Read configuration into TraceMode object instance
                    TraceMode tmNative;
                    // The returned bool is not checked; the fields of tmNative are used as they
                    // come back.
                    HrsConfiguration.TryGetTraceMode(out tmNative);

                    // The unqualified TraceMode and TraceLevel here resolve to the configuration
                    // namespace's types, while the fully qualified ones are the types the
                    // application consumes; Convert bridges the two level enums.
                    Valvaren.Hrs.TraceMode tm = new Valvaren.Hrs.TraceMode(Convert(tmNative.Level), tmNative.NumberOfBackupFiles, 
                                                                    tmNative.LogFileLocation);

                    SettingsPropertyValue spv = new SettingsPropertyValue(setting);
                    spv.PropertyValue = tm;
                    spv.SerializedValue = tm;
                    // Marked clean so the settings system treats the value as unchanged and saves
                    // nothing.
                    spv.IsDirty = false;
                    values.Add(spv);
                }
                else
                {
                    // Any name other than TraceMode is logged and left out of the result.
                    _log.Warn(
                     String.Format(CultureInfo.InvariantCulture,
                     "Setting Property {0} is not known by ViewMenuConfigurationSettingsProvider.", setting.Name));
                }

            }


            return values;
        }

        /// <summary>
        /// SetPropertyValues is not supported.
        /// </summary>
        public override void SetPropertyValues(System.Configuration.SettingsContext context, System.Configuration.SettingsPropertyValueCollection values)
        {
            // Values are only logged with their dirty flag; the trace configuration is never
            // updated from here.
            foreach (SettingsPropertyValue value in values)
            {
                _log.Debug(
            String.Format(CultureInfo.InvariantCulture, "{0} SetPropertyValues called for SettingProperty {1} IsDirty: {2}.",
            this.Name, value.Name, value.IsDirty));
            }
        }

        /// <summary>
        /// Starts from Error and ORs in each flag set in the input, so Error is always present in
        /// the result. For example Debug|Warning gives Error|Debug|Warning, and an input with no
        /// flags set gives Error alone.
        /// </summary>
        private static Valvaren.Hrs.TraceLevel Convert(TraceLevel configTraceLevel)
        {
            Valvaren.Hrs.TraceLevel tl = Valvaren.Hrs.TraceLevel.Error;
            if ((configTraceLevel & TraceLevel.Debug) == TraceLevel.Debug)
            {
                tl |= Valvaren.Hrs.TraceLevel.Debug;
            }

            if ((configTraceLevel & TraceLevel.Error) == TraceLevel.Error)
            {
                tl |= Valvaren.Hrs.TraceLevel.Error;
            }

            if ((configTraceLevel & TraceLevel.Event) == TraceLevel.Event)
            {
                tl |= Valvaren.Hrs.TraceLevel.Event;
            }

            if ((configTraceLevel & TraceLevel.Service) == TraceLevel.Service)
            {
                tl |= Valvaren.Hrs.TraceLevel.Service;
            }

            if ((configTraceLevel & TraceLevel.Warning) == TraceLevel.Warning)
            {
                tl |= Valvaren.Hrs.TraceLevel.Warning;
            }


            return tl;
        }
    }
}
