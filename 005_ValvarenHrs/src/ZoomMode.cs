/*
 * Zoom modes; RelativeToView is the zero default.
 */
namespace Valvaren.Hrs
{
    public enum ZoomMode
    {
        RelativeToView,
        Absolute,
        LifeSize
    }
}
