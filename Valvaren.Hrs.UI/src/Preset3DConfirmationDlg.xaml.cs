/*
 * Shows a pseudo-modal yes/no confirmation whose caption, text, button labels and icon come from
 * the presenter's ConfirmationData, and writes the user's answer back into
 * ConfirmationData.Confirm. Initialize must run before Execute: the first call wires the window
 * events, and every call refills the controls from the presenter. Execute blocks in ShowDialog
 * until the window closes, after which the caller reads Confirm.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Interop;
using Valvaren.Controls;
using Valvaren.Hrs.UIIntegration;
using Valvaren.Hrs.UILogic;
using Valvaren.Hrs.UILogic.Presenters;

namespace Valvaren.Hrs.UI
{
    public partial class Preset3DConfirmationDlg : LegacyHRSToolWindow,
        IViewPreset3DConfirmation
    {
        private HrsWindowModeInterop _hrsWindowModeInterop;
        private IPresenterPreset3DConfirmation _presenter;
        /// <summary>
        /// Guards the one-time setup, so a later Initialize call reuses the window without loading
        /// the XAML again or adding duplicate event handlers.
        /// </summary>
        private bool _initialized = false;

        public Preset3DConfirmationDlg()
        {
        }

        public void Initialize(IPresenterPreset3DConfirmation presenter)
        {
            if (!_initialized)
            {
                _hrsWindowModeInterop = new HrsWindowModeInterop(this, HrsWindowMode.PseudoModal);
                InitializeComponent();

                SourceInitialized += delegate
                {
                    var wih = new WindowInteropHelper(this);
                    var hMonWindowAtCursor = UIHelpers.GetDisplayAreaHandleAtCursorPosition();
                    // GWLP_HWNDPARENT on a top-level window sets its owner, so the dialog becomes
                    // owned by the handle returned for the display area under the cursor.
                    NativeMethods.SetWindowLongPtr(wih.Handle, NativeMethods.GWLP_HWNDPARENT, hMonWindowAtCursor);
                };
                Loaded += delegate
                {
                    // Subscribed only after loading, so scaling is redone each time the window
                    // moves from then on.
                    LocationChanged += delegate
                    {
                        var s = new ScalingHelper();
                        s.Scale(Content as FrameworkElement);
                    };
                    var scaler = new ScalingHelper();
                    scaler.Scale(Content as FrameworkElement);
                    Activate();
                };
                Closing += delegate
                {
                    // Hands activation back to the owner window before this one disappears.
                    NativeMethods.SetActiveWindow(new WindowInteropHelper(this).Owner);
                };
            }
            _initialized = true;
            _presenter = presenter;
            Title = _presenter.ConfirmationData.Caption;
            textBox2.Text = presenter.ConfirmationData.Text;
            Button_Yes.Content = presenter.ConfirmationData.OkText;
            Button_No.Content = presenter.ConfirmationData.CancelText;
            // An empty OkText collapses the Yes button, leaving a single-button notice; OkText
            // must not be null here.
            if (presenter.ConfirmationData.OkText.Length == 0)
            {
                Button_Yes.Visibility = Visibility.Collapsed;
            }
            // Exactly one icon is made visible for Question, Warning or Error; any other Icon
            // value leaves all three as they were.
            switch (_presenter.ConfirmationData.Icon)
            {
                case WarningMessageType.Question:
                    warningIcon.Visibility = Visibility.Collapsed;
                    questionIcon.Visibility = Visibility.Visible;
                    errorIcon.Visibility = Visibility.Collapsed;
                    break;
                case WarningMessageType.Warning:
                    warningIcon.Visibility = Visibility.Visible;
                    questionIcon.Visibility = Visibility.Collapsed;
                    errorIcon.Visibility = Visibility.Collapsed;
                    break;
                case WarningMessageType.Error:
                    errorIcon.Visibility = Visibility.Visible;
                    questionIcon.Visibility = Visibility.Collapsed;
                    warningIcon.Visibility = Visibility.Collapsed;
                    break;
            }
        }

        public void Execute()
        {
            ShowDialog();
        }

        private void Button_Yes_Click(System.Object sender, RoutedEventArgs e)
        {
            // Closing through the title bar runs neither button handler, so Confirm keeps whatever
            // value it had before.
            _presenter.ConfirmationData.Confirm = true;
            Close();
        }

        private void Button_No_Click(System.Object sender, RoutedEventArgs e)
        {
            _presenter.ConfirmationData.Confirm = false;
            Close();
        }

    }
}
