namespace Valvaren.Hrs.Configuration 
{
    /// <summary>
    /// Being a struct, this type has a public default constructor, unlike the other two groups, but
    /// every member is static, so an instance carries no state.
    /// </summary>
    internal struct SPRSettingsConfigurationGroup
    {
        #region Constants ...

        /// <summary>
        /// Gets the configuration file for the SPR Settings configuration group.
        /// </summary>
        private const string _configurationFile = "EMViewer";

        /// <summary>
        /// Gets the configuration group for SPR Settings configuration family.
        /// </summary>
        private const string _configurationGroup = "SPR";

        /// <summary>
        /// Gets the Automatically_Create_Derived_Images setting.
        /// </summary>
        private const string _automaticallyCreateDerivedImages = "Automatically_Create_Derived_Images";

        /// <summary>
        /// Gets the SHOW_ORIGINAL_SERIES setting.
        /// </summary>
        private const string _enableShowOriginalSeries = "SHOW_ORIGINAL_SERIES";

        /// <summary>
        /// Gets the MAX_TOMO_ACQUISITION_DIRECTION_VARIANCE setting.
        /// </summary>
        private const string _maxTomoDirectionVariance = "MAX_TOMO_ACQUISITION_DIRECTION_VARIANCE";

        /// <summary>
        /// Gets the MAX_TOMO_SLAB_THICKNESS setting.
        /// </summary>
        private const string _maxTomoSlabThickness = "MAX_TOMO_SLAB_THICKNESS";

        /// <summary>
        /// Gets the Default_MG_Zoom_To_Fit_Anatomy setting.
        /// </summary>
        private const string _defaultZoomToFitAnatomy = "ZOOM.MG.AUTO.ZOOM_TO_FIT_ANATOMY_FOR_OPEN_STUDY";

        /// <summary>
        /// Gets the REFRESH_ZOOM_TO_FIT_ANATOMY_WHEN_VOLUME_COMPLETE setting.
        /// </summary>
        private const string _refreshZTFAVolumeComplete = "REFRESH_ZOOM_TO_FIT_ANATOMY_WHEN_VOLUME_COMPLETE";

        /// <summary>
        /// Gets the MG_MIDDLE_OFFSET setting.
        /// </summary>
        private const string _mgLateralityLabelOffset = "MG_MIDDLE_OFFSET";


        #endregion Constants ...

        #region Public Properties ...

        /// <summary>
        /// Gets the configuration file for the SPR Settings configuration group.
        /// </summary>
        public static string ConfigurationFile
        {
            get
            {
                return _configurationFile;
            }
        }

        /// <summary>
        /// Gets the configuration group for SPR Settings configuration family.
        /// </summary>
        public static string ConfigurationGroup
        {
            get
            {
                return _configurationGroup;
            }
        }

        /// <summary>
        /// Gets the Automatically Create Derived Images setting.
        /// </summary>
        public static string AutomaticallyCreateDerivedImages
        {
            get
            {
                // The group and setting name are joined with a dot, giving
                // "SPR.Automatically_Create_Derived_Images", so the case of the setting name must
                // match the configuration file.
                return ConfigurationGroup + "." + _automaticallyCreateDerivedImages;
            }
        }

        /// <summary>
        /// Whether or not to show a series thumbnail corresponding to raw DICOM data.
        /// </summary>
        public static string ShowOriginalSeries
        {
            get
            {
                return ConfigurationGroup + "." + _enableShowOriginalSeries;
            }
        }

        /// <summary>
        /// Gets the MAX_TOMO_ACQUISITION_DIRECTION_VARIANCE setting.
        /// </summary>
        public static string MaxTomosynthesisAcquisitionDirectionVariance
        {
            get
            {
                // The constant name is shortened, but the key it yields is
                // "SPR.MAX_TOMO_ACQUISITION_DIRECTION_VARIANCE".
                return ConfigurationGroup + "." + _maxTomoDirectionVariance;
            }
        }

        /// <summary>
        /// Gets the MAX_TOMO_SLAB_THICKNESS setting.
        /// </summary>
        public static string MaxTomoSlabThickness
        {
            get
            {
                return ConfigurationGroup + "." + _maxTomoSlabThickness;
            }
        }

        /// <summary>
        /// Returns the default MG Zoom to Fit Anatomy setting.
        /// </summary>
        public static string DefaultZoomToFitAnatomy
        {
            get
            {
                // Unlike the other settings here, this key is not prefixed with the SPR group and
                // is returned exactly as "ZOOM.MG.AUTO.ZOOM_TO_FIT_ANATOMY_FOR_OPEN_STUDY".
                return _defaultZoomToFitAnatomy;
            }
        }

        /// <summary>
        /// Gets the Refresh Zoom to Fit Anatomy on Volume Complete for digital breast tomosynthesis
        /// series.
        /// </summary>
        public static string RefreshZTFAVolumeComplete
        {
            get
            {
                // This yields "SPR.REFRESH_ZOOM_TO_FIT_ANATOMY_WHEN_VOLUME_COMPLETE".
                return ConfigurationGroup + "." + _refreshZTFAVolumeComplete;
            }
        }

        /// <summary>
        /// Gets the MG_MIDDLE_OFFSET setting.
        /// </summary>
        public static string MgLateralityLabelOffset
        {
            get
            {
                // The property is named for the laterality label, but the key it yields is
                // "SPR.MG_MIDDLE_OFFSET".
                return ConfigurationGroup + "." + _mgLateralityLabelOffset;
            }
        }

        #endregion
    }
}
