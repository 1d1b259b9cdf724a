// Stands in for the SAL COM server of the host (sign-in, sessions, user permissions, localization,
// licences): outside code. A plain stand-in: the session's user is the account running the
// process, permissions come from the table given to the permission server, and the licence
// server refuses every licence.
using System;
using System.Collections.Generic;

namespace SAL
{
    public enum StudyStateEnum
    {
        Live = 1,
        Reported = 7
    }

    internal sealed class SalServer
    {
        public static unsafe int CreateInstance(IValvaRenSalServer** server)
        {
            if (server == null)
            {
                return ComObject.E_POINTER;
            }
            *server = ComObject.Pointer<IValvaRenSalServer>(new SalServer());
            return ComObject.S_OK;
        }
    }

    internal sealed class SalSession
    {
        public string UserName = Environment.UserName;
        public bool IsWebSession;
    }

    internal sealed class LocalizationServer
    {
        /// <summary>The language the host runs in; the default language has no postfix.</summary>
        public string LanguagePostfix = string.Empty;
    }

    /// <summary>One row of the permission table: the answer for an activity in a study state.</summary>
    internal sealed class Permission
    {
        public bool Allowed;
        public bool IsDefault;
        public bool IsCritical;
    }

    /// <summary>Answers activity questions from the table given to it; logs confirmation events.</summary>
    internal sealed class PermissionServer
    {
        private static readonly PermissionServer _current = new PermissionServer();
        private Dictionary<KeyValuePair<StudyStateEnum, string>, Permission> _table = new Dictionary<KeyValuePair<StudyStateEnum, string>, Permission>();
        private readonly List<KeyValuePair<string, int>> _confirmations = new List<KeyValuePair<string, int>>();

        public static PermissionServer Current
        {
            get { return _current; }
        }

        public void SetTable(IDictionary<KeyValuePair<StudyStateEnum, string>, Permission> table)
        {
            _table = new Dictionary<KeyValuePair<StudyStateEnum, string>, Permission>(table);
        }

        public bool TryGet(StudyStateEnum state, string activity, out Permission permission)
        {
            permission = null;
            return activity != null && _table.TryGetValue(new KeyValuePair<StudyStateEnum, string>(state, activity), out permission);
        }

        public void LogConfirmation(string activity, int confirmationEvent)
        {
            lock (_confirmations)
            {
                _confirmations.Add(new KeyValuePair<string, int>(activity, confirmationEvent));
            }
        }

        public IList<KeyValuePair<string, int>> Confirmations
        {
            get
            {
                lock (_confirmations)
                {
                    return _confirmations.ToArray();
                }
            }
        }
    }

    /// <summary>
    /// The licence server stand-in: it has no licence to give, so every request is answered
    /// "not found" (404), whatever entity, machine, user, duration or session asks.
    /// </summary>
    internal sealed class LicenseServer
    {
        public const uint NotFound = 404;

        public uint Acquire(string entityName, string machineName, string userName, int duration, bool isWebSession)
        {
            return NotFound;
        }
    }
}

namespace SI
{
    /// <summary>What the display-area server knows of one monitor.</summary>
    internal sealed class MonitorDescription
    {
        public Guid Id;
        public int Index;
        public System.Windows.Rect DisplayArea;
        public double PixelDensity;
        public bool Calibrated;
        public int ColorDepth = 32;
        public bool Auxiliary;
        public bool VisibleForDP = true;
    }

    /// <summary>
    /// Stands in for the SI display-area information server (outside code): holds its monitors (none
    /// is given to it here), so it has no change to report to the sinks advised to its event source.
    /// </summary>
    internal sealed class DisplayAreaInfoServer
    {
        private static readonly DisplayAreaInfoServer _current = new DisplayAreaInfoServer();
        private readonly List<MonitorDescription> _monitors = new List<MonitorDescription>();

        public static unsafe int CreateInstance(IRenterixSIDisplayAreaInfoManager** manager)
        {
            if (manager == null)
            {
                return SAL.ComObject.E_POINTER;
            }
            *manager = SAL.ComObject.Pointer<IRenterixSIDisplayAreaInfoManager>(_current);
            return SAL.ComObject.S_OK;
        }

        public MonitorDescription[] Monitors
        {
            get
            {
                lock (_monitors)
                {
                    return _monitors.ToArray();
                }
            }
        }
    }
}
