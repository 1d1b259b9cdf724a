// Stands in for the SAL configuration server (COM server of the host, outside code): keeps the
// values of each configuration family per level and key, reads and writes the families'
// configuration files, and reports every change to the sinks advised to it.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Text;

namespace SAL
{
    public enum ConfigLevelEnum
    {
        CONFIG_LEVEL_BASE = 0,
        CONFIG_LEVEL_SITE = 1,
        CONFIG_LEVEL_USER = 2,
        CONFIG_LEVEL_TOP = 3
    }

    internal sealed class ConfigurationServer
    {
        private static readonly object _syncLock = new object();
        private static ConfigurationServer _current;

        private readonly Dictionary<string, Dictionary<string, string[]>> _values = new Dictionary<string, Dictionary<string, string[]>>(StringComparer.OrdinalIgnoreCase);
        private readonly SinkList _sinks = new SinkList();

        /// <summary>The server of this process; its folder is the setting SalConfigurationDirectory.</summary>
        public static ConfigurationServer Current
        {
            get
            {
                lock (_syncLock)
                {
                    if (_current == null)
                    {
                        string directory = ConfigurationManager.AppSettings["SalConfigurationDirectory"];
                        _current = new ConfigurationServer(string.IsNullOrEmpty(directory) ? Path.Combine(Path.GetTempPath(), "SalConfiguration") : directory);
                    }
                    return _current;
                }
            }
        }

        public ConfigurationServer(string directory)
        {
            Directory = directory;
        }

        public string Directory { get; set; }

        public string FileName(string family, ConfigLevelEnum level)
        {
            return Path.Combine(Path.Combine(Directory, level.ToString().Substring("CONFIG_LEVEL_".Length)), family);
        }

        public bool TryGet(string family, ConfigLevelEnum level, string key, out string[] values)
        {
            values = null;
            if (family == null || key == null)
            {
                return false;
            }
            lock (_values)
            {
                foreach (ConfigLevelEnum searched in Searched(level))
                {
                    Dictionary<string, string[]> table;
                    if (_values.TryGetValue(TableName(family, searched), out table) && table.TryGetValue(key, out values))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>The keys of the family under a group ("GROUP.xxx"), at the level or, for the top level, at any.</summary>
        public bool TryGetKeys(string family, ConfigLevelEnum level, string group, out string[] keys)
        {
            keys = null;
            if (family == null || group == null)
            {
                return false;
            }
            List<string> found = new List<string>();
            lock (_values)
            {
                foreach (ConfigLevelEnum searched in Searched(level))
                {
                    Dictionary<string, string[]> table;
                    if (_values.TryGetValue(TableName(family, searched), out table))
                    {
                        foreach (string key in table.Keys)
                        {
                            if (key.StartsWith(group + ".", StringComparison.OrdinalIgnoreCase) && !found.Contains(key))
                            {
                                found.Add(key);
                            }
                        }
                    }
                }
            }
            keys = found.ToArray();
            return true;
        }

        public bool Set(string family, ConfigLevelEnum level, string key, string[] values)
        {
            if (family == null || key == null || values == null)
            {
                return false;
            }
            if (level == ConfigLevelEnum.CONFIG_LEVEL_TOP)
            {
                level = ConfigLevelEnum.CONFIG_LEVEL_USER;
            }
            lock (_values)
            {
                Table(family, level)[key] = (string[])values.Clone();
            }
            Changed(family, level, key);
            return true;
        }

        /// <summary>Reads the family's file of every level that has one; false when none has.</summary>
        public bool Load(string family)
        {
            bool loaded = false;
            foreach (ConfigLevelEnum level in new[] { ConfigLevelEnum.CONFIG_LEVEL_BASE, ConfigLevelEnum.CONFIG_LEVEL_SITE, ConfigLevelEnum.CONFIG_LEVEL_USER })
            {
                string fileName = FileName(family, level);
                if (!File.Exists(fileName))
                {
                    continue;
                }
                Dictionary<string, string[]> read = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);
                foreach (string line in File.ReadAllLines(fileName, Encoding.UTF8))
                {
                    int separator = line.IndexOf('=');
                    if (separator <= 0 || line.StartsWith("#", StringComparison.Ordinal))
                    {
                        continue;
                    }
                    string key = line.Substring(0, separator).Trim();
                    string value = line.Substring(separator + 1).Trim();
                    string[] earlier;
                    read[key] = read.TryGetValue(key, out earlier) ? Append(earlier, value) : new[] { value };
                }
                lock (_values)
                {
                    _values[TableName(family, level)] = read;
                }
                loaded = true;
                Changed(family, level, null);
            }
            return loaded;
        }

        /// <summary>Writes the family's values of one level to its file, one KEY=VALUE line a value.</summary>
        public bool Save(ConfigLevelEnum level, string family)
        {
            if (family == null || level == ConfigLevelEnum.CONFIG_LEVEL_TOP)
            {
                return false;
            }
            StringBuilder text = new StringBuilder();
            lock (_values)
            {
                foreach (KeyValuePair<string, string[]> entry in Table(family, level))
                {
                    foreach (string value in entry.Value)
                    {
                        text.Append(entry.Key).Append('=').Append(value).Append(Environment.NewLine);
                    }
                }
            }
            string fileName = FileName(family, level);
            System.IO.Directory.CreateDirectory(Path.GetDirectoryName(fileName));
            File.WriteAllText(fileName, text.ToString(), Encoding.UTF8);
            return true;
        }

        public bool TryReadRaw(string fileName, out byte[] content)
        {
            content = null;
            if (fileName == null || !File.Exists(fileName))
            {
                return false;
            }
            content = File.ReadAllBytes(fileName);
            return true;
        }

        public bool WriteRaw(string fileName, byte[] content)
        {
            if (fileName == null || content == null)
            {
                return false;
            }
            System.IO.Directory.CreateDirectory(Path.GetDirectoryName(fileName));
            File.WriteAllBytes(fileName, content);
            return true;
        }

        public unsafe void Advise(void* sink)
        {
            _sinks.Add(sink);
        }

        public unsafe void Unadvise(void* sink)
        {
            _sinks.Remove(sink);
        }

        private unsafe void Changed(string family, ConfigLevelEnum level, string group)
        {
            foreach (IntPtr sink in _sinks.ToArray())
            {
                Valvaren.Hrs.Configuration.CSalConfigurationEventsSink.OnConfigurationChanged((Valvaren.Hrs.Configuration.CSalConfigurationEventsSink*)sink.ToPointer(), family, level, group);
            }
        }

        private Dictionary<string, string[]> Table(string family, ConfigLevelEnum level)
        {
            Dictionary<string, string[]> table;
            if (!_values.TryGetValue(TableName(family, level), out table))
            {
                table = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);
                _values[TableName(family, level)] = table;
            }
            return table;
        }

        private static string TableName(string family, ConfigLevelEnum level)
        {
            return family + "|" + level;
        }

        /// <summary>The top level is the user's value, else the site's, else the base one.</summary>
        private static IEnumerable<ConfigLevelEnum> Searched(ConfigLevelEnum level)
        {
            if (level == ConfigLevelEnum.CONFIG_LEVEL_TOP)
            {
                return new[] { ConfigLevelEnum.CONFIG_LEVEL_USER, ConfigLevelEnum.CONFIG_LEVEL_SITE, ConfigLevelEnum.CONFIG_LEVEL_BASE };
            }
            return new[] { level };
        }

        private static string[] Append(string[] values, string value)
        {
            string[] result = new string[values.Length + 1];
            values.CopyTo(result, 0);
            result[values.Length] = value;
            return result;
        }
    }
}
