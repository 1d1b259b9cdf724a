namespace Valvaren.Hrs.Configuration
{
    /// <summary>
    /// Configuration group for linking settings
    /// </summary>
    public sealed class LinkingConfigurationGroup
    {
        private LinkingConfigurationGroup()
        {
        }

        /// <summary>
        /// Configuration file for linking settings
        /// </summary>
        public static string ConfigurationFile
        {
            // Every key built below is looked up in this configuration file.
            get { return "EMViewer"; }
        }

        /// <summary>
        /// Entry point for the linking configurations
        /// </summary>
        public static string ConfigurationGroup
        {
            get { return "LINKING"; }
        }

        /// <summary>
        /// Sub-configuration group for DP linking settings
        /// </summary>
        public static string DPConfigurationGroup
        {
            get { return "DP"; }
        }

        /// <summary>
        /// Sub-configuration group for cross reference line settings
        /// </summary>
        public static string XRefConfigurationGroup
        {
            get { return "CROSS_REFERENCE_LINES"; }
        }

        /// <summary>
        /// Parameter for do not ask me again when applying registration
        /// </summary>
        public static string ApplyRegistration
        {
            // Keys are built as group plus "." plus parameter, for example
            // "LINKING.APPLY_REGISTRATION".
            get { return ConfigurationGroup + ".APPLY_REGISTRATION"; }
        }

        /// <summary>
        /// Option for show cross reference lines 
        /// </summary>
        public static string XRefOption
        {
            // Builds "CROSS_REFERENCE_LINES.OPTION"; this key sits under the cross reference group
            // and not under LINKING.
            get { return XRefConfigurationGroup + ".OPTION"; }
        }

        /// <summary>
        /// Angle threshold between different modality anatomical plane
        /// </summary>
        public static string CrossReferenceThresholdAngle
        {
            get { return XRefConfigurationGroup + ".ANGLE_THRESHOLD"; }
        }

        /// <summary>
        /// Angle threshold between different modality anatomical plane
        /// </summary>
        public static string LinkedScrollThresholdAngle
        {
            // Builds "LINKING.PATH_CORRELATION_THRESHOLD", which sits under the LINKING group,
            // unlike the cross reference threshold that sits under CROSS_REFERENCE_LINES.
            get { return ConfigurationGroup + ".PATH_CORRELATION_THRESHOLD"; }
        }
    }
}
