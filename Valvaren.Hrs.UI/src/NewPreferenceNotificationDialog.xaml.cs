/*
 * Shows a notice of new preferences driven by a presenter: Initialize must run first, copying the
 * presenter's caption, messages, checkbox and button texts into the controls, and Execute then
 * shows the window modally. On any close the checkbox state is written back to the presenter and
 * the owner is reactivated; only the OK button also sets DoShowPanel.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using Valvaren.Hrs.UILogic;
using Valvaren.Hrs.UILogic.Presenters;
using Valvaren.Hrs.UIIntegration;

namespace Valvaren.Hrs.UI
{
	/// <summary>
	/// Interaction logic for NewPreferenceNotificationDialog.xaml: the notice of new user
	/// preferences shown from the user preferences dialog.
	/// </summary>
	public partial class NewPreferenceNotificationDialog : WindowNoAutomation, IViewNewPreferenceNotification
	{
		private HrsWindowModeInterop _hrsWindowModeInterop;
		private IPresenterNewPreferenceNotification _presenter;

		public void Initialize(IPresenterNewPreferenceNotification presenter)
		{
			if (presenter == null) throw new ArgumentNullException("presenter");
			_hrsWindowModeInterop = new HrsWindowModeInterop(this, HrsWindowMode.PseudoModal);
			InitializeComponent();

			// Owned by the Hrs floating display area, once the native handle exists.
			SourceInitialized += (s, e) => NativeMethods.SetWindowLongPtr(new WindowInteropHelper(this).Handle, NativeMethods.GWL_HWNDPARENT, UIHelpers.GetFloatingDisplayAreaHandle());
			Closing += (s, e) =>
			{
				// An indeterminate (null) checkbox counts as unchecked.
				_presenter.DoNotShowAgain = doNotShowAgainChkBox.IsChecked == true;
				NativeMethods.SetActiveWindow(new WindowInteropHelper(this).Owner);
			};

			_presenter = presenter;
			Title = presenter.Caption;
			message1.Text = presenter.Message1;
			message2.Text = presenter.Message2;
			doNotShowAgainChkBox.Content = presenter.CheckBoxText;
			doNotShowAgainChkBox.IsChecked = presenter.DoNotShowAgain;
			// A collapsed checkbox still holds the presenter's value, so closing writes that same
			// value back.
			doNotShowAgainChkBox.Visibility = presenter.CheckBoxVisible ? Visibility.Visible : Visibility.Collapsed;
			okBtn.Content = presenter.OkText;
			cancelBtn.Content = presenter.CancelText;
		}

		public void Execute()
		{
			// Blocks until the dialog closes.
			ShowDialog();
		}

		private void okBtn_Click(object sender, RoutedEventArgs e)
		{
			_presenter.DoShowPanel = true;
			Close();
		}
	}
}
