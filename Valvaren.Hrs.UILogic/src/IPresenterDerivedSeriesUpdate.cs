#region Using Directives


using Valvaren.Hrs.Services.SaveDerivedSeries;
#endregion

namespace Valvaren.Hrs.UILogic
{
    /// <summary>
    /// Defines the presentation (logic) interface for the Derived Series Update View.
    /// </summary>
    public interface IPresenterDerivedSeriesUpdate
    {
        /// <summary>
        /// Executes the logic of the Presenter.
        /// </summary>
        void Execute();

        /// <summary>
        /// Terminates the logic of the Presenter.
        /// </summary>
        void Terminate();

        /// <summary>
        /// Gets or sets the Save Derived Caption.
        /// </summary>
        SavedDerivedCaption Caption { get; set; }

        /// <summary>
        /// Gets the upload manager.
        /// </summary>
        UploadManager UploadManager { get; }
    }
}
