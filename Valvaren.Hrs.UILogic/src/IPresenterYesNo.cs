namespace Valvaren.Hrs.UILogic
{
    /// <summary>
    /// Presenter for a yes/no question dialog.
    /// </summary>
    public interface IPresenterYesNo
    {
        /// <summary>
        /// Set when the user answers Yes; read it after Execute returns.
        /// </summary>
        bool Confirmed { get; set; }

        /// <summary>Gets and sets the YesNo Caption.</summary>
        string Caption { get; set; }

        /// <summary>Gets and sets the Message line 1 or Title of the Warning.</summary>
        string Message1 { get; set; }

        /// <summary>
        /// Gets and sets the message line 2 of the Warning.
        /// This line is optional and provides further information on the Warning.
        /// For example, a filename to be opened.
        /// </summary>
        string Message2 { get; set; }

        /// <summary>Gets and sets whethe "Do not show again" checkbox is visible.</summary>
        bool CheckBoxVisible { get; set; }

        /// <summary>Gets and sets whethe "Do not show again" checkbox state.</summary>
        bool DoNotShowAgain { get; set; }

        bool NavigateUriVisible { get; set; }

        string NavigateUri { get; set; }

        /// <summary>
        /// Button captions for the two answers.
        /// </summary>
        string YesText { get; set; }

        string NoText { get; set; }

        WarningMessageType MessageType { get; set; }
        void Execute();
    }

    /// <summary>
    /// Dialog styles shared by the warning and yes/no presenters; None shows no icon.
    /// </summary>
    public enum WarningMessageType
    {
        Information, Warning, Error, Question, None
    }
}
