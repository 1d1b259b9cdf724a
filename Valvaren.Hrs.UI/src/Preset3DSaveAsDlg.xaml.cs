/*
 * Asks the user for a preset name in a pseudo-modal dialog and returns it through the presenter's
 * SaveAsData.PresetName. Initialize wires the window events, then fills caption, message, label
 * and button texts from SaveAsData, and Execute blocks in ShowDialog. Save copies the typed name
 * back and Cancel writes an empty string, while closing through the title bar leaves PresetName
 * unchanged.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using Valvaren.Controls;
using Valvaren.Hrs.UIIntegration;
using Valvaren.Hrs.UILogic;
using Valvaren.Hrs.UILogic.Presenters;

namespace Valvaren.Hrs.UI
{
    public partial class Preset3DSaveAsDlg : LegacyHRSToolWindow,
        IViewPreset3DSaveAs
    {
        private HrsWindowModeInterop _hrsWindowModeInterop;
        private IPresenterPreset3DSaveAs _presenter;

        public Preset3DSaveAsDlg()
        {
        }

        public void Initialize(IPresenterPreset3DSaveAs presenter)
        {
            _hrsWindowModeInterop = new HrsWindowModeInterop(this, HrsWindowMode.PseudoModal);
            InitializeComponent();

            SourceInitialized += delegate
            {
                var wih = new WindowInteropHelper(this);
                var hMonWindowAtCursor = UIHelpers.GetDisplayAreaHandleAtCursorPosition();
                NativeMethods.SetWindowLongPtr(wih.Handle, NativeMethods.GWLP_HWNDPARENT, hMonWindowAtCursor);
            };
            this.Loaded += delegate
            {
                LocationChanged += delegate
                {
                    var s = new ScalingHelper();
                    s.Scale(Content as FrameworkElement);
                };
                var scaler = new ScalingHelper();
                scaler.Scale(Content as FrameworkElement);
                // Keyboard.Focus only moves focus to a focusable element, so Focusable is set
                // first to let the user type the name straight away.
                textBox1.Focusable = true;
                Keyboard.Focus(textBox1);
                Activate();
            };
            Closing += delegate
            {
                NativeMethods.SetActiveWindow(new WindowInteropHelper(this).Owner);
            };
            _presenter = presenter;
            Title = _presenter.SaveAsData.Caption;

            // Warning shows the icon and the Warning text, Information hides both, and any other
            // Icon value leaves these controls as they are.
            switch (_presenter.SaveAsData.Icon)
            {
                case WarningMessageType.Warning:
                    warningIcon.Visibility = Visibility.Visible;
                    textBlock1.Text = _presenter.SaveAsData.Warning;
                    break;
                case WarningMessageType.Information:
                    warningIcon.Visibility = Visibility.Collapsed;
                    textBlock1.Visibility = Visibility.Collapsed;
                    break;
            }
            textBlock2.Text = _presenter.SaveAsData.Text;
            textBlock3.Text = _presenter.SaveAsData.PresetLabel;
            Button_Save.Content = _presenter.SaveAsData.OkText;
            // Save is allowed only with a non-empty name. For example, an empty box at start gives
            // IsEnabled false, and typing "a" turns it true through the text-changed handler.
            Button_Save.IsEnabled = !(textBox1.Text.Length == 0);
            Button_Cancel.Content = _presenter.SaveAsData.CancelText;
        }

        public void Execute()
        {
            ShowDialog();
        }

        private void Button_Cancel_Click(System.Object sender, RoutedEventArgs e)
        {
            _presenter.SaveAsData.PresetName = "";
            Close();
        }

        private void textChangedEventHandler(System.Object sender, TextChangedEventArgs args)
        {
            // Reapplies the same non-empty rule on each text change, so clearing the box disables
            // Save again.
            Button_Save.IsEnabled = !(textBox1.Text.Length == 0);
        }

        private void Button_Save_Click(System.Object sender, RoutedEventArgs e)
        {
            _presenter.SaveAsData.PresetName = textBox1.Text;
            Close();
        }
    }
}
