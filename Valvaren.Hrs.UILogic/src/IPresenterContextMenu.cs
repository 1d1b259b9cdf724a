namespace Valvaren.Hrs.UILogic
{
    /// <summary>
    /// This is the presentation (logic) interface to the ContextMenu UI View.
    /// </summary>
    public interface IPresenterContextMenu
    {
        /// <summary>
        /// Opens the context menu for the given target object.
        /// </summary>
        void Execute(object target);
    }
}
