/*
 * Supplies the configuration file name and the dotted key names for the power-scroll settings,
 * each key being the group name POWER_SCROLL followed by a dot and a setting name. The class has
 * only static members and cannot be instantiated from outside.
 */
namespace Valvaren.Hrs.Configuration
{
    /// <summary>
    /// Contains constants used by consumers of the Configuration namespace.
    /// </summary>
    public sealed class PowerScrollConfigurationGroup
    {
        public static string ConfigurationFile
        {
            get { return "EMViewer"; }
        }

        public static string PSConfigurationGroup
        {
            get { return "POWER_SCROLL"; }
        }

        public static string PSEnable
        {
            // The key is built on each read from PSConfigurationGroup, so this yields
            // POWER_SCROLL.ENABLE; the other keys follow the same pattern.
            get { return PSConfigurationGroup + ".ENABLE"; }
        }

        public static string PSMode
        {
            get { return PSConfigurationGroup + ".MODE"; }
        }

        public static string PSActivation
        {
            get { return PSConfigurationGroup + ".ACTIVATION"; }
        }

        public static string PSOrientation
        {
            get { return PSConfigurationGroup + ".ORIENTATION"; }
        }

        public static string PSSpeedRegion
        {
            get { return PSConfigurationGroup + ".SPEED_REGION"; }
        }

        // force compiler to not generate public default constructor
        PowerScrollConfigurationGroup()
        { }
    }
}
