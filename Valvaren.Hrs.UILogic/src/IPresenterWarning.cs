#region Using Directives


#endregion Using Directives

namespace Valvaren.Hrs.UILogic
{
    /// <summary>
    /// Defines the interface for presenter responsible for the warning panel to the user.
    /// </summary>
    public interface IPresenterWarning
    {
        /// <summary>
        /// Executes the logic of this presenter.
        /// </summary>
        void Execute();

        /// <summary>Gets and sets the Warning Caption.</summary>
        string Caption { get; set; }
        
        /// <summary>Gets and sets the Message line 1 or Title of the Warning.</summary>
        string Message1 { get; set; }
        
        /// <summary>
        /// Gets and sets the message line 2 of the Warning.
        /// This line is optional and provides further information on the Warning.
        /// For example, a filename to be opened.
        /// </summary>
        string Message2 { get; set; }

        /// <summary>
        /// Label of the do-not-show-again checkbox.
        /// </summary>
        string DoNotShowAgainText { get; set; }

        /// <summary>Gets and sets whethe "Do not show again" checkbox is visible.</summary>
        bool CheckBoxVisible { get; set; }

        /// <summary>Gets and sets whethe "Do not show again" checkbox state.</summary>
        bool DoNotShowAgain { get; set; }

        /// <summary>
        /// Chooses the icon and style of the warning.
        /// </summary>
        WarningMessageType MessageType { get; set; }

        /// <summary>
        /// Link shown only when NavigateUriVisible is true.
        /// </summary>
        string NavigateUri { get; set; }

        bool NavigateUriVisible { get; set; }

        /// <summary>
        /// Time before the warning closes by itself; the shown code does not define the unit or how
        /// zero is handled.
        /// </summary>
        int AutoCloseTime { get; set; }
    }
}
