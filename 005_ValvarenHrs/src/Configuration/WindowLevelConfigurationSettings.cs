/*
 * Reads window/level interaction settings from the EMViewer configuration once, at construction,
 * and answers lookups for each image. The constructor fills the direction flags, the thresholds,
 * the per-modality and general sensitivities for normal and SVR use, and the general
 * interactive-range mode, using built-in defaults for keys that are missing. GetSensitivity,
 * GetSensitivityForSVR and GetUseDetectedRange then pick a value in order of precedence: a
 * per-source setting first, then a per-modality setting (sensitivities only), then the general
 * value. Per-source settings are read lazily and cached in three dictionaries, and misses are
 * stored as null, so each non-empty source code is read from configuration once per dictionary.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Valvaren.Hrs.Configuration
{
    public class WindowLevelConfigurationSettings
    {
        #region Member variables

        /// <summary>
        /// Per-source caches. A key that is present with a null value means the source was already
        /// looked up and has no setting of its own.
        /// </summary>
        private Dictionary<string, double?> sensitivityBySource = new Dictionary<string, double?>();
        private Dictionary<string, double?> sensitivityBySourceForSVR = new Dictionary<string, double?>();
        private Dictionary<string, bool?> useDetectedRangeBySource = new Dictionary<string, bool?>();

        #endregion Member variables

        /// <summary>
        /// Every property is assigned here, so the Get methods depend on construction having
        /// finished. The file is loaded before any lookup.
        /// </summary>
        public WindowLevelConfigurationSettings()
        {
            #region Settings Loader

            HrsConfiguration hrsConfiguration = HrsConfiguration.Instance;
            string wlConfigGroup = WindowLevelConfigurationGroup.ConfigurationFile;
            ConfigurationLevel wlConfigLevel = ConfigurationLevel.Base;

            hrsConfiguration.LoadConfigurationFile(
                WindowLevelConfigurationGroup.ConfigurationFile);

            // Only the text HORIZONTAL, in any case, makes the level direction horizontal. Any
            // other value also gives vertical.
            string val = "";
            //If undefined it is initialized with vertical value
            if (hrsConfiguration.TryGetConfigString(wlConfigGroup, wlConfigLevel,
                WindowLevelConfigurationGroup.LevelDirection, out val))
            {
                if (string.Compare(val, "HORIZONTAL", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    VerticalLevel = false;
                }
                else
                {
                    VerticalLevel = true;
                }
            }
            else
            {
                VerticalLevel = true;
            }

            //If undefined it is initialized with horizontal value
            if (hrsConfiguration.TryGetConfigString(wlConfigGroup, wlConfigLevel,
                WindowLevelConfigurationGroup.WindowDirection, out val))
            {
                // Mirrors the level rule: only VERTICAL, in any case, sets a vertical window, and
                // any other value gives horizontal.
                if (string.Compare(val, "VERTICAL", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    VerticalWindow = true;
                }
                else
                {
                    VerticalWindow = false;
                }
            }
            else
            {
                //default value
                VerticalWindow = false;
            }

            // When their keys are missing, AccThreshold defaults to 8 and DistanceThreshold to 32.
            int acc;
            if (hrsConfiguration.TryGetConfigLong(wlConfigGroup, wlConfigLevel,
                WindowLevelConfigurationGroup.AccThreshold, out acc))
            {
                AccThreshold = acc;
            }
            else
            {
                //default value
                AccThreshold = 8;
            }

            int distance;
            if (hrsConfiguration.TryGetConfigLong(wlConfigGroup, wlConfigLevel,
                WindowLevelConfigurationGroup.DistanceThreshold, out distance))
            {
                DistanceThreshold = distance;
            }
            else
            {
                DistanceThreshold = 32;
            }

            // Only active modalities that have a WL.SENSITIVITY.<modality> entry get a dictionary
            // entry. Other modalities are left out, so GetSensitivity falls back to the general
            // value for them.
            SensitivityByModality = new Dictionary<string, double>();
            foreach (string modality in hrsConfiguration.ActiveModalities)
            {
                StringBuilder sensitivityKey = new StringBuilder(WindowLevelConfigurationGroup.Sensitivity);
                sensitivityKey.Append(modality);

                ValueType modalitySensitivity;
                if (hrsConfiguration.TryGetConfigFloatingPoint(
                    wlConfigGroup, wlConfigLevel,
                    sensitivityKey.ToString(), out modalitySensitivity))
                {
                    SensitivityByModality[modality] = (double)modalitySensitivity;
                }
            }

            // The general sensitivity is the last fallback in GetSensitivity. Its default of 10
            // converts to 10 × 0.00005 = 0.0005.
            ValueType generalSensitivity;
            if (hrsConfiguration.TryGetConfigFloatingPoint(wlConfigGroup, wlConfigLevel,
                WindowLevelConfigurationGroup.SensitivityGeneral, out generalSensitivity))
            {
                Sensitivity = (double)generalSensitivity;
            }
            else
            {
                //default value
                Sensitivity = 10;
            }

            // Same scheme as above with the WL.SENSITIVITYSVR. prefix. The values are kept in a
            // separate dictionary, so SVR and normal sensitivities can differ for the same
            // modality.
            SensitivityByModalityForSVR = new Dictionary<string, double>();
            foreach (string modality in hrsConfiguration.ActiveModalities)
            {
                StringBuilder sensitivitySVRKey = new StringBuilder(WindowLevelConfigurationGroup.SensitivityForSVR);
                sensitivitySVRKey.Append(modality);

                ValueType modalitySensitivitySVR;
                if (hrsConfiguration.TryGetConfigFloatingPoint(
                    wlConfigGroup, wlConfigLevel,
                    sensitivitySVRKey.ToString(), out modalitySensitivitySVR))
                {
                    SensitivityByModalityForSVR[modality] = (double)modalitySensitivitySVR;
                }
            }

            ValueType generalSensitivitySVR;
            if (hrsConfiguration.TryGetConfigFloatingPoint(wlConfigGroup, wlConfigLevel,
                WindowLevelConfigurationGroup.SensitivityGeneralForSVR, out generalSensitivitySVR))
            {
                SensitivityForSVR = (double)generalSensitivitySVR;
            }
            else
            {
                //default value
                SensitivityForSVR = 10;
            }

            // General interactive-range mode, used when a source has no setting of its own. Only
            // COMPUTED, in any case, enables the detected range; other values or a missing key
            // disable it.
            if (hrsConfiguration.TryGetConfigString(wlConfigGroup, wlConfigLevel,
                WindowLevelConfigurationGroup.SensitivityInteractiveRange, out val))
            {
                if (string.Compare(val, "COMPUTED", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    UseDetectedRange = true;
                }
                else
                {
                    UseDetectedRange = false;
                }
            }
            else
            {
                UseDetectedRange = false;
            }

            #endregion Settings Loader
        }

        #region Properties

        public bool VerticalLevel { get; private set; }
        public bool VerticalWindow { get; private set; }

        public int AccThreshold { get; private set; }
        public int DistanceThreshold { get; private set; }

        /// <summary>
        /// Finds the raw sensitivity (source, then modality, then general) and maps it to a step
        /// factor in two linear pieces. Values up to and including 10 are multiplied by 0.00005, so
        /// 4 gives 0.0002 and 10 gives 0.0005.
        /// </summary>
        public double GetSensitivity(string sourceCode, string modalityCode)
        {
            double? sensitivity = GetSensitivityBySource(sourceCode);

            double imageSensitivity;

            // A source setting wins even when modality and general values exist. When the modality
            // matches, TryGetValue writes imageSensitivity itself.
            if (sensitivity.HasValue)
            {
                imageSensitivity = sensitivity.Value;
            }
            else if (SensitivityByModality.TryGetValue(modalityCode, out imageSensitivity) == false)
            {
                imageSensitivity = Sensitivity;
            }


            //General Sensitivity losing range
            if (imageSensitivity <= 10)
            {
                //the sensitivity is convert in a percentage value
                return (imageSensitivity * 0.00005);
            }
            else
            {
                // Values above 10 rise ten times faster: 20 gives 0.0005 × 10 = 0.005, while 11
                // gives 0.0005, the same result as 10 gets from the lower branch.
                return (0.0005 * (imageSensitivity - 10));
            }
        }

        /// <summary>
        /// SVR counterpart of GetSensitivity, with the same precedence and the same piecewise
        /// conversion. It reads the SVR per-source cache, the SVR per-modality dictionary and the
        /// SVR general value.
        /// </summary>
        public double GetSensitivityForSVR(string sourceCode, string modalityCode)
        {
            double? sensitivity = GetSensitivityBySourceForSVR(sourceCode);

            double imageSensitivity;

            if (sensitivity.HasValue)
            {
                imageSensitivity = sensitivity.Value;
            }
            else if (SensitivityByModalityForSVR.TryGetValue(modalityCode, out imageSensitivity) == false)
            {
                imageSensitivity = SensitivityForSVR;
            }


            //General Sensitivity losing range
            if (imageSensitivity <= 10)
            {
                //the sensitivity is convert in a percentage value
                return (imageSensitivity * 0.00005);
            }
            else
            {
                return (0.0005 * (imageSensitivity - 10));
            }
        }

        /// <summary>
        /// A source setting overrides the general interactive-range mode. A null or empty source,
        /// or a source with no key, yields the general value.
        /// </summary>
        public bool GetUseDetectedRange(string sourceCode)
        {
            bool? useDetectedRange = this.GetUseDetectedRangeBySource(sourceCode);

            if (useDetectedRange.HasValue)
            {
                return useDetectedRange.Value;
            }
            else
            {
                return UseDetectedRange;
            }
        }

        /// <summary>
        /// Fallback values, filled only by the constructor. Callers reach them through the Get
        /// methods, which check per-source overrides first.
        /// </summary>
        private bool UseDetectedRange { get; set; }
        private double Sensitivity { get; set; }
        private double SensitivityForSVR { get; set; }
        private Dictionary<string, double> SensitivityByModality { get; set; }
        private Dictionary<string, double> SensitivityByModalityForSVR { get; set; }
        #endregion Properties

        #region Private methods
        /// <summary>
        /// Returns the per-source COMPUTED flag, taken from the cache or read fresh, or null when
        /// the source has no setting.
        /// </summary>
        private bool? GetUseDetectedRangeBySource(string source)
        {
            bool? useDetectedRange = null;

            // A null source is answered without caching, because a Dictionary key cannot be null.
            if (source == null)
            {
                return null;
            }

            if (this.useDetectedRangeBySource.TryGetValue(source, out useDetectedRange) == false)
            {
                // An empty source is cached as null without reading the configuration, so it
                // always falls back to the general value.
                if (string.IsNullOrEmpty(source))
                {
                    this.useDetectedRangeBySource[source] = null;
                }
                else
                {
                    HrsConfiguration hrsConfiguration = HrsConfiguration.Instance;
                    string wlConfigGroup = WindowLevelConfigurationGroup.ConfigurationFile;
                    ConfigurationLevel wlConfigLevel = ConfigurationLevel.Base;

                    // Loads the file again before this lookup. The key is
                    // WL.SENSITIVITY.INTERACTIVE_RANGE.SOURCE. followed by the source code.
                    hrsConfiguration.LoadConfigurationFile(
                        WindowLevelConfigurationGroup.ConfigurationFile);

                    StringBuilder rangeSensitionKey = new StringBuilder(
                        WindowLevelConfigurationGroup.InteractiveRangeBySource);
                    rangeSensitionKey.Append(source);

                    string val;
                    if (hrsConfiguration.TryGetConfigString(
                        wlConfigGroup, wlConfigLevel, rangeSensitionKey.ToString(), out val))
                    {
                        if (string.Compare(val, "COMPUTED", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            useDetectedRange = true;
                        }
                        else
                        {
                            useDetectedRange = false;
                        }
                        // Caching the result means later calls for this source skip the
                        // configuration read.
                        this.useDetectedRangeBySource[source] = useDetectedRange;
                    }
                    else
                    {
                        // Storing null records the miss. On the next call TryGetValue finds the
                        // entry and returns null without a new read.
                        this.useDetectedRangeBySource[source] = null;
                    }
                }
            }

            return useDetectedRange;
        }

        /// <summary>
        /// Same lazy, cached per-source lookup as GetUseDetectedRangeBySource, but it reads a
        /// floating-point value from WL.SENSITIVITY.SOURCE.&lt;source&gt;. A null result means the
        /// source has no override.
        /// </summary>
        private double? GetSensitivityBySource(string source)
        {
            double? sensitivity = null;

            if (source == null)
            {
                return null;
            }

            // On a cache hit, sensitivity receives the stored value, which is null for a recorded
            // miss.
            if (this.sensitivityBySource.TryGetValue(source, out sensitivity) == false)
            {
                if (string.IsNullOrEmpty(source))
                {
                    this.sensitivityBySource[source] = null;
                }
                else
                {
                    HrsConfiguration hrsConfiguration = HrsConfiguration.Instance;
                    string wlConfigGroup = WindowLevelConfigurationGroup.ConfigurationFile;
                    ConfigurationLevel wlConfigLevel = ConfigurationLevel.Base;

                    hrsConfiguration.LoadConfigurationFile(
                        WindowLevelConfigurationGroup.ConfigurationFile);

                    StringBuilder sensitionKey = new StringBuilder(
                        WindowLevelConfigurationGroup.SensitivityBySource);
                    sensitionKey.Append(source);

                    ValueType modalitySensitivity;
                    if (hrsConfiguration.TryGetConfigFloatingPoint(
                        wlConfigGroup, wlConfigLevel,
                        sensitionKey.ToString(), out modalitySensitivity))
                    {
                        // The value comes back as a boxed ValueType, and this cast unboxes it. The
                        // cast only succeeds if the boxed value is a double.
                        sensitivity = (double)modalitySensitivity;
                        this.sensitivityBySource[source] = sensitivity;
                    }
                    else
                    {
                        this.sensitivityBySource[source] = null;
                    }
                }
            }

            return sensitivity;
        }

        /// <summary>
        /// SVR twin of GetSensitivityBySource. It has its own cache and uses the
        /// WL.SENSITIVITYSVR.SOURCE. prefix, so one source can have different normal and SVR
        /// overrides.
        /// </summary>
        private double? GetSensitivityBySourceForSVR(string source)
        {
            double? sensitivity = null;

            if (source == null)
            {
                return null;
            }

            if (this.sensitivityBySourceForSVR.TryGetValue(source, out sensitivity) == false)
            {
                if (string.IsNullOrEmpty(source))
                {
                    this.sensitivityBySourceForSVR[source] = null;
                }
                else
                {
                    HrsConfiguration hrsConfiguration = HrsConfiguration.Instance;
                    string wlConfigGroup = WindowLevelConfigurationGroup.ConfigurationFile;
                    ConfigurationLevel wlConfigLevel = ConfigurationLevel.Base;

                    hrsConfiguration.LoadConfigurationFile(
                        WindowLevelConfigurationGroup.ConfigurationFile);

                    StringBuilder sensitionKey = new StringBuilder(
                        WindowLevelConfigurationGroup.SensitivityBySourceForSVR);
                    sensitionKey.Append(source);

                    ValueType modalitySensitivity;
                    if (hrsConfiguration.TryGetConfigFloatingPoint(
                        wlConfigGroup, wlConfigLevel,
                        sensitionKey.ToString(), out modalitySensitivity))
                    {
                        sensitivity = (double)modalitySensitivity;
                        this.sensitivityBySourceForSVR[source] = sensitivity;
                    }
                    else
                    {
                        this.sensitivityBySourceForSVR[source] = null;
                    }
                }
            }

            // A null result here makes GetSensitivityForSVR move on to the SVR modality value and
            // then the SVR general value.
            return sensitivity;
        }
        #endregion Private methods
    }
}
