/*
 * Compares string-keyed PresetAltKey pairs for equality: keys match ignoring case under the
 * current culture, and values match when both are null or when the first value's Equals accepts
 * the second. One shared instance is created on first use and reused.
 */
using System;
using System.Collections.Generic;

namespace Valvaren.Hrs.Configuration
{
    internal class PresetKeyComparer : IEqualityComparer<KeyValuePair<string, PresetAltKey>>
    {
        #region Static Fields

        private static PresetKeyComparer _instance;

        #endregion Static Fields

        #region Static Properties

        public static PresetKeyComparer Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new PresetKeyComparer();
                }

                return _instance;
            }
        }
        #endregion Static Properties

        #region Public Methods

        public bool Equals(KeyValuePair<string, PresetAltKey> x, KeyValuePair<string, PresetAltKey> y)
        {
            return string.Equals(x.Key, y.Key, StringComparison.CurrentCultureIgnoreCase) &&
                (((x.Value == null) && (y.Value == null)) || ((x.Value != null) && (x.Value.Equals(y.Value))));
        }

        /// <summary>
        /// The key is lowercased so that keys differing only in case, which Equals treats as equal,
        /// produce the same hash.
        /// </summary>
        public int GetHashCode(KeyValuePair<string, PresetAltKey> obj)
        {
            return unchecked(13 +
                (17 * obj.Key.ToLower().GetHashCode()) +
                (19 * (obj.Value == null ? 0 : obj.Value.GetHashCode())));
        }

        #endregion Public Methods
    }
}
