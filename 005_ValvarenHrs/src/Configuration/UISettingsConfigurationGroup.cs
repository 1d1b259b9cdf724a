/*
 * Builds the key names for viewer UI settings stored in the EMViewer configuration file from
 * private string constants, each key being a group name, a dot and a setting name. Most keys use
 * the MPR group; zoom, pan, general and slab-thickness settings use their own groups, and one key
 * has no group prefix. Keys are composed on each property read, either by concatenation or by
 * invariant-culture formatting, and both give the same text for these inputs. The struct holds no
 * instance state, and one accessor returns a default number rather than a key.
 */
using System.Globalization;

namespace Valvaren.Hrs.Configuration
{
    /// <summary>
    /// Contains constants used by consumers of the Configuration namespace.
    /// </summary>
    internal struct UISettingsConfigurationGroup
    {
        // Constant values.
        #region Constant values

        const string _configurationFile = "EMViewer";

        /// <summary>
        /// This is the prefix for every key accessor that concatenates ConfigurationGroup,
        /// including the crosshair, derived-image, flag and VTrip keys.
        /// </summary>
        const string _configurationGroup = "MPR";
        const string _crosshairStyle = "CROSSHAIR_STYLE";
        const string _MPRVRDisplayTypeForAuxMonitor = "MPR_VR_DisplayTypeForAuxiliaryMonitor";
        const string _automaticallyCreateDerivedImages = "Automatically_Create_Derived_Images";

        const string _zoomConfigurationGroup = "Zoom";
        const string _panConfigurationGroup = "Pan";
        /// <summary>
        /// This has the same leaf text as _panSensitivity; only the group prefix keeps the two keys
        /// apart, giving Zoom.Sensitivity and Pan.Sensitivity.
        /// </summary>
        const string _zoomSensitivity = "Sensitivity";
        const string _zoomWheelSensitivity = "WheelSensitivity";
        const string _panSensitivity = "Sensitivity";

        const string _generalConfigurationGroup = "GENERAL";
        const string _generalColorScheme = "COLOR_SCHEME";
        /// <summary>
        /// The leaf already contains a dot, so the full GeneralFontHeight key reads
        /// GENERAL.FONT.HEIGHT, with three dot-separated parts.
        /// </summary>
        const string _generalFontHeight = "FONT.HEIGHT";
        const string _generalMenuFontHeightPercent = "MENU.FONT_HEIGHT_PERCENT";
        const string _wlPresetNumber = "WL.PRESET.NUMBER";

        const string _slabThicknessConfigurationGroup="SLABTHICKNESS";
        const string _slabThicknessSensitivity = "SENSITIVITY";
        const string _slabThicknessMaximum = "MAXIMUM";

        const string _cannotFlagMpr = "NOT_PERMITTED_TO_FLAG_MPR";

        const string _enableVTripShowOriginalSeries = "SHOW_ORIGINAL_SERIES";
        const string _wheelScrollBySlab = "WHEEL_SCROLL_BY_SLAB";
        const string _powerScrollBySlab = "POWER_SCROLL_BY_SLAB";

        /// <summary>
        /// Combined with the MPR prefix, these become keys like MPR.VTRIP.ENABLE_GANTRY_TILT, so
        /// the VTRIP part sits inside the MPR group rather than forming its own group.
        /// </summary>
        const string _enableVTripGantryTilt = "VTRIP.ENABLE_GANTRY_TILT";
        const string _minVTripGantryTiltAngle = "VTRIP.MIN_GANTRY_TILT_ANGLE";
        const string _maxVTripGantryTiltAngle = "VTRIP.MAX_GANTRY_TILT_ANGLE";
        const string _maxVTripGantryTiltSpreadAngle = "VTRIP.MAX_GANTRY_TILT_SPREAD_ANGLE";
        #endregion

        /// <summary>
        /// Returns the same file name text as PowerScrollConfigurationGroup.ConfigurationFile.
        /// </summary>
        public static string ConfigurationFile
        {
            get { return _configurationFile; }
        }

        #region Constant accessors
        
        public static string ConfigurationGroup
        {
            get { return _configurationGroup; }
        }

        public static string CrosshairStyle
        {
            get { return ConfigurationGroup + "." + _crosshairStyle; }
        }

        public static string MPRVRDisplayTypeForAuxMonitor
        {
            get { return ConfigurationGroup + "." + _MPRVRDisplayTypeForAuxMonitor; }
        }

        public static string AutomaticallyCreateDerivedImages
        {
            get { return ConfigurationGroup + "." + _automaticallyCreateDerivedImages; }
        }

        public static string ZoomConfigurationGroup
        {
            get { return _zoomConfigurationGroup; }
        }

        public static string PanConfigurationGroup
        {
            get { return _panConfigurationGroup; }
        }

        public static string ZoomSensitivity
        {
            get { return ZoomConfigurationGroup + "." + _zoomSensitivity; }
        }

        public static string ZoomWheelSensitivity
        {
            get { return ZoomConfigurationGroup + "." + _zoomWheelSensitivity; }
        }

        public static string PanSensitivity
        {
            get { return PanConfigurationGroup + "." + _panSensitivity; }
        }

        public static string GeneralConfigurationGroup
        {
            get { return _generalConfigurationGroup; }
        }

        public static string GeneralColorScheme
        {
            // Formatting the two strings under the invariant culture yields GENERAL.COLOR_SCHEME,
            // the same text that concatenation with a dot would give.
            get { return string.Format(CultureInfo.InvariantCulture, "{0}.{1}", _generalConfigurationGroup, _generalColorScheme); }
        }

        public static string GeneralFontHeight
        {
            get { return string.Format(CultureInfo.InvariantCulture, "{0}.{1}", _generalConfigurationGroup, _generalFontHeight); }
        }

        public static string GeneralMenuFontHeightPercent
        {
            get { return string.Format(CultureInfo.InvariantCulture, "{0}.{1}", _generalConfigurationGroup, _generalMenuFontHeightPercent); }
        }
        
        public static string WlPresetNumber
        {
            // Unlike the other keys, this one is returned without any group prefix, so callers
            // receive WL.PRESET.NUMBER as it stands.
            get { return _wlPresetNumber; }
        }

        public static string SlabThicknessSensitivity
        {
            // Uses the slab-thickness group constant directly, since no accessor exposes that
            // group; the result is SLABTHICKNESS.SENSITIVITY.
            get { return string.Format(CultureInfo.InvariantCulture, "{0}.{1}", _slabThicknessConfigurationGroup, _slabThicknessSensitivity); }
        }

        public static string SlabThicknessMaximum
        {
            get { return string.Format(CultureInfo.InvariantCulture, "{0}.{1}", _slabThicknessConfigurationGroup, _slabThicknessMaximum); }
        }

        public static string CannotFlagMpr
        {
            get { return ConfigurationGroup + "." + _cannotFlagMpr; }
        }
        #endregion

        #region Default constant accessors

        /// <summary>
        /// Returns the integer 10 on every read, not a key name.
        /// </summary>
        public static int DefaultWlPresetNumber
        {
            get { return 10; }
        }

        public static string VTripEnableGantryTilt
        {
            get { return ConfigurationGroup + "." + _enableVTripGantryTilt; }
        }

        public static string VTripMinGantryTiltAngle
        {
            get { return ConfigurationGroup + "." + _minVTripGantryTiltAngle; }
        }

        public static string VTripMaxGantryTiltAngle
        {
            get { return ConfigurationGroup + "." + _maxVTripGantryTiltAngle; }
        }

        public static string VTripMaxGantryTiltSpreadAngle
        {
            get { return ConfigurationGroup + "." + _maxVTripGantryTiltSpreadAngle; }
        }

        public static string VTripShowOriginalSeries
        {
            get { return ConfigurationGroup + "." + _enableVTripShowOriginalSeries; }
        }

        /// <summary>
        /// Yields MPR.WHEEL_SCROLL_BY_SLAB; PowerScrollBySlab below has the same form and is
        /// separate from the POWER_SCROLL group keys in PowerScrollConfigurationGroup.
        /// </summary>
        public static string WheelScrollBySlab
        {
            get { return ConfigurationGroup + "." + _wheelScrollBySlab; }
        }

        public static string PowerScrollBySlab
        {
            get { return ConfigurationGroup + "." + _powerScrollBySlab; }
        }
        #endregion
    }
}
