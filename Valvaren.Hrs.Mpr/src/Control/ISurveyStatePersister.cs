namespace Valvaren.Hrs.Mpr.Control
{
    /// <summary>
    ///  Interface speccing methods for managing the persisted survey state per enterprise spec
    /// </summary>
    public interface ISurveyStatePersister
    {
        /// <summary>
        /// Save the passed in ViewState. 
        /// This is called in SurveyViewStateManager upon receipt of a Survey message on the scout view
        /// This is called on viewState CEC properties of interest. Note, when zoom or pan change, if the viewState
        /// has linked view groups, this is called to save the properties on scout viewstate. see LinkedStateHandler.cs
        /// for details. We also always save MPR scout viewstate changes prior to messaging (for SaveScout support).
        /// </summary>
        void Save(MprViewState state);

        /// <summary>
        /// Saves this viewState in the survey ViewState persister as is.
        /// </summary>
        void Save();

        /// <summary>
        /// Restores the scout viewState with the properties of the persisted survey viewState. 
        /// </summary>
        void Restore();
    }
}
