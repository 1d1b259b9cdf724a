namespace Valvaren.Hrs.Configuration
{
    #region Namespaces ...


    #endregion Namespaces ...

    /// <summary>
    /// The configuration group for the Em window level 3D configuration family.
    /// </summary>
    public sealed class WindowLevel3DConfigurationGroup
    {
        #region Public Properties ...

        /// <summary>
        /// Gets the configuration file for the Em3DPresets configuration group.
        /// </summary>
        public static string ConfigurationFile
        {
            get
            {
                return "EMViewer";
            }
        }

        /// <summary>
        /// Gets the configuration family setting for Em 3D presets.
        /// </summary>
        public static string ConfigurationFamily
        {
            get
            {
                // This is a family name, not a key prefix: the WL3D settings below do not include
                // it.
                return "Em3DPresets";
            }
        }

        /// <summary>
        /// Gets the maximum allowed user defined 3D presets configuration setting. Note that this is the number of presets in addition to
        /// the "Default" and "Pre-Set 1" presets which are considered permanent. Thus, the number of presets that will be displayed to the user
        /// will be this value + 2.
        /// </summary>
        public static string MaxNoOfUser3DPresets
        {
            get
            {
                // If the configured value is 3, the user sees 5 presets, because the two permanent
                // ones are added.
                return "WL3D.MAX_NO_OF_USER_3DPRESETS";
            }
        }

        /// <summary>
        /// Gets the configuration setting for enabling user defined 3D presets.
        /// </summary>
        public static string Invoke3DPresetEditor
        {
            get
            {
                return "WL3D.INVOKE_3DPRESET_EDITOR";
            }
        }

        /// <summary>
        /// Gets the name of the configuration setting containing the default 3D presets with or without segmentation.
        /// </summary>
        public static string GetDefault3DPresets(bool withSegmentation)
        {
            // If withSegmentation is true the key is "WL3D.DEFAULT_3DPRESETS_WITH_SEGMENTATION";
            // if false it is "WL3D.DEFAULT_3DPRESETS_WITHOUT_SEGMENTATION".
            return string.Format("WL3D.DEFAULT_3DPRESETS_WITH{0}_SEGMENTATION", withSegmentation ? string.Empty : "OUT");
        }

        #endregion
        #region Constructor ...

        /// <summary>
        /// Initializes a new instance of the <see cref="WindowLevel3DConfigurationGroup"/> class.
        /// </summary>
        private WindowLevel3DConfigurationGroup()
        {
        }

        #endregion
    }
}
