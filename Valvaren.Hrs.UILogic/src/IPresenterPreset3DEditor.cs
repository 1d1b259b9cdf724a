#region Using Directives

using System;

#endregion Using Directives

namespace Valvaren.Hrs.UILogic
{
    /// <summary>
    /// This is the presentation (logic) interface to the Edit Preset UI View
    /// </summary>
    public interface IPresenterPreset3DEditor
    {
        /// <summary>
        /// Executes the logic of the presenter.
        /// </summary>
        void Execute();

        /// <summary>
        /// Defines an event that is fired when user closing the Preset3D Editor.
        /// </summary>
        event Action UserClosingPreset3DEditor;

        /// <summary>
        /// Executes any cleanup when the UI View is closed.
        /// </summary>
        void OnClose();

        /// <summary>
        /// Checks whether the dialog is on.
        /// </summary>
        /// <returns>true if the dialog is open; otherwise false.</returns>
        bool IsDialogOn();
    }
}
