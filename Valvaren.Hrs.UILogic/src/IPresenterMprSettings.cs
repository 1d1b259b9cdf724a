#region Using Directives


#endregion Using Directives

namespace Valvaren.Hrs.UILogic
{
    /// <summary>
    /// Property page for MPR settings; changes stay pending until SaveChanges or DiscardChanges.
    /// </summary>
    public interface IPresenterMprSettings : IPropertyPagePresenter
    {
        /// <summary>
        /// Crosshair length used in MPR views.
        /// </summary>
        CrosshairLength CrosshairLength { get; set; }

        /// <summary>
        /// If true, display kernel and filtering derived series are created automatically.
        /// This saves time when the user's system is idle and presents a more responsive system.
        /// </summary>
        bool AutomaticallyCreateDerivedImages { get; set; }
        // 1) The auxiliary monitor can show either VR Color or VR MIP
        //    Might as well store here instead of a global setting
        MPRVRDisplayType MPRVRDisplayTypeForAuxMonitor { get; set; }

        // HRS.MultiOrientationViewer.ResetMPR (ObjectType : System.Boolean)
        bool ResetMPR { get; set; }
    }
}
