#region Using Directives

#endregion Using Directives

namespace Valvaren.Hrs.UILogic
{
    /// <summary>
    /// This is the presentation (logic) interface to the Preset Confirmation UI View
    /// </summary>
    public interface IPresenterPreset3DConfirmation
    {
        /// <summary>
        /// Executes the logic of the presenter.
        /// </summary>
        void Execute();

        /// <summary>
        /// Gets and sets the confirmation data.
        /// </summary>
        Preset3DConfirmationData ConfirmationData { get; set; }
    }
}
