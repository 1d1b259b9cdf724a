/*
 * Lets the user pick one preset from a list in a pseudo-modal dialog and reports the choice
 * through the presenter's Preset3DShowData.SelectedPreset. Initialize wires the window events,
 * binds the list to PresetsCollection, clears SelectedPreset and disables OK, and Execute blocks
 * in ShowDialog. Selection changes write the picked name straight into SelectedPreset. The Closing
 * handler wipes it again unless OK was pressed, so after Execute it holds either the confirmed
 * name or an empty string.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using System.Windows.Media.TextFormatting;
using Valvaren.Controls;
using Valvaren.Hrs.UIIntegration;
using Valvaren.Hrs.UILogic;
using Valvaren.Hrs.UILogic.Presenters;

namespace Valvaren.Hrs.UI
{
    public partial class Preset3DShowAllDlg : LegacyHRSToolWindow,
        IViewPreset3DShowAll
    {
        private HrsWindowModeInterop _hrsWindowModeInterop;
        private IPresenterPreset3DShowAll _presenter;
        /// <summary>
        /// Set only by OK; the Closing handler uses it to tell a confirmed close from Cancel or the
        /// title-bar close button.
        /// </summary>
        private bool _okClicked;

        public Preset3DShowAllDlg()
        {
        }

        public void Initialize(IPresenterPreset3DShowAll presenter)
        {
            _hrsWindowModeInterop = new HrsWindowModeInterop(this, HrsWindowMode.PseudoModal);
            InitializeComponent();

            SourceInitialized += delegate
            {
                var wih = new WindowInteropHelper(this);
                var hMonWindowAtCursor = UIHelpers.GetDisplayAreaHandleAtCursorPosition();
                NativeMethods.SetWindowLongPtr(wih.Handle, NativeMethods.GWLP_HWNDPARENT, hMonWindowAtCursor);
            };
            Loaded += delegate
            {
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
                // For example, selecting "A" stores "A", but closing with the title-bar button
                // then resets it to ""; after OK it stays "A".
                if (!_okClicked)
                {
                    _presenter.Preset3DShowData.SelectedPreset = "";
                }
                NativeMethods.SetActiveWindow(new WindowInteropHelper(this).Owner);
            };
            _presenter = presenter;
            Title = _presenter.Preset3DShowData.Caption;
            TextBlock_1.Text = _presenter.Preset3DShowData.Text;
            PresetList.ItemsSource = _presenter.Preset3DShowData.PresetsCollection;
            Button_Ok.Content = _presenter.Preset3DShowData.OkText;
            // OK stays disabled until SelectionChanged reports a string item.
            Button_Ok.IsEnabled = false;
            Button_Cancel.Content = _presenter.Preset3DShowData.CancelText;
            _presenter.Preset3DShowData.SelectedPreset = "";
        }

        public void Execute()
        {
            ShowDialog();
        }

        private void Button_Cancel_Click(System.Object sender, RoutedEventArgs e)
        {
            _presenter.Preset3DShowData.SelectedPreset = "";
            Close();
        }

        private void Button_OK_Click(System.Object sender, RoutedEventArgs e)
        {
            // The selection was already stored by SelectionChanged, so OK only marks it
            // confirmed and closes.
            _okClicked = true;
            Close();
        }

        private void ListBox_SelectionChanged(System.Object sender, SelectionChangedEventArgs e)
        {
            // A non-string item or a cleared selection gives null here, which is treated as no
            // selection and disables OK.
            var selectedPreset = (sender as ListBox).SelectedItem as string;
            if (selectedPreset != null)
            {
                _presenter.Preset3DShowData.SelectedPreset = selectedPreset;
                Button_Ok.IsEnabled = true;
            }
            else
            {
                _presenter.Preset3DShowData.SelectedPreset = "";
                Button_Ok.IsEnabled = false;
            }
        }
    }
}
