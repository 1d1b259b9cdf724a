/*
 * Shows the MPR menu for a target and parameter, given its MprMenu presenter.
 */
namespace Valvaren.Hrs.UILogic.Presenters
{
    public interface IViewMprMenu
    {
        void Execute(MprMenu presenterMprMenu, object target, object param);
    }
}
