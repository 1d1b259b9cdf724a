namespace Valvaren.Hrs.UILogic.Presenters
{
    /// <summary>
    /// Defines the interface to the View of the Layout user interface.
    /// </summary>
    public interface IViewLayout
    {
        /// <summary>
        /// Binds the view to its presenter; call this before Execute.
        /// </summary>
        void Initialize(Layout presenterLayout);

        /// <summary>
        /// Executes this View.
        /// </summary>
        PanelSelection Execute();

        /// <summary>
        /// Terminates this View.
        /// </summary>
        void Terminate();
    }
}
