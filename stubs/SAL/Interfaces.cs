// Stands in for the SAL and SI COM interfaces (outside code, their type libraries): only the
// members the managed code calls. A pointer to one of these leads to the stand-in server object
// behind it (see ComObject).
using System;

namespace SAL
{
    internal unsafe struct IValvaRenSalServer
    {
        public int CreateSession(IValvaRenSalSession** session)
        {
            *session = ComObject.Pointer<IValvaRenSalSession>(new SalSession());
            return ComObject.S_OK;
        }

        public int GetConfigSupportManager(ISalConfigSupportManager** manager)
        {
            *manager = ComObject.Pointer<ISalConfigSupportManager>(ConfigurationServer.Current);
            return ComObject.S_OK;
        }

        public int GetConfigSupportManager2(ISalConfigSupportManager2** manager)
        {
            *manager = ComObject.Pointer<ISalConfigSupportManager2>(ConfigurationServer.Current);
            return ComObject.S_OK;
        }

        public int GetLocalizationServer(IValvaRenSalLocalizationServer** server)
        {
            *server = ComObject.Pointer<IValvaRenSalLocalizationServer>(new LocalizationServer());
            return ComObject.S_OK;
        }

        public int GetUserProxy(IValvaRenSalSingleUserProxy** proxy)
        {
            *proxy = ComObject.Pointer<IValvaRenSalSingleUserProxy>(PermissionServer.Current);
            return ComObject.S_OK;
        }

        public int GetLicenseServer(ISalLicenseServer** server)
        {
            *server = ComObject.Pointer<ISalLicenseServer>(new LicenseServer());
            return ComObject.S_OK;
        }
    }

    public unsafe struct IValvaRenSalSession
    {
        public int GetUserName(ATL.CComBSTR* userName)
        {
            fixed (IValvaRenSalSession* self = &this)
            {
                *userName = new ATL.CComBSTR(ComObject.Server<SalSession>(self).UserName);
            }
            return ComObject.S_OK;
        }

        public int IsWebSession(bool* isWebSession)
        {
            fixed (IValvaRenSalSession* self = &this)
            {
                *isWebSession = ComObject.Server<SalSession>(self).IsWebSession;
            }
            return ComObject.S_OK;
        }

        /// <summary>The file of a configuration family at a level (base, site or user).</summary>
        public int GetConfigFileName(string configFamily, ConfigLevelEnum level, ATL.CComBSTR* fileName)
        {
            if (configFamily == null || level == ConfigLevelEnum.CONFIG_LEVEL_TOP)
            {
                return ComObject.E_INVALIDARG;
            }
            *fileName = new ATL.CComBSTR(ConfigurationServer.Current.FileName(configFamily, level));
            return ComObject.S_OK;
        }
    }

    internal unsafe struct ISalConfigSupportManager
    {
        /// <summary>S_FALSE when the key has no value at that level.</summary>
        public int GetConfigValue(string configFile, ConfigLevelEnum level, string key, ATL.CComBSTR* value)
        {
            string[] values;
            fixed (ISalConfigSupportManager* self = &this)
            {
                if (!ComObject.Server<ConfigurationServer>(self).TryGet(configFile, level, key, out values) || values.Length == 0)
                {
                    return ComObject.S_FALSE;
                }
            }
            *value = new ATL.CComBSTR(values[0]);
            return ComObject.S_OK;
        }

        public int GetConfigVector(string configFile, ConfigLevelEnum level, string key, out string[] values)
        {
            fixed (ISalConfigSupportManager* self = &this)
            {
                return ComObject.Server<ConfigurationServer>(self).TryGet(configFile, level, key, out values) ? ComObject.S_OK : ComObject.S_FALSE;
            }
        }

        public int GetConfigKeys(string configFile, ConfigLevelEnum level, string group, out string[] keys)
        {
            fixed (ISalConfigSupportManager* self = &this)
            {
                return ComObject.Server<ConfigurationServer>(self).TryGetKeys(configFile, level, group, out keys) ? ComObject.S_OK : ComObject.E_INVALIDARG;
            }
        }

        public int SetConfigValue(string configFile, ConfigLevelEnum level, string key, string value)
        {
            fixed (ISalConfigSupportManager* self = &this)
            {
                return ComObject.Server<ConfigurationServer>(self).Set(configFile, level, key, new[] { value }) ? ComObject.S_OK : ComObject.E_INVALIDARG;
            }
        }

        public int LoadConfigFile(string configFile)
        {
            fixed (ISalConfigSupportManager* self = &this)
            {
                return ComObject.Server<ConfigurationServer>(self).Load(configFile) ? ComObject.S_OK : ComObject.S_FALSE;
            }
        }

        public int SaveConfigFile(ConfigLevelEnum level, string configFile)
        {
            fixed (ISalConfigSupportManager* self = &this)
            {
                return ComObject.Server<ConfigurationServer>(self).Save(level, configFile) ? ComObject.S_OK : ComObject.E_INVALIDARG;
            }
        }

        public int ReadRawFile(string fileName, out byte[] content)
        {
            fixed (ISalConfigSupportManager* self = &this)
            {
                return ComObject.Server<ConfigurationServer>(self).TryReadRaw(fileName, out content) ? ComObject.S_OK : ComObject.S_FALSE;
            }
        }

        public int WriteRawFile(string fileName, byte[] content)
        {
            fixed (ISalConfigSupportManager* self = &this)
            {
                return ComObject.Server<ConfigurationServer>(self).WriteRaw(fileName, content) ? ComObject.S_OK : ComObject.E_INVALIDARG;
            }
        }
    }

    /// <summary>The configuration server's event source.</summary>
    internal unsafe struct ISalConfigSupportManager2
    {
        public int Advise(void* sink)
        {
            fixed (ISalConfigSupportManager2* self = &this)
            {
                ComObject.Server<ConfigurationServer>(self).Advise(sink);
            }
            return ComObject.S_OK;
        }

        public int Unadvise(void* sink)
        {
            fixed (ISalConfigSupportManager2* self = &this)
            {
                ComObject.Server<ConfigurationServer>(self).Unadvise(sink);
            }
            return ComObject.S_OK;
        }
    }

    internal struct IValvaRenSalInterfaceConfiguration
    {
    }

    internal unsafe struct IValvaRenSalLocalizationServer
    {
        public int GetLanguagePostfix(ATL.CComBSTR* postfix)
        {
            fixed (IValvaRenSalLocalizationServer* self = &this)
            {
                *postfix = new ATL.CComBSTR(ComObject.Server<LocalizationServer>(self).LanguagePostfix);
            }
            return ComObject.S_OK;
        }
    }

    internal unsafe struct IValvaRenSalSingleUserProxy
    {
        /// <summary>E_INVALIDARG for an activity the permission table does not hold.</summary>
        public int IsActivityAllowed(IValvaRenSalSession* session, StudyStateEnum state, string activity, bool* allowed)
        {
            Permission permission;
            fixed (IValvaRenSalSingleUserProxy* self = &this)
            {
                if (session == null || !ComObject.Server<PermissionServer>(self).TryGet(state, activity, out permission))
                {
                    return ComObject.E_INVALIDARG;
                }
            }
            *allowed = permission.Allowed;
            return ComObject.S_OK;
        }

        public int IsActivityAllowedByDefault(IValvaRenSalSession* session, StudyStateEnum state, string activity, string description, bool* allowed, bool* isDefault, bool* isCritical)
        {
            Permission permission;
            fixed (IValvaRenSalSingleUserProxy* self = &this)
            {
                if (session == null || !ComObject.Server<PermissionServer>(self).TryGet(state, activity, out permission))
                {
                    return ComObject.E_INVALIDARG;
                }
            }
            *allowed = permission.Allowed;
            *isDefault = permission.IsDefault;
            *isCritical = permission.IsCritical;
            return ComObject.S_OK;
        }

        public int LogActivityConfirmationEvent(IValvaRenSalSession* session, string activity, int confirmationEvent)
        {
            if (session == null || activity == null)
            {
                return ComObject.E_INVALIDARG;
            }
            fixed (IValvaRenSalSingleUserProxy* self = &this)
            {
                ComObject.Server<PermissionServer>(self).LogConfirmation(activity, confirmationEvent);
            }
            return ComObject.S_OK;
        }
    }

    internal unsafe struct ISalLicenseServer
    {
        /// <summary>Asks for a licence; the SAL status comes back in salStatus, the licence only when granted.</summary>
        public int AcquireLicense(string entityName, string machineName, string userName, int duration, bool isWebSession, uint* salStatus, ISalLicense** license)
        {
            *license = null;
            fixed (ISalLicenseServer* self = &this)
            {
                *salStatus = ComObject.Server<LicenseServer>(self).Acquire(entityName, machineName, userName, duration, isWebSession);
            }
            return ComObject.S_OK;
        }
    }

    /// <summary>An acquired licence; the stand-in server grants none, so nothing answers behind it.</summary>
    internal unsafe struct ISalLicense
    {
        public int Refresh(uint* salStatus)
        {
            return ComObject.E_FAIL;
        }

        public int IsExpired(bool* isExpired)
        {
            return ComObject.E_FAIL;
        }

        public int IsServerAlive(bool* isAlive)
        {
            return ComObject.E_FAIL;
        }

        public int GetSecondsRemaining(int* seconds)
        {
            return ComObject.E_FAIL;
        }

        public int Release(uint* salStatus)
        {
            return ComObject.E_FAIL;
        }
    }
}

namespace SI
{
    internal unsafe struct IRenterixSIDisplayAreaInfoManager
    {
        public int GetMonitors(out MonitorDescription[] monitors)
        {
            fixed (IRenterixSIDisplayAreaInfoManager* self = &this)
            {
                monitors = SAL.ComObject.Server<DisplayAreaInfoServer>(self).Monitors;
            }
            return SAL.ComObject.S_OK;
        }

        public int GetEventSource(IRenterixSIDisplayAreaInfoManager2** source)
        {
            fixed (IRenterixSIDisplayAreaInfoManager* self = &this)
            {
                *source = SAL.ComObject.Pointer<IRenterixSIDisplayAreaInfoManager2>(SAL.ComObject.Server<DisplayAreaInfoServer>(self));
            }
            return SAL.ComObject.S_OK;
        }
    }

    /// <summary>The display-area server's event source: it reports no change, so it keeps no sink.</summary>
    internal unsafe struct IRenterixSIDisplayAreaInfoManager2
    {
        public int Advise(void* sink)
        {
            return SAL.ComObject.S_OK;
        }

        public int Unadvise(void* sink)
        {
            return SAL.ComObject.S_OK;
        }
    }
}
