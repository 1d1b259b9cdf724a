#region Using Directives

using System;

#endregion

namespace Valvaren.Hrs.UILogic.Presenters
{
    /// <summary>
    /// Defines the interface for migrating from Advanced 3D to MPR.
    /// </summary>
    public interface IViewAdvancedMprConstruction
    {
        /// <summary>
        /// Binds the view to its presenter; call this before Execute.
        /// </summary>
        void Initialize(AdvancedMprConstruction presenter);

        /// <summary>Executes the UI.</summary>
        void Execute();

        /// <summary>Called by the framework to update the UI.</summary>
        void UpdateUI();

        /// <summary>Called by the framework to terminate the UI.</summary>
        void Terminate();

        /// <summary>Raised when the UI has been terminated.</summary>
        event EventHandler Terminated;
    }
}
