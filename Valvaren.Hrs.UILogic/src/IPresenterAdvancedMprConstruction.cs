#region Using Directives


using Valvaren.Hrs.PresentationModel;
using Valvaren.Hrs.UILogic.Presenters;

#endregion Using Directives

namespace Valvaren.Hrs.UILogic
{
    /// <summary>
    /// This is the presentation interface to the Advanced MPR Construction UI View
    /// </summary>
    public interface IPresenterAdvancedMprConstruction
    {
        /// <summary>
        /// Executes the logic of the presenter.
        /// </summary>
        void Execute();

        /// <summary>
        /// Gets and sets the clinical logic the presenter applies to.
        /// </summary>
        IClinicalLogic ClinicalLogic { get; set; }
    }
}
