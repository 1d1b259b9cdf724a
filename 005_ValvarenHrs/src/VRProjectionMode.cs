/*
 * Shaded or unshaded VR projection; Shaded is the zero default.
 */
namespace Valvaren.Hrs
{
    public enum VRProjectionMode
    {
        Shaded,
        Unshaded
    }
}
