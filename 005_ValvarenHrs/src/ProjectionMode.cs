/*
 * Projection modes Maximum, Minimum and Average; Maximum is the zero default.
 */
namespace Valvaren.Hrs
{
    public enum ProjectionMode
    {
        Maximum,
        Minimum,
        Average
    }
}
