#region Using Directives


#endregion Using Directives

namespace Valvaren.Hrs.UILogic
{
    /// <summary>
    /// This is the presentation (logic) interface to the Show All Presets UI View
    /// </summary>
    public interface IPresenterPreset3DShowAll
    {
        /// <summary>
        /// Executes the logic of the presenter.
        /// </summary>
        void Execute();

        /// <summary>
        /// Gets and sets the data of the presets to show.
        /// </summary>
        Preset3DShowAllData Preset3DShowData { get; set; }
    }
}
