/*
 * Delegate that tests whether a 2D point falls on a text box.
 */
namespace Valvaren.Hrs.Common.Control.Tools
{
    using Valvaren.Hrs.Framework.Primitives.Presentation;

    public delegate bool IsTextBoxHit(Vector2 vector2);
}
