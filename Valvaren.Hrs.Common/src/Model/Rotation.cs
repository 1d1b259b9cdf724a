/*
 * Names horizontal and vertical flips, and clockwise and counterclockwise rotation.
 */
namespace Valvaren.Hrs.Common.Model
{
    public enum Rotation
    {
        FlipHorizontal,
        FlipVertical,
        Clockwise,
        Counterclockwise
    }
}
