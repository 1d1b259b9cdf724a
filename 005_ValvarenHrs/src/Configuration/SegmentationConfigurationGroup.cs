namespace Valvaren.Hrs.Configuration
{
    #region Namespaces ...


    #endregion

    /// <summary>
    /// The class to hold the configuration values for segmentation functionality.
    /// </summary>
    public sealed class SegmentationConfigurationGroup
    {
        #region Constants ...

        /// <summary>
        /// Gets the configuration file for Segmentation configuration group.
        /// </summary>
        public static string ConfigurationFile
        {
            get
            {
                // This file name is shared with the SPR and 3D preset groups, so all three read
                // from the same configuration file.
                return "EMViewer";
            }
        }

        /// <summary>
        /// Gets the configuration group name for the segmentation configuration group.
        /// </summary>
        public static string ConfigurationGroup
        {
            get
            {
                // ProcessingSteps, PercentCoresForProcessing and both HU interval keys are built
                // from this value, so renaming it renames every one of them.
                return "SEGMENTATION";
            }
        }

        /// <summary>
        /// Gets the setting for the processing steps.
        /// </summary>
        public static string ProcessingSteps
        {
            get
            {
                return ConfigurationGroup + ".PROCESSING_STEPS";
            }
        }

        /// <summary>
        /// Gets the DICOM configuration format.
        /// </summary>
        public static string DicomTagsFormat
        {
            get
            {
                // The {0} placeholder takes a segmentation name such as TableSegmentation, giving
                // "TableSegmentation.DICOM_TAGS".
                return "{0}.DICOM_TAGS";
            }
        }

        /// <summary>
        /// Gets the DICOM values configuration format.
        /// </summary>
        public static string DicomValuesFormat
        {
            get
            {
                // With BoneSegmentation in the placeholder this yields
                // "BoneSegmentation.DICOM_VALUES".
                return "{0}.DICOM_VALUES";
            }
        }

        /// <summary>
        /// Gets the processing step configuration format.
        /// </summary>
        public static string ProcessingStepsFormat
        {
            get
            {
                // With a segmentation name this yields "TableSegmentation.PROCESSING_STEPS", while
                // ProcessingSteps yields "SEGMENTATION.PROCESSING_STEPS".
                return "{0}.PROCESSING_STEPS";
            }
        }

        /// <summary>
        /// Gets the setting for the name used for the table segmentation.
        /// </summary>
        public static string TableSegmentation
        {
            get
            {
                // This name is used as a key prefix through the format strings above, so it must
                // match the prefix in the configuration file.
                return "TableSegmentation";
            }
        }

        /// <summary>
        /// Gets the setting for the name used for the bone segmentation.
        /// </summary>
        public static string BoneSegmentation
        {
            get
            {
                return "BoneSegmentation";
            }
        }

        /// <summary>
        /// Gets the setting for the percentage of cores used to run processing.
        /// </summary>
        public static string PercentCoresForProcessing
        {
            get
            {
                return ConfigurationGroup + ".PERCENT_CORES_FOR_PROCESSING";
            }
        }

        /// <summary>
        /// Gets the setting for the minimum value in the HU interval.
        /// </summary>
        public static string HuIntervalMin
        {
            get
            {
                // Combined with the group this yields "SEGMENTATION.HU_INTERVAL.MIN".
                return ConfigurationGroup + ".HU_INTERVAL.MIN";
            }
        }

        /// <summary>
        /// Gets the setting for the maximum value in the HU interval.
        /// </summary>
        public static string HuIntervalMax
        {
            get
            {
                return ConfigurationGroup + ".HU_INTERVAL.MAX";
            }
        }

        #endregion Constants
        
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SegmentationConfigurationGroup"/> class.
        /// </summary>
        private SegmentationConfigurationGroup()
        {
        }
        #endregion Constructor

    }
}
