using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;

using Valvaren.Hrs.UIIntegration;
using Valvaren.Hrs.UILogic.Presenters;


namespace Valvaren.Hrs.UI
{
	public partial class ProgressDialog : WindowNoAutomation, IViewProgress
	{
		private HrsWindowModeInterop _hrsWindowModeInterop;
		private Valvaren.Hrs.UILogic.IPresenterProgress _presenter;
		private bool _initialized;

		#region Constructors

		public ProgressDialog()
		{
		}

		#endregion // Constructors


		#region IViewProgress implementation

		/// <summary>
		/// Initializes this control
		/// </summary>
		/// <param name="presenter">the presenter to initialize the view from. Cannot be null.</param>
		public void Initialize(Valvaren.Hrs.UILogic.IPresenterProgress presenter)
		{
			// Later calls only refresh the presenter, caption and message; handlers and owner are
			// set up once, so repeated Initialize calls never stack event subscriptions.
			if (!this._initialized)
			{
				this._hrsWindowModeInterop = new HrsWindowModeInterop(this, HrsWindowMode.Modeless);

				this.InitializeComponent();

				// The owner can only be changed once the native handle exists, so this waits for
				// SourceInitialized; the dialog then stays above the floating display area.
				SourceInitialized += (s, e) => {
					var interopHelper = new System.Windows.Interop.WindowInteropHelper(this);
					IntPtr visibleHandle = UIHelpers.GetFloatingDisplayAreaHandle();
					NativeMethods.SetWindowLongPtr(interopHelper.Handle, NativeMethods.GWL_HWNDPARENT, visibleHandle);
				};

				this.Loaded += (param0, param1) =>
				{
					// Moving the window may put it on a monitor with another resolution, so the
					// content is rescaled on every move; ScalingHelper skips the work when nothing
					// changed.
					LocationChanged += (s, e) => new ScalingHelper().Scale(Content as FrameworkElement);
					new ScalingHelper().Scale(Content as FrameworkElement);
					Activate();
				};

				// Gives activation back to the owner so focus does not fall to an unrelated window
				// when this one closes.
				Closing += (s, e) => { NativeMethods.SetActiveWindow(new System.Windows.Interop.WindowInteropHelper(this).Owner); };
			}
			this._initialized = true;

			this._presenter = presenter;
			this.Title = presenter.Caption;
			this.message.Text = presenter.Message;
		}

		/// <summary>
		/// Executes the view.
		/// </summary>
		public void Execute()
		{
			this.Show();
		}

		/// <summary>
		/// raised to terminate this view (this view may be listening to
		/// this event in case someone is terminating it as a side-effect of some business logic)
		/// </summary>
		public void Terminate()
		{
			// Hides rather than closes so the same window can be shown again by a later Execute.
			this.Hide();
		}

	    #endregion //IViewProgress implementation

	    #region Process event handlers ...

		private void okBtn_Click(object sender, RoutedEventArgs e)
		{
			this.Hide();
		}

		#endregion

	}
}
