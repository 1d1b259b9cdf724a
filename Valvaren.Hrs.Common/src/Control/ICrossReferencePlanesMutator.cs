namespace Valvaren.Hrs.Common.Control
{
    /// <summary>
    ///   Interface for setting and clearing cross-reference lines.
    /// </summary>
    public interface ICrossReferencePlanesMutator
    {
        /// <summary>
        ///   Sets cross-reference lines derived from <see cref="ILinkedStateMutator.UpdateFromLinkedView"/> call.
        /// </summary>
        /// <see cref="ILinkedStateMutator.UpdateFromLinkedView"/>
        void SetCrossReferencePlanes();

        /// <summary>
        ///   Clears cross-reference lines whose plane normal equals to the normal of 
        ///   plane defined by linked view's identifier
        /// </summary>
        void ClearCrossReferencePlanes();
    }
}
