/*
 * Exposes application configuration as a lazily created, weakly held singleton. Its typed getters
 * and setters turn booleans, integers, doubles, colors and enum choices into and out of the
 * strings handled by TryGetConfigString and TrySetConfigString. TryGetAnnnotationsSettings builds
 * a settings tree from keys named ANNOTATION.<tool>.<item> in the EMViewer file; most failed reads
 * log a warning and leave a fallback in place. SetAnnnotationsSettings writes the style part back
 * with matching setters. ProcessEvent turns a native change notice into ConfigurationChanged on
 * the calling thread, monitor notices go to the WPF dispatcher through ApplicationThread, and
 * Dispose releases the native wrappers in the readonly fields.
 */
using System;
using System.Collections.Generic;
using Valvaren.Hrs.CliUtils;
using msclr.com;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.ComponentModel;
using System.Windows.Threading;
using System.Threading;
using System.Globalization;
using System.Collections;
using System.Runtime.InteropServices;
using log4net;

namespace Valvaren.Hrs.Configuration
{
    public partial class HrsConfiguration : IDisposable
    {
        #region Constructors and Methods

        /// <summary>
        /// Double-checked lazy creation: the unlocked read serves the common case, and the second
        /// read inside the lock stops two threads that both saw null from building two instances.
        /// The local variable keeps a strong reference, so the instance cannot be collected between
        /// the check and the return. Because _instance is a WeakReference, the singleton can be
        /// collected once no caller holds it, and the next access then builds a new one and runs
        /// the constructor again.
        /// </summary>
        public static HrsConfiguration Instance
        {
            get
            {
                HrsConfiguration instance = (HrsConfiguration)_instance.Target;
                if (instance == null)
                {
                    lock(_syncLock)
                    {
                        instance = (HrsConfiguration)_instance.Target;
                        if (instance == null)
                        {
                            instance = new HrsConfiguration();
                            _instance.Target = instance;
                        }
                    }
                }
			    return instance;
            }
        }
        /// <summary>
        /// Starts with a null target, so the first Instance read always constructs. Being weak,
        /// this reference alone never keeps the singleton alive.
        /// </summary>
        private static WeakReference _instance = new System.WeakReference(null);
        // a private object with which to lock in the singleton instance
        private static readonly object _syncLock = new object();		
        private static ILog _log = LogManager.GetLogger(typeof(HrsConfiguration));

        // index ranges of the cervical, thoracic and lumbar entries in the spine label enumerations
        private const int CervicalFirstIndex = 0;
        /// <summary>
        /// The bounds are inclusive and the loops below use &lt;=, so the cervical, thoracic and
        /// lumbar ranges cover 7, 12 and 7 indices. Each index is cast to ConfigVertebraLabel or
        /// ConfigDiscLabel and named with Enum.GetName, so a lookup only finds labels whose numeric
        /// values fall in these ranges.
        /// </summary>
        private const int CervicalLastIndex = 6;
        private const int ThoracicFirstIndex = 7;
        private const int ThoracicLastIndex = 18;
        private const int LumbarFirstIndex = 19;
        private const int LumbarLastIndex = 25;

        /// <summary>
        /// Despite its name this takes an int, written as an invariant-culture decimal string (-42
        /// becomes "-42"), so the stored text never depends on the user's number format. A failed
        /// write is logged as a warning and reported as false.
        /// </summary>
        public bool TrySetConfigLong(string configFile, ConfigurationLevel configLevel, string variableName, int value)
        {
            string valueString = String.Format(CultureInfo.InvariantCulture, "{0}", value);
            if (!TrySetConfigString(configFile, configLevel, variableName, valueString))
            {
                _log.Warn(String.Format(CultureInfo.InvariantCulture, "Failed to save configuration variable {0}.", variableName));
                return false;
            }
            return true;
        }
        
        // need special Bool processing as CCT config system return weird values like 0xfffffff         
        private static string _boolYesString = "YES";
        private static string _boolNoString = "NO";
        /// <summary>
        /// Only YES and NO, in any letter case, count as booleans, and the result is a boxed bool.
        /// Any other stored text, such as "1" or "TRUE", makes the method return false with value
        /// left null, as does a failed string read.
        /// </summary>
        public bool TryGetConfigBool(string configFile, ConfigurationLevel configLevel, string variableName, out ValueType value)
        {
            value = null;
            string valueString = null;
            if (!TryGetConfigString(configFile, configLevel, variableName, out valueString))
            {
                return false;
            }
            if (String.Compare(valueString, _boolYesString, StringComparison.OrdinalIgnoreCase) == 0)
            {
                value = true;
            }
            else if (String.Compare(valueString, _boolNoString, StringComparison.OrdinalIgnoreCase) == 0)
            {
                value = false;
            }
            else
            {
                return false;
            }
            return true;

        }
        /// <summary>
        /// Unboxes value directly, so it must hold a bool: a boxed int throws InvalidCastException
        /// and null throws NullReferenceException. true is stored as YES and false as NO, the
        /// spellings TryGetConfigBool accepts.
        /// </summary>
        public bool TrySetConfigBool(string configFile, ConfigurationLevel configLevel, string variableName, ValueType value)
        {
            string valueString;
            if ((bool)value == true )
            {
                valueString = _boolYesString;
            }
            else
            {
                valueString = _boolNoString;
            }
            return TrySetConfigString(configFile, configLevel, variableName, valueString);
        }

        
        /// <summary>
        /// Parses with NumberStyles.AllowDecimalPoint only and en-US rules. So "0.75" reads as
        /// 0.75, but "-0.5", " 1.5", "1,000" and "1e3" are rejected, because signs, surrounding
        /// white space, group separators and exponents are not allowed. On any failure value stays
        /// null and false is returned.
        /// </summary>
        public bool TryGetConfigFloatingPoint(string configFile, ConfigurationLevel configLevel, string variableName, out ValueType value)
        {
            value = null;
            string valueString = null;
            if (!TryGetConfigString(configFile, configLevel, variableName, out valueString))
            {
                return false;
            }
            double valueDouble;
            if (!Double.TryParse(valueString, NumberStyles.AllowDecimalPoint, new CultureInfo("en-US"), out valueDouble))
            {
                return false;
            }
            value = valueDouble;
            return true;
        }

        // Appends the current language postfix (if any) to the variable name
        public bool TryGetLocalizedConfigVectorString(string configFile, ConfigurationLevel configLevel, string variableName, out string[] value)
        {
            // With a postfix P from CurrentLanguagePostfix, the key read is variableName followed
            // by P, and a null postfix reads the plain name. If the postfixed key is missing, the
            // plain name is not tried.
            string suffix = variableName;
              
            string localePostfix = CurrentLanguagePostfix();
            if ( localePostfix != null )
            {
                        suffix = suffix + localePostfix;
            }
            return TryGetConfigVectorString(configFile, configLevel, suffix, out value);
        }

        // Return an array of Strings based on a configuration family
        public unsafe string[] GetFamilyFileNames(SAL.IValvaRenSalSession* ipSession, string configFamily)
        {
            // A null session or family is logged and yields null instead of an array.
            if( (ipSession == null) || (configFamily == null) )
            {
                _log.Error(String.Format(CultureInfo.InvariantCulture, "-->HrsConfiguration::GetFamilyFileNames-Invalid Parameter"));
                return null;
            }
            
            // A successful call always returns exactly three entries, filled by
            // GetNameForConfigFile with indices 0, 1 and 2 in that order.
            string[] fileListNames = new string[3];
            
            for(int i=0; i<3; i++)
            {
                fileListNames[i] = GetNameForConfigFile(ipSession, configFamily, i);
            }
            
            return fileListNames;
        }
        
        // Allows for a getting a localized name for 3DPresets.xml
        public string GetLocalizedNameFor3DPresetsFile(string configParam, int configLevel)
        {
            if (configParam == null)
            {
                _log.Error(String.Format(CultureInfo.InvariantCulture, "-->HrsConfiguration::GetLocalizedNameForConfigFile-File Name null"));
                return null;
            }
            switch ((SAL.ConfigLevelEnum)configLevel)
            {
                case SAL.ConfigLevelEnum.CONFIG_LEVEL_USER:
                case SAL.ConfigLevelEnum.CONFIG_LEVEL_SITE:
                case SAL.ConfigLevelEnum.CONFIG_LEVEL_BASE:
                    string result = configParam;
                    if ((SAL.ConfigLevelEnum)configLevel == SAL.ConfigLevelEnum.CONFIG_LEVEL_USER)
                    {
                        string suffix = CurrentLanguagePostfix();
                        if (suffix != null)
                        {
                            result = configParam + suffix;
                        }
                    }
                    return result;
                default:
                    _log.Error(String.Format(CultureInfo.InvariantCulture, "-->HrsConfiguration::GetLocalizedNameForConfigFile-Invalid Config Level"));
                    return null;
            }
        }
        
        /// <summary>
        /// Its object parameter matches the WaitCallback signature, so it can be queued, for
        /// example through MtaThread.Execute. The argument must be a SaveRawConfigFileParams, or
        /// the cast throws InvalidCastException. A failed save is only logged, because there is no
        /// return value to carry it.
        /// </summary>
        public void SaveInMultithreaded(Object parameters)
        {
            if (parameters == null)
            {
                _log.Error(String.Format(CultureInfo.InvariantCulture, "-->HrsConfiguration::SaveInMultithreaded Parameters null"));
                return;
            }
            SaveRawConfigFileParams tempParams = (SaveRawConfigFileParams) parameters;
            if (!TrySaveConfigurationFile(tempParams.fileName, tempParams.stream))
            {
                _log.Error(String.Format(CultureInfo.InvariantCulture, "-->HrsConfiguration::SaveRawConfiguration cannot save {0}",tempParams.fileName));
            }
        }

        /// <summary>
        /// Like SaveInMultithreaded it fits WaitCallback, but its result goes back through the
        /// argument: the loaded streams are stored in the params object's streams field. A caller
        /// that runs it on another thread has to wait until it finishes, for example with
        /// synchronous execution, before reading that field.
        /// </summary>
        public void LoadInMultithreaded(Object parameters)
        {
            LoadRawConfigFileParams tempParams = (LoadRawConfigFileParams) parameters;
            tempParams.streams = TryLoadConfigurationFiles(tempParams.configNames);
        }  

        // Setting Floating Windows        
        public bool SetFloatingWindows(IDictionary<FloatingWindowInformation,FloatingWindowInformation> floatingWindows)
        { 
            foreach(KeyValuePair<FloatingWindowInformation,FloatingWindowInformation> floatingWindow in floatingWindows)
            {
                string resolutionName;
                // The int casts drop any fraction, so a resolution width of 1919.6 becomes 1919 in
                // both the key name and the orientation test.
                int width = (int) floatingWindow.Value.Resolution.Width;
                int height = (int) floatingWindow.Value.Resolution.Height;
                
                // Need to update the config file to reflect in HRSCore
                resolutionName = "landscape";
                // Orientation comes from the truncated sizes: equal sides give square, taller than
                // wide gives portrait, and anything else keeps the landscape value set above.
                if(height == width)
                {
                    resolutionName = "square";
                }
                else if(height > width)
                {
                    resolutionName = "portrait";
                }

                string configuration = String.Format(
                    CultureInfo.InvariantCulture, 
                    "ZOOM_WINDOW.SIZE.{0}.{1}.{2}x{3}", 
                    floatingWindow.Value.Modality,
                        resolutionName,width,height);

                object[] sizeParams = new object[2];
                sizeParams[0] = (int)floatingWindow.Value.Size.Width;
                sizeParams[1] = (int)floatingWindow.Value.Size.Height;
                // The object array is passed as the whole params argument list, so its two entries
                // fill {0} and {1}; 800 and 600 give 800x600.
                string sizeValue = String.Format(CultureInfo.InvariantCulture, "{0}x{1}", sizeParams);
                if (!TrySetConfigString("EMViewer", ConfigurationLevel.Top, configuration, sizeValue))
                {
                    _log.Warn(String.Format(CultureInfo.InvariantCulture, "Failed to save configuration variable {0}.", configuration));
                    return false;
                }
            }
            return true;
        }
        
        /// <summary>
        /// Always returns true: every failed sub-read is only logged, and the new settings object
        /// keeps whatever fallbacks the helpers leave in it. The out parameter is assigned first,
        /// so the caller gets the same object the following steps fill in. The style settings are
        /// filled through their object references. The cursor setting, measurement units and
        /// autosave flag are read into locals and assigned back afterwards.
        /// </summary>
        public bool TryGetAnnnotationsSettings(out AnnnotationsSettings annotationSettings)
        {
            AnnnotationsSettings newAnnotationSettigs = new AnnnotationsSettings();
            annotationSettings = newAnnotationSettigs;
            AnnnotationsStyleSettings styleSettings = newAnnotationSettigs.StyleSettings;
            if (!TryGetAnnnotationsStyleSettings(ref styleSettings))
            {
                _log.Warn(String.Format(CultureInfo.InvariantCulture, "Failed to get configuration variable {0}", "StyleSettings"));
            }
            AnnotationCursorSetting cursorSetting = newAnnotationSettigs.CursorSetting;
            if (!TryGetAnnotationCursorSetting(ref cursorSetting))
            {
                _log.Warn(String.Format(CultureInfo.InvariantCulture, "Failed to get configuration variable {0}", "CursorSetting"));
            }
            newAnnotationSettigs.CursorSetting = cursorSetting;
            SpineLabelSettings spineLabelSettings = newAnnotationSettigs.SpineLabelSettings;
            if (!TryGetAnnotationSpineLabelSettings(ref spineLabelSettings))
            {
                _log.Warn(String.Format(CultureInfo.InvariantCulture, "Failed to get configuration variable {0}", "SpineLabelSettings"));
            }
            // Starts from the enum's default value, which is what gets stored if
            // ANNOTATION.MEASURE_UNIT holds text other than mm or cm, because the reader then
            // leaves its ref argument unchanged.
            AnnotationMeasurementUnits measurementUnits = default(AnnotationMeasurementUnits);
            if (!TryGetAnnotationMeasurementUnitsSettings(ref measurementUnits))
            {
                _log.Warn(String.Format(CultureInfo.InvariantCulture, "Failed to get configuration variable {0}", "MeasurementUnitsSettings"));
            }
            newAnnotationSettigs.MeasurementUnits = measurementUnits;
            bool value = false;
            if (!TryGetAnnotationAutosaveAnnotationForAlreadyReportedStudies(ref value))
            {
                _log.Warn(String.Format(CultureInfo.InvariantCulture, "Failed to get configuration variable {0}", "AnnotationAutosaveAnnotationForAlreadyReportedStudies"));
            }            
            newAnnotationSettigs.AutosaveAnnotationForAlreadyReportedStudies = value;

            // Site is tried before Base, so a site value overrides the base one. The fallback is
            // set again in the failure branch because each failed TryGetConfigLong call has
            // already overwritten number through its out parameter. Example: site missing and base
            // 3 gives 3; both missing gives 1.
            int number = 1;
            if (!TryGetConfigLong("EMViewer", ConfigurationLevel.Site, String.Format(CultureInfo.InvariantCulture, "ANNOTATION.MEASURE_PRECISION"), out number) &&
                !TryGetConfigLong("EMViewer", ConfigurationLevel.Base, String.Format(CultureInfo.InvariantCulture, "ANNOTATION.MEASURE_PRECISION"), out number))
            {
                _log.Warn(String.Format(CultureInfo.InvariantCulture, "Failed to get configuration variable {0}", "ANNOTATION.MEASURE_PRECISION"));
                number = 1;
            }
            newAnnotationSettigs.MeasurementPrecision = number;

            // Same Site-then-Base lookup as the precision, with 5 as the fallback for the text
            // label distance.
            number = 5;
            if (!TryGetConfigLong("EMViewer", ConfigurationLevel.Site, String.Format(CultureInfo.InvariantCulture, "ANNOTATION.TEXT_LABEL_DISTANCE"), out number) &&
                !TryGetConfigLong("EMViewer", ConfigurationLevel.Base, String.Format(CultureInfo.InvariantCulture, "ANNOTATION.TEXT_LABEL_DISTANCE"), out number))
            {
                _log.Warn(String.Format(CultureInfo.InvariantCulture, "Failed to get configuration variable {0}", "ANNOTATION.TEXT_LABEL_DISTANCE"));
                number = 5;
            }
            newAnnotationSettigs.TextLabelDistance = number;

            // Same lookup for ANNOTATION.DETECTION, whose value is stored as HandleRadius, with 2
            // as the fallback.
            number = 2;
            if (!TryGetConfigLong("EMViewer", ConfigurationLevel.Site, String.Format(CultureInfo.InvariantCulture, "ANNOTATION.DETECTION"), out number) &&
               !TryGetConfigLong("EMViewer", ConfigurationLevel.Base, String.Format(CultureInfo.InvariantCulture, "ANNOTATION.DETECTION"), out number))
            {
                _log.Warn(String.Format(CultureInfo.InvariantCulture, "Failed to get configuration variable {0}", "ANNOTATION.DETECTION"));
                number = 2;
            }
            newAnnotationSettigs.HandleRadius = number;

            // Goes through TryGetConfigFloatingPoint, so its en-US, decimal-point-only parsing
            // applies. A site value of "0.75" gives 0.75, while an unparseable site value moves on
            // to Base and then to 0.5. resultDouble is reset in the failure branch because the
            // failed reads leave it null, and unboxing null below would throw.
            const double defaultValue = 0.5;            
            ValueType resultDouble = defaultValue;
            if (!TryGetConfigFloatingPoint("EMViewer", ConfigurationLevel.Site, String.Format(CultureInfo.InvariantCulture, "ANNOTATION.THICKNESS_SENSITIVITY"), out resultDouble) &&
               !TryGetConfigFloatingPoint("EMViewer", ConfigurationLevel.Base, String.Format(CultureInfo.InvariantCulture, "ANNOTATION.THICKNESS_SENSITIVITY"), out resultDouble))
            {
                _log.Warn(String.Format(CultureInfo.InvariantCulture, "Failed to get configuration variable {0}", "ANNOTATION.THICKNESS_SENSITIVITY"));
                resultDouble = defaultValue;
            }
            newAnnotationSettigs.ThicknessSensitivity = (double)resultDouble;

            return true;
        }

        /// <summary>
        /// Writes only the style part: cursor, spine label, measurement unit, precision and the
        /// other values in the object are not saved here. Returns false as soon as the style writer
        /// reports a failure, by which point some tools may already be written.
        /// </summary>
        public bool SetAnnnotationsSettings(AnnnotationsSettings annnotationsSettings)
        {
            if (!TrySetAnnnotationsStyleSettings(annnotationsSettings.StyleSettings))
            {
                return false;
            }
            return true;
        }
        
        public string Username
        {
            get
            {
                return _username;
            }
        }
        
        /// <summary>
        /// Built on the first read by InitializeActiveModalities and then cached in
        /// _activeModalities. The cached list itself is returned, so a change made by one caller is
        /// seen by every later caller. If initialization leaves the field null, the next read tries
        /// again.
        /// </summary>
        public List<string> ActiveModalities
        {
            get
            {
                if (_activeModalities == null)
                {
                    InitializeActiveModalities();
                }
                return _activeModalities;
            }
        }

        #endregion Constructors and Methods

        #region Private Helpers        

        /// <summary>
        /// The object parameter fits WaitCallback and is ignored. SAL configuration is set up
        /// before monitor configuration.
        /// </summary>
        private void Initialize(Object param)
        {
            InitializeSalConfiguration();
            InitializeMonitorConfiguration();
        }

        /// <summary>
        /// Any level other than the four named ones keeps the initial CONFIG_LEVEL_USER. This is
        /// not the exact inverse of SalConfigLevelToConfigurationLevel, which sends unknown levels
        /// to Top.
        /// </summary>
        private static SAL.ConfigLevelEnum ConfigurationLevelToSalConfigLevel(ConfigurationLevel level)
        {
            SAL.ConfigLevelEnum salLevel = SAL.ConfigLevelEnum.CONFIG_LEVEL_USER;
            if (level == ConfigurationLevel.User)
            {
                salLevel = SAL.ConfigLevelEnum.CONFIG_LEVEL_USER;
            }
            else if (level == ConfigurationLevel.Site)
            {
                salLevel = SAL.ConfigLevelEnum.CONFIG_LEVEL_SITE;
            }
            else if (level == ConfigurationLevel.Base)
            {
                salLevel = SAL.ConfigLevelEnum.CONFIG_LEVEL_BASE;
            }
            else if (level == ConfigurationLevel.Top)
            {
                salLevel = SAL.ConfigLevelEnum.CONFIG_LEVEL_TOP;
            }
            return salLevel;
        }

        /// <summary>
        /// User, site and base map one to one; every other SAL level, CONFIG_LEVEL_TOP included,
        /// becomes ConfigurationLevel.Top.
        /// </summary>
        private static ConfigurationLevel SalConfigLevelToConfigurationLevel(SAL.ConfigLevelEnum level)
        {
            switch (level)
            {
                case SAL.ConfigLevelEnum.CONFIG_LEVEL_USER:
                    return ConfigurationLevel.User;

                case SAL.ConfigLevelEnum.CONFIG_LEVEL_SITE:
                    return ConfigurationLevel.Site;

                case SAL.ConfigLevelEnum.CONFIG_LEVEL_BASE:
                    return ConfigurationLevel.Base;

                default:
                    return ConfigurationLevel.Top;
            }
        }

        // configuration changed sink
        public unsafe void ProcessEvent(ATL.CComBSTR * configurationFile, SAL.ConfigLevelEnum configLevel, ATL.CComBSTR * configurationGroup)
        {
            ConfigurationLevel copyConfigLevel;
            switch (configLevel)
            {
                case SAL.ConfigLevelEnum.CONFIG_LEVEL_USER:
                    copyConfigLevel = ConfigurationLevel.User;
                    break;
                    
                case SAL.ConfigLevelEnum.CONFIG_LEVEL_SITE:
                    copyConfigLevel = ConfigurationLevel.Site;
                    break;
                    
                case SAL.ConfigLevelEnum.CONFIG_LEVEL_BASE:
                    copyConfigLevel = ConfigurationLevel.Base;
                    break;
                    
                default:
                    copyConfigLevel = ConfigurationLevel.Top;
                    break;
            }
            // The BSTR pointer is read from the first pointer-sized field of the CComBSTR wrapper.
            // Marshal.PtrToStringBSTR throws on a zero pointer, so a zero pointer is turned into a
            // null string, and handlers must accept null file or group names.
            IntPtr groupPointer = *(IntPtr*)configurationGroup;
            string configurationGroupAsString = (groupPointer == IntPtr.Zero) ? null : Marshal.PtrToStringBSTR(groupPointer);
            IntPtr filePointer = *(IntPtr*)configurationFile;
            string configurationFileAsString = (filePointer == IntPtr.Zero) ? null : Marshal.PtrToStringBSTR(filePointer);
            HrsConfigurationEventArgs eventArgs = new HrsConfigurationEventArgs(configurationFileAsString, copyConfigLevel, configurationGroupAsString);
            OnConfigurationChanged(eventArgs);
        }

        public event EventHandler<HrsConfigurationEventArgs> ConfigurationChanged;
        /// <summary>
        /// Raises ConfigurationChanged with this configuration as sender; with no subscribers
        /// nothing happens.
        /// </summary>
        protected virtual void OnConfigurationChanged(HrsConfigurationEventArgs e)
        {
            if (ConfigurationChanged != null)
                ConfigurationChanged(this,e);
        }

        // Monitor configuration changes handlers
        public void ProcessUpdateMonitorsEvent()
        {            
            ApplicationThread.FunctionInvoke function = new ApplicationThread.FunctionInvoke(OnMonitorsChanged);
            ApplicationThread.Execute(ApplicationThread.InvocationMode.Asynchronous, DispatcherPriority.Normal, function, null);
        }

        /// <summary>
        /// The boxed value travels as the single element of args, and OnOneMonitorChanged receives
        /// that array. The deferral only happens off the dispatcher thread: on it,
        /// ApplicationThread.Execute calls the handler before returning.
        /// </summary>
        public void ProcessUpdateOneMonitorEvent(ValueType value)
        {
            object[] args = new object[1] {value};
            // Executed asynchronously instead of immediately, so the caller's stack is in a state where
            // the monitors of a following refresh can still map to the monitors of the first one.
            ApplicationThread.FunctionInvoke function = new ApplicationThread.FunctionInvoke(OnOneMonitorChanged);
            ApplicationThread.Execute(ApplicationThread.InvocationMode.Asynchronous, DispatcherPriority.Normal, function, args);
        }

        public event EventHandler<EventArgs> MonitorsChanged;
        /// <summary>
        /// The delegate is copied to a local before the null test, so the check and the call use
        /// the same set of subscribers. args is not used, and a new EventArgs is made for every
        /// call.
        /// </summary>
        protected virtual void OnMonitorsChanged(Object[] args)
        {
            EventHandler<EventArgs> handler = MonitorsChanged;
            EventArgs eventArgs = new EventArgs();
            if (handler != null)
                handler(this, eventArgs);
        }
        public event EventHandler<PropertyChangedEventArgs> MonitorUpdated;
        #endregion Private Helpers

        public void Noop() 
        { 
        
        } 

        #region IDisposable Members

        /// <summary>
        /// Each Dispose call sits in the finally block of the one before it, so every wrapper is
        /// still released if an earlier Dispose throws. The order is _siMonitorManager2,
        /// _siMonitorManager, _salServer, _salSession, _salConfigManager, _monitorEventListener,
        /// then _salEventListener. If several throw, the exception from the last failing call is
        /// the one that propagates, because an exception thrown in a finally block replaces the one
        /// already in flight.
        /// </summary>
        protected virtual void Dispose(bool disposing) 
        { 
	        if ( disposing ) 
            { 
		        try
                {
                    _siMonitorManager2.Dispose();
		        }
		        finally
                {
		            try
                    {
                        _siMonitorManager.Dispose();
		            }
		            finally
                    {
		                try
                        {
                            _salServer.Dispose();
		                }
		                finally
                        {
		                    try
                            {
                                _salSession.Dispose();
		                    }
		                    finally
                            {
		                        try
                                {
                                    _salConfigManager.Dispose();
		                        }
		                        finally
                                {
		                            try
                                    {
                                        _monitorEventListener.Dispose();
		                            }
		                            finally
                                    {
                                        _salEventListener.Dispose();
		                            }
		                        }
		                    }
		                }
		            }
		        }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }	

        #endregion

        /// <summary>
        /// Native wrappers this instance owns. Being readonly, they can only be assigned in a
        /// constructor, and Dispose releases all seven.
        /// </summary>
        private readonly ConfigurationEventListener _salEventListener;
        private readonly MonitorInfoEventListener _monitorEventListener;
        private readonly SalConfigSupportManagerPtr _salConfigManager;
        private readonly ValvaRenSalSessionPtr _salSession;
        private readonly ValvaRenSalServerPtr _salServer;
        private readonly RenterixSIDisplayAreaInfoManagerPtr _siMonitorManager;
        private readonly MonitorInfoEventSource _siMonitorManager2;
        private string _username;
        /// <summary>
        /// Stays null until the first ActiveModalities read.
        /// </summary>
        private List<string> _activeModalities;
        #region Local Preferences
        /// <summary>
        /// Fills each tool's settings object in place: the locals hold references to the objects
        /// inside settings, so nothing needs copying back. Every failure is only logged and the
        /// method returns true. The reading order differs from TrySetAnnnotationsStyleSettings,
        /// which writes ellipse settings last.
        /// </summary>
        private bool TryGetAnnnotationsStyleSettings(ref AnnnotationsStyleSettings settings)
        {
            DistanceAnnotationSettings distanceSettings = settings.DistanceSettings;
            if (!TryGetDistanceSettings(ref distanceSettings))
            {
                _log.Warn(String.Format(CultureInfo.InvariantCulture, "Failed to get configuration variable {0}", "DistanceSettings"));
            }
            AngleAnnotationSettings angelSettings = settings.AngelSettings;
            if (!TryGetAngelSettings(ref angelSettings))
            {
                _log.Warn(String.Format(CultureInfo.InvariantCulture, "Failed to get configuration variable {0}", "AngleSettings"));
            }
            CobbAngleAnnotationSettings cobbAngleSettings = settings.CobbAngleSettings;
            if (!TryGetCobbAngleSettings(ref cobbAngleSettings))
            {
                _log.Warn(String.Format(CultureInfo.InvariantCulture, "Failed to get configuration variable {0}", "CobbAngleSettings"));
            }
            EllipticalRoiAnnotationSettings ellipticalRoiSettings = settings.EllipticalRoiSettings;
            if (!TryGetEllipticalRoiSettings(ref ellipticalRoiSettings))
            {
                _log.Warn(String.Format(CultureInfo.InvariantCulture, "Failed to get configuration variable {0}", "EllipticalRoiSettings"));
            }
            PointAnalysisAnnotationSettings pointAnalysisSettings = settings.PointAnalysisSettings;
            if (!TryGetPointAnalysisSettings(ref pointAnalysisSettings))
            {
                _log.Warn(String.Format(CultureInfo.InvariantCulture, "Failed to get configuration variable {0}", "PointAnalysisSettings"));
            }
            ArrowAnnotationSettings arrowSettings = settings.ArrowSettings;
            if (!TryGetArrowSettings(ref arrowSettings))
            {
                _log.Warn(String.Format(CultureInfo.InvariantCulture, "Failed to get configuration variable {0}", "ArrowSettings"));
            }
            TextAnnotationSettings textSettings = settings.TextSettings;
            if (!TryGetTextSettings(ref textSettings))
            {
                _log.Warn(String.Format(CultureInfo.InvariantCulture, "Failed to get configuration variable {0}", "TextSettings"));
            }
            EllipseAnnotationSettings ellipseSettings = settings.EllipseSettings;
            if (!TryGetEllipseSettings(ref ellipseSettings))
            {
                _log.Warn(String.Format(CultureInfo.InvariantCulture, "Failed to get configuration variable {0}", "EllipseSettings"));
            }
            VertebraLabelAnnotationStyleSettings vertebraLabelStyleSettings = settings.VertebraLabelStyleSettings;
            if (!TryGetVertebraLabelStyleSettings(ref vertebraLabelStyleSettings))
            {
                _log.Warn(String.Format(CultureInfo.InvariantCulture, "Failed to get configuration variable {0}", "VertebraLabelStyleSettings"));
            }
            DiscLabelAnnotationStyleSettings discLabelStyleSettings = settings.DiscLabelStyleSettings;
            if (!TryGetDiscLabelStyleSettings(ref discLabelStyleSettings))
            {
                _log.Warn(String.Format(CultureInfo.InvariantCulture, "Failed to get configuration variable {0}", "DiscLabelStyleSettings"));
            }
            return true;
        }
        
        /// <summary>
        /// testSettings refers to the same object as settings, so the common fields it receives
        /// land in the distance settings. DISTANCE reads all four common keys, then PLACE_MEASURE
        /// with Start as fallback and TYPE with Line as fallback. A missing or unrecognised key
        /// keeps the fallback, which is then assigned.
        /// </summary>
        private bool TryGetDistanceSettings(ref DistanceAnnotationSettings settings)
        {
            string toolName = "DISTANCE";
            CommonAnnotationSettings testSettings = settings;
            if (!TryGetCommonAnnotationToolConfigSettings(toolName, ref testSettings, true, true, true, true))
            {
                _log.Warn(String.Format(CultureInfo.InvariantCulture, "Failed to get configuration variable {0}", "DISTANCE-CommonAnnotationToolConfigSettings"));
            }

            MeasurementPositionSetting positionMeasurementPosition = MeasurementPositionSetting.Start;
            if (!TryGetAnnotationToolConfigMeasurementPosition(toolName, "PLACE_MEASURE", ref positionMeasurementPosition))
            {
                _log.Warn(String.Format(CultureInfo.InvariantCulture, "Failed to get configuration variable {0}", "DISTANCE.PLACE_MEASURE"));
            }
            settings.Position = positionMeasurementPosition;
            MeasurementStyleSetting typeMeasurementStyle = MeasurementStyleSetting.Line;
            if (!TryGetAnnotationToolConfigMeasurementStyle(toolName, "TYPE", ref typeMeasurementStyle))
            {
                _log.Warn(String.Format(CultureInfo.InvariantCulture, "Failed to get configuration variable {0}", "DISTANCE.TYPE"));
            }
            settings.Style = typeMeasurementStyle;

            return true;
        }

        /// <summary>
        /// Position falls back to Start when PLACE_MEASURE is missing or unrecognised, not to the
        /// Vertex value the AngleAnnotationSettings constructor sets, because the fallback is
        /// assigned in every case.
        /// </summary>
        private bool TryGetAngelSettings(ref AngleAnnotationSettings settings)
        {
            string toolName = "ANGLE";
            CommonAnnotationSettings testSettings = settings;
            if (!TryGetCommonAnnotationToolConfigSettings(toolName, ref testSettings, true, true, true, true))
            {
                _log.Warn(String.Format(CultureInfo.InvariantCulture, "Failed to get configuration variable {0}", "ANGLE-CommonAnnotationToolConfigSettings"));
            }

            MeasurementPositionSetting positionMeasurementPosition = MeasurementPositionSetting.Start;
            if (!TryGetAnnotationToolConfigMeasurementPosition(toolName, "PLACE_MEASURE", ref positionMeasurementPosition))
            {
                _log.Warn(String.Format(CultureInfo.InvariantCulture, "Failed to get configuration variable {0}", "ANGLE.PLACE_MEASURE"));
            }
            settings.Position = positionMeasurementPosition;
            return true;
        }

        /// <summary>
        /// Cobb angles have only the four common keys under COBB.
        /// </summary>
        private bool TryGetCobbAngleSettings(ref CobbAngleAnnotationSettings settings)
        {
            string toolName = "COBB";
            CommonAnnotationSettings testSettings = settings;
            if (!TryGetCommonAnnotationToolConfigSettings(toolName, ref testSettings, true, true, true, true))
            {
                _log.Warn(String.Format(CultureInfo.InvariantCulture, "Failed to get configuration variable {0}", "COBB-CommonAnnotationToolConfigSettings"));
            }
            return true;
        }
                
        /// <summary>
        /// ROI skips THICKNESS, so Thickness is set to the helper's fallback of 1. Each of the five
        /// statistics flags falls back to true when its key is missing or not YES or NO. That turns
        /// Area and Perimeter on even though the class constructor leaves them off.
        /// </summary>
        private bool TryGetEllipticalRoiSettings(ref EllipticalRoiAnnotationSettings settings)
        {
            string toolName = "ROI";
            CommonAnnotationSettings testSettings = settings;
            if (!TryGetCommonAnnotationToolConfigSettings(toolName, ref testSettings, true, true, false, true))
            {
                _log.Warn(String.Format(CultureInfo.InvariantCulture, "Failed to get configuration variable {0}", "ROI-CommonAnnotationToolConfigSettings"));
            }

            bool average = true;
            if (!TryGetAnnotationToolConfigBool(toolName, "AVERAGE", ref average))
            {
                _log.Warn(String.Format(CultureInfo.InvariantCulture, "Failed to get configuration variable {0}", "ROI.AVERAGE"));
            }
            settings.Average = average;
            bool minMax = true;
            if (!TryGetAnnotationToolConfigBool(toolName, "MIN_MAX", ref minMax))
            {
                _log.Warn(String.Format(CultureInfo.InvariantCulture, "Failed to get configuration variable {0}", "ROI.MIN_MAX"));
            }
            settings.MinMax = minMax;
            bool stdDev = true;
            if (!TryGetAnnotationToolConfigBool(toolName, "STD_DEV", ref stdDev))
            {
                _log.Warn(String.Format(CultureInfo.InvariantCulture, "Failed to get configuration variable {0}", "ROI.STD_DEV"));
            }
            settings.StdDev = stdDev;
            bool area = true;
            if (!TryGetAnnotationToolConfigBool(toolName, "AREA", ref area))
            {
                _log.Warn(String.Format(CultureInfo.InvariantCulture, "Failed to get configuration variable {0}", "ROI.AREA"));
            }
            settings.Area = area;
            bool perimeter = true;
            if (!TryGetAnnotationToolConfigBool(toolName, "PERIMETER", ref perimeter))
            {
                _log.Warn(String.Format(CultureInfo.InvariantCulture, "Failed to get configuration variable {0}", "ROI.PERIMETER"));
            }
            settings.Perimeter = perimeter;
            return true;
        }

        /// <summary>
        /// POINT reads only COLOR and FONT_SIZE. Because PERSISTENT and THICKNESS are skipped,
        /// Persistant becomes false and Thickness 1 whatever they were before.
        /// </summary>
        private bool TryGetPointAnalysisSettings(ref PointAnalysisAnnotationSettings settings)
        {
            string toolName = "POINT";
            CommonAnnotationSettings testSettings = settings;
            if (!TryGetCommonAnnotationToolConfigSettings(toolName, ref testSettings, false, true, false, true))
            {
                _log.Warn(String.Format(CultureInfo.InvariantCulture, "Failed to get configuration variable {0}", "POINT-CommonAnnotationToolConfigSettings"));
            }
            return true;
        }

        /// <summary>
        /// ARROW reads all four common keys, then PLACE_ARROWHEAD with Start as fallback and
        /// SHOW_TEXT with true as fallback.
        /// </summary>
        private bool TryGetArrowSettings(ref ArrowAnnotationSettings settings)
        {
            string toolName = "ARROW";
            CommonAnnotationSettings testSettings = settings;
            if (!TryGetCommonAnnotationToolConfigSettings(toolName, ref testSettings, true, true, true, true))
            {
                _log.Warn(String.Format(CultureInfo.InvariantCulture, "Failed to get configuration variable {0}", "ARROW-CommonAnnotationToolConfigSettings"));
            }

            ArrowHeadPositionSetting positionArrowHeadPosition = ArrowHeadPositionSetting.Start;
            if (!TryGetAnnotationToolConfigArrowheadPosition(toolName, "PLACE_ARROWHEAD", ref positionArrowHeadPosition))
            {
                _log.Warn(String.Format(CultureInfo.InvariantCulture, "Failed to get configuration variable {0}", "ARROW.PLACE_ARROWHEAD"));
            }
            settings.Position = positionArrowHeadPosition;
            bool showText = true;
            if (!TryGetAnnotationToolConfigBool(toolName, "SHOW_TEXT", ref showText))
            {
                _log.Warn(String.Format(CultureInfo.InvariantCulture, "Failed to get configuration variable {0}", "ARROW.SHOW_TEXT"));
            }
            settings.ShowText = showText;
            return true;
        }

        /// <summary>
        /// TEXT, like ROI and the two spine label tools, reads every common key except THICKNESS,
        /// so its Thickness ends up 1.
        /// </summary>
        private bool TryGetTextSettings(ref TextAnnotationSettings settings)      
        {
            string toolName = "TEXT";
            CommonAnnotationSettings testSettings = settings;
            if (!TryGetCommonAnnotationToolConfigSettings(toolName, ref testSettings, true, true, false, true))
            {
                _log.Warn(String.Format(CultureInfo.InvariantCulture, "Failed to get configuration variable {0}", "TEXT-CommonAnnotationToolConfigSettings"));
            }
            return true;
        }
        
        private bool TryGetVertebraLabelStyleSettings(ref VertebraLabelAnnotationStyleSettings settings)
        {
            // The tool name contains a dot, so the keys read have forms such as
            // ANNOTATION.SPINE.VERTEBRAE.COLOR.
            string toolName = "SPINE.VERTEBRAE";
            CommonAnnotationSettings testSettings = settings;
            if (!TryGetCommonAnnotationToolConfigSettings(toolName, ref testSettings, true, true, false, true))
            {
                _log.Warn(String.Format(CultureInfo.InvariantCulture, "Failed to get configuration variable {0}", "SPINE.VERTEBRAE-CommonAnnotationToolConfigSettings"));
            }
            return true;
        }

        private bool TryGetDiscLabelStyleSettings(ref DiscLabelAnnotationStyleSettings settings)
        {
            // Disc labels use SPINE.DISK, giving keys such as ANNOTATION.SPINE.DISK.FONT_SIZE.
            string toolName = "SPINE.DISK";
            CommonAnnotationSettings testSettings = settings;
            if (!TryGetCommonAnnotationToolConfigSettings(toolName, ref testSettings, true, true, false, true))
            {
                _log.Warn(String.Format(CultureInfo.InvariantCulture, "Failed to get configuration variable {0}", "SPINE.DISK-CommonAnnotationToolConfigSettings"));
            }
            return true;
        }
        
        /// <summary>
        /// ELLIPSE reads all four common keys, then SHOW_TEXT with true as fallback.
        /// </summary>
        private bool TryGetEllipseSettings(ref EllipseAnnotationSettings settings)
        {
            string toolName = "ELLIPSE";
            CommonAnnotationSettings testSettings = settings;
            if (!TryGetCommonAnnotationToolConfigSettings(toolName, ref testSettings, true, true, true, true))
            {
                _log.Warn(String.Format(CultureInfo.InvariantCulture, "Failed to get configuration variable {0}", "ELLIPSE-CommonAnnotationToolConfigSettings"));
            }

            bool showText = true;
            if (!TryGetAnnotationToolConfigBool(toolName, "SHOW_TEXT", ref showText))
            {
                _log.Warn(String.Format(CultureInfo.InvariantCulture, "Failed to get configuration variable {0}", "ELLIPSE.SHOW_TEXT"));
            }
            settings.ShowText = showText;
            return true;
        }
        
        /// <summary>
        /// Each flag decides whether a key is read, but all four fields are always assigned. A
        /// skipped or missing key therefore replaces the object's value with this method's
        /// fallback: false for Persistant, black for the color, 1 for Thickness and 14 for
        /// FontSize. The &amp;&amp; short-circuit means a skipped key is neither read nor logged.
        /// Example: ROI passes hasThickness false, so only ANNOTATION.ROI.PERSISTENT, COLOR and
        /// FONT_SIZE are read and Thickness becomes 1.
        /// </summary>
        private bool TryGetCommonAnnotationToolConfigSettings(string toolName, ref CommonAnnotationSettings settings, bool hasPersistant, bool hasColor, bool hasThickness, bool hasFontSize)
        {
            bool value = false;
            if (hasPersistant == true && !TryGetAnnotationToolConfigBool(toolName, "PERSISTENT", ref value))
            {
                _log.Warn(String.Format(CultureInfo.InvariantCulture, "Failed to get configuration variable {0}", "ANNOTATION.PERSISTENT"));
            }            
            settings.Persistant = value;
            
            Color color = Colors.Black;
            if (hasColor == true && !TryGetAnnotationToolConfigColor(toolName, "COLOR", ref color))
            {
                _log.Warn(String.Format(CultureInfo.InvariantCulture, "Failed to get configuration variable {0}", "ANNOTATION.COLOR"));
            }
            settings.ForegroundColor = color;

            int number = 1;
            if (hasThickness == true && !TryGetAnnotationToolConfigInt(toolName, "THICKNESS", ref number))
            {
                _log.Warn(String.Format(CultureInfo.InvariantCulture, "Failed to get configuration variable {0}", "ANNOTATION.THICKNESS"));
            }
            settings.Thickness = number;

            int size = 14;
            if (hasFontSize == true && !TryGetAnnotationToolConfigInt(toolName, "FONT_SIZE", ref size))
            {
                _log.Warn(String.Format(CultureInfo.InvariantCulture, "Failed to get configuration variable {0}", "ANNOTATION.FONT_SIZE"));
            }
            settings.FontSize = size;

            return true;
        }

        /// <summary>
        /// Builds the key ANNOTATION.&lt;tool&gt;.&lt;item&gt;, for example ANNOTATION.ROI.AREA for
        /// ROI and AREA, and reads it from the EMViewer file. On failure, including stored text
        /// other than YES or NO, value is left as the caller passed it, which is how the callers'
        /// fallbacks survive.
        /// </summary>
        private bool TryGetAnnotationToolConfigBool(string toolName, string configuration, ref bool value)
        {
            ValueType resultBool = null;
            // $$b2fn../hrscore.rc.hce looks in Top for this                
            string name = String.Format(CultureInfo.InvariantCulture, "ANNOTATION.{0}.{1}", toolName, configuration);
            if (!TryGetConfigBool("EMViewer", ConfigurationLevel.Top, name, out resultBool))
            {
                return false;
            }
            value = (bool)resultBool;
            return true;
        }

        /// <summary>
        /// Accepts eight color names, and anything else returns false with value untouched. GREEN
        /// maps to Colors.Lime, the full-intensity green, and TrySetAnnotationToolConfigColor maps
        /// Lime back to GREEN, so a read then a write keeps the same text.
        /// </summary>
        private bool TryGetAnnotationToolConfigColor(string toolName, string configuration, ref Color value)
        {
            string resultString = null;
            // $$b2fn../hrscore.rc.hce looks in Top for this                
            string name = String.Format(CultureInfo.InvariantCulture, "ANNOTATION.{0}.{1}", toolName, configuration);
            resultString = null;
            if (!TryGetConfigString("EMViewer", ConfigurationLevel.Top, name, out resultString))
            {
                return false;
            }
            // Upper-casing first lets the ordinal comparisons below match "red", "Red" and "RED"
            // alike.
            resultString = resultString.ToUpper(CultureInfo.CurrentCulture);
            if (String.Compare(resultString, "BLACK", StringComparison.Ordinal) == 0)
            {
                value = Colors.Black;
            }
            else if (String.Compare(resultString, "BLUE", StringComparison.Ordinal) == 0)
            {
                value = Colors.Blue;
            }
            else if (String.Compare(resultString, "CYAN", StringComparison.Ordinal) == 0)
            {
                value = Colors.Cyan;
            }
            else if (String.Compare(resultString, "GREEN", StringComparison.Ordinal) == 0)
            {
                value = Colors.Lime;
            }
            else if (String.Compare(resultString, "MAGENTA", StringComparison.Ordinal) == 0)
            {
                value = Colors.Magenta;
            }
            else if (String.Compare(resultString, "RED", StringComparison.Ordinal) == 0)
            {
                value = Colors.Red;
            }
            else if (String.Compare(resultString, "WHITE", StringComparison.Ordinal) == 0)
            {
                value = Colors.White; 
            }
            else if (String.Compare(resultString, "YELLOW", StringComparison.Ordinal) == 0)
            {
                value = Colors.Yellow; 
            }
            else
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads through TryGetConfigLong; on failure value keeps the caller's fallback.
        /// </summary>
        private bool TryGetAnnotationToolConfigInt(string toolName, string configuration, ref int value)
        {
            int resultInt;
            // $$b2fn../hrscore.rc.hce looks in Top for this                
            string name = String.Format(CultureInfo.InvariantCulture, "ANNOTATION.{0}.{1}", toolName, configuration);
            if (!TryGetConfigLong("EMViewer", ConfigurationLevel.Top, name, out resultInt))
            {
                return false;
            }
            value = (int)resultInt;
            return true;
        }

        /// <summary>
        /// START, VERTEX or END in any letter case; other text returns false with value unchanged.
        /// </summary>
        private bool TryGetAnnotationToolConfigMeasurementPosition(string toolName, string configuration, ref MeasurementPositionSetting value)
        {
            string resultString = null;
            // $$b2fn../hrscore.rc.hce looks in Top for this                
            string name = String.Format(CultureInfo.InvariantCulture, "ANNOTATION.{0}.{1}", toolName, configuration);
            resultString = null;
            if (!TryGetConfigString("EMViewer", ConfigurationLevel.Top, name, out resultString))
            {
                return false;
            }
            resultString = resultString.ToUpper(CultureInfo.CurrentCulture);
            if (String.Compare(resultString, "START", StringComparison.Ordinal) == 0)
            {
                value = MeasurementPositionSetting.Start;
            }
            else if (String.Compare(resultString, "VERTEX", StringComparison.Ordinal) == 0)
            {
                value = MeasurementPositionSetting.Vertex;
            }
            else if (String.Compare(resultString, "END", StringComparison.Ordinal) == 0)
            {
                value = MeasurementPositionSetting.End;
            }
            else
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Stored as a number rather than a word: 0 means Line, 1 means Pointer, and any other
        /// number, such as 2, returns false with style unchanged.
        /// </summary>
        private bool TryGetAnnotationToolConfigMeasurementStyle(string toolName, string configuration, ref MeasurementStyleSetting style)
        {
            int resultInt = 0;
            // $$b2fn../hrscore.rc.hce looks in Top for this                
            string name = String.Format(CultureInfo.InvariantCulture, "ANNOTATION.{0}.{1}", toolName, configuration);
            if (!TryGetConfigLong("EMViewer", ConfigurationLevel.Top, name, out resultInt))
            {
                return false;
            }
            if (resultInt == 0)
            {
                style = MeasurementStyleSetting.Line;
            }
            else if (resultInt == 1)
            {
                style = MeasurementStyleSetting.Pointer; 
            }
            else
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// START, END or BOTH in any letter case select the arrowhead position; anything else
        /// returns false with value unchanged.
        /// </summary>
        private bool TryGetAnnotationToolConfigArrowheadPosition(string toolName, string configuration, ref ArrowHeadPositionSetting value)
        {
            string resultString = null;
            // $$b2fn../hrscore.rc.hce looks in Top for this                
            string name = String.Format(CultureInfo.InvariantCulture, "ANNOTATION.{0}.{1}", toolName, configuration);
            resultString = null;
            if (!TryGetConfigString("EMViewer", ConfigurationLevel.Top, name, out resultString))
            {
                return false;
            }
            resultString = resultString.ToUpper(CultureInfo.CurrentCulture);
            if (String.Compare(resultString, "START", StringComparison.Ordinal) == 0)
            {
                value = ArrowHeadPositionSetting.Start;
            }
            else if (String.Compare(resultString, "END", StringComparison.Ordinal) == 0)
            {
                value = ArrowHeadPositionSetting.End;
            }
            else if (String.Compare(resultString, "BOTH", StringComparison.Ordinal) == 0)
            {
                value = ArrowHeadPositionSetting.Both;
            }
            else
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// If both reads fail, the text falls back to "0", which selects Cross, and the method
        /// still returns true. Only stored text other than exactly "0" or "1" returns false, with
        /// value unchanged.
        /// </summary>
        private bool TryGetAnnotationCursorSetting(ref AnnotationCursorSetting value)
        {
            string resutString = null;
            // $$b2fn../hrscore.rc.hce looks in Site for this                
            if (!TryGetConfigString("EMViewer", ConfigurationLevel.Site, String.Format(CultureInfo.InvariantCulture, "ANNOTATION.CURSOR_OPTION"), out resutString))
            {
                // $$b2fn../hrscore.rc.hce looks in Base for this                
                if (!TryGetConfigString("EMViewer", ConfigurationLevel.Base, String.Format(CultureInfo.InvariantCulture, "ANNOTATION.CURSOR_OPTION"), out resutString))
                {
                    resutString = "0";
                    _log.Warn(String.Format(CultureInfo.InvariantCulture, "Failed to get configuration variable {0}", "ANNOTATION.CURSOR_OPTION"));
                }
            }
            if (String.CompareOrdinal(resutString, "0") == 0)
            {
                value = AnnotationCursorSetting.Cross;
            }
            else if (String.CompareOrdinal(resutString, "1") == 0)
            {
                value = AnnotationCursorSetting.Arrow;
            }
            else
            {
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// The four readers' results are ignored and true is returned. Each reader assigns its own
        /// fallbacks, and they write separate fields of the same settings object, so their order
        /// does not affect the result.
        /// </summary>
        private bool TryGetAnnotationSpineLabelSettings(ref SpineLabelSettings settings)
        {
            TryGetAnnotationSpineLabelResetSettings(ref settings);
            TryGetAnnotationSpineLabelDefaultRegionsSettings(ref settings);
            TryGetAnnotationSpineLabelDefaultDirectionsSettings(ref settings);
            TryGetAnnotationSpineLabelDefaultLabelsSettings(ref settings);
            return true;
        }

        /// <summary>
        /// Reads the reset behaviour of vertebra and disc labels and whether labels cycle. For each
        /// reset flag RESET_LABEL_FOR_SESSION is used when present, and
        /// RESET_LABEL_ON_VIEWPORT_CHANGE only otherwise. When neither key exists, the vertebra
        /// flag keeps its current value while the disc flag is set to true.
        /// </summary>
        private bool TryGetAnnotationSpineLabelResetSettings(ref SpineLabelSettings settings)
        {
            string resultString = null;
            int index = 0;
            {
                // $$b2fn../hrscore.rc.hce looks in Top for this                
                ValueType valueBool = null;
                if (TryGetConfigBool("EMViewer", ConfigurationLevel.Top, String.Format(CultureInfo.InvariantCulture, "ANNOTATION.SPINE.VERTEBRAE.RESET_LABEL_FOR_SESSION"), out valueBool))
                {
                    settings.VertebraeResetLabelOnViewportChange = (bool)valueBool;
                }
                // $$b2fn../hrscore.rc.hce looks in Top for this                
                else if (TryGetConfigBool("EMViewer", ConfigurationLevel.Top, String.Format(CultureInfo.InvariantCulture, "ANNOTATION.SPINE.VERTEBRAE.RESET_LABEL_ON_VIEWPORT_CHANGE"), out valueBool))
                {
                    settings.VertebraeResetLabelOnViewportChange = (bool)valueBool;
                }
            }
            bool found = false;
            // $$b2fn../hrscore.rc.hce looks in Top for this                
            if (TryGetConfigString("EMViewer", ConfigurationLevel.Top, String.Format(CultureInfo.InvariantCulture, "ANNOTATION.SPINE.VERTEBRAE.NEXTLABEL_FOR_RESET"), out resultString))
            {
                // Compares the stored text with every ConfigVertebraLabel name, ignoring case, so
                // "c7" selects C7. The loop runs over the indices 0 to count-1 and casts each
                // index, so it only finds labels whose values lie in that span.
                for (index = 0; index < Enum.GetValues(typeof(ConfigVertebraLabel)).GetLength(0); index++)
                {
                    if (String.Compare(resultString, Enum.GetName(typeof(ConfigVertebraLabel), index), StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        settings.VertebraNextLabelForReset = (ConfigVertebraLabel)index;
                        found = true;
                    }
                }
            }
            // A missing label, or one matching no name, falls back to L6.
            if (!found)
            {
                settings.VertebraNextLabelForReset = ConfigVertebraLabel.L6;
            }

            // $$b2fn../hrscore.rc.hce looks in Top for this                
            if (!TryGetConfigString("EMViewer", ConfigurationLevel.Top, String.Format(CultureInfo.InvariantCulture, "ANNOTATION.SPINE.VERTEBRAE.DIRECTION_FOR_RESET"), out resultString))
            {
                settings.VertebraeDirectionForReset = SpineLabelDirectionSetting.HeadToFoot;
            }
            else if (String.Compare(resultString, "HEAD_TO_FOOT", StringComparison.OrdinalIgnoreCase) == 0)
            {
                settings.VertebraeDirectionForReset = SpineLabelDirectionSetting.HeadToFoot;
            }
            else if (String.Compare(resultString, "FOOT_TO_HEAD", StringComparison.OrdinalIgnoreCase) == 0)
            {
                settings.VertebraeDirectionForReset = SpineLabelDirectionSetting.FootToHead;
            }
            else
            {
                settings.VertebraeDirectionForReset = SpineLabelDirectionSetting.HeadToFoot;
            }
            
            // $$b2fn../hrscore.rc.hce looks in Top for this                
            {
                ValueType valueBool = null;
                if (TryGetConfigBool("EMViewer", ConfigurationLevel.Top, String.Format(CultureInfo.InvariantCulture, "ANNOTATION.SPINE.DISK.RESET_LABEL_FOR_SESSION"), out valueBool))
                {
                    settings.DiscResetLabelOnViewportChange = (bool)valueBool;
                }
                // $$b2fn../hrscore.rc.hce looks in Top for this                
                else if (TryGetConfigBool("EMViewer", ConfigurationLevel.Top, String.Format(CultureInfo.InvariantCulture, "ANNOTATION.SPINE.DISK.RESET_LABEL_ON_VIEWPORT_CHANGE"), out valueBool))
                {
                    settings.DiscResetLabelOnViewportChange = (bool)valueBool;
                }
                else
                {
                    settings.DiscResetLabelOnViewportChange = true;
                }
            }
            found = false;
            // $$b2fn../hrscore.rc.hce looks in Top for this                
            if (TryGetConfigString("EMViewer", ConfigurationLevel.Top, String.Format(CultureInfo.InvariantCulture, "ANNOTATION.SPINE.DISK.NEXTLABEL_FOR_RESET"), out resultString))
            {
                for (index = 0; index < Enum.GetValues(typeof(ConfigDiscLabel)).GetLength(0); index++)
                {
                    // Disc enum names use underscores where the stored text uses hyphens, so each
                    // name is converted before comparing; stored "c7-t1" matches
                    // ConfigDiscLabel.C7_T1. No match falls back to L6_S1.
                    string discLabel = Enum.GetName(typeof(ConfigDiscLabel), index).Replace('_','-');
                    if (String.Compare(resultString, discLabel, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        found = true;
                        settings.DiscNextLabelForReset = (ConfigDiscLabel)index;
                    }
                }
            }
            if (!found)
            {
                settings.DiscNextLabelForReset = ConfigDiscLabel.L6_S1;
            }

            // $$b2fn../hrscore.rc.hce looks in Top for this                
            if (!TryGetConfigString("EMViewer", ConfigurationLevel.Top, String.Format(CultureInfo.InvariantCulture, "ANNOTATION.SPINE.DISK.DIRECTION_FOR_RESET"), out resultString))
            {
                settings.DiscDirectionForReset = SpineLabelDirectionSetting.HeadToFoot;
            }
            else if (String.Compare(resultString, "HEAD_TO_FOOT", StringComparison.OrdinalIgnoreCase) == 0)
            {
                settings.DiscDirectionForReset = SpineLabelDirectionSetting.HeadToFoot;
            }
            else if (String.Compare(resultString, "FOOT_TO_HEAD", StringComparison.OrdinalIgnoreCase) == 0)
            {
                settings.DiscDirectionForReset = SpineLabelDirectionSetting.FootToHead;
            }
            else
            {
                settings.DiscDirectionForReset = SpineLabelDirectionSetting.HeadToFoot;
            }

            // $$b2fn../hrscore.rc.hce looks in Site for this                
            ValueType value = null;
            // Site overrides Base. When neither holds YES or NO, cycling is turned off and the
            // method returns early. Otherwise the boxed result of whichever read succeeded is
            // unboxed below.
            if (!TryGetConfigBool("EMViewer", ConfigurationLevel.Site, String.Format(CultureInfo.InvariantCulture, "ANNOTATION.CYCLE_NEXT_LABEL"), out value))
            {
                // $$b2fn../hrscore.rc.hce looks in Base for this                
                if (!TryGetConfigBool("EMViewer", ConfigurationLevel.Base, String.Format(CultureInfo.InvariantCulture, "ANNOTATION.CYCLE_NEXT_LABEL"), out value))
                {
                    settings.DoCycleLabels = false;
                    return true;
                }
            }
            settings.DoCycleLabels = (bool)value;

            return true;
        }
        
        /// <summary>
        /// Reads CERVICAL, THORACIC, LUMBAR or DEFAULT, in any case, separately for vertebrae and
        /// discs. Missing or other text gives Cervical, so only an explicit DEFAULT selects
        /// SpineLabelRegionSetting.Default.
        /// </summary>
        private bool TryGetAnnotationSpineLabelDefaultRegionsSettings(ref SpineLabelSettings settings)
        {
            string resultString = null;
            // $$b2fn../hrscore.rc.hce looks in Top for this                
            if (!TryGetConfigString("EMViewer", ConfigurationLevel.Top, String.Format(CultureInfo.InvariantCulture, "ANNOTATION.SPINE.VERTEBRAE.DEFAULT_REGION"), out resultString))
            {
                settings.VertebraeDefaultRegion = SpineLabelRegionSetting.Cervical;
            }
            else if (String.Compare(resultString, "CERVICAL", StringComparison.OrdinalIgnoreCase) == 0)
            {
                settings.VertebraeDefaultRegion = SpineLabelRegionSetting.Cervical;
            }
            else if (String.Compare(resultString, "THORACIC", StringComparison.OrdinalIgnoreCase) == 0)
            {
                settings.VertebraeDefaultRegion = SpineLabelRegionSetting.Thoracic;
            }
            else if (String.Compare(resultString, "LUMBAR", StringComparison.OrdinalIgnoreCase) == 0) 
            {
                settings.VertebraeDefaultRegion = SpineLabelRegionSetting.Lumbar;
            }
            else if (String.Compare(resultString, "DEFAULT", StringComparison.OrdinalIgnoreCase) == 0)
            {
                settings.VertebraeDefaultRegion = SpineLabelRegionSetting.Default;
            }
            else
            {
                settings.VertebraeDefaultRegion = SpineLabelRegionSetting.Cervical;
            }
            // $$b2fn../hrscore.rc.hce looks in Top for this                
            if (!TryGetConfigString("EMViewer", ConfigurationLevel.Top, String.Format(CultureInfo.InvariantCulture, "ANNOTATION.SPINE.DISK.DEFAULT_REGION"), out resultString))
            {
                settings.DiscDefaultRegion = SpineLabelRegionSetting.Cervical;
            }
            else if (String.Compare(resultString, "CERVICAL", StringComparison.OrdinalIgnoreCase) == 0)
            {
                settings.DiscDefaultRegion = SpineLabelRegionSetting.Cervical;
            }
            else if (String.Compare(resultString, "THORACIC", StringComparison.OrdinalIgnoreCase) == 0)
            {
                settings.DiscDefaultRegion = SpineLabelRegionSetting.Thoracic;
            }
            else if (String.Compare(resultString, "LUMBAR", StringComparison.OrdinalIgnoreCase) == 0)
            {
                settings.DiscDefaultRegion = SpineLabelRegionSetting.Lumbar;
            }
            else if (String.Compare(resultString, "DEFAULT", StringComparison.OrdinalIgnoreCase) == 0)
            {
                settings.DiscDefaultRegion = SpineLabelRegionSetting.Default;
            }
            else
            {
                settings.DiscDefaultRegion = SpineLabelRegionSetting.Cervical;
            }
            return true;
        }
        /// <summary>
        /// Six separate keys, one per label kind and region, for example
        /// ANNOTATION.SPINE.DISK.LUMBAR.DIRECTION. Each missing or unrecognised value becomes
        /// HeadToFoot.
        /// </summary>
        private bool TryGetAnnotationSpineLabelDefaultDirectionsSettings(ref SpineLabelSettings settings)
        {
            string resultString = null;
            // $$b2fn../hrscore.rc.hce looks in Top for this                
            if (!TryGetConfigString("EMViewer", ConfigurationLevel.Top, String.Format(CultureInfo.InvariantCulture, "ANNOTATION.SPINE.VERTEBRAE.CERVICAL.DIRECTION"), out resultString))
            {
                settings.VertebraeCervicalDirection = SpineLabelDirectionSetting.HeadToFoot;
            }
            else if (String.Compare(resultString, "HEAD_TO_FOOT", StringComparison.OrdinalIgnoreCase) == 0)
            {
                settings.VertebraeCervicalDirection = SpineLabelDirectionSetting.HeadToFoot;
            }
            else if (String.Compare(resultString, "FOOT_TO_HEAD", StringComparison.OrdinalIgnoreCase) == 0)
            {
                settings.VertebraeCervicalDirection = SpineLabelDirectionSetting.FootToHead;
            }
            else
            {
                settings.VertebraeCervicalDirection = SpineLabelDirectionSetting.HeadToFoot;
            }
            // $$b2fn../hrscore.rc.hce looks in Top for this                
            if (!TryGetConfigString("EMViewer", ConfigurationLevel.Top, String.Format(CultureInfo.InvariantCulture, "ANNOTATION.SPINE.VERTEBRAE.THORACIC.DIRECTION"), out resultString))
            {
                settings.VertebraeThoracicDirection = SpineLabelDirectionSetting.HeadToFoot;
            }
            else if (String.Compare(resultString, "HEAD_TO_FOOT", StringComparison.OrdinalIgnoreCase) == 0)
            {
                settings.VertebraeThoracicDirection = SpineLabelDirectionSetting.HeadToFoot;
            }
            else if (String.Compare(resultString, "FOOT_TO_HEAD", StringComparison.OrdinalIgnoreCase) == 0)
            {
                settings.VertebraeThoracicDirection = SpineLabelDirectionSetting.FootToHead;
            }
            else
            {
                settings.VertebraeThoracicDirection = SpineLabelDirectionSetting.HeadToFoot;
            }
            // $$b2fn../hrscore.rc.hce looks in Top for this                
            if (!TryGetConfigString("EMViewer", ConfigurationLevel.Top, String.Format(CultureInfo.InvariantCulture, "ANNOTATION.SPINE.VERTEBRAE.LUMBAR.DIRECTION"), out resultString))
            {
                settings.VertebraeLumbarDirection = SpineLabelDirectionSetting.HeadToFoot;
            }
            else if (String.Compare(resultString, "HEAD_TO_FOOT", StringComparison.OrdinalIgnoreCase) == 0)
            {
                settings.VertebraeLumbarDirection = SpineLabelDirectionSetting.HeadToFoot;
            }
            else if (String.Compare(resultString, "FOOT_TO_HEAD", StringComparison.OrdinalIgnoreCase) == 0)
            {
                settings.VertebraeLumbarDirection = SpineLabelDirectionSetting.FootToHead;
            }
            else
            {
                settings.VertebraeLumbarDirection = SpineLabelDirectionSetting.HeadToFoot;
            }
            // $$b2fn../hrscore.rc.hce looks in Top for this                
            if (!TryGetConfigString("EMViewer", ConfigurationLevel.Top, String.Format(CultureInfo.InvariantCulture, "ANNOTATION.SPINE.DISK.CERVICAL.DIRECTION"), out resultString))
            {
                settings.DiscCervicalDirection = SpineLabelDirectionSetting.HeadToFoot;
            }
            else if (String.Compare(resultString, "HEAD_TO_FOOT", StringComparison.OrdinalIgnoreCase) == 0)
            {
                settings.DiscCervicalDirection = SpineLabelDirectionSetting.HeadToFoot;
            }
            else if (String.Compare(resultString, "FOOT_TO_HEAD", StringComparison.OrdinalIgnoreCase) == 0)
            {
                settings.DiscCervicalDirection = SpineLabelDirectionSetting.FootToHead;
            }
            else
            {
                settings.DiscCervicalDirection = SpineLabelDirectionSetting.HeadToFoot;
            }
            // $$b2fn../hrscore.rc.hce looks in Top for this                
            if (!TryGetConfigString("EMViewer", ConfigurationLevel.Top, String.Format(CultureInfo.InvariantCulture, "ANNOTATION.SPINE.DISK.THORACIC.DIRECTION"), out resultString))
            {
                settings.DiscThoracicDirection = SpineLabelDirectionSetting.HeadToFoot;
            }
            else if (String.Compare(resultString, "HEAD_TO_FOOT", StringComparison.OrdinalIgnoreCase) == 0)
            {
                settings.DiscThoracicDirection = SpineLabelDirectionSetting.HeadToFoot;
            }
            else if (String.Compare(resultString, "FOOT_TO_HEAD", StringComparison.OrdinalIgnoreCase) == 0)
            {
                settings.DiscThoracicDirection = SpineLabelDirectionSetting.FootToHead;
            }
            else
            {
                settings.DiscThoracicDirection = SpineLabelDirectionSetting.HeadToFoot;
            }
            // $$b2fn../hrscore.rc.hce looks in Top for this                
            if (!TryGetConfigString("EMViewer", ConfigurationLevel.Top, String.Format(CultureInfo.InvariantCulture, "ANNOTATION.SPINE.DISK.LUMBAR.DIRECTION"), out resultString))
            {
                settings.DiscLumbarDirection = SpineLabelDirectionSetting.HeadToFoot;
            }
            else if (String.Compare(resultString, "HEAD_TO_FOOT", StringComparison.OrdinalIgnoreCase) == 0)
            {
                settings.DiscLumbarDirection = SpineLabelDirectionSetting.HeadToFoot;
            }
            else if (String.Compare(resultString, "FOOT_TO_HEAD", StringComparison.OrdinalIgnoreCase) == 0)
            {
                settings.DiscLumbarDirection = SpineLabelDirectionSetting.FootToHead;
            }
            else
            {
                settings.DiscLumbarDirection = SpineLabelDirectionSetting.HeadToFoot;
            }
            return true;
        }
        
        /// <summary>
        /// For each label kind, region and direction, the stored label is searched only within that
        /// region's index range, so a name from outside it counts as not found. Example: a thoracic
        /// key holding a label whose value lies outside 7 to 18 ends up as T1 for head-to-foot. The
        /// fallbacks are C1 and C7, T1 and T12, L1 and L6 for vertebrae, and C1_C2 and C7_T1, T1_T2
        /// and T12_L1, L1_L2 and L6_S1 for discs.
        /// </summary>
        private bool TryGetAnnotationSpineLabelDefaultLabelsSettings(ref SpineLabelSettings settings)
        {
            string resultString = null;
            bool found = false;
            int index = 0;
            // $$b2fn../hrscore.rc.hce looks in Top for this                
            if (TryGetConfigString("EMViewer", ConfigurationLevel.Top, String.Format(CultureInfo.InvariantCulture, "ANNOTATION.SPINE.VERTEBRAE.CERVICAL.HEAD_TO_FOOT.NEXTLABEL"), out resultString))
            {
                for (index = CervicalFirstIndex; index <= CervicalLastIndex; index++)
                {
                    if (String.Compare(resultString, Enum.GetName(typeof(ConfigVertebraLabel), index), StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        found = true;
                        settings.VertebraCervicalHeadToFootNextLabel = (ConfigVertebraLabel)index;
                    }
                }
            }
            if (!found)
            {
                settings.VertebraCervicalHeadToFootNextLabel = ConfigVertebraLabel.C1;
            }

            found = false;
            // $$b2fn../hrscore.rc.hce looks in Top for this                
            if (TryGetConfigString("EMViewer", ConfigurationLevel.Top, String.Format(CultureInfo.InvariantCulture, "ANNOTATION.SPINE.VERTEBRAE.CERVICAL.FOOT_TO_HEAD.NEXTLABEL"), out resultString))
            {
                for (index = CervicalFirstIndex; index <= CervicalLastIndex; index++)
                {
                    if (String.Compare(resultString, Enum.GetName(typeof(ConfigVertebraLabel), index), StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        found = true;
                        settings.VertebraCervicalFootToHeadNextLabel = (ConfigVertebraLabel)index;
                    }
                }
            }
            if (!found)
            {
                settings.VertebraCervicalFootToHeadNextLabel = ConfigVertebraLabel.C7;
            }

            found = false;
            // $$b2fn../hrscore.rc.hce looks in Top for this                
            if (TryGetConfigString("EMViewer", ConfigurationLevel.Top, String.Format(CultureInfo.InvariantCulture, "ANNOTATION.SPINE.VERTEBRAE.THORACIC.HEAD_TO_FOOT.NEXTLABEL"), out resultString))
            {
                // This preset is the same as the not-found fallback, T1, so a key with no matching
                // name gives T1 either way.
                settings.VertebraeThoracicHeadToFootNextLabel = ConfigVertebraLabel.T1;
                for (index = ThoracicFirstIndex; index <= ThoracicLastIndex; index++)
                {
                    if (String.Compare(resultString, Enum.GetName(typeof(ConfigVertebraLabel), index), StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        found = true;
                        settings.VertebraeThoracicHeadToFootNextLabel = (ConfigVertebraLabel)index;
                    }
                }
            }
            if (!found)
            {
                settings.VertebraeThoracicHeadToFootNextLabel = ConfigVertebraLabel.T1;
            }

            found = false;
            // $$b2fn../hrscore.rc.hce looks in Top for this                
            if (TryGetConfigString("EMViewer", ConfigurationLevel.Top, String.Format(CultureInfo.InvariantCulture, "ANNOTATION.SPINE.VERTEBRAE.THORACIC.FOOT_TO_HEAD.NEXTLABEL"), out resultString))
            {
                settings.VertebraeThoracicFootToHeadNextLabel = ConfigVertebraLabel.T11;
                for (index = ThoracicFirstIndex; index <= ThoracicLastIndex; index++)
                {
                    if (String.Compare(resultString, Enum.GetName(typeof(ConfigVertebraLabel), index), StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        found = true;
                        settings.VertebraeThoracicFootToHeadNextLabel = (ConfigVertebraLabel)index;
                    }
                }
            }
            if (!found)
            {
                settings.VertebraeThoracicFootToHeadNextLabel = ConfigVertebraLabel.T12;
            }
            
            found = false;
            // $$b2fn../hrscore.rc.hce looks in Top for this                
            if (TryGetConfigString("EMViewer", ConfigurationLevel.Top, String.Format(CultureInfo.InvariantCulture, "ANNOTATION.SPINE.VERTEBRAE.LUMBAR.HEAD_TO_FOOT.NEXTLABEL"), out resultString))
            {
                settings.VertebraeLumbarHeadToFootNextLabel = ConfigVertebraLabel.L1;
                for (index = LumbarFirstIndex; index <= LumbarLastIndex; index++)
                {
                    if (String.Compare(resultString, Enum.GetName(typeof(ConfigVertebraLabel), index), StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        found = true;
                        settings.VertebraeLumbarHeadToFootNextLabel = (ConfigVertebraLabel)index;
                    }
                }
            }
            if (!found)
            {
                settings.VertebraeLumbarHeadToFootNextLabel = ConfigVertebraLabel.L1;
            }

            found = false;
            // $$b2fn../hrscore.rc.hce looks in Top for this                
            if (TryGetConfigString("EMViewer", ConfigurationLevel.Top, String.Format(CultureInfo.InvariantCulture, "ANNOTATION.SPINE.VERTEBRAE.LUMBAR.FOOT_TO_HEAD.NEXTLABEL"), out resultString))
            {
                settings.VertebraeLumbarFootToHeadNextLabel = ConfigVertebraLabel.L6;
                for (index = LumbarFirstIndex; index <= LumbarLastIndex; index++)
                {
                    if (String.Compare(resultString, Enum.GetName(typeof(ConfigVertebraLabel), index), StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        found = true;
                        settings.VertebraeLumbarFootToHeadNextLabel = (ConfigVertebraLabel)index;
                    }
                }
            }
            if (!found)
            {
                settings.VertebraeLumbarFootToHeadNextLabel = ConfigVertebraLabel.L6;
            }

            found = false;
            // $$b2fn../hrscore.rc.hce looks in Top for this                
            if (TryGetConfigString("EMViewer", ConfigurationLevel.Top, String.Format(CultureInfo.InvariantCulture, "ANNOTATION.SPINE.DISK.CERVICAL.HEAD_TO_FOOT.NEXTLABEL"), out resultString))
            {
                // Disc labels use the same index ranges as vertebrae, and underscores in the enum
                // names are turned into hyphens first, so stored text such as C1-C2 is compared
                // with the name C1_C2.
                for (index = CervicalFirstIndex; index <= CervicalLastIndex; index++)
                {
                    string discLabel = Enum.GetName(typeof(ConfigDiscLabel), index).Replace('_','-');
                    if (String.Compare(resultString, discLabel, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        found = true;
                        settings.DiscCervicalHeadToFootNextLabel = (ConfigDiscLabel)index;
                    }
                }
            }
            if (!found)
            {
                settings.DiscCervicalHeadToFootNextLabel = ConfigDiscLabel.C1_C2;
            }

            found = false;
            // $$b2fn../hrscore.rc.hce looks in Top for this                
            if (TryGetConfigString("EMViewer", ConfigurationLevel.Top, String.Format(CultureInfo.InvariantCulture, "ANNOTATION.SPINE.DISK.CERVICAL.FOOT_TO_HEAD.NEXTLABEL"), out resultString))
            {
                for (index = CervicalFirstIndex; index <= CervicalLastIndex; index++)
                {
                    string discLabel = Enum.GetName(typeof(ConfigDiscLabel), index).Replace('_', '-');
                    if (String.Compare(resultString, discLabel, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        found = true;
                        settings.DiscCervicalFootToHeadNextLabel = (ConfigDiscLabel)index;
                    }
                }
            }
            if (!found)
            {
                settings.DiscCervicalFootToHeadNextLabel = ConfigDiscLabel.C7_T1;
            }
            
            found = false;
            // $$b2fn../hrscore.rc.hce looks in Top for this                
            if (TryGetConfigString("EMViewer", ConfigurationLevel.Top, String.Format(CultureInfo.InvariantCulture, "ANNOTATION.SPINE.DISK.THORACIC.HEAD_TO_FOOT.NEXTLABEL"), out resultString))
            {
                for (index = ThoracicFirstIndex; index <= ThoracicLastIndex; index++)
                {
                    string discLabel = Enum.GetName(typeof(ConfigDiscLabel), index).Replace('_', '-');
                    if (String.Compare(resultString, discLabel, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        found = true;
                        settings.DiscThoracicHeadToFootNextLabel = (ConfigDiscLabel)index;
                    }
                }
            }
            if (!found)
            {
                settings.DiscThoracicHeadToFootNextLabel = ConfigDiscLabel.T1_T2;
            }

            found = false;
            // $$b2fn../hrscore.rc.hce looks in Top for this                
            if (TryGetConfigString("EMViewer", ConfigurationLevel.Top, String.Format(CultureInfo.InvariantCulture, "ANNOTATION.SPINE.DISK.THORACIC.FOOT_TO_HEAD.NEXTLABEL"), out resultString))
            {
                for (index = ThoracicFirstIndex; index <= ThoracicLastIndex; index++)
                {
                    string discLabel = Enum.GetName(typeof(ConfigDiscLabel), index).Replace('_', '-');
                    if (String.Compare(resultString, discLabel, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        found = true;
                        settings.DiscThoracicFootToHeadNextLabel = (ConfigDiscLabel)index;
                    }
                }
            }
            if (!found)
            {
                settings.DiscThoracicFootToHeadNextLabel = ConfigDiscLabel.T12_L1;
            }

            found = false;
            // $$b2fn../hrscore.rc.hce looks in Top for this                
            if (TryGetConfigString("EMViewer", ConfigurationLevel.Top, String.Format(CultureInfo.InvariantCulture, "ANNOTATION.SPINE.DISK.LUMBAR.HEAD_TO_FOOT.NEXTLABEL"), out resultString))
            {
                for (index = LumbarFirstIndex; index <= LumbarLastIndex; index++)
                {
                    string discLabel = Enum.GetName(typeof(ConfigDiscLabel), index).Replace('_', '-');
                    if (String.Compare(resultString, discLabel, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        found = true;
                        settings.DiscLumbarHeadToFootNextLabel = (ConfigDiscLabel)index;
                    }
                }
            }
            if (!found)
            {
                settings.DiscLumbarHeadToFootNextLabel = ConfigDiscLabel.L1_L2;
            }

            found = false;
            // $$b2fn../hrscore.rc.hce looks in Top for this                
            if (TryGetConfigString("EMViewer", ConfigurationLevel.Top, String.Format(CultureInfo.InvariantCulture, "ANNOTATION.SPINE.DISK.LUMBAR.FOOT_TO_HEAD.NEXTLABEL"), out resultString))
            {
                for (index = LumbarFirstIndex; index <= LumbarLastIndex; index++)
                {
                    string discLabel = Enum.GetName(typeof(ConfigDiscLabel), index).Replace('_', '-');
                    if (String.Compare(resultString, discLabel, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        found = true;
                        settings.DiscLumbarFootToHeadNextLabel = (ConfigDiscLabel)index;
                    }
                }
            }
            if (!found)
            {
                settings.DiscLumbarFootToHeadNextLabel = ConfigDiscLabel.L6_S1;
            }
            return true;
        }

        /// <summary>
        /// A missing key is logged and treated as MM. Text is matched ignoring case, so the
        /// lowercase mm or cm written by TrySetAnnotationMeasurementUnitsSettings reads back
        /// correctly. Any other text returns false with value unchanged.
        /// </summary>
        private bool TryGetAnnotationMeasurementUnitsSettings(ref AnnotationMeasurementUnits value)
        {
            // $$b2fn../hrscore.rc.hce looks in Top for this                
            string resultString = null;
            if (!TryGetConfigString("EMViewer", ConfigurationLevel.Top, String.Format(CultureInfo.InvariantCulture, "ANNOTATION.MEASURE_UNIT"), out resultString))
            {
                resultString = "MM";
                _log.Warn(String.Format(CultureInfo.InvariantCulture, "Failed to get configuration variable {0}", "ANNOTATION.MEASURE_UNIT"));
            }

            if (String.Compare(resultString, "MM", StringComparison.OrdinalIgnoreCase) == 0)
            {
                value = AnnotationMeasurementUnits.Mm;
            }
            else if (String.Compare(resultString, "CM", StringComparison.OrdinalIgnoreCase) == 0)
            {
                value = AnnotationMeasurementUnits.Cm; 
            }
            else
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// This key sits under STUDYPRESENTATION rather than ANNOTATION but is still read from the
        /// Top level of EMViewer. On failure value keeps what the caller passed, false in
        /// TryGetAnnnotationsSettings.
        /// </summary>
        private bool TryGetAnnotationAutosaveAnnotationForAlreadyReportedStudies(ref bool value)
        {
            // $$b2fn../hrscore.rc.hce looks in Top for this                
            string name = "STUDYPRESENTATION.AUTOSAVE_ANNOTATIONS_FOR_ALREADY_REPORTED_STUDIES_ON_CLOSESTUDY";
            ValueType resultBool = null;
            if (!TryGetConfigBool("EMViewer", ConfigurationLevel.Top, name, out resultBool))
            {
                return false;
            }
            value = (bool)resultBool;
            return true;
        }

        /// <summary>
        /// Writes the tools in a fixed order and stops at the first false, so a failure part way
        /// through leaves the earlier tools saved and the later ones untouched.
        /// </summary>
        private bool TrySetAnnnotationsStyleSettings(AnnnotationsStyleSettings settings)
        {
            if (!TrySetDistanceSettings(settings.DistanceSettings))
            {
                return false;
            }
            if (!TrySetAngelSettings(settings.AngelSettings))
            {
                return false;
            }
            if (!TrySetCobbAngleSettings(settings.CobbAngleSettings))
            {
                return false;
            }        
            if (!TrySetEllipticalRoiSettings(settings.EllipticalRoiSettings))
            {
                return false;
            }
            if (!TrySetPointAnalysisSettings(settings.PointAnalysisSettings))
            {
                return false;
            }
            if (!TrySetArrowSettings(settings.ArrowSettings))
            {
                return false;
            }
            if (!TrySetTextSettings(settings.TextSettings))
            {
                return false;
            }
            if (!TrySetVertebraLabelStyleSettings(settings.VertebraLabelStyleSettings))
            {
                return false;
            }
            if (!TrySetDiscLabelStyleSettings(settings.DiscLabelStyleSettings))
            {
                return false;
            }
            if (!TrySetEllipseSettings(settings.EllipseSettings))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Writes the common keys, then PLACE_MEASURE. The Style that TryGetDistanceSettings reads
        /// from TYPE is not written here.
        /// </summary>
        private bool TrySetDistanceSettings(DistanceAnnotationSettings settings)
        {
            string toolName = "DISTANCE";
            if (!TrySetCommonAnnotationToolConfigSettings(toolName, settings, true, true, true, true))
            {
                return false;
            }
            if (!TrySetAnnotationToolConfigMeasurementPosition(toolName, "PLACE_MEASURE", settings.Position))
            {
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// Writes all four common keys under ANGLE, then PLACE_MEASURE as START, VERTEX or END.
        /// </summary>
        private bool TrySetAngelSettings(AngleAnnotationSettings settings)
        {
            string toolName = "ANGLE";
            if (!TrySetCommonAnnotationToolConfigSettings(toolName, settings, true, true, true, true))
            {
                return false;
            }
            if (!TrySetAnnotationToolConfigMeasurementPosition(toolName, "PLACE_MEASURE", settings.Position))
            {
                return false;
            }
            return true;
        }
        
        private bool TrySetCobbAngleSettings(CobbAngleAnnotationSettings settings)
        {
            string toolName = "COBB";
            if (!TrySetCommonAnnotationToolConfigSettings(toolName, settings, true, true, true, true))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Writes the ROI common keys other than THICKNESS, then the five statistics flags as YES
        /// or NO, stopping at the first failed write.
        /// </summary>
        private bool TrySetEllipticalRoiSettings(EllipticalRoiAnnotationSettings settings)
        {
            string toolName = "ROI";
            if (!TrySetCommonAnnotationToolConfigSettings(toolName, settings, true, true, false, true))
            {
                return false;
            }
            if (!TrySetAnnotationToolConfigBool(toolName, "AVERAGE", settings.Average))
            {
                return false;
            }
            if (!TrySetAnnotationToolConfigBool(toolName, "MIN_MAX", settings.MinMax))
            {
                return false;
            }
            if (!TrySetAnnotationToolConfigBool(toolName, "STD_DEV", settings.StdDev))
            {
                return false;
            }
            if (!TrySetAnnotationToolConfigBool(toolName, "AREA", settings.Area))
            {
                return false;
            }
            if (!TrySetAnnotationToolConfigBool(toolName, "PERIMETER", settings.Perimeter))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// POINT writes only COLOR and FONT_SIZE, the same keys its reader uses.
        /// </summary>
        private bool TrySetPointAnalysisSettings(PointAnalysisAnnotationSettings settings)
        {
            string toolName = "POINT";
            if (!TrySetCommonAnnotationToolConfigSettings(toolName, settings, false, true, false, true))
            {
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// SHOW_TEXT is written before PLACE_ARROWHEAD, the reverse of the reading order, so a
        /// failed SHOW_TEXT write leaves the arrowhead position unwritten.
        /// </summary>
        private bool TrySetArrowSettings(ArrowAnnotationSettings settings)
        {
            string toolName = "ARROW";
            if (!TrySetCommonAnnotationToolConfigSettings(toolName, settings, true, true, true, true))
            {
                return false;
            }
            if (!TrySetAnnotationToolConfigBool(toolName, "SHOW_TEXT", settings.ShowText))
            {
                return false;
            }
            if (!TrySetAnnotationToolConfigArrowheadPosition(toolName, "PLACE_ARROWHEAD", settings.Position))
            {
                return false;
            }
            return true;
        }

        private bool TrySetTextSettings(TextAnnotationSettings settings)
        {
            string toolName = "TEXT";
            if (!TrySetCommonAnnotationToolConfigSettings(toolName, settings, true, true, false, true))
            {
                return false;
            }
            return true;
        }

        private bool TrySetVertebraLabelStyleSettings(VertebraLabelAnnotationStyleSettings settings)
        {
            string toolName = "SPINE.VERTEBRAE";
            if (!TrySetCommonAnnotationToolConfigSettings(toolName, settings, true, true, false, true))
            {
                return false;
            }
            return true;
        }
        private bool TrySetDiscLabelStyleSettings(DiscLabelAnnotationStyleSettings settings)
        {
            string toolName = "SPINE.DISK";
            if (!TrySetCommonAnnotationToolConfigSettings(toolName, settings, true, true, false, true))
            {
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// Here SHOW_TEXT goes first and the common keys second, so a failed SHOW_TEXT write leaves
        /// all of the ellipse's common keys unwritten.
        /// </summary>
        private bool TrySetEllipseSettings(EllipseAnnotationSettings settings)
        {
            string toolName = "ELLIPSE";
            if (!TrySetAnnotationToolConfigBool(toolName, "SHOW_TEXT", settings.ShowText))
            {
                return false;
            }
            if (!TrySetCommonAnnotationToolConfigSettings(toolName, settings, true, true, true, true))
            {
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// The same flags as in the reader choose which keys are written, and the first failed
        /// write stops the rest. A color that is none of the eight named ones makes the color
        /// writer return false. Colors.Green, for instance, differs from Colors.Lime, so it fails
        /// the whole tool.
        /// </summary>
        private bool TrySetCommonAnnotationToolConfigSettings(string toolName, CommonAnnotationSettings settings, bool hasPersistant, bool hasColor, bool hasThickness, bool hasFontSize)
        {
            if (hasPersistant == true && !TrySetAnnotationToolConfigBool(toolName, "PERSISTENT", settings.Persistant))
            {
                return false;
            }
            
            Color color = settings.ForegroundColor;
            if (hasColor == true && !TrySetAnnotationToolConfigColor(toolName, "COLOR", color))
            {
                return false;
            }
            
            int number = settings.Thickness;
            if (hasThickness == true && !TrySetAnnotationToolConfigInt(toolName, "THICKNESS", number))
            {
                return false;
            }
            
            int size = settings.FontSize;
            if (hasFontSize == true && !TrySetAnnotationToolConfigInt(toolName, "FONT_SIZE", size))
            {
                return false;
            }

            return true;
        }

        private bool TrySetAnnotationToolConfigBool(string toolName, string configuration, bool value)
        {
            // $$b2fn../hrscore.rc.hce looks in Top for this                
            string name = String.Format(CultureInfo.InvariantCulture, "ANNOTATION.{0}.{1}", toolName, configuration);
            // Boxes the bool so TrySetConfigBool can store it as YES or NO.
            ValueType resultBool = value;
            return TrySetConfigBool("EMViewer", ConfigurationLevel.Top, name, resultBool);
        }

        /// <summary>
        /// Only exact matches with the eight named Colors values are accepted. Any other ARGB
        /// value, including one that differs only in alpha, returns false without writing.
        /// </summary>
        private bool TrySetAnnotationToolConfigColor(string toolName, string configuration, Color value)
        {
            string resultString = null;
            // $$b2fn../hrscore.rc.hce looks in Top for this                
            string name = String.Format(CultureInfo.InvariantCulture, "ANNOTATION.{0}.{1}", toolName, configuration);
            if (value == Colors.Black)
            {
                resultString = String.Format(CultureInfo.InvariantCulture, "BLACK");
            }
            else if (value == Colors.Blue) 
            {
                resultString = String.Format(CultureInfo.InvariantCulture, "BLUE");
            }
            else if (value == Colors.Cyan)
            {
                resultString = String.Format(CultureInfo.InvariantCulture, "CYAN");
            }
            else if (value == Colors.Lime)
            {
                resultString = String.Format(CultureInfo.InvariantCulture, "GREEN");
            }
            else if (value == Colors.Magenta)
            {
                resultString = String.Format(CultureInfo.InvariantCulture, "MAGENTA");
            }
            else if (value == Colors.Red)
            {
                resultString = String.Format(CultureInfo.InvariantCulture, "RED");
            }
            else if (value == Colors.White)
            {
                resultString = String.Format(CultureInfo.InvariantCulture, "WHITE");
            }
            else if (value == Colors.Yellow)
            {
                resultString = String.Format(CultureInfo.InvariantCulture, "YELLOW");
            }
            else
            {
                return false;
            }
            return TrySetConfigString("EMViewer", ConfigurationLevel.Top, name, resultString);
        }
        
        /// <summary>
        /// Writes through TrySetConfigLong, so the number is stored in invariant decimal form and
        /// read back by TryGetAnnotationToolConfigInt.
        /// </summary>
        private bool TrySetAnnotationToolConfigInt(string toolName, string configuration, int value)
        {
            // $$b2fn../hrscore.rc.hce looks in Top for this                
            string name = String.Format(CultureInfo.InvariantCulture, "ANNOTATION.{0}.{1}", toolName, configuration);
            return TrySetConfigLong("EMViewer", ConfigurationLevel.Top, name, value);
        }

        /// <summary>
        /// Writes START, VERTEX or END; a value outside these three members returns false without
        /// writing. String.Format with no arguments here just returns its literal text.
        /// </summary>
        private bool TrySetAnnotationToolConfigMeasurementPosition(string toolName, string configuration, MeasurementPositionSetting value)
        {
            string resultString;
            // $$b2fn../hrscore.rc.hce looks in Top for this                
            string name = String.Format(CultureInfo.InvariantCulture, "ANNOTATION.{0}.{1}", toolName, configuration);
            if (value == MeasurementPositionSetting.Start)
            {
                resultString = String.Format(CultureInfo.InvariantCulture, "START");
            }
            else if (value == MeasurementPositionSetting.Vertex) 
            {
                resultString = String.Format(CultureInfo.InvariantCulture, "VERTEX");
            } 
            else if (value == MeasurementPositionSetting.End)
            {
                resultString = String.Format(CultureInfo.InvariantCulture, "END");
            }
            else
            {
                return false;
            }
            return TrySetConfigString("EMViewer", ConfigurationLevel.Top, name, resultString);
        }

        /// <summary>
        /// Writes START, END or BOTH, the words TryGetAnnotationToolConfigArrowheadPosition
        /// accepts; other values return false without writing.
        /// </summary>
        private bool TrySetAnnotationToolConfigArrowheadPosition(string toolName, string configuration, ArrowHeadPositionSetting value)
        {
            string resultString;
            // $$b2fn../hrscore.rc.hce looks in Top for this                
            string name = String.Format(CultureInfo.InvariantCulture, "ANNOTATION.{0}.{1}", toolName, configuration);
            if (value == ArrowHeadPositionSetting.Start)
            {
                resultString = String.Format(CultureInfo.InvariantCulture, "START");
            }
            else if (value == ArrowHeadPositionSetting.End)
            {
                resultString = String.Format(CultureInfo.InvariantCulture, "END");
            }
            else if (value == ArrowHeadPositionSetting.Both)
            {
                resultString = String.Format(CultureInfo.InvariantCulture, "BOTH");
            }
            else
            {
                return false;
            }
            return TrySetConfigString("EMViewer", ConfigurationLevel.Top, name, resultString);
        }

        /// <summary>
        /// Writes 0 for Cross and 1 for Arrow, the same codes TryGetAnnotationCursorSetting
        /// decodes, at Top level.
        /// </summary>
        private bool TrySetAnnotationCursorSetting(AnnotationCursorSetting value)
        {
            string resultString;
            // $$b2fn../hrscore.rc.hce looks in Top for this                
            string name = String.Format(CultureInfo.InvariantCulture, "ANNOTATION.CURSOR_OPTION");
            if (value == AnnotationCursorSetting.Cross)
            {
                resultString = String.Format(CultureInfo.InvariantCulture, "0");
            }
            else if (value == AnnotationCursorSetting.Arrow)
            {
                resultString = String.Format(CultureInfo.InvariantCulture, "1");
            }
            else
            {
                return false;
            }
            return TrySetConfigString("EMViewer", ConfigurationLevel.Top, name, resultString);
        }

        /// <summary>
        /// Writes one direction, taken from settings.Direction, to ANNOTATION.SPINE.DIRECTION; the
        /// reader uses separate direction keys per label kind and region instead.
        /// </summary>
        private bool TrySetAnnotationSpineLabelSettings(SpineLabelSettings settings)
        {
            string resultString;
            if (settings.Direction == SpineLabelDirectionSetting.HeadToFoot)
            {
                resultString = String.Format(CultureInfo.InvariantCulture, "HEAD_TO_FOOT");
            }
            else if (settings.Direction == SpineLabelDirectionSetting.FootToHead)
            {
                resultString = String.Format(CultureInfo.InvariantCulture, "FOOT_TO_HEAD");
            }
            else
            {
                return false;
            }
            // $$b2fn../hrscore.rc.hce looks in Top for this                
            return TrySetConfigString("EMViewer", ConfigurationLevel.Top, String.Format(CultureInfo.InvariantCulture, "ANNOTATION.SPINE.DIRECTION"), resultString);
        }
        
        /// <summary>
        /// Writes lowercase mm or cm. The reader ignores case, so these read back as Mm and Cm.
        /// </summary>
        private bool TrySetAnnotationMeasurementUnitsSettings(AnnotationMeasurementUnits value)
        {
            string resultString;
            // $$b2fn../hrscore.rc.hce looks in Top for this                
            string name = String.Format(CultureInfo.InvariantCulture, "ANNOTATION.MEASURE_UNIT");
            if (value == AnnotationMeasurementUnits.Mm)
            {
                resultString = String.Format(CultureInfo.InvariantCulture, "mm");
            }
            else if (value == AnnotationMeasurementUnits.Cm)
            {
                resultString = String.Format(CultureInfo.InvariantCulture, "cm");
            }
            else
            {
                return false;
            }
            return TrySetConfigString("EMViewer", ConfigurationLevel.Top, name, resultString);
        }
        #endregion Local Preferences
    }
}
