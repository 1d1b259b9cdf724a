#region Using Directives


#endregion Using Directives

namespace Valvaren.Hrs.UILogic
{
    /// <summary>
    /// This is the presentation (logic) interface to the Save/Load Preset UI View
    /// </summary>
    public interface IPresenterPreset3DSaveAs
    {
        /// <summary>
        /// Executes the logic of the presenter.
        /// </summary>
        void Execute();

        /// <summary>
        /// Gets and sets the save as data.
        /// </summary>
        Preset3DSaveAsData SaveAsData { get; set; }
    }
}
