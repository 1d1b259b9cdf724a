using Valvaren.Hrs.Framework.Primitives.Presentation;

namespace Valvaren.Hrs.Common.Control.Tools
{
    /// <summary>
    /// Takes a mouse point and converts it to an index in the supplied text.
    /// </summary>
    public delegate int MousePosToTextIndex(Vector2 vector2);
}
