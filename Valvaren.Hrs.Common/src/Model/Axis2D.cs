/*
 * Names the two axes of a two-dimensional coordinate system.
 */
namespace Valvaren.Hrs.Common.Model
{
    public enum Axis2D
    {
        X,
        Y
    }
}
