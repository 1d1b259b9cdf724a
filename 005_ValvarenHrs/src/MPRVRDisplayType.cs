/*
 * Display types MPR, SVR and MIP, valued 0 to 2.
 */
namespace Valvaren.Hrs
{
    public enum MPRVRDisplayType
    {
        MPR,
        SVR,
        MIP
    }
}
