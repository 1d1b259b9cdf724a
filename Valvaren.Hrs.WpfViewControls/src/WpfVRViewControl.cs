/*
 * Hosts a 3D volume-rendered view inside a WPF control and wires its menus, mouse gestures and
 * commands to the shared tool and update framework. The constructor stores the VR view context,
 * adds wheel and middle-button gestures to the shared default input mode and attaches the presets
 * button's click handler. InitializeIndexViewport builds the presets and segmentation context
 * menus. InitializeViewControlHost maps commands to tools, adds a key-view navigation handler and
 * registers update targets that push context state back into the segmentation menu's check marks;
 * UninitializeViewControlHost revokes those same targets. Window and level queries are forwarded
 * to the hosted view control.
 */
using log4net;
using Valvaren.Hrs.Common;
using Valvaren.Hrs.Common.Cache;
using Valvaren.Hrs.Common.Control;
using Valvaren.Hrs.Common.Message;
using Valvaren.Hrs.Common.Policies;
using Valvaren.Hrs.Common.Presentation.Tools;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Framework.Dictionary;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Primitives.Update;
using Valvaren.Hrs.Framework.Services;
using Valvaren.Hrs.Framework.ViewControl;
using Valvaren.Hrs.Input;
using Valvaren.Hrs.PresentationModel;
using Valvaren.Hrs.UILogic.MenuProviders;
using Valvaren.Hrs.VR;
using Valvaren.Hrs.VR.Model;
using Valvaren.Hrs.VR.Tools;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;

namespace Valvaren.Hrs.WpfViewControls
{
    public partial class WpfVRViewControl : VolumeBasedWpfControl, IWindowLevelDataProviderVR
    {
        /// <summary>
        /// Sets the default factory for the presets context menu; because the property has an
        /// internal setter, other code in this assembly can replace it, and InitializeIndexViewport
        /// uses whatever is set when it runs.
        /// </summary>
        static WpfVRViewControl()
        {
            CreatePresetMenu = WindowLevel3DPresetsImplementation.GetContextMenu;
        }

        /// <summary>
        /// The same context object is passed to the base as two separate arguments and is also used
        /// to build the message-source generator and the gantry-tilt settings before this body
        /// runs.
        /// </summary>
        public WpfVRViewControl(IViewContextVR context)
            : base(context, context, VRViewTypeHelpers.CreateMessageSourceGenerator(context), new VRViewTypeStrings(), GantryTiltValidationSettings.Create(context), ModalityValidator.SupportedMprVrModalities)
        {
            InitializeComponent();

            // Stored through the read-only dependency property; the private setter also asks WPF
            // to requery command states.
            Context = context;

            // These gestures go into the process-wide InputBindingModes singleton under the
            // Default mode rather than onto this instance, so every VR view shares them.
            InputBindingModes.Instance.AddBindingToMode(ModeIds.Default, WpfCommands.ClippedVolumeCenterRotate, new MouseMoveGesture(MouseButton.Middle));
            InputBindingModes.Instance.AddBindingToMode(ModeIds.Default, WpfCommands.VolumeCenterScrollForwardVertically, new MouseWheelUpGesture());
            InputBindingModes.Instance.AddBindingToMode(ModeIds.Default, WpfCommands.VolumeCenterScrollBackwardVertically, new MouseWheelDownGesture());
            // With Shift held the wheel directions are paired the other way round from the
            // vertical pair above: Shift plus wheel down scrolls forward horizontally, and Shift
            // plus wheel up scrolls backward.
            InputBindingModes.Instance.AddBindingToMode(ModeIds.Default, WpfCommands.VolumeCenterScrollForwardHorizontally, new MouseWheelDownGesture(System.Windows.Input.ModifierKeys.Shift));
            InputBindingModes.Instance.AddBindingToMode(ModeIds.Default, WpfCommands.VolumeCenterScrollBackwardHorizontally, new MouseWheelUpGesture(System.Windows.Input.ModifierKeys.Shift));

            // Only attaches a click handler here; the handler reads _presetsMenuButton.ContextMenu
            // at click time, and InitializeIndexViewport assigns that menu.
            Initialize3DPresetsMenuButton();

            UpdateDisplay();
        }

        #region Private Fields

        private static readonly ILog _Log = LogManager.GetLogger(typeof(WpfVRViewControl));

        /// <summary>
        /// Kept in fields so UninitializeViewControlHost can revoke exactly the instances that
        /// InitializeViewControlHost registered, then null them.
        /// </summary>
        private ClippedVolumeBoundsVisibilityUpdateTarget _clippedVolumeBoundsVisibilityUpdateTarget;
        private SegmentationVisibilityUpdateTarget _segmentationVisibilityUpdateTarget;
        /// <summary>
        /// One requery target for each command whose enabled state is tied to a tool; each is
        /// created with the view control host, a tool and the command bound to that tool.
        /// </summary>
        private CommandRequeryUpdateTarget _tableVisibilityEnabledUpdateTarget;
        private CommandRequeryUpdateTarget _boneVisibilityEnabledUpdateTarget;
        private CommandRequeryUpdateTarget _applyGeneralAlgorithmEnabledUpdateTarget;
        private CommandRequeryUpdateTarget _applyAbdomenAlgorithmEnabledUpdateTarget;
        private CommandRequeryUpdateTarget _applyThoraxAlgorithmEnabledUpdateTarget;
        private CommandRequeryUpdateTarget _applyThighAlgorithmEnabledUpdateTarget;
        private CommandRequeryUpdateTarget _sculptUndoEnabledUpdateTarget;
        private CommandRequeryUpdateTarget _sculptRedoEnabledUpdateTarget;
        private CommandRequeryUpdateTarget _sculptKeepEnabledUpdateTarget;
        private CommandRequeryUpdateTarget _sculptRemoveEnabledUpdateTarget;
        private CommandRequeryUpdateTarget _sculptCancelEnabledUpdateTarget;
        private CommandRequeryUpdateTarget _sculptClearEnabledUpdateTarget;

        /// <summary>
        /// Stops the managed cleanup in Dispose from running twice; base.Dispose is still called on
        /// every call.
        /// </summary>
        private bool _disposed;

        #endregion

        #region Dependency Properties

        /// <summary>
        /// The key stays private, so only this class can set Context; outside code sees only
        /// ContextProperty and can read or bind to it.
        /// </summary>
        private static readonly DependencyPropertyKey ContextPropertyKey = DependencyProperty.RegisterReadOnly("Context", typeof(IViewContextVR), typeof(WpfVRViewControl), new PropertyMetadata());

        public static readonly DependencyProperty ContextProperty = ContextPropertyKey.DependencyProperty;

        #endregion


        #region Public Properties

        public IViewContextVR Context
        {
            get
            {
                return (IViewContextVR)GetValue(ContextProperty);
            }
            private set
            {
                // WPF runs the requery later on the dispatcher, so CanExecute checks made then
                // already see the new context set on the next line.
                CommandManager.InvalidateRequerySuggested();
                
                SetValue(ContextPropertyKey, value);
            }
        }

		/// <summary>
		/// Maps each supported display type to its label. The two entries are SVR and MIP. The
		/// getter returns this same dictionary instance, not a copy.
		/// </summary>
		private Dictionary<VRDisplayType, String> _supportedDisplayTypes = new Dictionary<VRDisplayType, string> { { VRDisplayType.SVR, "SVR" }, { VRDisplayType.MIP, "MIP" } };

		public Dictionary<VRDisplayType, String> SupportedDisplayTypes
		{
			get { return _supportedDisplayTypes; }
		}

        #endregion

        #region Internal Methods

        /// <summary>
        /// Builds the presets menu from a view context and the element that its commands should
        /// target; InitializeIndexViewport passes this control as that element.
        /// </summary>
        internal static Func<IViewContextVR, IInputElement, System.Windows.Controls.ContextMenu> CreatePresetMenu { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns default(WindowLevel) while no view control is hosted. Otherwise the hosted
        /// control is cast to IWindowLevelDataProviderVR, and the cast throws if it does not
        /// implement that interface.
        /// </summary>
        public WindowLevel WindowLevel()
        {
            return ViewControl == null
                ? default(WindowLevel)
                : ((IWindowLevelDataProviderVR)ViewControl).WindowLevel();
        }

        /// <summary>
        /// Does nothing while no view control is hosted; the deltas are passed through unchanged.
        /// </summary>
        public void ChangeWindowAndLevel(double windowDelta, double levelDelta)
        {
            if (ViewControl != null)
            {
                ((IWindowLevelDataProviderVR)ViewControl).ChangeWindowAndLevel(windowDelta, levelDelta);
            }
        }

		/// <summary>
		/// Finds the menu item by the Tag set in CreateSegmentationMenu. Single throws unless
		/// exactly one tagged item matches, and the segmentation button's context menu must already
		/// exist, so this must not run before InitializeIndexViewport.
		/// </summary>
		internal void ShowClippedVolumeBounds(bool showClippedVolumeBounds)
		{
			MenuItem showBoundsMenuItem = _segmentationMenuButton.ContextMenu.Items
				.OfType<MenuItem>()
				.Where(item => item.Tag != null)
				.Single(item => item.Tag.ToString() == "ShowBoundingBox");
			showBoundsMenuItem.IsChecked = showClippedVolumeBounds;
		}

		/// <summary>
		/// Same lookup as ShowClippedVolumeBounds, using the ShowTable tag.
		/// </summary>
		internal void ShowTable(bool showTable)
		{
			MenuItem showTableMenuItem = _segmentationMenuButton.ContextMenu.Items
				.OfType<MenuItem>()
				.Where(item => item.Tag != null)
				.Single(item => item.Tag.ToString() == "ShowTable");
			showTableMenuItem.IsChecked = showTable;
		}

		/// <summary>
		/// Same lookup as ShowClippedVolumeBounds, using the ShowBone tag.
		/// </summary>
		internal void ShowBone(bool showBone)
		{
			MenuItem showBoneMenuItem = _segmentationMenuButton.ContextMenu.Items
				.OfType<MenuItem>()
				.Where(item => item.Tag != null)
				.Single(item => item.Tag.ToString() == "ShowBone");
			showBoneMenuItem.IsChecked = showBone;
		}

        #endregion #region Public Methods

        #region Non-Public Methods

        /// <summary>
        /// Builds the two context menus that the Show* methods and the presets click handler depend
        /// on. The presets menu's items are cleared and rebuilt on every click of its button.
        /// </summary>
        protected override void InitializeIndexViewport()
        {
            _presetsMenuButton.ContextMenu = CreatePresetMenu(Context, this);
            _segmentationMenuButton.ContextMenu = CreateSegmentationMenu();

            // Applies the base's context-menu setup to each of the six menu buttons, after both
            // menus above have been assigned.
            ConfigureButtonContextMenu(_orientationMenuButton);
            ConfigureButtonContextMenu(_segmentationMenuButton);
            ConfigureButtonContextMenu(_newGroupMenuButton);
            ConfigureButtonContextMenu(_switchViewMenuButton);
            ConfigureButtonContextMenu(_presetsMenuButton);
            ConfigureButtonContextMenu(_resetVRPresentationMenuButton);

            // Initializes the tools and commands.
            InputBindingModes.CreateDefaultZeusBindings();
        }

        /// <summary>
        /// Reads Context.Volume3d.Value, so Context must already be set when the host is created.
        /// </summary>
        protected override ViewControlHost CreateViewControlHost()
        {
            _Log.InfoFormat("WpfVRViewControl - creating view control: {0}", Context.Volume3d.Value);

            return base.CreateViewControlHost();
        }

        /// <summary>
        /// Each command is bound to a set of tools. Most sets hold one tool, but
        /// EditOrDeleteAnnotation, ArrowAnnotation and TextAnnotation each bind two.
        /// </summary>
        protected override void InitializeViewControlHost(ViewControlHost viewControlHost)
        {
            // Command-Tool bindings:
            viewControlHost.AddCommandToToolBinding(VRCommands.SculptFreehand, new Set<Tool>(new[] { CommonTools.SculptFreehand }));
            viewControlHost.AddCommandToToolBinding(VRCommands.CancelSculpt, new Set<Tool>(new[] { CommonTools.CancelSculpt }));
            viewControlHost.AddCommandToToolBinding(VRCommands.SculptInsideShape, new Set<Tool>(new[] { CommonTools.SculptInsideShape }));
            viewControlHost.AddCommandToToolBinding(VRCommands.SculptOutsideShape, new Set<Tool>(new[] { CommonTools.SculptOutsideShape }));
            viewControlHost.AddCommandToToolBinding(VRCommands.SculptUndo, new Set<Tool>(new[] { CommonTools.SculptUndo }));
            viewControlHost.AddCommandToToolBinding(VRCommands.SculptRedo, new Set<Tool>(new[] { CommonTools.SculptRedo }));
            viewControlHost.AddCommandToToolBinding(VRCommands.ClearSculpt, new Set<Tool>(new[] { CommonTools.ClearSculpt }));
            viewControlHost.AddCommandToToolBinding(WpfCommands.ClippedVolumeCenterRotate, new Set<Tool>(new[] { CommonTools.RotateAboutPatientPoint }));
            viewControlHost.AddCommandToToolBinding(WpfCommands.VolumeCenterScrollForwardVertically, new Set<Tool>(new[] { CommonTools.ScrollForwardVerticallyAboutPatientPoint }));
            viewControlHost.AddCommandToToolBinding(WpfCommands.VolumeCenterScrollBackwardVertically, new Set<Tool>(new[] { CommonTools.ScrollBackwardVerticallyAboutPatientPoint }));
            viewControlHost.AddCommandToToolBinding(WpfCommands.VolumeCenterScrollForwardHorizontally, new Set<Tool>(new[] { CommonTools.ScrollForwardHorizontallyAboutPatientPoint }));
            viewControlHost.AddCommandToToolBinding(WpfCommands.VolumeCenterScrollBackwardHorizontally, new Set<Tool>(new[] { CommonTools.ScrollBackwardHorizontallyAboutPatientPoint }));
            viewControlHost.AddCommandToToolBinding(VRCommands.SuperiorView, new Set<Tool>(new[] { CommonTools.SwitchToSuperior }));
            viewControlHost.AddCommandToToolBinding(VRCommands.InferiorView, new Set<Tool>(new[] { CommonTools.SwitchToInferior }));
            viewControlHost.AddCommandToToolBinding(VRCommands.AnteriorView, new Set<Tool>(new[] { CommonTools.SwitchToAnterior }));
            viewControlHost.AddCommandToToolBinding(VRCommands.PosteriorView, new Set<Tool>(new[] { CommonTools.SwitchToPosterior }));
            viewControlHost.AddCommandToToolBinding(VRCommands.LeftView, new Set<Tool>(new[] { CommonTools.SwitchToLeft }));
            viewControlHost.AddCommandToToolBinding(VRCommands.RightView, new Set<Tool>(new[] { CommonTools.SwitchToRight }));
            viewControlHost.AddCommandToToolBinding(VRCommands.ResetVRPresentation, new Set<Tool>(new[] { CommonTools.ResetVRPresentation }));
            viewControlHost.AddCommandToToolBinding(VRCommands.AdjustVolumeBoundsCommand, new Set<Tool>(new[] { CommonTools.AdjustVolumeBounds }));
            viewControlHost.AddCommandToToolBinding(VRCommands.ToggleVolumeBoundsVisibility, new Set<Tool>(new[] { CommonTools.ToggleVolumeBoundsVisibility }));
            viewControlHost.AddCommandToToolBinding(ManagedAnnotationsCommands.EditOrDeleteAnnotation, new Set<Tool>(new[] { CommonTools.EditAnnotationSelectAll, CommonTools.DeleteAnnotation }));
            viewControlHost.AddCommandToToolBinding(ManagedAnnotationsCommands.DeleteAnnotation, new Set<Tool>(new[] { CommonTools.EraseAnnotations }));
            viewControlHost.AddCommandToToolBinding(AnnotationsCommands.DeleteAllAnnotationsInVolume, new Set<Tool>(new[] { CommonTools.DeleteAllAnnotations }));
            viewControlHost.AddCommandToToolBinding(AnnotationsCommands.DeleteAllAnnotationsInView, new Set<Tool>(new[] { CommonTools.DeleteAnnotationsInView }));
			viewControlHost.AddCommandToToolBinding(ManagedAnnotationsCommands.ArrowAnnotation, new Set<Tool>(new[] { CommonTools.EditAnnotation, CommonTools.CreateArrowAnnotation }));
			viewControlHost.AddCommandToToolBinding(ManagedAnnotationsCommands.TextAnnotation, new Set<Tool>(new[] { CommonTools.EditAnnotation, CommonTools.CreateTextAnnotation }));
			viewControlHost.AddCommandToToolBinding(ManagedAnnotationsCommands.ArrowAnnotationOverlappingMode, new Set<Tool>(new[] { CommonTools.CreateArrowAnnotationOverlapping }));
			viewControlHost.AddCommandToToolBinding(ManagedAnnotationsCommands.TextAnnotationOverlappingMode, new Set<Tool>(new[] { CommonTools.CreateTextAnnotation }));
			viewControlHost.AddCommandToToolBinding(VRCommands.InteractiveBoneDimming, new Set<Tool>(new[] { CommonTools.AdjustBoneOpacity }));
            viewControlHost.AddCommandToToolBinding(VRCommands.ToggleTableVisibility, new Set<Tool>(new[] { CommonTools.ToggleBodyOnlyDomainVisibility }));
            viewControlHost.AddCommandToToolBinding(VRCommands.ToggleBoneVisibility, new Set<Tool>(new[] { CommonTools.ToggleBoneDomainVisibility }));
            viewControlHost.AddCommandToToolBinding(VRCommands.ApplyGeneralAlgorithm, new Set<Tool>(new[] { CommonTools.ApplyGeneralAlgorithm }));
            viewControlHost.AddCommandToToolBinding(VRCommands.ApplyAbdomenAlgorithm, new Set<Tool>(new[] { CommonTools.ApplyAbdomenAlgorithm }));
            viewControlHost.AddCommandToToolBinding(VRCommands.ApplyThighAlgorithm, new Set<Tool>(new[] { CommonTools.ApplyThighAlgorithm }));
            viewControlHost.AddCommandToToolBinding(VRCommands.ApplyThoraxAlgorithm, new Set<Tool>(new[] { CommonTools.ApplyThoraxAlgorithm }));

            // Add a command handler so navigating to key views works.
            viewControlHost.CommandBindings.Add(new CommandBinding(WpfCommands.NavigateToKeyView, delegate(object s, ExecutedRoutedEventArgs e)
            {
                IViewControl viewControl = viewControlHost.ViewControl;
                if ((viewControl != null) && (e != null) && (e.Parameter is Reference<ImmutableKeyView>))
                {
                    ImmutableKeyView keyView = ((Reference<ImmutableKeyView>)e.Parameter).RefersTo;
                    if (keyView != null)
                    {
                        KeyViewStateVR keyViewState = keyView.KeyViewState as KeyViewStateVR;
                        IViewContextVR viewContextVR = viewControl.BaseViewContext as IViewContextVR;
                        if ((keyViewState != null) && (viewContextVR != null))
                        {
                            // The message carries the view's current display type and intensity
                            // transform followed by every value saved in the key view, so
                            // receivers get both the present and the stored settings.
                            MessageBroadcaster.Instance.Broadcast(new SetKeyViewStateVRMessage(
                                CreateMessageSource(),
                                viewContextVR.VRDisplayType.Value,
                                viewContextVR.IntensityTransform.Value,
                                keyViewState.PatientRotation,
                                keyViewState.Zoom,
                                keyViewState.ImagePan,
                                keyViewState.DisplayType,
                                keyViewState.ClippedVolumeBounds,
                                keyViewState.ShowClippedVolumeBounds,
                                keyViewState.ShowBodyDomainOnly,
                                keyViewState.IntensityTransform,
                                keyViewState.SculptDomain));
                        }
                    }
                }
            }));
            
			// Update targets are registered after the command bindings and before the base
			// initialization. Each one watches the context states passed to it and writes their
			// values into the segmentation menu's check marks.
			_clippedVolumeBoundsVisibilityUpdateTarget = new ClippedVolumeBoundsVisibilityUpdateTarget(this, Context.ShowClippedVolumeBounds);
			ApplicationServices.Instance.UpdateManager.RegisterUpdateTarget(_clippedVolumeBoundsVisibilityUpdateTarget);

			_segmentationVisibilityUpdateTarget = new SegmentationVisibilityUpdateTarget(this, Context.ShowBodyDomainOnly, Context.VRDisplayType, Context.IntensityTransform);
			ApplicationServices.Instance.UpdateManager.RegisterUpdateTarget(_segmentationVisibilityUpdateTarget);

            // The tool and command given to each requery target below are the same pair bound with
            // AddCommandToToolBinding above.
            _tableVisibilityEnabledUpdateTarget = new CommandRequeryUpdateTarget(viewControlHost, CommonTools.ToggleBodyOnlyDomainVisibility, VRCommands.ToggleTableVisibility);
            ApplicationServices.Instance.UpdateManager.RegisterUpdateTarget(_tableVisibilityEnabledUpdateTarget);

            _boneVisibilityEnabledUpdateTarget = new CommandRequeryUpdateTarget(viewControlHost, CommonTools.ToggleBoneDomainVisibility, VRCommands.ToggleBoneVisibility);
            ApplicationServices.Instance.UpdateManager.RegisterUpdateTarget(_boneVisibilityEnabledUpdateTarget);

            _applyGeneralAlgorithmEnabledUpdateTarget = new CommandRequeryUpdateTarget(viewControlHost, CommonTools.ApplyGeneralAlgorithm, VRCommands.ApplyGeneralAlgorithm);
            ApplicationServices.Instance.UpdateManager.RegisterUpdateTarget(_applyGeneralAlgorithmEnabledUpdateTarget);

            _applyAbdomenAlgorithmEnabledUpdateTarget = new CommandRequeryUpdateTarget(viewControlHost, CommonTools.ApplyAbdomenAlgorithm, VRCommands.ApplyAbdomenAlgorithm);
            ApplicationServices.Instance.UpdateManager.RegisterUpdateTarget(_applyAbdomenAlgorithmEnabledUpdateTarget);

            _applyThoraxAlgorithmEnabledUpdateTarget = new CommandRequeryUpdateTarget(viewControlHost, CommonTools.ApplyThoraxAlgorithm, VRCommands.ApplyThoraxAlgorithm);
            ApplicationServices.Instance.UpdateManager.RegisterUpdateTarget(_applyThoraxAlgorithmEnabledUpdateTarget);

            _applyThighAlgorithmEnabledUpdateTarget = new CommandRequeryUpdateTarget(viewControlHost, CommonTools.ApplyThighAlgorithm, VRCommands.ApplyThighAlgorithm);
            ApplicationServices.Instance.UpdateManager.RegisterUpdateTarget(_applyThighAlgorithmEnabledUpdateTarget);

			_sculptUndoEnabledUpdateTarget = new CommandRequeryUpdateTarget(viewControlHost, CommonTools.SculptUndo, VRCommands.SculptUndo);
			ApplicationServices.Instance.UpdateManager.RegisterUpdateTarget(_sculptUndoEnabledUpdateTarget);

			_sculptRedoEnabledUpdateTarget = new CommandRequeryUpdateTarget(viewControlHost, CommonTools.SculptRedo, VRCommands.SculptRedo);
			ApplicationServices.Instance.UpdateManager.RegisterUpdateTarget(_sculptRedoEnabledUpdateTarget);

			// The Keep target tracks the outside-shape sculpt tool and command, and the Remove
			// target tracks the inside-shape pair.
			_sculptKeepEnabledUpdateTarget = new CommandRequeryUpdateTarget(viewControlHost, CommonTools.SculptOutsideShape, VRCommands.SculptOutsideShape);
			ApplicationServices.Instance.UpdateManager.RegisterUpdateTarget(_sculptKeepEnabledUpdateTarget);

			_sculptRemoveEnabledUpdateTarget = new CommandRequeryUpdateTarget(viewControlHost, CommonTools.SculptInsideShape, VRCommands.SculptInsideShape);
			ApplicationServices.Instance.UpdateManager.RegisterUpdateTarget(_sculptRemoveEnabledUpdateTarget);

			_sculptClearEnabledUpdateTarget = new CommandRequeryUpdateTarget(viewControlHost, CommonTools.ClearSculpt, VRCommands.ClearSculpt);
			ApplicationServices.Instance.UpdateManager.RegisterUpdateTarget(_sculptClearEnabledUpdateTarget);

			_sculptCancelEnabledUpdateTarget = new CommandRequeryUpdateTarget(viewControlHost, CommonTools.CancelSculpt, VRCommands.CancelSculpt);
			ApplicationServices.Instance.UpdateManager.RegisterUpdateTarget(_sculptCancelEnabledUpdateTarget);

            // Initialize contained classes.
            base.InitializeViewControlHost(viewControlHost);
		}

		/// <summary>
		/// Revokes every target registered in InitializeViewControlHost and clears each field
		/// before the base runs its own teardown.
		/// </summary>
		protected override void UninitializeViewControlHost()
		{
			ApplicationServices.Instance.UpdateManager.RevokeUpdateTarget(_clippedVolumeBoundsVisibilityUpdateTarget);
			_clippedVolumeBoundsVisibilityUpdateTarget = null;

			ApplicationServices.Instance.UpdateManager.RevokeUpdateTarget(_segmentationVisibilityUpdateTarget);
			_segmentationVisibilityUpdateTarget = null;

			ApplicationServices.Instance.UpdateManager.RevokeUpdateTarget(_tableVisibilityEnabledUpdateTarget);
			_tableVisibilityEnabledUpdateTarget = null;

            ApplicationServices.Instance.UpdateManager.RevokeUpdateTarget(_boneVisibilityEnabledUpdateTarget);
            _boneVisibilityEnabledUpdateTarget = null;

			ApplicationServices.Instance.UpdateManager.RevokeUpdateTarget(_applyGeneralAlgorithmEnabledUpdateTarget);
			_applyGeneralAlgorithmEnabledUpdateTarget = null;

			ApplicationServices.Instance.UpdateManager.RevokeUpdateTarget(_applyAbdomenAlgorithmEnabledUpdateTarget);
			_applyAbdomenAlgorithmEnabledUpdateTarget = null;

            ApplicationServices.Instance.UpdateManager.RevokeUpdateTarget(_applyThoraxAlgorithmEnabledUpdateTarget);
			_applyThoraxAlgorithmEnabledUpdateTarget = null;

			ApplicationServices.Instance.UpdateManager.RevokeUpdateTarget(_applyThighAlgorithmEnabledUpdateTarget);
			_applyThighAlgorithmEnabledUpdateTarget = null;

			ApplicationServices.Instance.UpdateManager.RevokeUpdateTarget(_sculptUndoEnabledUpdateTarget);
			_sculptUndoEnabledUpdateTarget = null;

			ApplicationServices.Instance.UpdateManager.RevokeUpdateTarget(_sculptRedoEnabledUpdateTarget);
			_sculptRedoEnabledUpdateTarget = null;

			ApplicationServices.Instance.UpdateManager.RevokeUpdateTarget(_sculptKeepEnabledUpdateTarget);
			_sculptKeepEnabledUpdateTarget = null;

			ApplicationServices.Instance.UpdateManager.RevokeUpdateTarget(_sculptRemoveEnabledUpdateTarget);
			_sculptRemoveEnabledUpdateTarget = null;

			ApplicationServices.Instance.UpdateManager.RevokeUpdateTarget(_sculptClearEnabledUpdateTarget);
			_sculptClearEnabledUpdateTarget = null;

			ApplicationServices.Instance.UpdateManager.RevokeUpdateTarget(_sculptCancelEnabledUpdateTarget);
			_sculptCancelEnabledUpdateTarget = null;

			base.UninitializeViewControlHost();
		}

        #endregion #region Non-Public Methods

        #region Non-Public Methods

        /// <summary>
        /// The managed cleanup runs only on the first call with disposing set to true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Must come before ClearValue below; once the context is cleared, Context
                    // returns null and this line would throw.
                    _Log.InfoFormat("WpfVRViewControl - disposing: {0}", Context.Volume3d.Value);

                    // Clear all bindings and references
                    BindingOperations.ClearAllBindings(this);
                    this.CommandBindings.Clear();
                    
                    // Clears the bindings and command bindings of each direct child of the dock
                    // panel before removing the children, so the removed elements no longer hold
                    // command bindings or bindings to their sources.
                    foreach (UIElement element in _dockPanel.Children)
                    {
                        BindingOperations.ClearAllBindings(element);
                        element.CommandBindings.Clear();
                    }
                    _dockPanel.Children.Clear();

                    ClearValue(ContextPropertyKey);
                }

                _disposed = true;
            }

            // Dispose base
            base.Dispose(disposing);
        }

        /// <summary>
        /// An invalid patient anatomical orientation clears only this view; every other error code
        /// uses the base's choice.
        /// </summary>
        protected override string ViewsToClearOnVisualizerError(VisualizerErrorCode code)
        {
            if (VisualizerErrorCode.InvalidPatientAnatomicalOrientation == code)
            {
                return VolumeBasedWpfControl.ViewsToClear.ClearView;
            }

            return base.ViewsToClearOnVisualizerError(code);
        }

        /// <summary>
        /// Only key views whose state is a KeyViewStateVR are accepted. A null keyView throws,
        /// because its KeyViewState is read without a check.
        /// </summary>
        protected override bool AcceptKeyView(IKeyView keyView)
        {
            return keyView.KeyViewState is KeyViewStateVR;
        }

        /// <summary>
        /// Initializes the 3D preset menu button.
        /// </summary>
        private void Initialize3DPresetsMenuButton()
        {
            // Created once per control and captured by the click handler, so every click asks the
            // same instance for a fresh menu.
            var implementation = new WindowLevel3DToolBar();

            _presetsMenuButton.Click += (s, e) =>
            {
                // Old items are cleared before copying, so repeated clicks do not stack duplicate
                // entries.
                _presetsMenuButton.ContextMenu.Items.Clear();
                // If GetMenu does not return a MenuItem, nothing is copied and the menu opens
                // empty.
                MenuItem item = ((WindowLevel3DPresetsImplementation)implementation).GetMenu() as MenuItem;
                if (item != null)
                {
                    // Copy the 3D presets into the context menu.
                    foreach (object mySubObj in item.Items)
                    {
                        // A new MenuItem is built for each preset instead of reusing the returned
                        // one, and its CommandTarget is this control so commands route through
                        // this view. Items that are neither MenuItems nor Separators are dropped.
                        MenuItem menuItem = mySubObj as MenuItem;
                        if (menuItem != null)
                        {
                            // Construct commands in the proper command context
                            MenuItem subItem = new MenuItem
                            {
                                Header = menuItem.Header,
                                Command = menuItem.Command,
                                CommandTarget = this,
                                CommandParameter = menuItem.CommandParameter
                            };
                            _presetsMenuButton.ContextMenu.Items.Add(subItem);
                        }
                        else if (mySubObj is Separator)
                        {
                            // Store a separator.
                            _presetsMenuButton.ContextMenu.Items.Add(new Separator());
                        }
                    }
                }
                // Opens the context menu on a normal button click instead of waiting for a
                // right-click.
                _presetsMenuButton.ContextMenu.IsOpen = true;
            };
        }

        private ContextMenu CreateSegmentationMenu()
        {
            // Binds each item's CommandTarget to this control's ViewControlHost property, so
            // commands reach whichever host is current. One Binding object is shared, and each
            // SetBinding call makes its own expression from it.
            Binding commandTargetBinding = new Binding()
            {
                Mode = BindingMode.OneWay,
                Source = this,
                Path = new PropertyPath(ViewControlHostProperty.Name)
            };

            // Toggle Bounding Box Visibility
            var boundsVisibilityMenuItem = new MenuItem()
            {
                Tag = "ShowBoundingBox",
                IsCheckable = true,
                Header = Localized.ShowBoundingBoxLabel,
                Command = VRCommands.ToggleVolumeBoundsVisibility,
            };
            BindingOperations.SetBinding(boundsVisibilityMenuItem, MenuItem.CommandTargetProperty, commandTargetBinding);

            // Toggle Bone visibility
            var boneVisibilityMenuItem = new MenuItem()
            {
                Tag = "ShowBone",
                IsCheckable = true,
                Header = Localized.ShowBoneLabel,
                Command = VRCommands.ToggleBoneVisibility,
            };
            BindingOperations.SetBinding(boneVisibilityMenuItem, MenuItem.CommandTargetProperty, commandTargetBinding);

            // Toggle Table Visibility
            var hideTableMenuItem = new MenuItem()
            {
                Tag = "ShowTable",
                IsCheckable = true,
                Header = Localized.ShowTableLabel,
                Command = VRCommands.ToggleTableVisibility,
            };
            BindingOperations.SetBinding(hideTableMenuItem, MenuItem.CommandTargetProperty, commandTargetBinding);

            // Menu order: the bounding-box toggle, a separator, the bone and table toggles,
            // another separator, then one algorithm item for each anatomical region.
            ContextMenu contextMenu = new ContextMenu
            {
                IsEnabled = true,
                Items = 
                { 
                    boundsVisibilityMenuItem,
                    new Separator(),
                    boneVisibilityMenuItem,
                    hideTableMenuItem,
                    new Separator(),
                    CreateSegmentationAlgorithmMenuItem(AnatomicalRegion.All, Localized.ApplyGeneralAlgorithm, VRCommands.ApplyGeneralAlgorithm, commandTargetBinding),
                    CreateSegmentationAlgorithmMenuItem(AnatomicalRegion.Thorax, Localized.ApplyThoraxAlgorithm, VRCommands.ApplyThoraxAlgorithm, commandTargetBinding),
                    CreateSegmentationAlgorithmMenuItem(AnatomicalRegion.Abdomen, Localized.ApplyAbdomenAlgorithm, VRCommands.ApplyAbdomenAlgorithm, commandTargetBinding),
                    CreateSegmentationAlgorithmMenuItem(AnatomicalRegion.Thighs, Localized.ApplyThighAlgorithm, VRCommands.ApplyThighAlgorithm, commandTargetBinding)
                }
            };

            // A resource reference is looked up dynamically, so the menu picks up the
            // HrsContextMenu style wherever it is defined and follows later changes to it.
            contextMenu.SetResourceReference(FrameworkElement.StyleProperty, "HrsContextMenu");

            return contextMenu;
        }

        /// <summary>
        /// Builds a checkable algorithm item whose check mark shows whether
        /// Context.AnatomicalRegion currently equals the given region.
        /// </summary>
        private MenuItem CreateSegmentationAlgorithmMenuItem(AnatomicalRegion anatomicalRegion, string header, ICommand command, Binding commandTargetBinding)
        {
            // The derived state is read-only, so it is wrapped in a proxy with a writable Value
            // whose setter does nothing.
            var anatomicalRegionIsSelectedState = new ReadonlyStateProxyWithEmptySetter(Context.AnatomicalRegion.EagerDerived(o => o == anatomicalRegion));
            // TwoWay keeps the binding in place when the click or the Unchecked handler sets
            // IsChecked locally; a OneWay binding would be removed by such a write. With the
            // Explicit trigger, a click does not write to the source on its own.
            Binding isCheckedBinding = new Binding()
            {
                Mode = BindingMode.TwoWay,
                Source = anatomicalRegionIsSelectedState,
                Path = new PropertyPath("Value"),
                UpdateSourceTrigger = UpdateSourceTrigger.Explicit
            };

            MenuItem result = new MenuItem()
            {
                Header = header,
                Command = command,
                IsCheckable = true,
            };
            BindingOperations.SetBinding(result, MenuItem.IsCheckedProperty, isCheckedBinding);
            anatomicalRegionIsSelectedState.PropertyChanged += delegate(object s, PropertyChangedEventArgs e)
            {
                BindingExpression isCheckedExpression = BindingOperations.GetBindingExpression(result, MenuItem.IsCheckedProperty);
                isCheckedExpression.UpdateSource();
            };
            // Stops a click from clearing the check on the selected region. For example, with
            // Thorax selected, clicking the checked Thorax item toggles IsChecked to false, this
            // handler fires and sets it back to the state's value, true. Once the region changes,
            // the value is false and the item stays unchecked.
            result.Unchecked += delegate(object s, RoutedEventArgs e)
            {
                result.IsChecked = anatomicalRegionIsSelectedState.Value;
            };
            BindingOperations.SetBinding(result, MenuItem.CommandTargetProperty, commandTargetBinding);
            return result;
        }

        #endregion #region Non-Public Methods

        #region WpfVRViewControl private classes

        /// <summary>
        /// Mirrors the ShowClippedVolumeBounds state into the bounding-box menu item's check mark.
        /// </summary>
        private class ClippedVolumeBoundsVisibilityUpdateTarget : ImmediateUpdateTargetBase
        {
            private WpfVRViewControl _wpfVRViewControl;
            private IReadOnlyState<bool> _clippedVolumeBoundsVisibility;

            public ClippedVolumeBoundsVisibilityUpdateTarget(WpfVRViewControl wpfVRViewControl, IReadOnlyState<bool> clippedVolumeBoundsVisibility)
            {
                if (wpfVRViewControl == null)
                {
                    throw new ArgumentNullException("wpfVRViewControl");
                }
                if (clippedVolumeBoundsVisibility == null)
                {
                    throw new ArgumentNullException("clippedVolumeBoundsVisibility");
                }

                _wpfVRViewControl = wpfVRViewControl;
                _clippedVolumeBoundsVisibility = clippedVolumeBoundsVisibility;

                // Registers the state as this target's input, so its changes cause this target to
                // be updated.
                AcceptInput(_clippedVolumeBoundsVisibility);
            }

            /// <summary>
            /// Ignores both arguments and copies the current state value into the menu.
            /// </summary>
            public override void ForegroundUpdateStep(Resolution resolution, bool backgroundStepFailed)
            {
                _wpfVRViewControl.ShowClippedVolumeBounds(_clippedVolumeBoundsVisibility.Value);
            }
        }

		/// <summary>
		/// Keeps the table and bone check marks in step with three context states: body-only
		/// visibility, display type and intensity transform.
		/// </summary>
		private class SegmentationVisibilityUpdateTarget : ImmediateUpdateTargetBase
		{
			private readonly WpfVRViewControl _wpfVRViewControl;
			private readonly IReadOnlyState<bool> _showBodyDomainOnly;
            private readonly IReadOnlyState<VRDisplayType> _displayType;
            private readonly IReadOnlyState<IntensityTransform> _intensityTransform;

			public SegmentationVisibilityUpdateTarget(WpfVRViewControl wpfVRViewControl, IReadOnlyState<bool> showBodyDomainOnly, IReadOnlyState<VRDisplayType> displayType, IReadOnlyState<IntensityTransform> intensityTransform)
			{
				Framework.Tools.PreconditionHelper.CheckNotNull(wpfVRViewControl, "wpfVRViewControl");
				Framework.Tools.PreconditionHelper.CheckNotNull(showBodyDomainOnly, "showBodyDomainOnly");
                Framework.Tools.PreconditionHelper.CheckNotNull(displayType, "displayType");
                Framework.Tools.PreconditionHelper.CheckNotNull(intensityTransform, "intensityTransform");

				_wpfVRViewControl = wpfVRViewControl;
				_showBodyDomainOnly = showBodyDomainOnly;
                _displayType = displayType;
                _intensityTransform = intensityTransform;

				// Registers all three states as inputs, because the bone check depends on both the
				// display type and the transform.
				AcceptInput(_showBodyDomainOnly);
                AcceptInput(_displayType);
                AcceptInput(_intensityTransform);
			}

			public override void ForegroundUpdateStep(Resolution resolution, bool backgroundStepFailed)
			{
				// The table check is the inverse of showing the body domain only: when only the
				// body is shown, the table item is unchecked.
				_wpfVRViewControl.ShowTable(!_showBodyDomainOnly.Value);

                TransferFunction transferFunction;
                string name;
                // Example: in SVR with a bone function whose Visible is false, the bone item is
                // unchecked; in MIP with the function keyed HUDimBone it is checked regardless of
                // Visible. With no bone function at all it is checked. The key comparison is exact
                // and case-sensitive.
                if (_intensityTransform.Value.TryGetBoneFunctionAndKey(out name, out transferFunction))
                {
                    // Always show bone when name is HUDimBone and in MIP mode 
                    if (name.Equals("HUDimBone") && _displayType.Value == VRDisplayType.MIP)
                    {
                        _wpfVRViewControl.ShowBone(true);
                    }
                    else
                    {
                        _wpfVRViewControl.ShowBone(transferFunction.Visible);
                    }
                }
                else
                {
                    _wpfVRViewControl.ShowBone(true);
                }
			}
		}

        // A read-only state that proxies another read-only state and has an empty setter (i.e. no-op).  This exists
		// only so to support a WPF control that wants to provide read-write access to a read-only state.
		private class ReadonlyStateProxyWithEmptySetter : IReadOnlyState<Boolean>, IState
		{
			/// <summary>
			/// The wrapped state; every read is forwarded to it.
			/// </summary>
			private readonly IReadOnlyState<Boolean> _state;

			public ReadonlyStateProxyWithEmptySetter(IReadOnlyState<Boolean> state)
			{
				_state = state;
				// Subscribes to the wrapped state and re-raises its change events with this proxy
				// as the sender, passing the same event arguments, so a binding on this proxy sees
				// the wrapped state's changes.
				state.PropertyChanged += ProxiedStatePropertyChanged;
			}

			public event PropertyChangedEventHandler PropertyChanged;

			/// <summary>
			/// Forwards the wrapped state's serial number unchanged.
			/// </summary>
			public Int64 SerialNumber { get { return _state.SerialNumber; } }

			/// <summary>
			/// Reads come from the wrapped state; writes, such as those from a TwoWay binding, are
			/// discarded.
			/// </summary>
			public bool Value { get { return _state.Value; } set { } }

			private void ProxiedStatePropertyChanged(object sender, PropertyChangedEventArgs e)
			{
				PropertyChanged.RaiseEvent(this, e);
			}
		}

        #endregion #region WpfVRViewControl private classes
    }
}
