#region Using Directives


using Valvaren.Hrs.UILogic.Presenters;

#endregion Using Directives

namespace Valvaren.Hrs.UILogic.Presenters
{
    /// <summary>
    /// Interface for the confirmation View for Patient Default Presets
    /// </summary>
    public interface IViewPreset3DConfirmation
    {
        /// <summary>
        /// Initialize the View with the appropriate Presenter.
        /// </summary>
        /// <param name="presenter">Reference to the Presenter using this View.</param>
        void Initialize(IPresenterPreset3DConfirmation presenter);

        /// <summary>
        /// Executes this View.
        /// </summary>
        void Execute();
    }
}
