/*
 * Shows a yes/no question whose caption, messages, icon, checkbox, link and button texts all come
 * from an IPresenterYesNo, and returns the answer through that same presenter. Initialize must run
 * before Execute, because it builds the XAML content and fills the controls from the presenter.
 * Once the window's native handle exists, the window is attached to the Hrs floating display area.
 * When the window closes, activation goes back to its owner.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using Valvaren.Hrs.Input;
using Valvaren.Hrs.UILogic;
using Valvaren.Hrs.UILogic.Presenters;
using Valvaren.Hrs.UIIntegration;

namespace Valvaren.Hrs.UI
{
    /// <summary>
    /// Interaction logic for YesNoDialog.xaml
    /// </summary>
    public partial class YesNoDialog : WindowNoAutomation, IViewQuestions
    {
        HrsWindowModeInterop _hrsWindowModeInterop;
        IPresenterYesNo _presenter;
        public YesNoDialog()
        {
        }

        public void Initialize(IPresenterYesNo presenter)
        {
            // A null presenter is rejected before any window setup, so a failed call leaves no
            // half-built content.
            if (presenter == null) throw new ArgumentNullException("presenter");
            _hrsWindowModeInterop = new HrsWindowModeInterop(this, HrsWindowMode.PseudoModal);
            this.InitializeComponent();

            // This is needed to set this window as owned by the Hrs floating display area
            this.SourceInitialized += (s, e) =>
            {
                WindowInteropHelper helper = new WindowInteropHelper(this);
                IntPtr windowsHandle = UIHelpers.GetFloatingDisplayAreaHandle();
                // SourceInitialized is the first point where the WPF window has a native handle,
                // so setting GWL_HWNDPARENT any earlier would have no handle to act on.
                NativeMethods.SetWindowLongPtr(helper.Handle, NativeMethods.GWL_HWNDPARENT, windowsHandle);
            };

            // Register for scaling handling
            Loaded += (delegate
            {
                // Content is rescaled on every later move, as well as once right away when the
                // window loads.
                LocationChanged += (s, e) => new ScalingHelper().Scale(this.Content as FrameworkElement);
                new ScalingHelper().Scale(this.Content as FrameworkElement);
                Activate();
            });

            Closing += (s, e) =>
            {
                IntPtr parent = new WindowInteropHelper(this).Owner;
                // Activation is handed back to the owner window while the dialog is still closing.
                NativeMethods.SetActiveWindow(parent);
            };
            _presenter = presenter;
            Title = presenter.Caption;
            Message1.Text = presenter.Message1;
            if (string.IsNullOrEmpty(Message1.Text))
            {
                Message1.Visibility = Visibility.Collapsed;
            }
            Message2.Text = presenter.Message2;
            if (string.IsNullOrEmpty(Message2.Text))
            {
                Message2.Visibility = Visibility.Collapsed;
            }

            AskAgainCheckBox.DataContext = _presenter;
            // IsChecked binds two-way by default, so ticking the box writes DoNotShowAgain back to
            // the presenter.
            AskAgainCheckBox.SetBinding(CheckBox.IsCheckedProperty, "DoNotShowAgain");
            if (!presenter.CheckBoxVisible)
            {
                AskAgainCheckBox.Visibility = Visibility.Collapsed;
            }
            if (_presenter.NavigateUri == null)
            {
                uri.Visibility = Visibility.Collapsed;
            }

            // A link that exists but must stay hidden still gets its target assigned before its
            // row is collapsed.
            if (!presenter.NavigateUriVisible && _presenter.NavigateUri != null)
            {
                link.NavigateUri = new Uri(_presenter.NavigateUri);
                uri.Visibility = Visibility.Collapsed;
            }

            // Other message types keep whatever icon visibility the XAML declares.
            switch (_presenter.MessageType)
            {
                case WarningMessageType.Information:
                    infoIcon.Visibility = Visibility.Visible;
                    warnIcon.Visibility = Visibility.Collapsed;
                    break;
                case WarningMessageType.Warning:
                    warnIcon.Visibility = Visibility.Visible;
                    infoIcon.Visibility = Visibility.Collapsed;
                    break;
                default:
                    break;
            }

            YesButton.Content = presenter.YesText;
            NoButton.Content = presenter.NoText;
        }

        public void Execute()
        {
            // ShowDialog blocks until the window closes, so the caller can read Confirmed when
            // Execute returns.
            ShowDialog();
        }

        private void LinkOnRequestNavigate(object sender, RoutedEventArgs e)
        {
            // The click sends the Hrs help command and does not use the link's own target.
            HrsCommandManager.SendCommandToHrs(NoneCommands.ApplicationHelp, null);
        }

        private void ButtonYesClick(object sender, RoutedEventArgs e)
        {
            // In this code, only the Yes button sets Confirmed.
            _presenter.Confirmed = true;
            Close();
        }
    }
}
