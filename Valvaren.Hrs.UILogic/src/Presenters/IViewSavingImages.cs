#region Using Directives


using Valvaren.Hrs.UILogic;
using Valvaren.Hrs.UILogic.Presenters;

#endregion

namespace Valvaren.Hrs.UILogic.Presenters
{
    /// <summary>
    /// Defines the interface to the view for the Saving Images Dialog.
    /// </summary>
    public interface IViewSavingImages
    {
        /// <summary>
        /// Initializes the View with the specified Presenter.
        /// </summary>
        /// <param name="presenter">Reference to the Presenter using this View.</param>
        void Initialize(IPresenterSavingImages presenter);

        /// <summary>
        /// Executes this View.
        /// </summary>
        void Execute();

        /// <summary>
        /// Shows the image count passed as text.
        /// </summary>
        void SetProgress(string noImages);

        /// <summary>
        /// Closes the dialog.
        /// </summary>
        void CloseSavingImagesDlg();
    }
}
