namespace Valvaren.Hrs.Common.Control
{
    /// <summary>
    ///   Interface for setting triangulation mode.
    /// </summary>
    public interface ITriangulationModeMutator
    {
        /// <summary>
        ///   Sets/resets triangulation mode.
        /// </summary>
        void SetTriangulationMode(bool triangulated);
    }
}
