/*
 * Holds the texts and flags for a new-preference notification dialog and hands itself to an
 * IViewNewPreferenceNotification. Execute passes this presenter to the view's Initialize before
 * calling the view's Execute, so any caption, message, checkbox and button texts must be set
 * first. DoNotShowAgain and DoShowPanel are plain settable flags that can be read back from this
 * presenter afterwards.
 */
using System;

namespace Valvaren.Hrs.UILogic.Presenters
{
    public class PresenterNewPreferenceNotification : IPresenterNewPreferenceNotification
    {
        /// <summary>
        /// Text fields start as empty strings, so reading them before any assignment yields an
        /// empty string rather than null; the bool flags default to false.
        /// </summary>
        private string _caption = string.Empty;
        private string _message1 = string.Empty;
        private string _message2 = string.Empty; 
        private string _checkBoxText = string.Empty;
        private string _okText = string.Empty;
        private string _cancelText = string.Empty;
        private bool _checkboxVisible;
        private bool _doNotShowAgain;
        private bool _doShowPanel;
        private IViewNewPreferenceNotification _newPreferenceNotification;

        public PresenterNewPreferenceNotification(IViewNewPreferenceNotification newPreferenceNotification)
        {
            // A null view is rejected here because Execute dereferences it with no further check.
            if (newPreferenceNotification == null) { throw new ArgumentNullException("newPreferenceNotification"); }
            _newPreferenceNotification = newPreferenceNotification;
        }

        public void Execute()
        {
            // Initialize must come before Execute so the view already holds this presenter, with
            // whatever texts and flags were set beforehand, when it is executed.
            _newPreferenceNotification.Initialize(this);
            _newPreferenceNotification.Execute();
        }

        public string Caption
        { 
            get { return _caption; } 
            set { _caption = value; }
        }

        public string Message1
        { 
            get { return _message1; } 
            set { _message1 = value; }
        }

        public string Message2
        {
            get { return _message2; }
            set { _message2 = value; }
        }

        public string CheckBoxText
        {
            get { return _checkBoxText; }
            set { _checkBoxText = value; }
        }

        public string OkText
        {
            get { return _okText; }
            set { _okText = value; }
        }

        public string CancelText
        {
            get { return _cancelText; }
            set { _cancelText = value; }
        }

        public bool CheckBoxVisible
        {
            get { return _checkboxVisible; }
            set { _checkboxVisible = value; }
        }

        public bool DoNotShowAgain
        {
            get { return _doNotShowAgain; }
            set { _doNotShowAgain = value; }
        }

        public bool DoShowPanel
        {
            get { return _doShowPanel; }
            set { _doShowPanel = value; }
        }
    }
}
