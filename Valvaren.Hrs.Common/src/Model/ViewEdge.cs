/*
 * Names the four edges of a view: top, bottom, left, right.
 */
namespace Valvaren.Hrs.Common.Model
{
    public enum ViewEdge
    {
        Top,
        Bottom,
        Left,
        Right
    }
}
