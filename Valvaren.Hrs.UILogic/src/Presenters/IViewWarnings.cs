#region Using Directives


using Valvaren.Hrs.UILogic.Presenters;

#endregion Using Directives

namespace Valvaren.Hrs.UILogic.Presenters
{
    /// <summary>
    /// Defines the interface to the view for the Cursor Text warning.
    /// </summary>
    public interface IViewWarnings
    {
        /// <summary>
        /// Intialized the View with the specified Presenter.
        /// </summary>
        /// <param name="presenter">Reference to the Presenter using this View.</param>
        void Initialize(IPresenterWarning presenter);

        /// <summary>
        /// Executes this View.
        /// </summary>
        void Execute();
    }
}
