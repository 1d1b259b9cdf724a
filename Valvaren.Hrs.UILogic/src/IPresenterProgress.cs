#region Using Directives

using System;

using Valvaren.Hrs.UILogic.Presenters;

#endregion

namespace Valvaren.Hrs.UILogic
{
    /// <summary>
    /// Defines the presentation (logic) interface for the Progress Update View.
    /// </summary>
    public interface IPresenterProgress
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
        /// Gets or sets the Progress caption.
        /// </summary>
        string Caption { get; set; }

        /// <summary>
        /// Gets or sets the Progress message.
        /// </summary>
        string Message { get; set; }
    }
}
