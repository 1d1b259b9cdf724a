namespace Valvaren.Hrs.DomainObjects
{
    /// <summary>
    /// Represents the status of this sequence.  A sequence always starts in the unfilled state.
    /// After some command is issued, the sequence goes into a loading state.  The loading sequence event is fired
    /// and the image data is loaded.  Once the image data is loaded, the processing sequence event is fired.  
    /// Once processing is complete the done event is fired.
    /// </summary>
    public enum SequenceStatus
    {
        /// <summary>
        /// The default state of an image sequence object.
        /// </summary>
        Unfilled,

        /// <summary>
        /// The images belonging to this sequence are being fetched. This only applies to MOB.
        /// </summary>
        Loading,

        /// <summary>
        /// This tells the user that the sequence is doing something: setting up, ...
        /// It is meant to be displayed to the user.
        /// </summary>
        Processing,

        /// <summary>
        /// The sequence is now presentable to the user.
        /// </summary>
        Ready,

        /// <summary>
        /// The images belonging to this sequence are already in memory.
        /// </summary>
        Cached,

        /// <summary>
        /// (ET 1056541) Load Sequence i.e. Pre-cache resulted in network error.
        /// </summary>
        ErrorNetwork,

        /// <summary>
        /// (ET 1056541) Load Sequence i.e. Pre-cache resulted in data not found error.
        /// </summary>
        ErrorDataNotFound,

        /// <summary>
        /// (ET 1056541) Load Sequence i.e. Pre-cache resulted in access denied error.
        /// </summary>
        ErrorAccessDenied,

        /// <summary>
        /// (ET 1056541) Typical processing error that is not categorized as one of
        /// network, data not found, or access denied errors.
        /// </summary>
        ErrorProcessing,

        /// <summary>
        /// The process of the loading the image data depleted the memory available to the process.  In this case
        /// the sequence will revert back to the loading state.
        /// </summary>
        ErrorNotEnoughMemory,
    }
}
