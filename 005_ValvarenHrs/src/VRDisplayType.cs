/*
 * VR display types SVR and MIP; SVR is the zero default.
 */
namespace Valvaren.Hrs
{
    public enum VRDisplayType
    {
        SVR,
        MIP
    }
}
