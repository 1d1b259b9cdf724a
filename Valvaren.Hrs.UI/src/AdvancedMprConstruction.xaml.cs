namespace Valvaren.Hrs.UI
{
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Controls;

    #region using directives using...

    using System;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Media;

    using Valvaren.Hrs.UIIntegration;
    using Valvaren.Hrs.UILogic.Presenters;

    using Presenters = Valvaren.Hrs.UILogic.Presenters;

    #endregion using

    /// <summary>
    /// Interaction logic for AdvancedMprConstruction.xaml
    /// </summary>
    public partial class AdvancedMprConstruction: WindowNoAutomation, IHrsDropTarget, IViewAdvancedMprConstruction
    {
        #region construction and destruction

        public AdvancedMprConstruction()
        {
        }

        /// <summary>
        /// Initializes this object.
        /// </summary>
        /// <param name="presenter">The presenter. Must not be <c>null</c>.</param>
        /// <exception cref="ArgumentNullException">If any argument is invalid.</exception>
        public void Initialize(Presenters.AdvancedMprConstruction presenter)
        {
            if (presenter == null)
            {
                throw new ArgumentNullException("presenter");
            }

            // Initialize the window mode interoperability service.
            _windowModeInterop = new HrsWindowModeInterop(this, HrsWindowMode.Modeless);

            // Initialize the screen object references.
            _presenter = presenter;

            // Set position and size of the window
            Left = Top = 0;
            Topmost = true;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;

            // We don't want drops on us. This would result in
            // incorrect enabled state in some places.
            AllowDrop = false;

            DataContext = _presenter;

            // DataContext is set before InitializeComponent so the Sockets bindings resolve
            // against the presenter. Named elements such as questionImg only exist after this
            // call.
            InitializeComponent();

            this.questionImg.Source =
                System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(
                    System.Drawing.SystemIcons.Question.Handle,
                    System.Windows.Int32Rect.Empty,
                    System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());

            // Fallback only when neither this window nor the application defines the key. 80 DIPs
            // matches the Width and Height in the ContextSocketBorder fallback below.
            if (TryFindResource("MprSocketSize") == null)
            {
                Resources.Add("MprSocketSize", 80d);
            }

            if (TryFindResource("ContextSocketBorder") == null)
            {
                var style = new Style();
                // Using DynamicResourceExtension as the setter value makes the border follow
                // system colour changes.
                style.Setters.Add(new Setter(Border.BorderBrushProperty, new DynamicResourceExtension(SystemColors.MenuTextBrushKey)));
                style.Setters.Add(new Setter(WidthProperty, 80.0));
                style.Setters.Add(new Setter(HeightProperty, 80.0));
                style.Setters.Add(new Setter(Border.BorderThicknessProperty, new Thickness(2)));
                Resources.Add("ContextSocketBorder", style);
            }

            // The window handle exists at SourceInitialized but the window is not yet shown. Its
            // owner is switched here, before the first display.
            SourceInitialized += (s, e) =>
                {
                    var owner = new System.Windows.Interop.WindowInteropHelper(this);

                    var floatingDisplayAreaHandle = UIHelpers.GetFloatingDisplayAreaHandle();

                    NativeMethods.SetWindowLongPtr(owner.Handle, NativeMethods.GWLP_HWNDPARENT, floatingDisplayAreaHandle);
                };

            Loaded += (sender, args) =>
                {
                    // Initialize the window placement service.
                    _windowPlacementService = new WindowPlacementService(this);

                    // Initially position on the screen with the mouse cursor.
                    NativeMethods.POINT point;
                    // If GetCursorPos fails, the window keeps Left and Top of 0 before
                    // PlaceOnScreen.
                    if (NativeMethods.GetCursorPos(out point))
                    {
                        _windowPlacementService.SetPositionFromPixelCoordinates(point.X, point.Y);
                    }

                    // SizeToContent resizes the window when UpdateUI swaps grids. Each resize
                    // re-runs placement so the window stays on screen.
                    SizeChanged += (s, e) => _windowPlacementService.PlaceOnScreen();

                    _windowPlacementService.PlaceOnScreen();

                    var w = new System.Windows.Interop.WindowInteropHelper(this);

                    // Allow drop targets of this window to receive
                    // drags from HRS.
                    HrsDragDropHandler.Get().RegisterHrsDropTarget(w.Handle, this, true);

                    Activate();
                };

            Closing += (s, e) =>
                {
                    var w = new System.Windows.Interop.WindowInteropHelper(this);

                    // Make the normal application window active, so that
                    // we don't end up with some other application getting the focus
                    // when we close this window.
                    NativeMethods.SetActiveWindow(w.Owner);

                    // Remove the drop targets
                    HrsDragDropHandler.Get().RegisterHrsDropTarget(w.Handle, this, false);

                    // Inform about the termination of this dialog(the presenter
                    // is listening for this event).
                    EventHelper.RaiseEvent(Terminated, this, new EventArgs());
                };

            CommandBindings.Add(new CommandBinding(ClearScreenCmd, (s,e) => 
                {
                    // Screen position of this window.
                    Point topLeft, screenPos;

                    // Compute window location in screen space
                    Matrix m = PresentationSource.FromVisual(this).CompositionTarget.TransformToDevice;

                    // TransformToDevice converts the window's DIP position to device pixels. At
                    // 144 DPI the matrix scales by 1.5, so Left 100 and Top 40 become (150, 60).
                    topLeft = m.Transform(new Point(this.Left, this.Top));
                    screenPos = topLeft;

                    // "!..." because xaml says clearall now && radioclear inverted...
                    Presenters.AdvancedMprConstruction.ClearScreens(screenPos, clearCurrentRb.IsChecked == false);

                    // Clear always goes on to build the group, like Keep. Its binding has no
                    // CanExecute handler, so Clear stays enabled whatever CanAddMprGroup returns.
                    _presenter.AddMprGroup();
                }));


            CommandBindings.Add(new CommandBinding(CreateMprGroup, 
                (s, e) =>
                    {
                        _presenter.AddMprGroup();
                    }, 
                (s, e) => e.CanExecute = _presenter.CanAddMprGroup()));

            // Close runs the Closing handler, so drop-target removal and Terminated also happen
            // through Cancel and Terminate.
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Close,
                (s, e) => Close()));

            // Needs _presenter and the named elements, so it must stay after InitializeComponent.
            UpdateUI();
        }

        #endregion construction and destruction

        #region operations

        public void Execute()
        {
            Show();
        }

        public void UpdateUI()
        {
            // Step 0 shows the question. Step 1 shows sockets without view context and the drag-in
            // hint. Step 2 shows sockets with view context and the drag-out hint. Above 2 neither
            // hint shows. A negative Step leaves both grids as they were.
            if (_presenter.Step == 0)
            {
                questionGrid.Visibility = Visibility.Visible;
                socketsGrid.Visibility = Visibility.Collapsed;
                Title = FindResource("step0cap") as string;
            }
            else if (_presenter.Step >= 1)
            {
                questionGrid.Visibility = Visibility.Collapsed;
                socketsGrid.Visibility = Visibility.Visible;

                // Select appropriate template.
                icSocketGroup.ContentTemplate = (_presenter.Step == 1
                                                     ? FindResource("SocketsTemplateWithoutViewContext")
                                                     : FindResource("SocketsTemplateWithViewContext")) as DataTemplate;

                Title = FindResource("step1cap") as string;
            }

            dragMprTb.Visibility = _presenter.Step == 2 ? Visibility.Visible : Visibility.Collapsed;
            TextBlock_10.Visibility = _presenter.Step == 1 ? Visibility.Visible : Visibility.Collapsed;

            // UI state changed; is the command 'CreateMprGroup' now enabled or disabled?
            // Ensure that all content is up-to-date.
            CommandManager.InvalidateRequerySuggested();
        }

        public void Terminate()
        {
            Close();
        }

        #endregion operations

        #region IHrsDropTarget interface

        /// <summary>
        /// Gets, whether the drop at the passed coordinates is valid. The provided
        /// parameter can be used to show appropriate feedback(e.g. changing
        /// the cursor into a hit symbol etc.). All coordinates are in screen space.
        /// </summary>
        /// <param name="top">Y position on screen.</param>
        /// <param name="left">X position on screen.</param>
        /// <param name="isThumbnail">Whether a thumbnail drag is active.</param>
        /// <param name="isUnviewedSequence">Whether a sequence drag is active and its sequence view state is <c>unviewed</c>.</param>
        /// <returns>Whether this is a valid drop target.</returns>
        public bool IsDropTargetValid(int left, int top, bool isThumbnail, bool isUnviewedSequence)
        {
            // Unviewed sequences are rejected before any step or position check.
            if (isUnviewedSequence)
            {
                return false;
            }

            // Thumbnails are only accepted in step 1, while sockets are being filled.
            if (!isThumbnail || _presenter.Step != 1)
            {
                return false;
            }

            // We only let thumbnails drop into the MprSockets.
            IInputElement hit = icSocketGroup.InputHitTest(icSocketGroup.PointFromScreen(new Point(left, top)));

            // InputHitTest returns null when the point lies outside the socket group.
            if (hit == null)
            {
                return false;
            }

            return _presenter.IsDropTargetValid();
        }

        /// <summary>
        /// Performs the drop of a sequence/thumbnail drag.
        /// </summary>
        /// <param name="left">Drop position in screen space.</param>
        /// <param name="top">Drop position in screen space.</param>
        /// <param name="isThumbnail">Whether a thumbnail drag is performed.</param>
        /// <param name="studyId">The study ID.</param>
        /// <param name="seqId">The sequence ID.</param>
        /// <param name="viewId">The view ID.</param>
        /// <param name="seqDescription">Sequence description (which is also the name of the acquisition).</param>
        /// <returns>Whether the drop was successful.</returns>
        public bool PerformDrop(int left, int top, bool isThumbnail, long studyId, Guid seqId, string seqDescription, Guid viewId)
        {
            if (!isThumbnail)
            {
                return false;
            }

            // Double-check, that this is a valid drag.
            if (!IsDropTargetValid(left, top, isThumbnail, false))
            {
                return false;
            }

            // If the mouse is still over the main thumbnail, drop-actions are performed for this. If the thumbnail 
            // has been moved over an MPR group scrren, we need to watch this; you know: drag and drop stuff...
            if (icSocketGroup.IsMouseOver)
            {
                _presenter.PerformDrop(studyId, seqId, seqDescription);
            }

            // Returns true after a valid drop even when the mouse is not over the socket group and
            // nothing is forwarded.
            return true;
        }

        /// <summary>
        /// Gets the ID of this drop target.
        /// </summary>
        public Guid Id
        {
            get
            {
                return Guid.Empty;
            }
        }

        #endregion IHrsDropTarget interface

        #region drag and drop logic

        /// <summary>
        ///   Gets or sets a flag if user is currently dragging (within a button).
        /// </summary>
        protected bool IsDragging
        {
            get { return _isDragging; }
            set { _isDragging = value; }
        }

        /// <summary>
        /// Helper object for drag and drop.
        /// </summary>
        private DragAndDrop DragAndDrop
        {
            get;
            set;
        }

        private void ElementPreviewMouseMove(object sender, MouseEventArgs e)
        {
            // IsDragging blocks a second DragAndDrop until the completion callback clears it.
            if (e.LeftButton == MouseButtonState.Pressed && !IsDragging)
            {
                var socketInfo = (sender as FrameworkElement).DataContext as SocketInfo;

                // socketInfo is null when the sender's DataContext is not a SocketInfo. It is
                // handed to CanDrag as is.
                if (Presenters.AdvancedMprConstruction.CanDrag(socketInfo))
                {
                    Point position = e.GetPosition(icSocketGroup);

                    // Either axis alone can start the drag. With a minimum of 4, moving from
                    // (10,10) to (15,11) exceeds it on X.
                    if (Math.Abs(position.X - _startPoint.X) > SystemParameters.MinimumHorizontalDragDistance ||
                        Math.Abs(position.Y - _startPoint.Y) > SystemParameters.MinimumVerticalDragDistance)
                    {
                        IsDragging = true;

                        var element = sender as UIElement;

                        DragAndDrop = new DragAndDrop(element,
                                () => !IsCursorOverMe() && Presenters.AdvancedMprConstruction.DragFeedbackHandler(),
                                () => {
                                        // State is reset before the drop handler runs, so the next
                                        // move can start a new drag.
                                        DragAndDrop = null;
                                        IsDragging = false;

                                        // A drop is only performed when the mouse is released
                                        // outside this window, for example over a viewer.
                                        if (!IsCursorOverMe())
                                        {
                                            Presenters.AdvancedMprConstruction.PerformDropHandler(socketInfo.Socket);
                                            var windowHandle = new System.Windows.Interop.WindowInteropHelper(this);
                                            // new IntPtr(-1) is HWND_TOPMOST. The flags re-assert
                                            // topmost order without activating, moving or resizing
                                            // the window.
                                            NativeMethods.SetWindowPos(windowHandle.Handle, new IntPtr(-1), 0, 0, 0, 0, NativeMethods.SWP_NOACTIVATE | NativeMethods.SWP_NOMOVE | NativeMethods.SWP_NOSIZE);
                                        }
                            });
                    }
                }
            }
        }

        private void ElementPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Fires for any button through PreviewMouseDown. The point is relative to
            // icSocketGroup, the same space the move check uses.
            _startPoint = e.GetPosition(icSocketGroup);
        }

        /// <summary>
        /// Find a descendant object (by type).
        /// </summary>
        /// <typeparam name="T">The generic type.</typeparam>
        /// <param name="dpob">A dependency object.</param>
        /// <returns>A descendant control, generic type.</returns>
        private T GetObjectOfTypeInVisualTree<T>(DependencyObject dpob) where T : DependencyObject
        {
            // Depth-first search that returns the first match in child order, or null when none is
            // found.
            int count = VisualTreeHelper.GetChildrenCount(dpob);

            for (int i = 0; i < count; i++)
            {
                DependencyObject dp = VisualTreeHelper.GetChild(dpob, i);

                T item = dp as T;

                if (item != null)
                {
                    return item;
                }

                item = GetObjectOfTypeInVisualTree<T>(dp);

                if (item != null)
                {
                    return item;
                }
            }

            return default(T);
        }

        /// <summary>
        /// Is the mouse cursor over the MPR view window?
        /// </summary>
        /// <returns><c>true</c> if yes, otherwise <c>false</c>.</returns>
        private bool IsCursorOverMe()
        {
            NativeMethods.POINT p;

            // If GetCursorPos fails, the cursor counts as outside, so a pending drag still drops.
            if (NativeMethods.GetCursorPos(out p))
            {
                if (InputHitTest(PointFromScreen(new Point(p.X, p.Y))) != null)
                {
                    return true;
                }
            }

            return false;
        }
        
        #endregion drag and drop logic

        /// <summary>
        /// The close event.
        /// </summary>
        public event EventHandler Terminated;

        private Point _startPoint;
        private bool _isDragging;
        private HrsWindowModeInterop _windowModeInterop;
        private WindowPlacementService _windowPlacementService;
        private Presenters.AdvancedMprConstruction _presenter;

        // Command definitions.
        public static readonly RoutedUICommand ClearScreenCmd = new RoutedUICommand("ClearScreen", "ClearScreen", typeof(AdvancedMprConstruction));
        public static readonly RoutedUICommand CreateMprGroup = new RoutedUICommand("CreateMPRGroup", "CreateMPRGroup", typeof(AdvancedMprConstruction));
    }
}
