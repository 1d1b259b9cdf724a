/*
 * Reads and writes the viewer's configuration through the SAL configuration server, and lists
 * monitors through the SI display-area server. The private constructor creates empty holders and
 * listeners, then runs Initialize on an MTA thread. InitializeSalConfiguration and
 * InitializeMonitorConfiguration Attach the created servers to those holders and start the
 * listeners. Every typed getter goes through TryGetConfigString, which borrows the config manager
 * for each call and turns a missing manager or a non-zero status into false. Raw file load and
 * save open a fresh SAL session to look up names and hand the file work to the MTA thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using Valvaren.Hrs.CliUtils;
using msclr._detail;
using msclr.com;

namespace Valvaren.Hrs.Configuration
{
    /// <summary>
    /// The half of HrsConfiguration that talks to the SAL configuration server and the SI
    /// display-area server.
    /// </summary>
    public partial class HrsConfiguration
    {
        private const string ViewerFamily = "EMViewer";
        /// <summary>
        /// Names in this group have five dot-separated parts, e.g.
        /// ZOOM_WINDOW.SIZE.CT.landscape.1920x1080; TryGetFloatingWindows rejects any other shape.
        /// </summary>
        private const string FloatingWindowGroup = "ZOOM_WINDOW.SIZE";

        /// <summary>
        /// Every holder and listener is created before the MTA call, so the Initialize methods find
        /// a non-null field to Attach to or to pass to StartListening.
        /// </summary>
        private HrsConfiguration()
        {
            _salEventListener = new ConfigurationEventListener();
            _monitorEventListener = new MonitorInfoEventListener();
            _salConfigManager = new SalConfigSupportManagerPtr();
            _salSession = new ValvaRenSalSessionPtr();
            _salServer = new ValvaRenSalServerPtr();
            _siMonitorManager = new RenterixSIDisplayAreaInfoManagerPtr();
            _siMonitorManager2 = new MonitorInfoEventSource();
            // The servers are free-threaded COM objects: they are reached from an MTA thread.
            MtaThread.Execute(true, new WaitCallback(Initialize), null);
        }

        /// <summary>
        /// Returns false with value null when either name is null, when no manager is attached, or
        /// when the server reports a non-zero status.
        /// </summary>
        public unsafe bool TryGetConfigString(string configFile, ConfigurationLevel configLevel, string variableName, out string value)
        {
            value = null;
            if (configFile == null || variableName == null)
            {
                return false;
            }
            ConfigSupportManagerPtr manager = null;
            // The holder hands out a pointer wrapper for this one call; the using block disposes
            // it on whatever path the method leaves by.
            _salConfigManager.op_MemberSelection(ref manager);
            using (manager)
            {
                if (manager.op_MemberSelection() == null)
                {
                    return false;
                }
                ATL.CComBSTR result = default(ATL.CComBSTR);
                if (manager.op_MemberSelection()->GetConfigValue(configFile, ConfigurationLevelToSalConfigLevel(configLevel), variableName, &result) != 0)
                {
                    return false;
                }
                value = result.ToString();
                // The managed string is copied first, then Empty frees the native BSTR, so no
                // native string outlives the call.
                result.Empty();
                // A successful call that yields no string still counts as failure.
                return value != null;
            }
        }

        /// <summary>
        /// Null arguments, a missing manager and a non-zero status all end in false; none of them
        /// throws.
        /// </summary>
        public unsafe bool TrySetConfigString(string configFile, ConfigurationLevel configLevel, string variableName, string value)
        {
            if (configFile == null || variableName == null || value == null)
            {
                return false;
            }
            ConfigSupportManagerPtr manager = null;
            _salConfigManager.op_MemberSelection(ref manager);
            using (manager)
            {
                return manager.op_MemberSelection() != null
                    && manager.op_MemberSelection()->SetConfigValue(configFile, ConfigurationLevelToSalConfigLevel(configLevel), variableName, value) == 0;
            }
        }

        public bool TryGetConfigLong(string configFile, ConfigurationLevel configLevel, string variableName, out int value)
        {
            value = 0;
            string valueString;
            if (!TryGetConfigString(configFile, configLevel, variableName, out valueString))
            {
                return false;
            }
            // Parsing uses the invariant culture and integer style: " 42 " gives 42, while "4.2"
            // or "3000000000" (past Int32) gives false with value 0.
            return Int32.TryParse(valueString, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
        }

        public bool TryGetConfigGuid(string configFile, ConfigurationLevel configLevel, string variableName, out Guid value)
        {
            value = Guid.Empty;
            string valueString;
            if (!TryGetConfigString(configFile, configLevel, variableName, out valueString))
            {
                return false;
            }
            // Text that is not a Guid leaves value at Guid.Empty and returns false.
            return Guid.TryParse(valueString, out value);
        }

        public unsafe bool TryGetConfigVectorString(string configFile, ConfigurationLevel configLevel, string variableName, out string[] value)
        {
            value = null;
            if (configFile == null || variableName == null)
            {
                return false;
            }
            ConfigSupportManagerPtr manager = null;
            _salConfigManager.op_MemberSelection(ref manager);
            using (manager)
            {
                // On success the array comes straight from the server's out parameter.
                return manager.op_MemberSelection() != null
                    && manager.op_MemberSelection()->GetConfigVector(configFile, ConfigurationLevelToSalConfigLevel(configLevel), variableName, out value) == 0;
            }
        }

        /// <summary>
        /// Reads a colour stored as three numbers "red green blue" (spaces or commas between).
        /// </summary>
        public bool TryGetConfigRGB(string configFile, ConfigurationLevel configLevel, string variableName, out short red, out short green, out short blue)
        {
            red = green = blue = 0;
            string valueString;
            if (!TryGetConfigString(configFile, configLevel, variableName, out valueString))
            {
                return false;
            }
            // Example: "255, 128\t0" splits into three parts and yields 255, 128 and 0, while "255
            // 128" has two parts and fails. Empty entries are dropped, so repeated separators do
            // no harm.
            string[] parts = valueString.Split(new char[] { ' ', ',', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            // Parsing stops at the first bad part, so on false the parts before it keep their
            // parsed values and the rest stay 0; a value past Int16, such as 40000, fails.
            return parts.Length == 3
                && Int16.TryParse(parts[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out red)
                && Int16.TryParse(parts[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out green)
                && Int16.TryParse(parts[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out blue);
        }

        /// <summary>
        /// Reads the configuration file of the family (every level that has one) into the server.
        /// </summary>
        public unsafe bool LoadConfigurationFile(string configFile)
        {
            if (configFile == null)
            {
                return false;
            }
            ConfigSupportManagerPtr manager = null;
            _salConfigManager.op_MemberSelection(ref manager);
            using (manager)
            {
                // A missing manager and a failed load take the same path: a warning is logged and
                // false is returned.
                if (manager.op_MemberSelection() == null || manager.op_MemberSelection()->LoadConfigFile(configFile) != 0)
                {
                    _log.Warn(String.Format(CultureInfo.InvariantCulture, "Failed to load configuration file {0}.", configFile));
                    return false;
                }
                return true;
            }
        }

        public unsafe bool SaveConfigurationFile(ConfigurationLevel configLevel, string configFile)
        {
            if (configFile == null)
            {
                return false;
            }
            ConfigSupportManagerPtr manager = null;
            _salConfigManager.op_MemberSelection(ref manager);
            using (manager)
            {
                // Unlike the getters, this method takes the level first; a failure is logged with
                // the file name only.
                if (manager.op_MemberSelection() == null || manager.op_MemberSelection()->SaveConfigFile(ConfigurationLevelToSalConfigLevel(configLevel), configFile) != 0)
                {
                    _log.Warn(String.Format(CultureInfo.InvariantCulture, "Failed to save configuration file {0}.", configFile));
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Writes a whole file of the family at a level (0 base, 1 site, 2 user).
        /// </summary>
        public unsafe void SaveRawConfigurationFile(string configFamily, int configLevel, MemoryStream stream)
        {
            // The session is used only for the name lookup; without one the method returns without
            // writing anything.
            SAL.IValvaRenSalSession* session = CreateSession();
            if (session == null)
            {
                return;
            }
            try
            {
                string fileName = GetNameForConfigFile(session, configFamily, configLevel);
                if (fileName == null)
                {
                    _log.Error(String.Format(CultureInfo.InvariantCulture, "-->HrsConfiguration::SaveRawConfigurationFile no file for {0}", configFamily));
                    return;
                }
                // The write runs on the MTA thread, with the resolved name and the caller's stream
                // packed into one parameter object.
                MtaThread.Execute(true, new WaitCallback(SaveInMultithreaded), new SaveRawConfigFileParams(fileName, stream));
            }
            finally
            {
                // The finally block runs on every exit, including the early return when no file
                // name resolves, so the session reference from CreateSession is always released.
                Marshal.Release(new IntPtr(session));
            }
        }

        /// <summary>
        /// The family's base, site and user files; an entry is null where the file is missing.
        /// </summary>
        public unsafe MemoryStream[] LoadRawConfiguration(string configFamily)
        {
            SAL.IValvaRenSalSession* session = CreateSession();
            if (session == null)
            {
                // Three null entries: the same shape the caller gets when every file is missing.
                return new MemoryStream[3];
            }
            try
            {
                LoadRawConfigFileParams parameters = new LoadRawConfigFileParams(GetFamilyFileNames(session, configFamily), null);
                MtaThread.Execute(true, new WaitCallback(LoadInMultithreaded), parameters);
                // The streams are read right after Execute returns, so this relies on
                // LoadInMultithreaded having filled them by then.
                return parameters.streams;
            }
            finally
            {
                Marshal.Release(new IntPtr(session));
            }
        }

        /// <summary>
        /// The floating window sizes SetFloatingWindows stores, keyed by modality and resolution.
        /// </summary>
        public unsafe bool TryGetFloatingWindows(out IDictionary<FloatingWindowInformation, FloatingWindowInformation> floatingWindows)
        {
            floatingWindows = null;
            string[] names;
            ConfigSupportManagerPtr manager = null;
            _salConfigManager.op_MemberSelection(ref manager);
            using (manager)
            {
                // Keys are read at the Top level. The manager is disposed before the loop because
                // TryGetConfigString borrows its own.
                if (manager.op_MemberSelection() == null || manager.op_MemberSelection()->GetConfigKeys(ViewerFamily, SAL.ConfigLevelEnum.CONFIG_LEVEL_TOP, FloatingWindowGroup, out names) != 0)
                {
                    return false;
                }
            }
            // Keys are compared through FloatingWindowInformationEquality rather than by
            // reference.
            Dictionary<FloatingWindowInformation, FloatingWindowInformation> result = new Dictionary<FloatingWindowInformation, FloatingWindowInformation>(new FloatingWindowInformationEquality());
            foreach (string name in names)
            {
                // ZOOM_WINDOW.SIZE.<modality>.<landscape|square|portrait>.<width>x<height> = <width>x<height>
                string[] parts = name.Split('.');
                string sizeValue;
                Size resolution, size;
                // A bad entry is logged and skipped instead of failing the whole read, so the
                // method can return true with an empty dictionary. Example:
                // ZOOM_WINDOW.SIZE.CT.landscape.1920x1080 = 800x600 gives modality CT, resolution
                // 1920 by 1080 and size 800 by 600.
                if (parts.Length != 5 || !TryParseSize(parts[4], out resolution)
                    || !TryGetConfigString(ViewerFamily, ConfigurationLevel.Top, name, out sizeValue) || !TryParseSize(sizeValue, out size))
                {
                    _log.Warn(String.Format(CultureInfo.InvariantCulture, "Ignored floating window setting {0}.", name));
                    continue;
                }
                // new Rect(Size) places each rectangle at the origin, so only its width and height
                // carry information.
                FloatingWindowInformation information = new FloatingWindowInformation(parts[2], new Rect(resolution), new Rect(size));
                // Unlike Add, the indexer lets a later key equal to an earlier one replace it
                // instead of throwing; the key and the value are the same object.
                result[information] = information;
            }
            floatingWindows = result;
            return true;
        }

        public unsafe ICollection<MonitorInformation> Monitors
        {
            get
            {
                // A new list is built from the server on every read. On failure the error is
                // logged and an empty list is returned, never null.
                List<MonitorInformation> monitors = new List<MonitorInformation>();
                SI.MonitorDescription[] descriptions = null;
                DisplayAreaInfoManagerPtr manager = null;
                _siMonitorManager.op_MemberSelection(ref manager);
                using (manager)
                {
                    if (manager.op_MemberSelection() == null || manager.op_MemberSelection()->GetMonitors(out descriptions) != 0)
                    {
                        _log.Error("-->HrsConfiguration::Monitors cannot read the monitors");
                        return monitors;
                    }
                }
                foreach (SI.MonitorDescription description in descriptions)
                {
                    // Each description becomes one MonitorInformation, in the server's order;
                    // Index and DisplayArea are each passed to several parameters as they stand.
                    monitors.Add(new MonitorInformation(description.DisplayArea, description.PixelDensity, description.Calibrated, description.Index, description.Index,
                        description.Id, description.ColorDepth, description.Auxiliary, description.VisibleForDP, false, true,
                        description.DisplayArea, description.DisplayArea, 0, 0, 0));
                }
                return monitors;
            }
        }

        /// <summary>
        /// The monitor of that id as the server now describes it, or null when it has none.
        /// </summary>
        public MonitorInformation OneMonitorChanged(Guid monitorGuid)
        {
            // Each call re-reads the whole monitor list from the server and returns the first
            // entry with a matching id.
            foreach (MonitorInformation monitor in Monitors)
            {
                if (monitor.Guid == monitorGuid)
                {
                    return monitor;
                }
            }
            return null;
        }

        /// <summary>
        /// args[0] must hold a boxed Guid; any other type makes the cast throw.
        /// </summary>
        protected virtual void OnOneMonitorChanged(Object[] args)
        {
            // Copying the delegate first means a handler removed between the check and the call
            // cannot cause a null invocation.
            EventHandler<PropertyChangedEventArgs> handler = MonitorUpdated;
            if (handler != null)
            {
                // Listeners read the monitor's id back from PropertyName.
                handler(this, new PropertyChangedEventArgs(((Guid)args[0]).ToString()));
            }
        }

        /// <summary>
        /// DATE_FORMAT and TIME_FORMAT (numbers) and DATE_SEPARATOR of the viewer family.
        /// </summary>
        public bool TryGetDateTimeFormat(out int dateFormat, out int timeFormat, out string separator)
        {
            timeFormat = 0;
            separator = null;
            // The non-short-circuit & makes all three reads run even after one fails, so every
            // value found is returned; the result is true only when all three succeed.
            return TryGetConfigLong(ViewerFamily, ConfigurationLevel.Top, "DATE_FORMAT", out dateFormat)
                & TryGetConfigLong(ViewerFamily, ConfigurationLevel.Top, "TIME_FORMAT", out timeFormat)
                & TryGetConfigString(ViewerFamily, ConfigurationLevel.Top, "DATE_SEPARATOR", out separator);
        }

        /// <summary>
        /// TRACE.LEVEL, TRACE.BACKUP_FILES and TRACE.LOG_FILE_LOCATION of the viewer family; the
        /// defaults of TraceMode stand where one is missing.
        /// </summary>
        public static bool TryGetTraceMode(out TraceMode traceMode)
        {
            TraceMode defaults = new TraceMode();
            int level, backupFiles;
            string location;
            HrsConfiguration configuration = Instance;
            // Each setting falls back to its own default, and found turns false if any one is
            // missing, but a full TraceMode is built either way. Example: TRACE.LEVEL 3 with no
            // BACKUP_FILES gives level 3, the default backup count, and false.
            bool found = configuration.TryGetConfigLong(ViewerFamily, ConfigurationLevel.Top, "TRACE.LEVEL", out level);
            if (!found)
            {
                level = (int)defaults.Level;
            }
            if (!configuration.TryGetConfigLong(ViewerFamily, ConfigurationLevel.Top, "TRACE.BACKUP_FILES", out backupFiles))
            {
                found = false;
                backupFiles = defaults.NumberOfBackupFiles;
            }
            if (!configuration.TryGetConfigString(ViewerFamily, ConfigurationLevel.Top, "TRACE.LOG_FILE_LOCATION", out location))
            {
                found = false;
                location = defaults.LogFileLocation;
            }
            // The level integer is cast to TraceLevel exactly as read.
            traceMode = new TraceMode((TraceLevel)level, backupFiles, location);
            return found;
        }

        private unsafe void InitializeSalConfiguration()
        {
            SAL.IValvaRenSalServer* server = null;
            // If the server cannot be created, nothing is attached, so every later config read
            // returns false.
            if (SAL.SalServer.CreateInstance(&server) != 0 || server == null)
            {
                _log.Error("-->HrsConfiguration::InitializeSalConfiguration cannot create the SAL server");
                return;
            }
            _salServer.Attach(server);

            SAL.IValvaRenSalSession* session = null;
            // The session and the user name are optional; when either call fails, _username keeps
            // its earlier value.
            if (server->CreateSession(&session) == 0 && session != null)
            {
                _salSession.Attach(session);
                ATL.CComBSTR userName = default(ATL.CComBSTR);
                if (session->GetUserName(&userName) == 0)
                {
                    _username = userName.ToString();
                    userName.Empty();
                }
            }

            SAL.ISalConfigSupportManager* manager = null;
            if (server->GetConfigSupportManager(&manager) == 0 && manager != null)
            {
                // A missing manager is only logged; event listening below is still attempted.
                _salConfigManager.Attach(manager);
            }
            else
            {
                _log.Error("-->HrsConfiguration::InitializeSalConfiguration cannot get the configuration manager");
            }

            SAL.ISalConfigSupportManager2* events = null;
            if (server->GetConfigSupportManager2(&events) == 0 && events != null)
            {
                // The wrapper is disposed as soon as StartListening returns, so StartListening
                // must take what it needs from source before then.
                using (ConfigSupportManager2Rcw source = new ConfigSupportManager2Rcw(events))
                {
                    _salEventListener.StartListening(this, source);
                }
            }
        }

        private unsafe void InitializeMonitorConfiguration()
        {
            SI.IRenterixSIDisplayAreaInfoManager* manager = null;
            if (SI.DisplayAreaInfoServer.CreateInstance(&manager) != 0 || manager == null)
            {
                _log.Error("-->HrsConfiguration::InitializeMonitorConfiguration cannot create the display area server");
                return;
            }
            // The manager is attached before the event source is requested, so Monitors works even
            // when no events can be received.
            _siMonitorManager.Attach(manager);
            SI.IRenterixSIDisplayAreaInfoManager2* source = null;
            if (manager->GetEventSource(&source) == 0 && source != null)
            {
                _siMonitorManager2.Attach(source);
                // Unlike the SAL listener, this one receives the long-lived holder field, which
                // keeps the source attached after the method ends.
                _monitorEventListener.StartListening(this, _siMonitorManager2);
            }
        }

        /// <summary>
        /// ACTIVE_MODALITIES of the viewer family; none when it is not set.
        /// </summary>
        private void InitializeActiveModalities()
        {
            string[] modalities;
            // The result is never null: an unset or unreadable setting gives an empty list, and a
            // found vector is copied into a new list.
            _activeModalities = TryGetConfigVectorString(ViewerFamily, ConfigurationLevel.Top, "ACTIVE_MODALITIES", out modalities)
                ? new List<string>(modalities) : new List<string>();
        }

        /// <summary>
        /// The postfix of the language the host runs in, or null for the default language.
        /// </summary>
        private unsafe string CurrentLanguagePostfix()
        {
            SAL.IValvaRenSalServer* server = null;
            // This is a separate server instance, independent of the attached _salServer, and is
            // released in the finally block below.
            if (SAL.SalServer.CreateInstance(&server) != 0 || server == null)
            {
                return null;
            }
            try
            {
                SAL.IValvaRenSalLocalizationServer* localization = null;
                if (server->GetLocalizationServer(&localization) != 0 || localization == null)
                {
                    return null;
                }
                // Attach hands the localization pointer to the wrapper, whose lifetime ends with
                // this using block.
                using (LocalizationServerRcw localizationServer = new LocalizationServerRcw())
                {
                    localizationServer.Attach(localization);
                    LocalizationServerPtr pointer = null;
                    localizationServer.op_MemberSelection(ref pointer);
                    using (pointer)
                    {
                        ATL.CComBSTR postfix = default(ATL.CComBSTR);
                        if (pointer.op_MemberSelection()->GetLanguagePostfix(&postfix) != 0)
                        {
                            return null;
                        }
                        string result = postfix.ToString();
                        postfix.Empty();
                        // An empty postfix is mapped to null, so the default language has a single
                        // representation.
                        return String.IsNullOrEmpty(result) ? null : result;
                    }
                }
            }
            finally
            {
                Marshal.Release(new IntPtr(server));
            }
        }

        private unsafe string GetNameForConfigFile(SAL.IValvaRenSalSession* ipSession, string configFamily, int configLevel)
        {
            // A null family name ends the lookup with null, which callers treat as no file.
            string familyName = GetLocalizedNameFor3DPresetsFile(configFamily, configLevel);
            if (familyName == null)
            {
                return null;
            }
            ATL.CComBSTR fileName = default(ATL.CComBSTR);
            // The integer level is cast straight to ConfigLevelEnum, so callers pass that enum's
            // numeric values.
            if (ipSession->GetConfigFileName(familyName, (SAL.ConfigLevelEnum)configLevel, &fileName) != 0)
            {
                return null;
            }
            string result = fileName.ToString();
            fileName.Empty();
            return result;
        }

        private unsafe MemoryStream[] TryLoadConfigurationFiles(string[] configNames)
        {
            // There is one stream per name, index for index; a null name, a missing manager or a
            // failed read leaves that entry null. Example: names {base, null, user} where the user
            // read fails give {stream, null, null}.
            MemoryStream[] streams = new MemoryStream[configNames.Length];
            ConfigSupportManagerPtr manager = null;
            _salConfigManager.op_MemberSelection(ref manager);
            using (manager)
            {
                for (int i = 0; i < configNames.Length; i++)
                {
                    byte[] content;
                    if (manager.op_MemberSelection() != null && configNames[i] != null
                        && manager.op_MemberSelection()->ReadRawFile(configNames[i], out content) == 0)
                    {
                        streams[i] = new MemoryStream(content);
                    }
                }
            }
            return streams;
        }

        private unsafe bool TrySaveConfigurationFile(string fileName, MemoryStream stream)
        {
            if (fileName == null || stream == null)
            {
                return false;
            }
            ConfigSupportManagerPtr manager = null;
            _salConfigManager.op_MemberSelection(ref manager);
            using (manager)
            {
                // ToArray copies the whole stream, whatever its current Position.
                return manager.op_MemberSelection() != null && manager.op_MemberSelection()->WriteRawFile(fileName, stream.ToArray()) == 0;
            }
        }

        private static unsafe SAL.IValvaRenSalSession* CreateSession()
        {
            SAL.IValvaRenSalServer* server = null;
            if (SAL.SalServer.CreateInstance(&server) != 0 || server == null)
            {
                _log.Error("-->HrsConfiguration cannot create the SAL server");
                return null;
            }
            SAL.IValvaRenSalSession* session = null;
            // A failed call leaves session null, which SaveRawConfigurationFile and
            // LoadRawConfiguration treat as failure.
            server->CreateSession(&session);
            // The server reference is dropped at once; the returned session belongs to the caller,
            // who releases it.
            Marshal.Release(new IntPtr(server));
            return session;
        }

        private static bool TryParseSize(string text, out Size size)
        {
            size = Size.Empty;
            int width, height;
            // "1920x1080" gives 1920 by 1080, while an upper-case X or a third part such as
            // "1x2x3" fails. text is non-null here, because TryGetConfigString returns false for
            // null.
            string[] parts = text.Split('x');
            if (parts.Length != 2 || !Int32.TryParse(parts[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out width)
                || !Int32.TryParse(parts[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out height))
            {
                return false;
            }
            size = new Size(width, height);
            return true;
        }
    }
}
