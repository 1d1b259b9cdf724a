namespace Valvaren.Hrs.UILogic
{
    /// <summary>
    /// This is the presentation (logic) interface to the Mpr Menu UI View.
    /// </summary>
    public interface IMprMenu
    {
        /// <summary>
        /// Runs the MPR menu for the given target with an optional parameter.
        /// </summary>
        void Execute(object target, object param);
    }
}
