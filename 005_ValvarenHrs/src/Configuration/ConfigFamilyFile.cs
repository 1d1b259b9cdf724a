/*
 * Names the configuration file levels Base, Site and User, plus ConfigFiles, as values 0 to 3.
 */
namespace Valvaren.Hrs.Configuration
{
    public enum ConfigFamilyFile
    {
        Base,
        Site,
        User,
        ConfigFiles
    }
}
