namespace Valvaren.Hrs.UILogic.Presenters
{
    /// <summary>
    /// Base interface for advanced 3D presenters, tied to a clinical application ID and a parent
    /// layout.
    /// </summary>
    public interface IPresenterAdvancedUI
    {
        /// <summary>
        /// Read only accessor to the ViewInterface.
        /// </summary>
        object ViewInterface { get; }
        string ClinicalAppId { get; set; }
        Layout PresenterParent { get; set; }
    }
}
