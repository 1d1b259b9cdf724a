/*
 * Monitor regions; VirtualDesktopSpace is the zero default.
 */
namespace Valvaren.Hrs
{
    public enum MonitorRegion
    {
        VirtualDesktopSpace,
        ViewContextArea
    }
}
