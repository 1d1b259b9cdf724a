/*
 * Four presenters, each pairing a view interface with the data or events it shows, and each
 * rejecting a null view with ArgumentNullException. The yes/no and warning presenters are plain
 * property bags: the caller fills them in, and Execute hands the presenter to the view through
 * Initialize before calling the view's Execute. The window level presenter passes visibility, pin
 * state and position straight through to its view and re-raises the view's events as its own. The
 * context menu presenter only hands itself and a target to its view.
 */
using System;
using System.Windows;

namespace Valvaren.Hrs.UILogic.Presenters
{
    /// <summary>Presenter of the yes/no question dialog: the caller sets the texts, runs Execute and reads Confirmed.</summary>
    public class PresenterYesNo : IPresenterYesNo
    {
        private readonly IViewQuestions _view;

        public PresenterYesNo(IViewQuestions view)
        {
            if (view == null) { throw new ArgumentNullException("view"); }
            _view = view;
        }

        /// <summary>
        /// Confirmed has a public setter and Execute never assigns it, so after Execute its value
        /// is whatever the view stored on the presenter.
        /// </summary>
        public bool Confirmed { get; set; }
        public string Caption { get; set; }
        public string Message1 { get; set; }
        public string Message2 { get; set; }
        public bool CheckBoxVisible { get; set; }
        public bool DoNotShowAgain { get; set; }
        public bool NavigateUriVisible { get; set; }
        public string NavigateUri { get; set; }
        public string YesText { get; set; }
        public string NoText { get; set; }
        public WarningMessageType MessageType { get; set; }

        public void Execute()
        {
            // Initialize runs before Execute so that the view holds the presenter, and with it the
            // caller's texts, before it is shown.
            _view.Initialize(this);
            _view.Execute();
        }
    }

    /// <summary>Presenter of the warning dialog: the caller sets the texts and runs Execute.</summary>
    public class PresenterWarning : IPresenterWarning
    {
        private readonly IViewWarnings _view;

        public PresenterWarning(IViewWarnings view)
        {
            if (view == null) { throw new ArgumentNullException("view"); }
            _view = view;
        }

        public string Caption { get; set; }
        public string Message1 { get; set; }
        public string Message2 { get; set; }
        public string DoNotShowAgainText { get; set; }
        public bool CheckBoxVisible { get; set; }
        public bool DoNotShowAgain { get; set; }
        public WarningMessageType MessageType { get; set; }
        public string NavigateUri { get; set; }
        public bool NavigateUriVisible { get; set; }
        public int AutoCloseTime { get; set; }

        public void Execute()
        {
            _view.Initialize(this);
            _view.Execute();
        }
    }

    /// <summary>The data the window level dialog binds to.</summary>
    public class WindowLevelUIData
    {
    }

    /// <summary>
    /// Presenter of the window level dialog: shows it beside the active view and passes the
    /// dialog's events on.
    /// </summary>
    public class PresenterWindowLevelUI : IPresenterWindowLevelUI
    {
        private readonly IViewWindowLevel _view;

        public PresenterWindowLevelUI(IViewWindowLevel view)
        {
            if (view == null) { throw new ArgumentNullException("view"); }
            _view = view;
            // Each handler copies the event into a local before the null check, so a subscriber
            // leaving between the check and the call cannot cause a null invocation.
            _view.LocationHasChanged += () => { var handler = LocationChanged; if (handler != null) handler(); };
            _view.UserClosing += () => { var handler = UserClosing; if (handler != null) handler(); };
            // The visibility and pin events are re-raised with this presenter as the sender
            // instead of the view, while the original event arguments are kept.
            _view.IsVisibleChanged += (s, e) => { var handler = IsVisibleChanged; if (handler != null) handler(this, e); };
            _view.IsPinnedChanged += (s, e) => { var handler = IsPinnedChanged; if (handler != null) handler(this, e); };
        }

        public void Show()
        {
            // The view receives the visual of the view that ActiveViewProvider reports as active
            // at the moment Show is called.
            _view.Show(ActiveViewProvider.ActiveVisual);
        }

        public void Hide()
        {
            _view.Hide(false);
        }

        public bool IsPinned
        {
            // The presenter stores no pin or position state; both get and set go straight to the
            // view.
            get { return _view.IsPinned; }
            set { _view.IsPinned = value; }
        }

        public bool IsVisible
        {
            get { return _view.IsVisible; }
        }

        public Point Position
        {
            get { return _view.Position; }
            set { _view.Position = value; }
        }

        public event DependencyPropertyChangedEventHandler IsVisibleChanged;

        public event DependencyPropertyChangedEventHandler IsPinnedChanged;

        public event Action UserClosing;

        public event Action LocationChanged;
    }

    /// <summary>Presenter of a view's context menu: the view builds the menu for the target from the registered menu providers.</summary>
    public class ContextMenu : IPresenterContextMenu
    {
        private readonly IViewContextMenu _view;

        public ContextMenu(IViewContextMenu view)
        {
            if (view == null) { throw new ArgumentNullException("view"); }
            _view = view;
        }

        public void Execute(object target)
        {
            // The presenter passes itself along with the target, so the view can reach back to it
            // while building the menu.
            _view.Execute(this, target);
        }
    }
}
