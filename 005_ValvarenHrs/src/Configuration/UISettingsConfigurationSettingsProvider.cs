/*
 * Supplies .NET application-settings values for the HRS user interface by reading them from the
 * shared HrsConfiguration singleton, and writes a subset of them back. GetPropertyValues walks the
 * requested SettingsProperty collection and matches each name case-insensitively. For each name it
 * reads the entry through a typed TryGet helper, falls back to a fixed default with a log message
 * when the read fails, and adds the result through AddValue. The four gantry-tilt settings are not
 * added during that walk; they are gathered in a SortedList and checked together afterwards, so
 * one bad or missing value resets all four. SetPropertyValues maps the writable settings back to
 * configuration entries. The constructor loads the UI configuration file and subscribes to the
 * singleton's change event, which re-raises PropertyChanged for changes in the UI group.
 */
namespace Valvaren.Hrs.Configuration
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Configuration;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Windows;

    using log4net;

    /// <summary>
    ///     UI settings configuration management.
    /// </summary>
    internal sealed class UISettingsConfigurationSettingsProvider : SettingsProvider, System.ComponentModel.INotifyPropertyChanged
    {
        #region Constants

        /// <summary>
        /// Names of the four gantry-tilt settings. GetPropertyValues matches them ignoring case,
        /// but ValidateGantryTiltParameters looks them up as SortedList keys and
        /// DisableGantryTiltAndDefParameters uses them as switch labels, and both of those compare
        /// with case, so incoming setting names must use exactly this casing for the later steps to
        /// find them.
        /// </summary>
        private const string vTrip_EnableGantryTilt_ConfigName = "VTripEnableGantryTilt";
        private const string vTrip_MinGantryTiltAngle_ConfigName = "VTripMinGantryTiltAngle";
        private const string vTrip_MaxGantryTiltAngle_ConfigName = "VTripMaxGantryTiltAngle";
        private const string vTrip_MaxGantryTiltSpreadAngle_ConfigName = "VTripMaxGantryTiltSpreadAngle";
        #endregion

        #region Fields

        /// <summary>
        /// One logger shared by every instance of the provider.
        /// </summary>
        private static ILog _log = LogManager.GetLogger(typeof(UISettingsConfigurationSettingsProvider));
        /// <summary>
        /// Backing store for ApplicationName; the constructor fills it with the full type name, and
        /// Initialize passes it to the base class.
        /// </summary>
        private string _applicationName;
        /// <summary>
        /// The process-wide configuration singleton through which every read and write in this
        /// class goes; the constructor loads the UI configuration file into it and subscribes to
        /// its change event.
        /// </summary>
        private HrsConfiguration _hrsConfiguration;

        #endregion Fields

        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the UISettingsConfigurationSettingsProvider class.
        /// </summary>
        public UISettingsConfigurationSettingsProvider()
        {
            // Type.ToString yields the namespace-qualified name, so the application name is
            // Valvaren.Hrs.Configuration.UISettingsConfigurationSettingsProvider unless a caller
            // assigns ApplicationName.
            this._applicationName = this.GetType().ToString();

            // Instantiate the Hrs Configuration singlton.
            this._hrsConfiguration = HrsConfiguration.Instance;

            // Go ahead and read the config file (i.e. require the configuration file to exist when the application is started).
            this._hrsConfiguration.LoadConfigurationFile(UISettingsConfigurationGroup.ConfigurationFile);

            // Setup to receive Configuration change events.
            this._hrsConfiguration.ConfigurationChanged += this.ConfigurationChanged;
        }

        /// <summary>
        /// Finalizer detaches the handler from the singleton's event and drops the reference to the
        /// singleton.
        /// </summary>
        ~UISettingsConfigurationSettingsProvider()
        {
            this._hrsConfiguration.ConfigurationChanged -= this.ConfigurationChanged;
            this._hrsConfiguration = null;
        }

        #endregion Constructors

        #region Delegates and Events

        /// <summary>
        ///     Indicates a property changed in the settings provider
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        ///     Configuration change event handler.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Event arguments.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "sender",
            Justification = "No explicit checks needed.")]
        private void ConfigurationChanged(object sender, HrsConfigurationEventArgs e)
        {
            // All three conditions must hold. The event's file and group must equal the UI
            // settings file and group by ordinal string equality, and the group must not start
            // with "ANNOTATION." in any letter case; changes to other files or groups are ignored
            // here.
            if (e.ConfigurationFile == UISettingsConfigurationGroup.ConfigurationFile &&
                e.ConfigurationGroup == UISettingsConfigurationGroup.ConfigurationGroup &&
                e.ConfigurationGroup.StartsWith("ANNOTATION.", StringComparison.CurrentCultureIgnoreCase) == false)
            {
                _log.Debug(String.Format(
                    CultureInfo.InvariantCulture,
                    "Configuration Changed in Configuration File: {0} Configuration Group {1}",
                    e.ConfigurationFile,
                    e.ConfigurationGroup));

                // The property name raised is the provider's full type name rather than the name
                // of a single setting, so a listener receives one notification for any change to
                // the UI group.
                this.OnPropertyChanged(this.GetType().ToString());
            }
        }

        #endregion Delegates and Events

        #region Propeties

        /// <summary>
        ///     Gets or sets the name of the currently running application.
        /// </summary>
        public override string ApplicationName
        {
            get
            {
                return this._applicationName;
            }

            set
            {
                this._applicationName = value;
            }
        }

        #endregion Propeties

        /// <summary>
        ///     Performs initialization of the provider.
        /// </summary>
        /// <param name="name">Provider instance name.</param>
        /// <param name="col">Configuration settings for the provider.</param>
        public override void Initialize(string name, NameValueCollection col)
        {
            // The name argument is not used; the base provider is always initialized with
            // ApplicationName, which by default is the type name.
            base.Initialize(this.ApplicationName, col);
        }

        /// <summary>
        ///     Return the current values for the specified properties.
        /// </summary>
        /// <param name="context">Configuration settings context.</param>
        /// <param name="collection">A collection of settings properties.</param>
        /// <returns>A collection of values for the specified settings properties.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "0",
            Justification = "No explicit checks needed.")]
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "collection",
            Justification = "No explicit checks needed.")]
        public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection collection)
        {
            // Result collection; each handled setting contributes at most one entry, and unknown
            // names contribute none.
            SettingsPropertyValueCollection values = new SettingsPropertyValueCollection();
            // Collects the gantry-tilt SettingsProperty objects keyed by name so they can be
            // checked together after the loop; SortedList.Add throws if the same name arrives
            // twice.
            SortedList GantryTiltCollection = new SortedList();
            // Stays true only while every gantry-tilt read succeeds; a single failed read sends
            // all four settings to fixed defaults after the loop.
            bool gantryTiltSafeDefaults = true;

            // Each branch below compares setting.Name with OrdinalIgnoreCase, so "crosshairlength"
            // and "CrosshairLength" take the same branch; the first matching branch wins.
            foreach (SettingsProperty setting in collection)
            {
                _log.Debug(String.Format(CultureInfo.InvariantCulture, "GetPropertyValues for SettingProperty {0}.", setting.Name));

                // Handle the CrosshairLength property.
                if (string.Compare(setting.Name, "CrosshairLength", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // Long is also the value left when the read fails, since
                    // TryGetCrosshairLengthConfiguration sets Long before it returns false.
                    CrosshairLength crossHairLength = CrosshairLength.Long;
                    if (!this.TryGetCrosshairLengthConfiguration(out crossHairLength))
                    {
                        // Failed to retrieve config string setting from registry.  Use default value "Full".
                        _log.Warn(String.Format(CultureInfo.InvariantCulture, "Failed to retrieve Property {0} setting default value \"Full\" UISettingsConfigurationSettingsProvider.", setting.Name));
                    }

                    AddValue(values, setting, crossHairLength);
                }
                else if (string.Compare(setting.Name, "automaticallyCreateDerivedImages", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // Handle the AutomaticallyCreateDerivedImages property.
                    bool automaticallyCreateDerivedImages = true;
                    // Whatever the helper leaves in the out value on a failed read is replaced by
                    // true in the block below.
                    if (!this.TryGetAutomaticallyCreateDerivedImagesConfiguration(out automaticallyCreateDerivedImages))
                    {
                        // Failed to retrieve config bool setting from registry.  Use default value "true".
                        automaticallyCreateDerivedImages = true;
                        _log.Warn(String.Format(CultureInfo.InvariantCulture, "Failed to retrieve Property {0} setting default value \"true\" UISettingsConfigurationSettingsProvider.", setting.Name));
                    }

                    AddValue(values, setting, automaticallyCreateDerivedImages);
                }
                else if (string.Compare(setting.Name, "ZoomSensitivity", StringComparison.OrdinalIgnoreCase) == 0
                        ||
                    string.Compare(setting.Name, "ZoomWheelSensitivity", StringComparison.OrdinalIgnoreCase) == 0
                        ||
                    string.Compare(setting.Name, "PanSensitivity", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // Handle the ZoomSensitivity property.
                    double def = 1;
                    // Reflection reads a static property of UISettingsConfigurationGroup whose
                    // name is the setting name, and its value is cast to the configuration entry
                    // name. Type.GetProperty is case-sensitive, so the setting name must match
                    // that property's casing exactly even though the branch test above ignores
                    // case.
                    object value = typeof(UISettingsConfigurationGroup).GetProperty(setting.Name).GetValue(null, null);
                    if (string.Compare(setting.Name, "ZoomSensitivity", StringComparison.OrdinalIgnoreCase) == 0
                        ||
                        string.Compare(setting.Name, "ZoomWheelSensitivity", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        // Boxed holder for the floating-point read; the out argument replaces it.
                        ValueType sensitivity = 1;
                        if (!this._hrsConfiguration.TryGetConfigFloatingPoint(
                            UISettingsConfigurationGroup.ConfigurationFile, ConfigurationLevel.Top, (string)value, out sensitivity))
                        {
                            // Failed to retrieve config floating point setting from registry.  Use default value.
                            _log.Warn(String.Format(CultureInfo.InvariantCulture, "Failed to retrieve Property {0} setting default value 1 UISettingsConfigurationSettingsProvider.", setting.Name));
                        }

                        // Unboxing cast: the object the configuration returns must be a boxed
                        // double, since a boxed value can be unboxed only to its own type.
                        def = (double)sensitivity;
                    }
                    else
                    {
                        // PanSensitivity is read as an integer entry instead of a floating-point
                        // one.
                        int sensitivity = 1;
                        if (!this._hrsConfiguration.TryGetConfigLong(
                            UISettingsConfigurationGroup.ConfigurationFile, ConfigurationLevel.Top, (string)value, out sensitivity))
                        {
                            // Failed to retrieve config long setting from registry.  Use default value.
                            _log.Warn(String.Format(CultureInfo.InvariantCulture, "Failed to retrieve Property {0} setting default value 1 UISettingsConfigurationSettingsProvider.", setting.Name));
                        }

                        def = sensitivity;
                    }

                    // Convert raw from config (i.e [0-10]) to decimal [0-1]
                    if (string.Compare(setting.Name, "PanSensitivity", StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        // Only the two zoom settings are scaled down by ten, so a stored 7 becomes
                        // 0.7; PanSensitivity keeps its integer value, so a stored 5 is delivered
                        // as 5.0.
                        def *= 0.1;
                    }

                    AddValue(values, setting, def);
                }
                else if (string.Compare(setting.Name, "HrsUIScaleFactor", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // Handle the HrsUIScaleFactor property.
                    double hrsUIScaleFactor = 1;
                    // On failure the helper leaves 1, so the UI scale factor is 1.
                    if (!this.TryGetHrsUIScaleFactor(out hrsUIScaleFactor))
                    {
                        // Failed to retrieve HrsUIScaleFactor from Hrs config
                        _log.Warn("Failed to retrieve HrsUIScaleFactor from Hrs config");
                    }
                    AddValue(values, setting, hrsUIScaleFactor);
                }
                else if (string.Compare(setting.Name, "HrsSkin", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // Handle the HrsSkin property.
                    ResourceDictionary hrsSkin = null;
                    // A failed read or load passes null as the setting value.
                    if (!this.TryGetHrsSkin(out hrsSkin))
                    {
                        // Failed to retrieve HrsSkin from Hrs config
                        _log.Warn("Failed to retrieve HrsSkin from Hrs config");
                    }
                    AddValue(values, setting, hrsSkin);
                }
                else if (string.Compare(setting.Name, "FloatingWindows", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // Handle the FloatingWindows property.
                    IDictionary<Valvaren.Hrs.FloatingWindowInformation, Valvaren.Hrs.FloatingWindowInformation> floatingWindows = null;
                    // On failure an empty dictionary with the FloatingWindowInformationEquality
                    // comparer is supplied, so consumers get an empty collection instead of null,
                    // built with the same comparer a successful read uses.
                    if (!this.TryGetFloatingWindowInformation(out floatingWindows))
                    {
                        // Failed to retrieve FloatingWindow configuration from HRS Configuration
                        floatingWindows = new Dictionary<Valvaren.Hrs.FloatingWindowInformation, Valvaren.Hrs.FloatingWindowInformation>(new Valvaren.Hrs.FloatingWindowInformationEquality());

                        _log.Warn("Failed to retrieve Floating Window configuration from HRS Configuration.");
                    }
                    AddValue(values, setting, floatingWindows);
                }
                else if (string.Compare(setting.Name, "WLPresetNumber", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // GetWLPresetNumber handles its own fallback, so this branch never logs.
                    AddValue(values, setting, this.GetWLPresetNumber());
                }
                else if (string.Compare(setting.Name, "SlabThicknessSensitivity", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // Slab sensitivity defaults to 10 and is clamped to 10 through 50; see
                    // GetSlabThicknessConfigValue.
                    AddValue(values, setting, this.GetSlabThicknessConfigValue(setting.Name, 10.0, 10.0, 50.0));
                }
                else if (string.Compare(setting.Name, "SlabThicknessMaximum", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // Slab maximum defaults to 50 and is clamped to 0 through 100.
                    AddValue(values, setting, this.GetSlabThicknessConfigValue(setting.Name, 50.0, 0.0, 100.0));
                }
                else if (string.Compare(setting.Name, "DoNotAskMeAgainCannotFlagMpr", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // Handle the DoNotAskMeAgainCannotFlagMpr property.
                    bool doNotAskMeAgainCannotFlagMpr = false;
                    // The return value is ignored; a missing or unreadable entry yields false.
                    this.TryGetBool(UISettingsConfigurationGroup.CannotFlagMpr, out doNotAskMeAgainCannotFlagMpr);
                    AddValue(values, setting, doNotAskMeAgainCannotFlagMpr);
                }
                else if (String.Compare(setting.Name, vTrip_EnableGantryTilt_ConfigName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // Handle the VTripEnableGantryTilt property.
                    bool EnableGantryTilt = false;
                    // Gantry-tilt values are stored into setting.DefaultValue instead of being
                    // added to values. The SettingsProperty object itself is modified, and
                    // ValidateGantryTiltParameters or DisableGantryTiltAndDefParameters later
                    // copies DefaultValue into the result.
                    if(!TryGetEnableGantryTiltInformation(UISettingsConfigurationGroup.VTripEnableGantryTilt, out EnableGantryTilt))
                    {
                        // Failed to retrieve 'EnableGantryTilt' configuration from HRS Configuration
                        _log.Error(String.Format(CultureInfo.InvariantCulture, "Failed to retrieve '{0}' with value '{1}'.", setting.Name, EnableGantryTilt));
                        // A missing, empty or unrecognised text marks the whole gantry-tilt group
                        // for reset.
                        gantryTiltSafeDefaults = false;
                    }
                    setting.DefaultValue = EnableGantryTilt;
                    GantryTiltCollection.Add(setting.Name, setting);
                }
                else if (String.Compare(setting.Name, vTrip_MaxGantryTiltAngle_ConfigName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // Handle the VTripMaxGantryTiltAngle property.
                    int MaxGantryTiltAngle = 30;
                    // The maximum tilt angle falls back to 30; a failure again clears
                    // gantryTiltSafeDefaults.
                    if (!TryGetLong(UISettingsConfigurationGroup.VTripMaxGantryTiltAngle, out MaxGantryTiltAngle))
                    {
                        // Failed to retrieve 'MaxGantryTiltAngle' configuration from HRS Configuration
                        MaxGantryTiltAngle = 30;
                        _log.Error(String.Format(CultureInfo.InvariantCulture, "Failed to retrieve Property '{0}' setting default value \"{1}\" UISettingsConfigurationSettingsProvider.", setting.Name, MaxGantryTiltAngle));
                        gantryTiltSafeDefaults = false;
                    }
                    setting.DefaultValue = MaxGantryTiltAngle;
                    GantryTiltCollection.Add(setting.Name, setting);
                }
                else if (String.Compare(setting.Name, vTrip_MinGantryTiltAngle_ConfigName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // Handle the VTripMinGantryTiltAngle property.
                    int MinGantryTiltAngle = 1;
                    // The minimum tilt angle falls back to 1.
                    if (!TryGetLong(UISettingsConfigurationGroup.VTripMinGantryTiltAngle, out MinGantryTiltAngle))
                    {
                        // Failed to retrieve 'MinGantryTiltAngle' configuration from HRS Configuration
                        MinGantryTiltAngle = 1;
                        _log.Error(String.Format(CultureInfo.InvariantCulture, "Failed to retrieve Property '{0}' setting default value \"{1}\" UISettingsConfigurationSettingsProvider.", setting.Name, MinGantryTiltAngle));
                        gantryTiltSafeDefaults = false;
                    }
                    setting.DefaultValue = MinGantryTiltAngle;
                    GantryTiltCollection.Add(setting.Name, setting);
                }
                else if (string.Compare(setting.Name, vTrip_MaxGantryTiltSpreadAngle_ConfigName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // Handle the VTripMaxGantryTiltSpreadAngle property.
                    ValueType maxGantryTiltSpreadAngle = 1;
                    // Fallback spread angle; it also supplies the number printed in the log
                    // message below.
                    double defMaxxGantryTiltSpreadAngle = 1;

                    if (!this._hrsConfiguration.TryGetConfigFloatingPoint(
                        UISettingsConfigurationGroup.ConfigurationFile, 
                        ConfigurationLevel.Top, 
                        UISettingsConfigurationGroup.VTripMaxGantryTiltSpreadAngle, 
                        out maxGantryTiltSpreadAngle))
                    {
                        // Failed to retrieve config floating point setting from registry. Use default value.
                        _log.Error(String.Format(CultureInfo.InvariantCulture, "Failed to retrieve Property {0} setting default value \"{1}\" UISettingsConfigurationSettingsProvider.", setting.Name, defMaxxGantryTiltSpreadAngle));
                        maxGantryTiltSpreadAngle = defMaxxGantryTiltSpreadAngle;

                        gantryTiltSafeDefaults = false;
                    }
                    setting.DefaultValue = maxGantryTiltSpreadAngle;
                    GantryTiltCollection.Add(setting.Name, setting);
                }
                else if (string.Compare(setting.Name, "MPRVRDisplayTypeForAuxMonitor", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // Handle the MPRVRDisplayTypeForAuxMonitor property.
                    MPRVRDisplayType displayType = MPRVRDisplayType.MPR;
                    // The helper sets MPR before returning false, so a failed read delivers MPR.
                    if (!this.TryGet3DMPRDisplayTypeForAuxMonitorConfiguration(out displayType))
                    {
                        // Failed to retrieve config string setting from registry.  Use default value MPR.
                        _log.Warn(String.Format(CultureInfo.InvariantCulture, "Failed to retrieve Property {0} setting default value \"Full\" UISettingsConfigurationSettingsProvider.", setting.Name));
                    }

                    AddValue(values, setting, displayType);
                }
                else if (string.Compare(setting.Name, "ShowOriginalSeries", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    bool showOriginalSeries = false;
                    // As with the other boolean reads, a failed lookup gives false and is not
                    // logged.
                    this.TryGetBool(UISettingsConfigurationGroup.VTripShowOriginalSeries, out showOriginalSeries);
                    AddValue(values, setting, showOriginalSeries);
                }
                else if (string.Compare(setting.Name, "WheelScrollBySlab", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    bool wheelScrollBySlab = false;
                    this.TryGetBool(UISettingsConfigurationGroup.WheelScrollBySlab, out wheelScrollBySlab);
                    AddValue(values, setting, wheelScrollBySlab);
                }
                else if (string.Compare(setting.Name, "PowerScrollBySlab", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    bool powerScrollBySlab = false;
                    this.TryGetBool(UISettingsConfigurationGroup.PowerScrollBySlab, out powerScrollBySlab);
                    AddValue(values, setting, powerScrollBySlab);
                }
                else
                {
                    // Unknown settings are logged and get no value in the result.
                    _log.Warn(String.Format(CultureInfo.InvariantCulture, "Setting Property '{0}' is not known by UISettingsConfigurationSettingsProvider.", setting.Name));
                }
            }

            // Gantry-tilt settings reach the result only through this step, so when none was
            // requested nothing is added. With every read successful the values are range-checked;
            // otherwise all collected ones are reset to defaults without checking.
            if (GantryTiltCollection.Count > 0)
            {
                if (gantryTiltSafeDefaults)
                {
                    this.ValidateGantryTiltParameters(values, GantryTiltCollection);
                }
                else
                {
                    DisableGantryTiltAndDefParameters(values, GantryTiltCollection);
                }
            }

            return values;
        }

        /// <summary>
        /// Reads an integer slab-thickness entry whose name comes from the
        /// UISettingsConfigurationGroup property called name, and clamps it to min through max. A
        /// failed read returns def without clamping. With def 10, min 10 and max 50, a stored 5
        /// gives 10, 30 gives 30 and 80 gives 50.
        /// </summary>
        private double GetSlabThicknessConfigValue(string name, double def, double min, double max)
        {
            int value = (int)def;
            
            // As in the sensitivity branch, the property lookup is case-sensitive, so name must
            // match the property exactly.
            object val = typeof(UISettingsConfigurationGroup).GetProperty(name).GetValue(null, null);

            if (!this._hrsConfiguration.TryGetConfigLong(UISettingsConfigurationGroup.ConfigurationFile, ConfigurationLevel.Top, (string)val, out value))
            {
                _log.Warn(String.Format(CultureInfo.InvariantCulture, "Failed to retrieve Property {0} setting default value 1 UISettingsConfigurationSettingsProvider.", name));
                return def;
            }

            // Clamping is done in double: Math.Max raises the value to at least min, then Math.Min
            // caps it at max.
            return Math.Min(Math.Max(value, min), max);
        }

        /// <summary>
        ///     Set the values of the specified group of property settings.
        /// </summary>
        /// <param name="context">Configuration settings context.</param>
        /// <param name="values">A collection of property settings values to set.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "0",
            Justification = "No explicit checks needed.")]
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "values",
            Justification = "No explicit checks needed.")]
        public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection values)
        {
            // Every entry is written whether or not IsDirty is set; IsDirty is only logged.
            foreach (SettingsPropertyValue value in values)
            {
                _log.Debug(String.Format(CultureInfo.InvariantCulture, "{0} SetPropertyValues called for SettingProperty {1} IsDirty: {2}.", this.Name, value.Name, value.IsDirty));

                // Handle the CrosshairLength property.
                if (string.Compare(value.Name, "CrosshairLength", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // Direct cast of the boxed value, so the property value must be a
                    // CrosshairLength.
                    CrosshairLength crossHairLength = (CrosshairLength)value.PropertyValue;
                    if (!TrySetCrosshairLengthConfiguration(crossHairLength))
                    {
                        _log.Error(String.Format(CultureInfo.InvariantCulture, "Setting Property {0} failed UISettingsConfigurationSettingsProvider.", value.Name));
                    }
                }
                else if (string.Compare(value.Name, "MPRVRDisplayTypeForAuxMonitor", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // Handle the MPRVRDisplayTypeForAuxMonitor property.
                    MPRVRDisplayType displayType = (MPRVRDisplayType)value.PropertyValue;
                    if (!TrySet3DMPRDisplayTypeForAuxMonitorConfiguration(displayType))
                    {
                        _log.Error(String.Format(CultureInfo.InvariantCulture, "Setting Property {0} failed UISettingsConfigurationSettingsProvider.", value.Name));
                    }
                }
                else if (string.Compare(value.Name, "AutomaticallyCreateDerivedImages", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // Handle the AutomaticallyCreateDerivedImages property.
                    bool automaticallyCreateDerivedImages = (bool)value.PropertyValue;
                    if (!TrySetAutomaticallyCreateDerivedImagesConfiguration(automaticallyCreateDerivedImages))
                    {
                        _log.Error(String.Format(CultureInfo.InvariantCulture, "Setting Property {0} failed UISettingsConfigurationSettingsProvider.", value.Name));
                    }
                }
                else if (string.Compare(value.Name, "FloatingWindows", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    IDictionary<Valvaren.Hrs.FloatingWindowInformation, Valvaren.Hrs.FloatingWindowInformation> floatingWindows = (IDictionary<Valvaren.Hrs.FloatingWindowInformation, Valvaren.Hrs.FloatingWindowInformation>)value.PropertyValue;
                    // TrySetFloatingWindowInformation also saves the UI configuration file itself.
                    if (!TrySetFloatingWindowInformation(floatingWindows))
                    {
                        _log.Error(String.Format(CultureInfo.InvariantCulture, "Setting Property {0} failed UISettingsConfigurationSettingsProvider.", value.Name));
                    }
                }
                else if (string.Compare(value.Name, "DoNotAskMeAgainCannotFlagMpr", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // Handle the DoNotAskMeAgainCannotFlagMpr property
                    if (!this.TrySetBool(UISettingsConfigurationGroup.CannotFlagMpr, (bool)value.PropertyValue))
                    {
                        _log.Error("Setting Property DoNotAskMeAgainCannotFlagMpr failed in UISettingsConfigurationGroup.");
                    }
                }
                else if (string.Compare(value.Name, "ShowOriginalSeries", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    if (!this.TrySetBool(UISettingsConfigurationGroup.VTripShowOriginalSeries, (bool)value.PropertyValue))
                    {
                        _log.Error("Setting Property VTripShowOriginalSeries failed in UISettingsConfigurationGroup.");
                    }
                }
                else if (string.Compare(value.Name, "WheelScrollBySlab", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    if (!this.TrySetBool(UISettingsConfigurationGroup.WheelScrollBySlab, (bool)value.PropertyValue))
                    {
                        _log.Error("Setting Property WheelScrollBySlab failed in UISettingsConfigurationGroup.");
                    }
                }
                else if (string.Compare(value.Name, "PowerScrollBySlab", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    if (!this.TrySetBool(UISettingsConfigurationGroup.PowerScrollBySlab, (bool)value.PropertyValue))
                    {
                        _log.Error("Setting Property PowerScrollBySlab failed in UISettingsConfigurationGroup.");
                    }
                }
                else
                {
                    // Settings that are read but not written, such as the sensitivities, scale
                    // factor, skin, preset number, slab values and gantry-tilt values, end up here
                    // and are only logged.
                    _log.Warn(String.Format(CultureInfo.InvariantCulture, "Setting Property {0} is not known by UISettingsConfigurationSettingsProvider.", value.Name));
                }
            }
        }

        /// <summary>
        /// Maps the stored display-type text to MPRVRDisplayType. The text is upper-cased and
        /// compared ignoring case, so "svr", "Svr" and "SVR" all give SVR. A failed read or any
        /// other text returns false with MPR in the out value.
        /// </summary>
        private bool TryGet3DMPRDisplayTypeForAuxMonitorConfiguration(out MPRVRDisplayType displayType)
        {
            bool status = false;
            displayType = MPRVRDisplayType.MPR;

            // This initial text is replaced by the out argument of TryGetConfigString.
            string displayTypeString = MPRVRDisplayType.MPR.ToString();
            if (this._hrsConfiguration.TryGetConfigString(UISettingsConfigurationGroup.ConfigurationFile, ConfigurationLevel.Top, UISettingsConfigurationGroup.MPRVRDisplayTypeForAuxMonitor, out displayTypeString))
            {
                string mpr = "MPR";
                string svr = "SVR";
                string mip = "MIP";

                displayTypeString = displayTypeString.ToUpperInvariant();

                // After the upper-casing, OrdinalIgnoreCase gives the same result as an ordinal
                // test.
                if (String.Compare(displayTypeString, mpr, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    displayType = MPRVRDisplayType.MPR;
                    status = true;

                    return status;
                }
                if (String.Compare(displayTypeString, svr, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    displayType = MPRVRDisplayType.SVR;
                    status = true;

                    return status;
                }
                if (String.Compare(displayTypeString, mip, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    displayType = MPRVRDisplayType.MIP;
                    status = true;

                    return status;
                }
            }

            return status;
        }

        /// <summary>
        /// Writes the display type as upper-case text; any enum value other than MPR, SVR or MIP is
        /// refused with false and nothing is written.
        /// </summary>
        private bool TrySet3DMPRDisplayTypeForAuxMonitorConfiguration(MPRVRDisplayType displayType)
        {
            if ((displayType != MPRVRDisplayType.MPR) &&
                (displayType != MPRVRDisplayType.SVR) &&
                (displayType != MPRVRDisplayType.MIP))
            {
                return false;
            }

            string displayTypeString = "MPR";
            if (displayType == MPRVRDisplayType.SVR)
            {
                displayTypeString = "SVR";
            }
            else if (displayType == MPRVRDisplayType.MIP)
            {
                displayTypeString = "MIP";
            }

            // Written at the per-user level, while reads in this class use
            // ConfigurationLevel.Top.
            return this._hrsConfiguration.TrySetConfigString(UISettingsConfigurationGroup.ConfigurationFile, ConfigurationLevel.User, UISettingsConfigurationGroup.MPRVRDisplayTypeForAuxMonitor, displayTypeString);
        }

        /// <summary>
        /// Maps the stored crosshair style text to CrosshairLength: FULL gives Long and MINIMUM
        /// gives Short, ignoring case. A failed read or any other text returns false and leaves
        /// Long.
        /// </summary>
        private bool TryGetCrosshairLengthConfiguration(out CrosshairLength crossHairLength)
        {
            bool status = false;
            crossHairLength = CrosshairLength.Long;

            string crosshairUIString;
            if (this._hrsConfiguration.TryGetConfigString(UISettingsConfigurationGroup.ConfigurationFile, ConfigurationLevel.Top, UISettingsConfigurationGroup.CrosshairStyle, out crosshairUIString))
            {
                string fullString = "FULL";
                string minimumString = "MINIMUM";

                crosshairUIString = crosshairUIString.ToUpperInvariant();

                if (string.Compare(crosshairUIString, fullString, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    status = true;
                }
                else if (string.Compare(crosshairUIString, minimumString, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    crossHairLength = CrosshairLength.Short;
                    status = true;
                }
            }

            return status;
        }

        /// <summary>
        /// Reads the derived-image flag. The out value comes from the boxed result whenever that is
        /// non-null, even if the read reports failure, and is false for null; the returned status
        /// is the read's own result.
        /// </summary>
        private bool TryGetAutomaticallyCreateDerivedImagesConfiguration(out bool value)
        {
            ValueType automaticallyCreateDerivedImagesConfigValue = null;
            bool status = this._hrsConfiguration.TryGetConfigBool(
                UISettingsConfigurationGroup.ConfigurationFile,
                ConfigurationLevel.Top,
                UISettingsConfigurationGroup.AutomaticallyCreateDerivedImages, out automaticallyCreateDerivedImagesConfigValue);

            if (automaticallyCreateDerivedImagesConfigValue != null)
            {
                value = (bool)automaticallyCreateDerivedImagesConfigValue;
            }
            else
            {
                value = false;
            }

            return status;
        }

        /// <summary>
        /// Writes "Full" for Long and "Minimum" for Short at the user level, and the reader above
        /// accepts these in any case. Other enum values return false without writing.
        /// </summary>
        private bool TrySetCrosshairLengthConfiguration(CrosshairLength crossHairLength)
        {
            if (crossHairLength != CrosshairLength.Short && crossHairLength != CrosshairLength.Long)
            {
                return false;
            }

            string crosshairString = "Full";
            if (crossHairLength == CrosshairLength.Short)
            {
                crosshairString = "Minimum";
            }

            return this._hrsConfiguration.TrySetConfigString(UISettingsConfigurationGroup.ConfigurationFile, ConfigurationLevel.User, UISettingsConfigurationGroup.CrosshairStyle, crosshairString);
        }

        /// <summary>
        /// Writes the flag at the user level, while the matching read uses the top level.
        /// </summary>
        private bool TrySetAutomaticallyCreateDerivedImagesConfiguration(bool automaticallyCreateDerivedImages)
        {
            return this._hrsConfiguration.TrySetConfigBool(UISettingsConfigurationGroup.ConfigurationFile, ConfigurationLevel.User, UISettingsConfigurationGroup.AutomaticallyCreateDerivedImages, automaticallyCreateDerivedImages);
        }

        /// <summary>
        /// Derives a UI scale from two integer entries, font height and menu font percentage. Both
        /// reads must succeed; otherwise it returns false and leaves 1. The font height is taken as
        /// an absolute value, so -20 and 20 behave alike. Height -20 with percentage 90 gives 20 *
        /// 90 / 900.0 = 2.0.
        /// </summary>
        private bool TryGetHrsUIScaleFactor(out double hrsUIScaleFactor)
        {
            hrsUIScaleFactor = 1;

            // Calculate the HrsUIScaleFactor with the known control and menu sizes at the known 900 pixels per vertical inch
            int fontHeight = 0;
            int menuFontPercentage = 0;

            if (!this._hrsConfiguration.TryGetConfigLong(UISettingsConfigurationGroup.ConfigurationFile, ConfigurationLevel.Top, UISettingsConfigurationGroup.GeneralFontHeight, out fontHeight) ||
                !this._hrsConfiguration.TryGetConfigLong(UISettingsConfigurationGroup.ConfigurationFile, ConfigurationLevel.Top, UISettingsConfigurationGroup.GeneralMenuFontHeightPercent, out menuFontPercentage))
            {
                return false;
            }

            // The product is an integer multiplication; only the division by 900.0 is done in
            // floating point, so the fractional part is kept.
            hrsUIScaleFactor = (Math.Abs(fontHeight) * menuFontPercentage / 900.0);
            return true;
        }

        /// <summary>
        /// Loads a WPF ResourceDictionary named after the configured color scheme. It returns false
        /// when the scheme cannot be read or the component fails to load, and in that case the
        /// exception message is logged, not rethrown.
        /// </summary>
        private bool TryGetHrsSkin(out ResourceDictionary hrsSkin)
        {
            hrsSkin = null;

            string colorScheme = string.Empty;

            if (!this._hrsConfiguration.TryGetConfigString(UISettingsConfigurationGroup.ConfigurationFile, ConfigurationLevel.Top, UISettingsConfigurationGroup.GeneralColorScheme, out colorScheme))
            {
                return false;
            }

            // A Skin Resource Dictionary Name should be in the form of "<COLORSCHEME>SKIN;component\<COLORSCHEME>Skin.xaml" e.g. "GreenSkin;component\GreenSkin.xaml"
            string skinResourceName = String.Format(CultureInfo.InvariantCulture, "{0}Skin;component\\{0}Skin.xaml", colorScheme);

            try
            {
                // The as cast yields null if the loaded root is not a ResourceDictionary, and the
                // method still returns true in that case.
                hrsSkin = Application.LoadComponent(new Uri(skinResourceName, UriKind.Relative)) as ResourceDictionary;
            }
            catch (Exception exception)
            {
                _log.Warn(String.Format(CultureInfo.InvariantCulture, "Could not load component {0}. Error: {1}", colorScheme, exception.Message));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Converts the configuration layer's floating-window map into a dictionary of the UI-layer
        /// type. Only entry values are used, and each becomes both key and value. Entries that
        /// FloatingWindowInformationEquality treats as equal collapse into one, with the later one
        /// winning. Returns true exactly when the singleton reports success, including for an empty
        /// map.
        /// </summary>
        private bool TryGetFloatingWindowInformation(out IDictionary<Valvaren.Hrs.FloatingWindowInformation, Valvaren.Hrs.FloatingWindowInformation> floatingWindows)
        {
            floatingWindows = null;

            // Try to retrieve the floating windows from the HrsConfiguration singleton.
            IDictionary<Valvaren.Hrs.Configuration.FloatingWindowInformation, Valvaren.Hrs.Configuration.FloatingWindowInformation> configurationFloatingWindows = null;
            if (this._hrsConfiguration.TryGetFloatingWindows(out configurationFloatingWindows))
            {
                // We got them, so let's build the equality version of the collection.
                floatingWindows = new Dictionary<Valvaren.Hrs.FloatingWindowInformation, Valvaren.Hrs.FloatingWindowInformation>(new Valvaren.Hrs.FloatingWindowInformationEquality());
                Valvaren.Hrs.FloatingWindowInformation floatingWindowInformation;
                
                foreach (KeyValuePair<Valvaren.Hrs.Configuration.FloatingWindowInformation, Valvaren.Hrs.Configuration.FloatingWindowInformation> floatingWindow in configurationFloatingWindows)
                {
                    floatingWindowInformation = new Valvaren.Hrs.FloatingWindowInformation(floatingWindow.Value.Modality, floatingWindow.Value.Resolution, floatingWindow.Value.Size);
                    // Indexer assignment rather than Add, so a duplicate under the comparer
                    // replaces the earlier entry instead of throwing.
                    floatingWindows[floatingWindowInformation] = floatingWindowInformation;
                }
            }

            return floatingWindows != null;
        }

        /// <summary>
        /// Converts the UI-layer map back to configuration-layer objects using the modality's Code
        /// and the FloatingWindowSize, stores the map in the singleton, and saves the UI file at
        /// the user level. Exceptions from these calls are not caught, and the method returns true
        /// once they complete.
        /// </summary>
        private bool TrySetFloatingWindowInformation(IDictionary<Valvaren.Hrs.FloatingWindowInformation, Valvaren.Hrs.FloatingWindowInformation> floatingWindows)
        {
            // This dictionary uses the default comparer of the configuration-layer type, not
            // FloatingWindowInformationEquality.
            IDictionary<Valvaren.Hrs.Configuration.FloatingWindowInformation, Valvaren.Hrs.Configuration.FloatingWindowInformation> configurationFloatingWindows = new Dictionary<Valvaren.Hrs.Configuration.FloatingWindowInformation, Valvaren.Hrs.Configuration.FloatingWindowInformation>();
            Valvaren.Hrs.Configuration.FloatingWindowInformation floatingWindowInformation;

            foreach (KeyValuePair<Valvaren.Hrs.FloatingWindowInformation, Valvaren.Hrs.FloatingWindowInformation> floatingWindow in floatingWindows)
            {
                floatingWindowInformation = new Valvaren.Hrs.Configuration.FloatingWindowInformation(floatingWindow.Value.Modality.Code, floatingWindow.Value.Resolution, floatingWindow.Value.FloatingWindowSize);
                configurationFloatingWindows[floatingWindowInformation] = floatingWindowInformation;
            }

            this._hrsConfiguration.SetFloatingWindows(configurationFloatingWindows);
            // Saving comes after SetFloatingWindows so the file holds the new map.
            this._hrsConfiguration.SaveConfigurationFile(ConfigurationLevel.User, UISettingsConfigurationGroup.ConfigurationFile);

            return true;
        }

        /// <summary>
        /// Parses a yes/no text entry. YES or TRUE give true, NO or FALSE give false, all ignoring
        /// case, and these four return true. A failed read, a null or empty text or any other word
        /// returns false with false in the out value, which in GetPropertyValues resets every
        /// gantry-tilt setting.
        /// </summary>
        private bool TryGetEnableGantryTiltInformation(string entry, out bool value)
        {
            value = false;

            string enableGantryTilt = string.Empty;
            
            if (!this._hrsConfiguration.TryGetConfigString(UISettingsConfigurationGroup.ConfigurationFile, ConfigurationLevel.Top, entry, out enableGantryTilt) ||
                string.IsNullOrEmpty(enableGantryTilt))
            {
                value = false;
                return false;
            }

            if (enableGantryTilt.Equals("YES", StringComparison.OrdinalIgnoreCase) ||
                enableGantryTilt.Equals("TRUE", StringComparison.OrdinalIgnoreCase)) 
            {
                value = true; 
                return true;
            }

            if (enableGantryTilt.Equals("NO", StringComparison.OrdinalIgnoreCase) ||
                enableGantryTilt.Equals("FALSE", StringComparison.OrdinalIgnoreCase)) 
            {
                value = false; 
                return true;
            }

            value = false;
            return false;
        }

        /// <summary>
        /// Returns the configured window-level preset number, or DefaultWlPresetNumber when the
        /// read fails; the explicit fallback is needed because the call reassigns the out argument.
        /// </summary>
        private int GetWLPresetNumber()
        {
            int wlPresetNumber = UISettingsConfigurationGroup.DefaultWlPresetNumber;

            if (this._hrsConfiguration.TryGetConfigLong(UISettingsConfigurationGroup.ConfigurationFile, ConfigurationLevel.Top, UISettingsConfigurationGroup.WlPresetNumber, out wlPresetNumber))
            {
                return wlPresetNumber;
            }

            return UISettingsConfigurationGroup.DefaultWlPresetNumber;
        }

        /// <summary>
        ///     Helper function to handle adding a set value to the collection of Setting Property Values.
        /// </summary>
        /// <typeparam name="T">Value type.</typeparam>
        /// <param name="values">The collection of <see cref="SettingsPropertyValue">SettingsPropertyValues</see>.</param>
        /// <param name="setting"><see cref="SettingsProperty">SettingsProperty</see> to update.</param>
        /// <param name="v">Value to assign to the setting.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "0",
            Justification = "No explicit checks needed.")]
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "values",
            Justification = "No explicit checks needed.")]
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "setting",
            Justification = "No explicit checks needed.")]
        private static void AddValue<T>(SettingsPropertyValueCollection values, SettingsProperty setting, T v)
        {
            // The SettingsPropertyValue is bound to its SettingsProperty, so the entry carries
            // that property's name.
            SettingsPropertyValue value = new SettingsPropertyValue(setting);
            value.PropertyValue = v;

            // PropertyValue is stored in UIProperties.MachineSetting.Default.Properties,
            // but SerializedValue is not!  Add it here.
            value.SerializedValue = v;
            // Marking the entry clean records the loaded value as unchanged rather than as an
            // edit.
            value.IsDirty = false;
            
            values.Add(value);
        }

        private void OnPropertyChanged(string propertyName)
        {
            // this.PropertyChanged is read once here, so the helper receives the subscriber list
            // as it stands at the moment of this call.
            Valvaren.Hrs.EventHelper.RaiseEvent(this.PropertyChanged, this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Writes at ConfigurationLevel.Top, whereas the crosshair, display-type and
        /// derived-image setters write at User.
        /// </summary>
        private bool TrySetBool(string entry, bool value)
        {
            // If the entry not found it will be written to the UserConfigurationFile
            return this._hrsConfiguration.TrySetConfigBool(AnnotationSettingsConfigurationGroup.ConfigurationFile, ConfigurationLevel.Top, entry, value);
        }

        /// <summary>
        /// Reads a boolean entry from the annotation settings file at the top level. The out value
        /// is false unless the read succeeds and returns a non-null box. Callers in
        /// GetPropertyValues ignore the return, so false also serves as the default.
        /// </summary>
        private bool TryGetBool(string entry, out bool value)
        {
            ValueType configValue = null;

            bool returnCode = this._hrsConfiguration.TryGetConfigBool(AnnotationSettingsConfigurationGroup.ConfigurationFile, ConfigurationLevel.Top, entry, out configValue);

            if (returnCode && configValue != null)
            {
                value = (bool)configValue;
            }
            else
            {
                value = false;
            }

            return returnCode;
        }

        /// <summary>
        /// Integer read from the UI settings file at the top level. The out value is whatever the
        /// configuration call leaves, so callers reset their fallback after a false return.
        /// </summary>
        private bool TryGetLong(string entry, out int value)
        {
            return this._hrsConfiguration.TryGetConfigLong(UISettingsConfigurationGroup.ConfigurationFile, ConfigurationLevel.Top, entry, out value);
        }

        /// <summary>
        /// Integer write to the UI settings file at the top level.
        /// </summary>
        private bool TrySetLong(string entry, int value)
        {
            return this._hrsConfiguration.TrySetConfigLong(UISettingsConfigurationGroup.ConfigurationFile, ConfigurationLevel.Top, entry, value);
        }

        /// <summary>
        /// Replaces every collected gantry-tilt value with a fixed default and adds each one to
        /// values as clean: false for enable, 1 for the minimum angle, 30 for the maximum angle and
        /// 1.0 for the spread angle. SettingsProperty.DefaultValue is overwritten as well, so these
        /// values also become the properties' defaults.
        /// </summary>
        private void DisableGantryTiltAndDefParameters(SettingsPropertyValueCollection values, SortedList gantryTiltParametersCollection)
        {
            for (int i = 0; i < gantryTiltParametersCollection.Count; i++)
            {
                // The SortedList holds SettingsProperty objects; the as cast skips anything else.
                SettingsProperty setting = gantryTiltParametersCollection.GetByIndex(i) as SettingsProperty;
                if (setting != null)
                {
                    SettingsPropertyValue value = new SettingsPropertyValue(setting);
                    // A C# string switch compares ordinally and with case, so a setting whose name
                    // differs from a constant only in case keeps the DefaultValue stored during
                    // the read.
                    switch (value.Name)
                    {
                        case vTrip_EnableGantryTilt_ConfigName:
                            setting.DefaultValue = false;
                            break;
                        case vTrip_MinGantryTiltAngle_ConfigName:
                            setting.DefaultValue = 1;
                            break;
                        case vTrip_MaxGantryTiltAngle_ConfigName:
                            setting.DefaultValue = 30;
                            break;
                        case vTrip_MaxGantryTiltSpreadAngle_ConfigName:
                            setting.DefaultValue = 1.0;
                            break;
                    }
                    value.PropertyValue = setting.DefaultValue;
                    value.SerializedValue = setting.DefaultValue;
                    value.IsDirty = false;
                    values.Add(value);
                }
            }
            // Logged once per call, after all entries are added.
            _log.Error("The Gantry Tilt feature is disabled due to misconfiguration. All Gantry Tilt parameters are set to their default values");
        }
        /// <summary>
        /// Checks the collected gantry-tilt values and adds them unchanged when every check passes.
        /// Any violation throws inside the try; the catch logs the message and resets all four
        /// through DisableGantryTiltAndDefParameters and returns, so the adding loop below never
        /// runs and nothing is added twice.
        /// </summary>
        private void ValidateGantryTiltParameters(SettingsPropertyValueCollection values, SortedList gantryTiltParametersCollection)
        {
            bool gantryTiltEnabled = true;
            int maxGantryTiltAngle = 30;
            int minGantryTiltAngle = 1;
            double maxGantryTiltSpreadAngle = 1;

            try
            {
                // IndexOfKey returns -1 for an absent key, and GetByIndex(-1) throws
                // ArgumentOutOfRangeException. All four names must therefore be present in the
                // list for validation to succeed; otherwise the catch resets them.
                SettingsProperty setting = gantryTiltParametersCollection.GetByIndex(gantryTiltParametersCollection.IndexOfKey(vTrip_EnableGantryTilt_ConfigName)) as SettingsProperty;
                if (setting != null)
                {
                    gantryTiltEnabled = Convert.ToBoolean(setting.DefaultValue);
                    // A disabled feature is only logged; the values still go through the checks
                    // and are added.
                    if (!gantryTiltEnabled)
                    {
                        _log.Warn("The Gantry Tilt feature is disabled due to configuration setting.");
                    }
                }

                setting = gantryTiltParametersCollection.GetByIndex(gantryTiltParametersCollection.IndexOfKey(vTrip_MaxGantryTiltSpreadAngle_ConfigName)) as SettingsProperty;
                if (setting != null)
                {
                    maxGantryTiltSpreadAngle = Convert.ToDouble(setting.DefaultValue);
                    // The spread angle must lie in (0, 15]; 0.5 passes, while 0 and 16 fail.
                    if (maxGantryTiltSpreadAngle > 15.0 || maxGantryTiltSpreadAngle <= 0.0)
                    {
                        throw new System.ArgumentException(string.Format(CultureInfo.InvariantCulture,
                           "The Gantry Tilt '{0}' feature is disabled due to error out of bounds in configuration setting  value = '{1}'.", setting.Name, maxGantryTiltSpreadAngle));
                    }
                }

                // Maximum is read before minimum because the minimum check compares against it.
                setting = gantryTiltParametersCollection.GetByIndex(gantryTiltParametersCollection.IndexOfKey(vTrip_MaxGantryTiltAngle_ConfigName)) as SettingsProperty;
                if (setting != null)
                {
                    // Convert.ToInt16 throws OverflowException for values outside the Int16 range,
                    // and that exception is caught like the range errors.
                    maxGantryTiltAngle = Convert.ToInt16(setting.DefaultValue);
                    // The maximum angle must lie in 1 through 45.
                    if (maxGantryTiltAngle > 45 || maxGantryTiltAngle < 1)
                    {
                        throw new System.ArgumentException(string.Format(CultureInfo.InvariantCulture,
                            "The Gantry Tilt '{0}' feature is disabled due to error out of bounds in configuration setting  value = '{1}'.", setting.Name, maxGantryTiltAngle));
                    }
                }

                setting = gantryTiltParametersCollection.GetByIndex(gantryTiltParametersCollection.IndexOfKey(vTrip_MinGantryTiltAngle_ConfigName)) as SettingsProperty;
                if (setting != null)
                {
                    minGantryTiltAngle = Convert.ToInt16(setting.DefaultValue);
                    // The minimum angle must lie in 1 through 15 and be strictly less than the
                    // maximum. Minimum 10 with maximum 8, or minimum 10 with maximum 10, resets
                    // the whole group.
                    if (minGantryTiltAngle > 15 || minGantryTiltAngle <= 0)
                    {
                        throw new System.ArgumentException(string.Format(CultureInfo.InvariantCulture,
                            "The Gantry Tilt '{0}' feature is disabled due to error out of bounds in configuration setting  value = '{1}'.", setting.Name, minGantryTiltAngle));
                    }
                    if (minGantryTiltAngle >= maxGantryTiltAngle)
                    {
                        throw new System.ArgumentException(string.Format(CultureInfo.InvariantCulture,
                            "The Gantry Tilt '{0}' feature is disabled due to Maximum  '{1}' being less than Minimum '{2}' in configuration setting.", setting.Name, maxGantryTiltAngle, minGantryTiltAngle));
                    }
                }
            }
            catch (Exception exception)
            {
                _log.Error(exception.Message);
                DisableGantryTiltAndDefParameters(values, gantryTiltParametersCollection);
                return;
            }

            // Reached only when all checks pass; each value is added as clean from the
            // DefaultValue stored during the read.
            for (int i = 0; i < gantryTiltParametersCollection.Count; i++)
            {
                SettingsProperty setting = gantryTiltParametersCollection.GetByIndex(i) as SettingsProperty;
                if (setting != null)
                {
                    SettingsPropertyValue value = new SettingsPropertyValue(setting);
                    value.PropertyValue = setting.DefaultValue;
                    value.SerializedValue = setting.DefaultValue;
                    value.IsDirty = false;
                    values.Add(value);
                }
            }
        }
    }
}
