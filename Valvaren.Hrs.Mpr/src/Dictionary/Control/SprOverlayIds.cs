using System;
namespace Valvaren.Hrs.Mpr.Dictionary.Control
{
    /// <summary>
    /// use SprOverlayIds to get correct qualified ids
    /// </summary>
    public static class SprOverlayIds
    {
        /// <summary>
        /// A new Guid is generated on each process start, so this id must never be persisted or
        /// compared across runs.
        /// </summary>
        public static readonly Guid ZoomToFitAnatomyOverlay = Guid.NewGuid();
    }
}
