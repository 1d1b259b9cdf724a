namespace Valvaren.Hrs.Common.Control
{
    /// <summary>
    ///   Interface for setting and clearing linked scroll locations.
    /// </summary>
    public interface ILinkedScrollLocationMutator
    {
        /// <summary>
        /// These take no arguments; the location comes from the implementer's own linked state.
        /// </summary>
        void SetLinkedScrollLocation();
        void ClearLinkedScrollLocation();
    }
}
