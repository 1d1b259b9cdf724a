/*
 * Fixed configuration keys for presets: a file name, a count key, a per-preset prefix, name and
 * GUID suffixes, and a preset-number digit width.
 */
namespace Valvaren.Hrs.Configuration
{
    internal struct LutPresetCommandsConfigurationGroup
    {
        public static string ConfigurationFile
        {
            get { return "EMPresetID"; }
        }

        public static string PresetsCount
        {
            get { return "PRESETS_COUNT"; }
        }

        public static string PresetPrefix
        {
            get { return "PRESET_"; }
        }

        /// <summary>
        /// Unlike the GUID suffix, this suffix has an underscore after its leading dot.
        /// </summary>
        public static string PresetNameSuffix
        {
            get { return "._NAME"; }
        }

        public static string PresetGuidSuffix
        {
            get { return ".GUID"; }
        }

        public static int NumDigitsForPresetNumber
        {
            get { return 4; }
        }
    }
}
