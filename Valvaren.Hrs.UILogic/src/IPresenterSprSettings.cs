#region Using Directives


#endregion Using Directives

namespace Valvaren.Hrs.UILogic
{
    /// <summary>
    /// Defines the interface for the presenter responsible for displaying a property page for
    /// the Signature R Render configuration settings.
    /// </summary>
    public interface IPresenterSprSettings : IPropertyPagePresenter
    {
        /// <summary>
        /// If true, display kernel and filtering derived series are created automatically.
        /// This saves time when the user's system is idle and presents a more responsive system.
        /// </summary>
        bool AutomaticallyCreateDerivedImages { get; set; }           // HRS.SR.AutomaticallyCreateDerivedImages (ObjectType : System.Boolean)

        /// <summary>
        /// Whether SPR views reset; the comment names the setting key it maps to.
        /// </summary>
        bool ResetSPR { get; set; }                  // HRS.SR.ResetSPR (ObjectType : System.Boolean)
    }
}
