namespace Valvaren.Hrs.Common.Control
{
    /// <summary>
    ///   Interface for participating in zoom-to-fit.
    /// </summary>
    public interface IZoomToFit
    {
        /// <summary>
        /// Implementers adjust their view so that its content fits the available area.
        /// </summary>
        void ZoomToFit();
    }
}
