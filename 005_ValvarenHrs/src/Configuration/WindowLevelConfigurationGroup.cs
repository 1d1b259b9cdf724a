/*
 * Holds the key names for reading window/level settings from the EMViewer configuration file. Keys
 * ending in a dot are prefixes: callers append a modality or source code to form the full key.
 */
namespace Valvaren.Hrs.Configuration
{
    public sealed class WindowLevelConfigurationGroup
    {
        /// <summary>
        /// Name of the configuration file. The settings class passes it both when loading the file
        /// and as the group in each lookup.
        /// </summary>
        public static string ConfigurationFile { get { return "EMViewer"; } }

        public static string LevelDirection { get { return "WL.LEVEL_DIRECTION"; } }
        public static string WindowDirection { get { return "WL.WINDOW_DIRECTION"; } }
        public static string DistanceThreshold { get { return "WL.DISTANCE_TRESHOLD"; } }
        public static string AccThreshold { get { return "WL.ACC_TRESHOLD"; } }

        /// <summary>
        /// Prefix only: a modality code is appended, so for a modality code MR the key becomes
        /// WL.SENSITIVITY.MR.
        /// </summary>
        public static string Sensitivity { get { return "WL.SENSITIVITY."; } }
        public static string SensitivityGeneral { get { return "WL.SENSITIVITY.GENERAL"; } }
        public static string SensitivityInteractiveRange { get { return "WL.SENSITIVITY.INTERACTIVE_RANGE"; } }
        public static string ApplyDelayedOnScope { get { return "WL.INTERACTIVE.ApplyDelayedOnScope"; } }
        public static string SensitivityBySource { get { return "WL.SENSITIVITY.SOURCE."; } }
        public static string InteractiveRangeBySource { get { return "WL.SENSITIVITY.INTERACTIVE_RANGE.SOURCE."; } }

        public static string SensitivityForSVR { get { return "WL.SENSITIVITYSVR."; } }
        public static string SensitivityGeneralForSVR { get { return "WL.SENSITIVITYSVR.GENERAL"; } }
        public static string SensitivityBySourceForSVR { get { return "WL.SENSITIVITYSVR.SOURCE."; } }

        /// <summary>
        /// The private constructor stops instances from being created, so the class is used only
        /// through its static properties.
        /// </summary>
        private WindowLevelConfigurationGroup()
        {
        }
    }
}
