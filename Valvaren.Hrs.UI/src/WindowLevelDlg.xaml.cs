using System;
using System.Windows;
using System.Windows.Interop;

using Valvaren.Controls;
using Valvaren.Hrs.Input;
using Valvaren.Hrs.UILogic;
using Valvaren.Hrs.UILogic.Presenters;
using Valvaren.Hrs.UIIntegration;

namespace Valvaren.Hrs.UI
{
    ///<summary>
    /// Floating dialog to manage window/level presets
    ///</summary>
    public partial class WindowLevelDlg : PinnableDialog, IViewWindowLevel
    {
        /// <summary>
        /// Set on the first Show and never cleared; it guards the one-time InitializeComponent,
        /// interop setup and event wiring so they are not repeated when the dialog is shown again.
        /// </summary>
        private bool _isInitialized;
        private HrsWindowModeInterop _windowModeInterop;
        private WindowPlacementService _windowPlacementService;
        private UIElement _activeVisual;
        /// <summary>
        /// While false, moves are treated as programmatic and do not pin the dialog; attachToRect
        /// clears it around its own placement and IsPinnedChanged sets it to the inverse of
        /// IsPinned.
        /// </summary>
        private bool _pinOnMoveEnabled;

        public WindowLevelDlg()
        {
            WindowLevelUIData = new Valvaren.Hrs.UILogic.Presenters.WindowLevelUIData();
            DataContext = WindowLevelUIData;
        }

        public Valvaren.Hrs.UILogic.Presenters.WindowLevelUIData WindowLevelUIData { get; private set; }

        /// <summary>
        /// Pixel coordinates, not WPF units. Before the dialog has first been shown there is no
        /// placement service, so the cursor position stands in, or (0,0) if the cursor cannot be
        /// read.
        /// </summary>
        public System.Windows.Point Position
        {
            get
            {
                if (_windowPlacementService == null)
                {
                    // this will be in pixels 
                    NativeMethods.POINT position;

                    if (NativeMethods.GetCursorPos(out position))
                    {
                        return new Point(position.X, position.Y);
                    }
                    // not sure how we would get here, but let's return somewhere out the way
                    return new Point(0, 0);
                }
                // _windowPlacementService contains the last position of a valid active visual
                return _windowPlacementService.GetPositionInPixelCoordinates();
            }

            // The setter needs the placement service, which only exists after Show has run
            // Initialize. Each set made before loading adds another Loaded handler, and these are
            // never removed.
            set
            {
                // when we want to override the position of the window
                // we need to make sure that the dialog is pinned,
                // otherwise the position will be reset next time the window is shown.
                if (!IsPinned)
                    IsPinned = true;

                // if loaded lets use this new position
                if (IsLoaded)
                {
                    _windowPlacementService.SetPositionFromPixelCoordinates(value.X, value.Y);
                }
                else
                {
                    // wait for the window to load before setting the new position
                    Loaded += (s, e) =>
                        {
                            _windowPlacementService.SetPositionFromPixelCoordinates(value.X, value.Y);
                        };
                }
            }
        }

        /// <summary>
        /// If pinned, the dialog keeps its last position and is only brought back on screen.
        /// Otherwise it is attached to the top right of the window hosting activeVisual.
        /// </summary>
        public void Show(UIElement activeVisual)
        {
            // store reference to activevisual;  we use this to track position of dialog
            if (_activeVisual != null)
            {
                _activeVisual = null;
            }

            _activeVisual = activeVisual;

            // Must come before SetPosition, which needs the controls and the placement service
            // that Initialize creates.
            Initialize();

            if (IsPinned)
            {
                SetPosition();    // we use the pinned position to place the dialog 
            }
            else
            {
                // when not pinned we attach to the activevisual
                SetPosition(GetAttachmentRect(_activeVisual));
            }

            // now show the dialog
            if (!IsVisible)
                Show();
        }


        /// <summary>
        /// With cleanUp false this does nothing. The dialog stays visible and keeps its active
        /// visual.
        /// </summary>
        public void Hide(bool cleanUp)
        {
            if (cleanUp)
            {
                _activeVisual = null;
                Hide();
            }
        }

        public event Action UserClosing = delegate { };

        public event Action LocationHasChanged = delegate { };

        private void Initialize()
        {
            if (!_isInitialized)
            {
                _windowModeInterop = new HrsWindowModeInterop(this, HrsWindowMode.Modeless);
                InitializeComponent();
                _isInitialized = true;

                _windowPlacementService = new WindowPlacementService(this);

                // Runs once, when the native handle is created. The window is owned by the
                // floating display area and made topmost without being moved, resized or
                // activated.
                SourceInitialized += (s, e) =>
                {
                    var hwndSource = new WindowInteropHelper(this);
                    var displayHandle = UIHelpers.GetFloatingDisplayAreaHandle();
                    // Set main window as owner
                    NativeMethods.SetWindowLongPtr(hwndSource.Handle, NativeMethods.GWLP_HWNDPARENT, displayHandle);

                    NativeMethods.SetWindowPos(
                        hwndSource.Handle,
                        NativeMethods.HWND_TOPMOST,
                        0,
                        0,
                        0,
                        0,
                        NativeMethods.SWP_NOSIZE |
                        NativeMethods.SWP_NOMOVE |
                        NativeMethods.SWP_NOACTIVATE);
                };

                // Handle closing
                Closing += (s, e) =>
                {
                    e.Cancel = true;
                    _activeVisual = null;
                    Hide();
                    UserClosing();
                };

                // Unpinning while visible snaps the dialog back onto the active visual. Once
                // unpinned, a later move by the user pins it again.
                IsPinnedChanged += (s, e) =>
                {
                    // we should reposition the dialog if it is not pinned and active visual is defined
                    if (!IsPinned && IsVisible && _activeVisual != null)
                    {
                        SetPosition(GetAttachmentRect(_activeVisual));
                    }

                    // Must be set after the reposition above. If it were true during that move,
                    // LocationChanged would pin the dialog straight away.
                    _pinOnMoveEnabled = (!IsPinned);
                };

                // window location changed is also trigged during ::Show
                LocationChanged += (s, e) =>
                {
                    // we should pin the dialog if it has moved and the user did it
                    // (pinOnMove is suppressed while positioning the dialog relative the visual)
                    if (_pinOnMoveEnabled)
                        IsPinned = true;

                    LocationHasChanged();
                };

                // Goes through Close, so it takes the cancelled-close path above, not a real
                // close.
                btnClose.Click += (s, e) =>
                {
                    Close();
                };

                btnDelete.Click += (s, e) =>
                    {
                        HrsCommandManager.ExecuteCommand(WindowLevel3DCommands.Delete3DPreset, null);
                    };

                btnSaveAs.Click += (s, e) =>
                    {
                        HrsCommandManager.ExecuteCommand(WindowLevel3DCommands.Save3DPreset, null);
                    };
            }
        }

        /// <summary>
        /// Returns the whole native window rect of the window hosting the visual, in pixels, not
        /// the visual's own bounds. The visual must be connected to an HwndSource, or the cast
        /// fails. For example, Left=100, Top=50, Right=900, Bottom=650 gives a Rect of
        /// (100,50,800,600).
        /// </summary>
        private System.Windows.Rect GetAttachmentRect(UIElement activeVisual)
        {

            // get the rect of the window hosting the visual
            var presentationSource = PresentationSource.FromVisual(activeVisual);

            var windowId = ((HwndSource)presentationSource).Handle;

            Win32.RECT activeWindowDimensions = new Win32.RECT();
            Win32.GetWindowRect(windowId, out activeWindowDimensions);

            return new System.Windows.Rect(activeWindowDimensions.Left, activeWindowDimensions.Top,
                activeWindowDimensions.Right - activeWindowDimensions.Left, activeWindowDimensions.Bottom - activeWindowDimensions.Top);
        }

        private void SetPosition(System.Windows.Rect attachmentRect)
        {
            // Wait until our window is loaded and therefore visible before positioning it
            // OnLoaded Window.Top and Left always return 0, OnInitialized They always return NaN
            if (IsLoaded)
            {
                attachToRect(attachmentRect);
            }
            else
            {
                // The lambda captures the rect at call time. Repeated calls before loading each
                // add a handler, and these are never removed.
                Loaded += (s, e) => { attachToRect(attachmentRect); };
            }
        }

        private void SetPosition()
        {
            if (IsLoaded)
            {
                _windowPlacementService.PlaceOnScreen();
            }
            else
            {
                // The handler variable is declared but never detached, so it runs on every Loaded
                // raised after this.
                RoutedEventHandler loaded = null;
                loaded = (s, e) =>
                    {
                        _windowPlacementService.PlaceOnScreen();
                    };
                Loaded += loaded;
            }
        }

        /// <summary>
        /// Pinning on move is switched off for the duration of the placement, so the
        /// LocationChanged it causes does not pin the dialog.
        /// </summary>
        private void attachToRect(System.Windows.Rect attachmentRect)
        {
            _pinOnMoveEnabled = false;

            _windowPlacementService.PlaceOnScreen(attachmentRect);

            _pinOnMoveEnabled = true;
        }

        #region IViewWindowLevel Members

        bool IViewWindowLevel.IsVisible
        {
            get { return IsVisible; }
        }

        bool IViewWindowLevel.IsPinned
        {
            get
            {
                return IsPinned;
            }
            set
            {
                IsPinned = value;
            }
        }

        event System.Windows.DependencyPropertyChangedEventHandler IViewWindowLevel.IsVisibleChanged
        {
            add { IsVisibleChanged += value; }
            remove { IsVisibleChanged -= value; }
        }

        event System.Windows.DependencyPropertyChangedEventHandler IViewWindowLevel.IsPinnedChanged
        {
            add { IsPinnedChanged += value; }
            remove { IsPinnedChanged -= value; }
        }

        #endregion

    }
}
