/*
 * Names eight ellipse handle positions: four corners and four sides.
 */
namespace Valvaren.Hrs.Common.Model
{
    public enum EllipseHandlePoint
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Right,
        BottomLeft,
        Bottom,
        BottomRight
    }
}
