/*
 * Holds the zoom-to-fit-anatomy command tool, built from its id as an imperative event tool.
 */
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Mpr.Dictionary.Control;

namespace Valvaren.Hrs.Mpr.Control
{
    public static class SprTools
    {
        public static readonly Tool ZoomToFitAnatomy = new Tool(SprToolIds.ZoomToFitAnatomy, ToolType.ImperativeEventTool);
    }
}
