/*
 * Shows an information, warning or error dialog built from an IPresenterWarning. Initialize must
 * run before Execute, because it loads the XAML and fills in the caption, messages, icon, checkbox
 * and link. Once the window handle exists, the dialog is owned by the floating display area. It
 * rescales when it loads and again on every move, and it can close itself after the presenter's
 * AutoCloseTime. Every close path stores the checkbox state back into the presenter.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Valvaren.Hrs.Input;
using Valvaren.Hrs.UILogic;
using Valvaren.Hrs.UILogic.Presenters;
using Valvaren.Hrs.UIIntegration;
using System.Windows.Interop;

namespace Valvaren.Hrs.UI
{
	/// <summary>
	/// Interaction logic for WarningDialog.xaml
	/// </summary>
	public partial class WarningDialog : IViewWarnings
	{
		private const int GwlpHwndParent = -8;

		#region Constructors

		public WarningDialog()
		{
		}

		#endregion

		#region Event handlers

		private void okBtn_Click(object sender, RoutedEventArgs e)
		{
			doClose();
		}

		#endregion

		#region IViewWarnings Members

		private HrsWindowModeInterop _hrsWindowModeInterop;
		private IPresenterWarning _presenter;

		public void Initialize(IPresenterWarning presenter)
		{
			if (presenter == null)
			{
				throw new ArgumentNullException("presenter");
			}

			if (presenter.Caption == null)
			{
				throw new ArgumentException("presenter.Caption");
			}

			_hrsWindowModeInterop = new HrsWindowModeInterop(this, HrsWindowMode.PseudoModal);
			InitializeComponent();

			// A zero or negative AutoCloseTime means the dialog waits for the user; otherwise the
			// value is the timer interval in milliseconds.
			if (presenter.AutoCloseTime > 0)
			{
				// The timer fires once and is stopped and disposed when the dialog closes.
				var autoClosingTimer = new System.Timers.Timer();
				autoClosingTimer.Elapsed += autoCloseTimer_Elapsed;
				autoClosingTimer.Interval = presenter.AutoCloseTime;
				autoClosingTimer.AutoReset = false;
				autoClosingTimer.Enabled = true;
				Closed += delegate
				          	{
				          		autoClosingTimer.Stop();
				          		autoClosingTimer.Dispose();
				          	};
			}

			// The native handle exists only from SourceInitialized on. GWLP_HWNDPARENT (-8) sets
			// the owner of a top-level window.
			SourceInitialized += (s, e) =>
	                                        {
	                                        	var helper = new WindowInteropHelper(this);

	                                        	IntPtr hWndOwner = UIHelpers.GetFloatingDisplayAreaHandle();

	                                        	NativeMethods.SetWindowLongPtr(helper.Handle, GwlpHwndParent, hWndOwner);
	                                        };
			Loaded += delegate
			          	{
			          		// The handler is attached only after Loaded, so that moves during
			          		// layout do not trigger scaling. Rescaling on every move keeps the
			          		// content matched to the monitor the window lands on.
			          		LocationChanged += (s, e) =>
			          		                   	{
			          		                   		new ScalingHelper().Scale(Content as FrameworkElement);
			          		                   	};
			          		new ScalingHelper().Scale(Content as FrameworkElement);
			          		Activate();
			          	};
			Closing += delegate
			           	{
			           		// Gives activation back to the owner window before this dialog goes
			           		// away.
			           		NativeMethods.SetActiveWindow(new WindowInteropHelper(this).Owner);
			           	};

			_presenter = presenter;
			Title = presenter.Caption;

			message1.Text = presenter.Message1;
			//if message1.Text is empty - hide this textblock
			if (String.IsNullOrEmpty(message1.Text))
			{
				message1.Visibility = Visibility.Collapsed;
			}

			message2.Text = presenter.Message2;
			//if message2.Text is empty - hide this textblock

			if (String.IsNullOrEmpty(message2.Text))
			{
				message2.Visibility = Visibility.Collapsed;
			}

			if (presenter.CheckBoxVisible)
			{
				askAgainChkBox.Visibility = Visibility.Visible;
			}
			else
			{
				askAgainChkBox.Visibility = Visibility.Collapsed;
			}

			// Setting IsChecked from a bool leaves it non-null, which lets doClose read
			// IsChecked.Value.
			askAgainChkBox.IsChecked = presenter.DoNotShowAgain;
		    var doNotShowAgainText = presenter.DoNotShowAgainText;
			// When the text is null or empty, the checkbox keeps the content defined in XAML.
			if(doNotShowAgainText!= null && doNotShowAgainText != "")
			{
                askAgainChkBox.Content = doNotShowAgainText;
			}

			//setting up images visibility to distinguish meassages by types - error,info,warning
			switch (_presenter.MessageType)
			{
				case WarningMessageType.Information:
			{
				infoIcon.Visibility = Visibility.Visible;
				warnIcon.Visibility = Visibility.Collapsed;
				errorIcon.Visibility = Visibility.Collapsed;
			}
					break;
				case WarningMessageType.Warning:
			{
				warnIcon.Visibility = Visibility.Visible;
				infoIcon.Visibility = Visibility.Collapsed;
				errorIcon.Visibility = Visibility.Collapsed;
			}
					break;
				case WarningMessageType.Error:
			{
				errorIcon.Visibility = Visibility.Visible;
				warnIcon.Visibility = Visibility.Collapsed;
				    infoIcon.Visibility = Visibility.Collapsed;
			}
					break;
			}

			// The link shows only if the flag is set and a URI is given. new Uri throws for a
			// string that is not an absolute URI.
			if (presenter.NavigateUriVisible && _presenter.NavigateUri != null)
			{
				link.NavigateUri = new Uri(_presenter.NavigateUri);
				uri.Visibility = Visibility.Visible;
			}
			else
			{
				uri.Visibility = Visibility.Collapsed;
			}
		}

		/// <summary>
		/// ShowDialog blocks until the dialog closes.
		/// </summary>
		public void Execute()
		{
			ShowDialog();
		}

		#endregion

		private void LinkOnRequestNavigate(object sender, RoutedEventArgs e)
		{
			// A click sends the application-help command instead of opening NavigateUri.
			HrsCommandManager.SendCommandToHrs(NoneCommands.ApplicationHelp, null);
		}

		/// <summary>
		/// Shared by the OK button and the auto-close timer, so the presenter gets the checkbox
		/// state no matter how the dialog closes.
		/// </summary>
		private void doClose()
		{
			_presenter.DoNotShowAgain = askAgainChkBox.IsChecked.Value;
			Close();
		}

		private void autoCloseTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			// Need to perform this swtich back from the <SendOrPostCallback> thread to the main <Dispatcher> thread.
			Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(doClose));
		}
	}
}
