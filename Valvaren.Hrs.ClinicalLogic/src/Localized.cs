/*
 * Gives the assembly's embedded string resources through one shared ResourceManager, created on
 * first use, and exposes two of its strings by name.
 */
namespace Valvaren.Hrs.ClinicalLogic
{
    /// <summary>
    /// 018's strings (Localized.resx, embedded as Valvaren.Hrs.ClinicalLogic.Localized).
    /// </summary>
    internal static class Localized
    {
        static global::System.Resources.ResourceManager _resourceManager;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (_resourceManager == null)
                {
                    // The manager is built on the first read of ResourceManager. The null check
                    // and the assignment are not synchronized, so two threads arriving together
                    // may each build one, and the last assignment is kept.
                    _resourceManager = new global::System.Resources.ResourceManager("Valvaren.Hrs.ClinicalLogic.Localized", typeof(Localized).Assembly);
                }
                return _resourceManager;
            }
        }

        internal static string MprCompare_Name
        {
            // GetString looks the name up for the current UI culture and returns null if no
            // resource has that name.
            get { return ResourceManager.GetString("MprCompare_Name"); }
        }

        internal static string MprCompare_Description
        {
            get { return ResourceManager.GetString("MprCompare_Description"); }
        }
    }
}
