/*
 * The view receives its presenter through Initialize before Execute invokes the UI, and
 * CloseSavingImagesDlg is a separate closing call.
 */
#region Using Directives

using Valvaren.Hrs.UILogic.Presenters;

#endregion

namespace Valvaren.Hrs.UILogic.Presenters
{
    public interface IViewDerivedSeriesUpdate
    {
        void Initialize(IPresenterDerivedSeriesUpdate presenter);
        /// <summary>
        /// Method to invoke the UI.
        /// </summary>
        void Execute();

        void CloseSavingImagesDlg();
    }
}
