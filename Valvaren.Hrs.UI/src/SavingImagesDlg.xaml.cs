/*
 * Shows a window with up to three presenter messages and an OK button while images are saved,
 * centered on the first display area and owned by that area's window. Initialize must run before
 * Execute, which blocks in ShowDialog until the OK button or CloseSavingImagesDlg closes it.
 * SetProgress updates the second message in the meantime. Content is rescaled by ScalingHelper
 * whenever the window moves.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;

using Valvaren.Hrs.PresentationModel;
using Valvaren.Hrs.UIIntegration;
using Valvaren.Hrs.UILogic;
using System.Windows.Interop;
using System.Windows.Controls;


namespace Valvaren.Hrs.UI
{
	public partial class SavingImages : WindowNoAutomation, Valvaren.Hrs.UILogic.Presenters.IViewSavingImages
	{
		private HrsWindowModeInterop _hrsWindowModeInterop;

		private IPresenterSavingImages _presenter;

		#region Constructors

		public SavingImages()
		{
		}

		#endregion // Constructors


		#region IViewSavingImages implementation

		/// <summary>
		/// Initializes this control
		/// </summary>
		/// <param name="presenter">the presenter to initialize the view from. Cannot be null.</param>
		public void Initialize(Valvaren.Hrs.UILogic.IPresenterSavingImages presenter)
		{
			if (presenter == null)
				throw new ArgumentNullException("presenter");
			if (presenter.Caption == null)
				throw new ArgumentException("presenter.Caption");

			_hrsWindowModeInterop = new HrsWindowModeInterop(this, HrsWindowMode.PseudoModal);

			this.InitializeComponent();

			// Runs once the native handle exists. It centers the window on the display-area
			// midpoint (for example, center X 960 and Width 400 give Left 760), then makes the
			// display area's window the owner.
			SourceInitialized += (s, e) => {
				Point nhrsAvailableScreenMiddle;
				UIHelpers.TryGetFirstDisplayAreaCenterPoint(out nhrsAvailableScreenMiddle);
				this.Left = nhrsAvailableScreenMiddle.X - Width / 2;
				this.Top = nhrsAvailableScreenMiddle.Y - Height / 2;

				var interopHelper = new System.Windows.Interop.WindowInteropHelper(this);
				IntPtr firstNhrsScreenHandle = UIHelpers.GetFirstDisplayAreaHandle();
				NativeMethods.SetWindowLongPtr(interopHelper.Handle, NativeMethods.GWL_HWNDPARENT, firstNhrsScreenHandle);
			};

			this.Loaded += (param0, param1) =>
			{
				// Each move builds a fresh ScalingHelper, so its cache starts empty and the
				// transform is recomputed every time.
				LocationChanged += (s, e) => new ScalingHelper().Scale(Content as FrameworkElement);
				new ScalingHelper().Scale(Content as FrameworkElement);
				Activate();
			};

			Closing += (s, e) =>
			{
				NativeMethods.SetActiveWindow(new System.Windows.Interop.WindowInteropHelper(this).Owner);
			};

			this._presenter = presenter;
			this.Title = presenter.Caption;
			this.message1.Text = presenter.Message1;
			// Empty messages are collapsed so they take no space in the layout.
			if (string.IsNullOrEmpty(this.message1.Text))
				this.message1.Visibility = Visibility.Collapsed;
			this.message2.Text = presenter.Message2;
			if(string.IsNullOrEmpty(this.message2.Text))
				this.message2.Visibility = Visibility.Collapsed;
			this.message3.Text = presenter.Message3;
			if (string.IsNullOrEmpty(this.message3.Text))
				this.message3.Visibility = Visibility.Collapsed;
			this.okBtn.Content = presenter.OkText;
		}

		/// <summary>
		/// Executes the view.
		/// </summary>
		public void Execute()
		{
			this.ShowDialog();
		}

		/// <summary>
		/// Shows the given progress text.
		/// </summary>
		public void SetProgress(string noImages)
		{
			this.message2.Text = noImages;
		}

		public void CloseSavingImagesDlg()
		{
			_presenter.Message2 = "";
			this.Close();
		}

		#endregion // IViewSavingImages implementation

		private void okBtn_Click(object sender, RoutedEventArgs e)
		{
			// Both close paths write Message2 on the presenter before closing, with different
			// values.
			_presenter.Message2 = "XX";
			this.Close();
		}
	}
}
