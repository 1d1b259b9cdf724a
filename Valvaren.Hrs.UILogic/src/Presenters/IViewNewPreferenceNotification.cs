#region Using Directives


using Valvaren.Hrs.UILogic;
using Valvaren.Hrs.UILogic.Presenters;
#endregion Using Directives

namespace Valvaren.Hrs.UILogic.Presenters
{
    /// <summary>
    /// Defines the interface to the view for the Default Preferences notification.
    /// </summary>
    public interface IViewNewPreferenceNotification
    {
        /// <summary>
        /// Intialized the View with the specified Presenter.
        /// </summary>
        /// <param name="presenter">Reference to the Presenter using this View.</param>
        void Initialize(IPresenterNewPreferenceNotification presenter);

        /// <summary>
        /// Executes this View.
        /// </summary>
        void Execute();
    }
}
