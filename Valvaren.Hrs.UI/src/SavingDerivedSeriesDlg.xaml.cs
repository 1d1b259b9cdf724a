/*
 * Shows a pseudo-modal progress dialog for saving derived series. Initialize must be called with a
 * presenter before Execute shows the dialog modally. The presenter becomes the data context, and
 * the localized label properties supply the bound text. On load the dialog is placed at the mouse
 * cursor through WindowPlacementService, placed again whenever its size changes, and its content
 * is rescaled after moves. Cancel goes to the StudyUploadManager bound to the clicked button,
 * CancelAll goes to the shared UploadManager, and closing hands activation back to the owner
 * window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Input;
using Valvaren.Hrs.Services.SaveDerivedSeries;
using Valvaren.Hrs.UILogic;
using Valvaren.Hrs.UILogic.Presenters;
using Valvaren.Hrs.UIIntegration;
using log4net;

namespace Valvaren.Hrs.UI
{
    public partial class SavingDerivedSeriesUpdate : WindowNoAutomation, IViewDerivedSeriesUpdate
    {
        /// <summary>
        /// Routed command raised by a per-item cancel button; its handler reads the upload manager
        /// from that button's DataContext.
        /// </summary>
        public static readonly RoutedUICommand CancelCmd =
            new RoutedUICommand("Cancel", "Cancel", typeof(SavingDerivedSeriesUpdate));

        /// <summary>
        /// Routed command that cancels through the shared UploadManager instance rather than one
        /// item.
        /// </summary>
        public static readonly RoutedUICommand CancelAllCmd =
            new RoutedUICommand("CancelAll", "CancelAll", typeof(SavingDerivedSeriesUpdate));

        private HrsWindowModeInterop _hrsWindowModeInterop;
        private IPresenterDerivedSeriesUpdate _presenter;
        private WindowPlacementService _windowPlacementService;

        private static readonly ILog _Log = LogManager.GetLogger(typeof(SavingDerivedSeriesUpdate));

        public SavingDerivedSeriesUpdate()
        {
        }

        /// <summary>
        /// Must run before Execute, since InitializeComponent and all event wiring happen here
        /// rather than in the constructor.
        /// </summary>
        public void Initialize(IPresenterDerivedSeriesUpdate presenter)
        {
            if (presenter == null)
            {
                throw new ArgumentNullException("presenter");
            }
            _hrsWindowModeInterop = new HrsWindowModeInterop(this, HrsWindowMode.PseudoModal);
            // Set before InitializeComponent so bindings resolve against the presenter as soon as
            // the tree is built.
            DataContext = presenter;
            InitializeComponent();

            // add the displayarea handle.
            SourceInitialized += (s, e) =>
            {
                // The native handle exists only from SourceInitialized on, so the owner is set
                // here; GWLP_HWNDPARENT makes the floating display area the owner that Closing
                // later reactivates.
                var hwndSource = new WindowInteropHelper(this);
                var displayHandle = UIHelpers.GetFloatingDisplayAreaHandle();
                // Set main window as owner
                NativeMethods.SetWindowLongPtr(hwndSource.Handle, NativeMethods.GWLP_HWNDPARENT, displayHandle);
            };

            // Placement waits for Loaded because WindowPlacementService needs the window's
            // PresentationSource and its ActualWidth and ActualHeight.
            Loaded += (s, e) =>
                {
                    _windowPlacementService = new WindowPlacementService(this);

                    NativeMethods.POINT point;
                    // The cursor position is in pixels; if GetCursorPos fails, the window keeps
                    // its XAML position before PlaceOnScreen adjusts it.
                    if (NativeMethods.GetCursorPos(out point))
                    {
                        _windowPlacementService.SetPositionFromPixelCoordinates(point.X, point.Y);
                    }

                    // Each later resize re-runs placement against the monitor bounds.
                    SizeChanged += (size, ss) =>
                    {
                        _windowPlacementService.PlaceOnScreen();
                    };

                    _windowPlacementService.PlaceOnScreen();

                    // A move to another monitor may change DPI, so the content is rescaled after
                    // each move.
                    LocationChanged += (sender, ev) =>
                    {
                        var scalingHelper = new ScalingHelper();
                        scalingHelper.Scale(Content as FrameworkElement);
                    };

                    var windowScalingHelper = new ScalingHelper();
                    windowScalingHelper.Scale(Content as FrameworkElement);
                    Activate();                    
                };

            Closing += (s,e) =>
            {
                // Returns activation to the owner window set in SourceInitialized.
                NativeMethods.SetActiveWindow(new WindowInteropHelper(this).Owner);
            };

            // Add cancel button command handling.
            CommandBindings.Add
            (
                new CommandBinding(CancelCmd, (s, e) =>
                {
                    // Only a Button source is handled; a command from any other source is ignored.
                    Button target = e.OriginalSource as Button;
                    if (target == null)
                    {
                        return;
                    }
                    StudyUploadManager studyUploadManager = target.DataContext as StudyUploadManager;
                    studyUploadManager.StartCancel(); // Start the cancel process.
                })
            );

            // Add CancelAll button command handling.
            CommandBindings.Add
            (
                new CommandBinding(CancelAllCmd, (s, e) =>
                {
                    UploadManager.Instance().StartCancel();     //Start the cancel operation.
                })
            );

            // The title comes from the localized Caption property.
            Title = Caption;
            _presenter = presenter;
        }

        public void Execute()
        {
            // Invoked when we need to show modal save to PACS dialog.
            try
            {
                // Blocks until CloseSavingImagesDlg runs or the user closes the dialog; exceptions
                // are logged and swallowed, so callers always see a normal return.
                ShowDialog();
            }
            catch (Exception ex)
            {
                _Log.Error("SavingDerivedSeriesUpdate: Execute: Caught an Exception:");
                _Log.Error(ex);
            }
        }

        public void CloseSavingImagesDlg()
        {
            // Close the dialog.
            Close();
        }

        public string PatientName
        {
            get { return Localized._derivedSeriesPatientNameLabel; }
        }

        public string AccessionNumber
        {
            get { return Localized._derivedSeriesAccessionNoLabel; }
        }

        public string Caption
        {
            get { return Localized._derivedSeriesDlgCaption; }
        }

        public string CancelLabel
        {
            get { return Localized._derivedSeriesCancelBtnText; }
        }

        public string CancelAllLabel
        {
            get { return Localized._derivedSeriesCancelAllBtnText; }
        }

        public string CloseLabel
        {
            get { return Localized._derivedSeriesCloseBtnText; }
        }
    }
}
