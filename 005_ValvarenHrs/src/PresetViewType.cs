/*
 * Preset view kinds SVR and MIP; SVR is the zero default.
 */
namespace Valvaren.Hrs
{
    public enum PresetViewType
    {
        SVR,
        MIP
    }
}
