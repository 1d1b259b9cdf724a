namespace Valvaren.Hrs
{
    /// <summary>
    /// Interface for recording completion of stages.
    /// </summary>
    public interface IStaged
    {
        /// <summary>
        /// Checks if all stages are completed.
        /// </summary>
        /// <returns>True if all stages are completed, false otherwise.</returns>
        bool IsComplete ();

        /// <summary>
        /// Forces stage completion.
        /// </summary>
        /// <returns>True if all stages are completed; false if forcing of completion is not supported.
        /// In the latter case, the method shall have no side effects.</returns>
        bool ForceComplete();

        /// <summary>
        /// Gets the last stage completed.
        /// </summary>
        /// <returns>The completed stage, or <see cref="FinalStage">
        /// if the object is understood to have been completed.
        /// </see></returns>
        int CurrentStage { get; }

        /// <summary>
        /// Gets the final state.
        /// </summary>
        /// <returns>The number of the final stage.</returns>
        int FinalStage { get; }
    }
}
