#region Using Directives


using Valvaren.Hrs.UILogic.Presenters;

#endregion Using Directives

namespace Valvaren.Hrs.UILogic.Presenters
{
    /// <summary>
    /// View for yes/no questions, backed by IPresenterYesNo.
    /// </summary>
    public interface IViewQuestions
    {
        /// <summary>
        /// Intialized the View with the specified Presenter.
        /// </summary>
        /// <param name="presenter">Reference to the Presenter using this View.</param>
        void Initialize(IPresenterYesNo presenter);

        /// <summary>
        /// Executes this View.
        /// </summary>
        void Execute();
    }
}
