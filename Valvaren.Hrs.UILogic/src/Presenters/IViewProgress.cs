#region Using Directives

using System;

using Valvaren.Hrs.UILogic.Presenters;

#endregion

namespace Valvaren.Hrs.UILogic.Presenters
{
    /// <summary>
    /// Defines the interface to the view for the Progress Update.
    /// </summary>
    public interface IViewProgress
    {
        /// <summary>
        /// Intializes the View with the specified Presenter.
        /// </summary>
        /// <param name="presenter">Reference to the Presenter using this View.</param>
        void Initialize(IPresenterProgress presenter);

        /// <summary>
        /// Executes this View.
        /// </summary>
        void Execute();

        /// <summary>
        /// Terminates this View.
        /// </summary>
        void Terminate();
    }
}
