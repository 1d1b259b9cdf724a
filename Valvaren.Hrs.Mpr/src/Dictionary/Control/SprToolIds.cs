using Valvaren.Hrs.Framework.Control;
namespace Valvaren.Hrs.Mpr.Dictionary.Control
{
    /// <summary>
    /// use SprToolIds to get correct qualified ids
    /// </summary>
    public static class SprToolIds
    {
        /// <summary>
        /// Unlike the overlay id, this id is a fixed string and stays the same between runs.
        /// </summary>
        public static readonly ToolId ZoomToFitAnatomy = new ToolId("SprTool.ZoomToFitAnatomy");
    }
}
