/*
 * Fixed configuration key strings for application shortcuts: a file name, a key listing the apps,
 * and fragments for a shortcut collection, a single shortcut, and each shortcut's function id,
 * category, name and description.
 */
namespace Valvaren.Hrs.Configuration
{
    internal struct OafShortcutsConfigurationGroup
    {
        public static string ConfigurationFile
        {
            get { return "OAF"; }
        }

        public static string ListOfApps
        {
            get { return "ListOfApps"; }
        }

        public static string Shortcuts
        {
            get { return ".Shortcuts"; }
        }

        /// <summary>
        /// This fragment is the only one here that ends with a dot as well as starting with one.
        /// </summary>
        public static string Shortcut
        {
            get { return ".Shortcut."; }
        }

        public static string FunctionId
        {
            get { return ".FunctionId"; }
        }

        public static string Category
        {
            get { return ".Category"; }
        }

        public static string Name
        {
            get { return ".Name"; }
        }

        public static string Description
        {
            get { return ".Description"; }
        }
    }
}
