#region Using Directives


#endregion Using Directives

namespace Valvaren.Hrs.UILogic
{
    /// <summary>
    /// Defines the interface for presenter responsible for the logic of the notification
    /// panel to the user of existing user preferences.
    /// </summary>
    public interface IPresenterNewPreferenceNotification
    {
        /// <summary>
        /// Executes the logic of this presenter.
        /// </summary>
        void Execute();

        /// <summary>Gets and sets the Notification Caption.</summary>
        string Caption { get; set; }
        
        /// <summary>Gets and sets the Message line 1 or Title of the Notification.</summary>
        string Message1 { get; set; }
        
        /// <summary>
        /// Gets and sets the message line 2 of the Notification.
        /// This line is optional and provides further information on the Notification.
        /// For example, a filename to be opened.
        /// </summary>
        string Message2 { get; set; }
        /// <summary>
        /// Label of the checkbox shown when CheckBoxVisible is true.
        /// </summary>
        string CheckBoxText { get; set; }
        string OkText { get; set; }
        string CancelText { get; set; }
        bool CheckBoxVisible { get; set; }
        /// <summary>
        /// Checkbox state, read after the panel closes so the notification can be suppressed next
        /// time.
        /// </summary>
        bool DoNotShowAgain { get; set; }
        /// <summary>
        /// Whether the panel should be shown at all, for example after the user ticked
        /// do-not-show-again.
        /// </summary>
        bool DoShowPanel { get; set; }
    }
}
