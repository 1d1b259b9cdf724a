/*
 * Shows a context menu for a target, given its ContextMenu presenter.
 */
namespace Valvaren.Hrs.UILogic.Presenters
{
    public interface IViewContextMenu
    {
        void Execute(ContextMenu presenterContextMenu, object target);
    }
}
