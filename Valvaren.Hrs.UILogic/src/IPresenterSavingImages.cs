#region Using Directives

using System;

using Valvaren.Hrs.UILogic;
#endregion

namespace Valvaren.Hrs.UILogic
{
    /// <summary>
    /// Defines the presentation (logic) interface for the Saving Images Dialog.
    /// </summary>
    public interface IPresenterSavingImages
    {
        /// <summary>
        /// Executes the logic of the Presenter.
        /// </summary>
        void Execute();

        /// <summary>
        /// Updates the image count shown while saving; the count is passed as text.
        /// </summary>
        void SetProgress(string noImages);

        /// <summary>
        /// Closes the saving dialog once saving ends.
        /// </summary>
        void CloseSavingImagesDlg();

        /// <summary>
        /// Gets or sets the Progress caption.
        /// </summary>
        string Caption { get; set; }

        /// <summary>
        /// Gets or sets the Saving Images message.
        /// </summary>
        string Message1 { get; set; }

        /// <summary>
        /// Extra message lines shown under Message1.
        /// </summary>
        string Message2 { get; set; }

        string Message3 { get; set; }

        /// <summary>
        /// Caption of the OK button.
        /// </summary>
        string OkText { get; set; }
    }
}
