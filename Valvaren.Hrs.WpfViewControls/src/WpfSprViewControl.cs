/*
 * Hosts a volume view inside a WPF control and implements IMatchROI by forwarding zoom queries to
 * the hosted view control. The constructor stores the context and builds two derived read-only
 * states (a laterality/projection label and a slab flag), exposed as public properties. Later,
 * when the base class asks, it sizes toolbar controls from their text and maps commands to tool
 * sets on the view-control host. It also wires key-view navigation to broadcast messages and
 * creates the link toggle. Dispose clears bindings, command bindings and child lists once, then
 * always calls the base.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Valvaren.Hrs.Common.Cache;
using Valvaren.Hrs.Common.Control;
using Valvaren.Hrs.Common.Message;
using Valvaren.Hrs.Common.Policies;
using Valvaren.Hrs.Common.Presentation.Tools;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.ViewControl;
using Valvaren.Hrs.Input;
using Valvaren.Hrs.Mpr;
using Valvaren.Hrs.Mpr.Control;
using Valvaren.Hrs.Mpr.Model;
using Valvaren.Hrs.PresentationModel;
using log4net;

namespace Valvaren.Hrs.WpfViewControls
{
    public partial class WpfSprViewControl : VolumeBasedWpfControl, IMatchROI
    {
        /// <summary>
        /// Shared logger, used when the view control host is created and when the control is
        /// disposed, both times recording the current Volume3d value.
        /// </summary>
        private static readonly ILog _Log =
            LogManager.GetLogger(typeof (WpfSprViewControl));

        /// <summary>
        /// Context is a read-only dependency property: the public ContextProperty serves reads and
        /// bindings, while only the private key can set it, through the private Context setter.
        /// </summary>
        public static readonly DependencyProperty ContextProperty;
        private static readonly DependencyPropertyKey ContextPropertyKey;
        /// <summary>
        /// Stays at its registered default of null until InitializeViewControlHost assigns a
        /// LinkUnlinkToggle.
        /// </summary>
        public static readonly DependencyProperty LinkedProperty;

        /// <summary>
        /// Both adapters wrap derived states and are disposed explicitly in Dispose.
        /// </summary>
        private readonly ReadOnlyStateBindingAdapter<string> _projectionLaterality;
        private readonly ReadOnlyStateBindingAdapter<bool> _slabIsNotMinimum;

        /// <summary>
        /// Fixed three-entry map from projection mode to its localized name;
        /// InitializeIndexViewport measures these three strings to size the projection mode menu.
        /// </summary>
        private readonly Dictionary<ProjectionMode, string> _supportedProjectionModes =
            new Dictionary<ProjectionMode, string>
                {
                    {ProjectionMode.Maximum, Localized.ProjectionModeMaximumIP},
                    {ProjectionMode.Average, Localized.ProjectionModeAverageIP},
                    {ProjectionMode.Minimum, Localized.ProjectionModeMinimumIP}
                };

        /// <summary>
        /// Guards the managed cleanup in Dispose so it runs only once; a second call must skip it
        /// because the first one sets _keyViewList to null.
        /// </summary>
        private bool _disposed;

        public WpfSprViewControl(
            IViewContextSpr context) :
                base(
                    context, context,
                    Valvaren.Hrs.Mpr.Tools.SprViewTypeHelpers.CreateMessageSourceGenerator(context), new SprViewTypeStrings(),
                    GantryTiltValidationSettings.CreateForSpr(context), ModalityValidator.SupportedSprModalities)
        {
            // The named child controls used later (_projectionModeMenu, _slabTextBox, _dockPanel,
            // _keyViewList and others) are only available after InitializeComponent has run.
            InitializeComponent();
            Context = context;

            // Pairs the context's sequence and 3D volume so that derived volume properties, such
            // as the smallest slice spacing, can be read from them.
            SelectedVolume selectedVolume =
                new SelectedVolume(context.Sequence, context.Volume3d);

            DerivedVolumeProperties derivedVolumeProperties =
                new DerivedVolumeProperties(selectedVolume, GantryTiltValidation);

            // The flag is built from the context's slab thickness and the volume's smallest slice
            // spacing in millimetres; UpdateTarget is passed to the adapter as a delegate.
            _slabIsNotMinimum =
                new ReadOnlyStateBindingAdapter<bool>(
                    new SlabIsNotMinimum(
                        Context.SlabThicknessMm,
                        derivedVolumeProperties.Derived(vp => vp.SmallestSliceSpacingInMM)),
                    UpdateTarget);

            // Joins the two sequence labels with one space, e.g. labels "A" and "B" give "A B"; a
            // null label adds nothing, but the space is still inserted.
            _projectionLaterality =
                new ReadOnlyStateBindingAdapter<string>(
                    context.Sequence.Derived(
                        s => s.MgRelativeLateralityLabel + " " + s.MgProjectionLabel),
                    UpdateTarget);

            // Runs last, after Context and both adapters have been assigned.
            UpdateDisplay();
        }

        static WpfSprViewControl()
        {
            // The read-only key must be registered first, because the public ContextProperty is
            // taken from it on the next statement.
            ContextPropertyKey =
                DependencyProperty.RegisterReadOnly(
                    "Context",
                    typeof (IViewContextSpr),
                    typeof (WpfSprViewControl),
                    new PropertyMetadata());

            ContextProperty = ContextPropertyKey.DependencyProperty;

            // Registered as an ordinary read-write property, so both code and bindings can set
            // Linked.
            LinkedProperty =
                DependencyProperty.Register(
                    "Linked", typeof (LinkUnlinkToggle),
                    typeof (WpfSprViewControl),
                    new PropertyMetadata(null));
        }

        public IViewContextSpr Context
        {
            get { return (IViewContextSpr) GetValue(ContextProperty); }
            private set
            {
                // Asks WPF to re-query CanExecute for routed commands, so command states that
                // depend on the context are re-evaluated once the new value is in place.
                CommandManager.InvalidateRequerySuggested();
                SetValue(ContextPropertyKey, value);
            }
        }

        public IReadOnlyState<string> ProjectionLaterality
        {
            get { return _projectionLaterality; }
        }

        public IReadOnlyState<bool> SlabIsNotMinimum
        {
            get { return _slabIsNotMinimum; }
        }

        public LinkUnlinkToggle Linked
        {
            get { return (LinkUnlinkToggle) GetValue(LinkedProperty); }
            set { SetValue(LinkedProperty, value); }
        }

        public Dictionary<ProjectionMode, string> SupportedProjectionModes
        {
            get { return _supportedProjectionModes; }
        }

        /// <summary>
        /// Forwards to the hosted view control; when no view control exists yet, the call does
        /// nothing. The cast throws InvalidCastException if the view control does not implement
        /// IMatchROI.
        /// </summary>
        public void SetZoomFactorAndZoomCentre(
            double lifesizeZoomFactor,
            Vector2 zoomCentreInNormalizedImageSpace)
        {
            if (ViewControl != null)
            {
                ((IMatchROI) ViewControl).SetZoomFactorAndZoomCentre(
                    lifesizeZoomFactor, zoomCentreInNormalizedImageSpace);
            }
        }

        /// <summary>
        /// Returns the view control's answer when one exists; otherwise it reports failure with a
        /// zero zoom factor and a default vector, so callers must check the result before using the
        /// outputs.
        /// </summary>
        public bool GetZoomFactorAndZoomCentre(
            out Double lifesizeZoomFactor,
            out Vector2 zoomCentreInNormalizedImageSpace)
        {
            if (ViewControl != null)
            {
                return ((IMatchROI)ViewControl).GetZoomFactorAndZoomCentre(
                    out lifesizeZoomFactor, out zoomCentreInNormalizedImageSpace);
            }

            lifesizeZoomFactor = 0.0;
            zoomCentreInNormalizedImageSpace = new Vector2();
            return false;
        }

        /// <summary>
        /// Same forwarding and fallback as GetZoomFactorAndZoomCentre, but asks for the zoom that
        /// fits the anatomy instead of the current zoom.
        /// </summary>
        public bool GetZoomToFitAnatomyZoomFactorAndZoomCentre(
            out Double lifesizeZoomFactor,
            out Vector2 zoomCentreInNormalizedImageSpace)
        {
            if (ViewControl != null)
            {
                return ((IMatchROI)ViewControl).GetZoomToFitAnatomyZoomFactorAndZoomCentre(
                    out lifesizeZoomFactor, out zoomCentreInNormalizedImageSpace);
            }

            lifesizeZoomFactor = 0.0;
            zoomCentreInNormalizedImageSpace = new Vector2();
            return false;
        }

        /// <summary>
        /// Forces these bindings to re-read their sources into their targets, so the link button,
        /// projection menu, exit-slab button and laterality label reflect the current state before
        /// the widths below are computed.
        /// </summary>
        protected override void InitializeIndexViewport()
        {
            _linkButton.GetBindingExpression(System.Windows.Controls.Primitives.ButtonBase.CommandTargetProperty).UpdateTarget();
            _linkButton.GetBindingExpression(System.Windows.Controls.Primitives.ButtonBase.CommandProperty).UpdateTarget();
            _projectionModeMenu.GetBindingExpression(IsEnabledProperty).UpdateTarget();
            _exitSlabbingButton.GetBindingExpression(System.Windows.Controls.Primitives.ButtonBase.CommandParameterProperty).UpdateTarget();
            _projectionLateralityLabel.GetBindingExpression(ContentProperty).UpdateTarget();
            
            // Starting at Double.MinValue lets the first measured width always replace it; the
            // loop then keeps the widest of the three localized mode names.
            double textWidth = Double.MinValue;
            foreach(string modeText in _supportedProjectionModes.Values)
            {
                // Measures each name with the menu's own font, flow direction and size, so the
                // measured width matches how the text is rendered in the menu.
                FormattedText formattedText = new FormattedText(
                    modeText, CultureInfo.CurrentUICulture, _projectionModeMenu.FlowDirection,
                    new Typeface(_projectionModeMenu.FontFamily, _projectionModeMenu.FontStyle, _projectionModeMenu.FontWeight, _projectionModeMenu.FontStretch),
                    _projectionModeMenu.FontSize, _projectionModeMenu.Foreground);
                if (textWidth < formattedText.Width)
                {
                    textWidth = formattedText.Width;
                }
            }

            // Widest text plus 20 units of padding: if the three names measure 52.3, 61.8 and
            // 58.0, the menu width becomes 61.8 + 20 = 81.8.
            _projectionModeMenu.Width = textWidth + 20.0;
            // Reads the context's current maximum slab thickness; Context must already be set,
            // which the constructor guarantees.
            double maxThickness = Context.MaxTomoSlabThickness.Value;
            // Formats the maximum thickness with one decimal in the UI culture (10 becomes "10.0",
            // or "10,0" in a comma-decimal culture) and sizes the slab box to that text plus 10
            // units, so the largest allowed value fits.
            FormattedText maxText = new FormattedText(
                String.Format(CultureInfo.CurrentUICulture, "{0:0.0}", maxThickness), CultureInfo.CurrentUICulture, _slabTextBox.FlowDirection,
                new Typeface(_slabTextBox.FontFamily, _slabTextBox.FontStyle, _slabTextBox.FontWeight, _slabTextBox.FontStretch),
                _slabTextBox.FontSize, _slabTextBox.Foreground);
            _slabTextBox.Width = maxText.Width + 10.0;

            InputBindingModes.CreateDefaultZeusBindings();
        }

        /// <summary>
        /// Logs which volume the host is being created for, then leaves creation to the base class.
        /// </summary>
        protected override ViewControlHost CreateViewControlHost()
        {
            _Log.InfoFormat("WpfSprViewControl - creating view control: {0}", Context.Volume3d.Value);
            return base.CreateViewControlHost();
        }

        /// <summary>
        /// Maps each command to the set of tools it activates on the host. Several commands can
        /// share the same tools, and one command can enable more than one tool.
        /// </summary>
        protected override void InitializeViewControlHost(ViewControlHost viewControlHost)
        {
            //  mpr
            viewControlHost
                .AddCommandToToolBinding(
                MprCommands.Default, new Set<Tool> {CommonTools.DefaultCursor});

            // The managed and the plain viewport navigation commands are bound to the same row and
            // page tools, so either command family drives the same behaviour.
            viewControlHost
                .AddCommandToToolBinding(
                    ManagedImageViewportCommands.RowForward, new Set<Tool> { CommonTools.RowForward });
            viewControlHost
                .AddCommandToToolBinding(
                    ManagedImageViewportCommands.RowBackward, new Set<Tool> { CommonTools.RowBackward });
            viewControlHost
                .AddCommandToToolBinding(
                    ManagedImageViewportCommands.PageForward, new Set<Tool> { CommonTools.PageForward });
            viewControlHost
                .AddCommandToToolBinding(
                    ManagedImageViewportCommands.PageBackward, new Set<Tool> { CommonTools.PageBackward });
            
            viewControlHost
                .AddCommandToToolBinding(
                    ImageViewportCommands.RowForward, new Set<Tool> { CommonTools.RowForward });
            viewControlHost
                .AddCommandToToolBinding(
                    ImageViewportCommands.RowBackward, new Set<Tool> { CommonTools.RowBackward });
            viewControlHost
                .AddCommandToToolBinding(
                    ImageViewportCommands.PageForward, new Set<Tool> { CommonTools.PageForward });
            viewControlHost
                .AddCommandToToolBinding(
                    ImageViewportCommands.PageBackward, new Set<Tool> { CommonTools.PageBackward });
            viewControlHost
                .AddCommandToToolBinding(
                    ImageViewportCommands.JumpToStart, new Set<Tool> { CommonTools.JumpToStart });
            viewControlHost
                .AddCommandToToolBinding(
                    ImageViewportCommands.JumpToMiddle, new Set<Tool> { CommonTools.JumpToMiddle });
            viewControlHost
                .AddCommandToToolBinding(
                    ImageViewportCommands.JumptoEnd, new Set<Tool> { CommonTools.JumpToEnd });
            
            viewControlHost
                .AddCommandToToolBinding(
                    OrientationCommands.FlipHorizontally,
                    new Set<Tool> {CommonTools.FlipHorizontally});
            viewControlHost
                .AddCommandToToolBinding(
                    OrientationCommands.FlipVertically,
                    new Set<Tool> {CommonTools.FlipVertically});
            viewControlHost
                .AddCommandToToolBinding(
                    OrientationCommands.RotateClockwise,
                    new Set<Tool> {CommonTools.RotateClockwise});
            viewControlHost
                .AddCommandToToolBinding(
                    OrientationCommands.RotateCounterClockwise,
                    new Set<Tool> { CommonTools.RotateCounterclockwise });

            // Each power-scroll command enables both a drag tool and a click tool, for slices and
            // for the slab separately.
            viewControlHost
                .AddCommandToToolBinding(
                    ManagedImageViewportCommands.PowerScrollSlice,
                    new Set<Tool> {CommonTools.Scroll, CommonTools.ClickScroll});
           
            viewControlHost
                .AddCommandToToolBinding(
                    ManagedImageViewportCommands.PowerScrollSlab,
                    new Set<Tool> { CommonTools.ScrollSlab, CommonTools.ClickScrollSlab });

            // Slab thickness and the three projection modes each have their own command-to-tool
            // binding; the modes correspond to the maximum, average and minimum entries in
            // SupportedProjectionModes.
            viewControlHost
                .AddCommandToToolBinding(
                    MprCommands.ChangeSlabThickness,
                    new Set<Tool> {CommonTools.SlabThickness});
            viewControlHost
                .AddCommandToToolBinding(
                    MprCommands.ProjectionModeMip,
                    new Set<Tool> {CommonTools.ProjectionModeMIP});
            viewControlHost
                .AddCommandToToolBinding(
                    MprCommands.ProjectionModeAverageIp,
                    new Set<Tool> {CommonTools.ProjectionModeAveIP});
            viewControlHost
                .AddCommandToToolBinding(
                    MprCommands.ProjectionModeMinIp,
                    new Set<Tool> {CommonTools.ProjectionModeMinIP});
            
            //  spr
            viewControlHost
                .AddCommandToToolBinding(
                    SprCommands.ApplyZoomToFitAnatomySpr,
                    new Set<Tool> { SprTools.ZoomToFitAnatomy });
            
            //  annotations
            viewControlHost
                .AddCommandToToolBinding(
                    ManagedAnnotationsCommands.EditOrDeleteAnnotation,
                    new Set<Tool> { CommonTools.EditAnnotationSelectAll, CommonTools.DeleteAnnotation });

            viewControlHost
                .AddCommandToToolBinding(
                    ManagedAnnotationsCommands.DeleteAnnotation,
                    new Set<Tool> { CommonTools.EraseAnnotations });
            viewControlHost
                .AddCommandToToolBinding(
                    AnnotationsCommands.DeleteAllAnnotationsInVolume,
                    new Set<Tool> { CommonTools.DeleteAllAnnotations });
            viewControlHost
                .AddCommandToToolBinding(
                    AnnotationsCommands.DeleteAllAnnotationsInView,
                    new Set<Tool> { CommonTools.DeleteAnnotationsInView });
            
            // Each standard creation command pairs the shared edit tool with its own create tool,
            // so existing annotations of that kind can be edited while new ones are drawn.
            viewControlHost
                .AddCommandToToolBinding(
                    ManagedAnnotationsCommands.AngleAnnotation,
                    new Set<Tool> {CommonTools.EditAnnotation, CommonTools.CreateAngleAnnotation});
            viewControlHost
                .AddCommandToToolBinding(
                    ManagedAnnotationsCommands.ArrowAnnotation,
                    new Set<Tool> {CommonTools.EditAnnotation, CommonTools.CreateArrowAnnotation});
            viewControlHost
                .AddCommandToToolBinding(
                    ManagedAnnotationsCommands.CobbAngleAnnotation,
                    new Set<Tool> { CommonTools.EditAnnotation, CommonTools.CreateCobbAngleAnnotation });
            viewControlHost
                .AddCommandToToolBinding(
                    ManagedAnnotationsCommands.DistanceAnnotation,
                    new Set<Tool> {CommonTools.EditAnnotation, CommonTools.CreateDistanceAnnotation});
            viewControlHost
                .AddCommandToToolBinding(
                    ManagedAnnotationsCommands.EllipseAnnotation,
                    new Set<Tool> {CommonTools.EditAnnotation, CommonTools.CreateEllipseAnnotation});
            viewControlHost
                .AddCommandToToolBinding(
                    ManagedAnnotationsCommands.EllipseRoiAnnotation,
                    new Set<Tool> { CommonTools.EditAnnotation, CommonTools.CreateEllipseRoiAnnotation });
            viewControlHost
                .AddCommandToToolBinding(
                    ManagedAnnotationsCommands.PointAnnotation,
                    new Set<Tool> {CommonTools.EditAnnotation, CommonTools.CreatePointAnnotation});
            viewControlHost
                .AddCommandToToolBinding(
                    ManagedAnnotationsCommands.TextAnnotation,
                    new Set<Tool> {CommonTools.EditAnnotation, CommonTools.CreateTextAnnotation});
           
            // The arrow and ellipse overlapping modes use dedicated overlapping create tools,
            // unlike the other overlapping modes below, which reuse the regular create tools
            // without the edit tool.
            viewControlHost
                .AddCommandToToolBinding(
                    ManagedAnnotationsCommands.ArrowAnnotationOverlappingMode,
                    new Set<Tool> { CommonTools.CreateArrowAnnotationOverlapping });
            viewControlHost
                .AddCommandToToolBinding(
                    ManagedAnnotationsCommands.EllipseAnnotationOverlappingMode,
                    new Set<Tool> { CommonTools.CreateEllipseAnnotationOverlapping });

            //  additional modes of annotation creation
            viewControlHost
                .AddCommandToToolBinding(
                    ManagedAnnotationsCommands.AngleAnnotationOverlappingMode,
                    new Set<Tool> {CommonTools.CreateAngleAnnotation});
            viewControlHost
                .AddCommandToToolBinding(
                    ManagedAnnotationsCommands.CobbAngleAnnotationOverlappingMode,
                    new Set<Tool> { CommonTools.CreateCobbAngleAnnotation });
            viewControlHost
                .AddCommandToToolBinding(
                    ManagedAnnotationsCommands.DistanceAnnotationOverlappingMode,
                    new Set<Tool> {CommonTools.CreateDistanceAnnotation});
            viewControlHost
                .AddCommandToToolBinding(
                    ManagedAnnotationsCommands.EllipseRoiAnnotationOverlappingMode,
                    new Set<Tool> { CommonTools.CreateEllipseRoiAnnotation });
            viewControlHost
                .AddCommandToToolBinding(
                    ManagedAnnotationsCommands.PointAnnotationOverlappingMode,
                    new Set<Tool> {CommonTools.CreatePointAnnotation});
            viewControlHost
                .AddCommandToToolBinding(
                    ManagedAnnotationsCommands.TextAnnotationOverlappingMode,
                    new Set<Tool> {CommonTools.CreateTextAnnotation});
            
            //  share command binding between thumbnails/key view list and the viewport -
            //  update viewer content when the user navigates to another key view by clicking a thumbnail
            viewControlHost
                .CommandBindings
                .Add(new CommandBinding(
                    WpfCommands.NavigateToKeyView,
                    delegate(object s, ExecutedRoutedEventArgs e)
                        {
                            // The handler runs only when a view control exists, the parameter is a
                            // Reference to an ImmutableKeyView, that reference points to a key
                            // view, the key view holds a KeyViewStateSpr and the view control's
                            // context is an IViewContextSpr; in every other case it does nothing.
                            IViewControl viewControl = viewControlHost.ViewControl;
                            if ((viewControl != null) && (e != null) &&
                                (e.Parameter is Reference<ImmutableKeyView>))
                            {
                                ImmutableKeyView kv =
                                    ((Reference<ImmutableKeyView>) e.Parameter).RefersTo;
                                if (kv != null)
                                {
                                    KeyViewStateSpr state = kv.KeyViewState as KeyViewStateSpr;
                                    IViewContextSpr spr =
                                        viewControl.BaseViewContext as IViewContextSpr;
                                    if ((state != null) && (spr != null))
                                    {
                                        // Broadcasts the whole stored state (slab thickness, pan,
                                        // rotation, zoom, orientation, point of interest,
                                        // viewpoint, projection mode and LUT) to every listener,
                                        // using a message source from this control.
                                        MessageBroadcaster.Instance
                                            .Broadcast<SetKeyViewStateSprMessage>(
                                            new SetKeyViewStateSprMessage(
                                                CreateMessageSource(),
                                                state.SlabThicknessMm, state.ImagePan,
                                                state.ImageRotation, state.Zoom,
                                                state.PatientOrientation, state.PointOfInterest,
                                                state.Viewpoint, state.ProjectionMode,
                                                state.Lut));
                                        // Sent after the state message, so the consolidation of
                                        // linked state happens once the key-view state has been
                                        // applied.
                                        MessageBroadcaster.Instance
                                            .Broadcast<ConsolidateLinkedStateMessage>(
                                            new ConsolidateLinkedStateMessage(CreateMessageSource
                                                                                  ()));
                                    }
                                }
                            }
                        }));

            // Reads viewControlHost.ViewControl without a null check, so the view control must
            // already exist when this method is called; the two localized tooltips are for the
            // unlink and link states.
            Linked = new LinkUnlinkToggle(
                viewControlHost.ViewControl.Linked,
                Localized.LinkingUnlinkTooltipSpr,
                Localized.LinkingLinkTooltipSpr);

            // Calls the base class last, once every command-to-tool binding, the key-view command
            // binding and Linked are in place.
            base.InitializeViewControlHost(viewControlHost);
        }

        /// <summary>
        /// Standard dispose pattern: managed cleanup runs only when disposing is true and only on
        /// the first call, while the base Dispose is called every time.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(!_disposed)
            {
                if(disposing)
                {
                    // Must come before ClearValue(ContextPropertyKey) below, because it reads
                    // Context to log the volume.
                    _Log.InfoFormat("WpfSprViewControl - disposing: {0}", Context.Volume3d.Value);

                    BindingOperations.ClearAllBindings(this);
                    CommandBindings.Clear();
                    // The adapters are disposed explicitly because they wrap derived states.
                    _projectionLaterality.Dispose();
                    _slabIsNotMinimum.Dispose();

                    // Bindings and command bindings of each docked child are cleared before the
                    // panel is emptied, because after Clear the children can no longer be reached
                    // through _dockPanel.
                    foreach(UIElement child in _dockPanel.Children)
                    {
                        BindingOperations.ClearAllBindings(child);
                        child.CommandBindings.Clear();
                    }
                    _dockPanel.Children.Clear();
                    ClearValue(ContextPropertyKey);

                    // The link button's parameter and bindings are cleared separately from the
                    // docked children.
                    _linkButton.CommandParameter = null;
                    BindingOperations.ClearAllBindings(_linkButton);
                    BindingOperations.ClearAllBindings(_keyViewList);
                    _keyViewList.CommandBindings.Clear();
                    // Only the items that are dependency objects carry bindings to clear; other
                    // items are skipped before the list is emptied.
                    foreach(object item in _keyViewList.Items)
                    {
                        DependencyObject d = item as DependencyObject;
                        if(d != null)
                        {
                            BindingOperations.ClearAllBindings(d);
                            d = null;
                        }
                    }
                    _keyViewList.Items.Clear();
                    // After this, _keyViewList is null, which is why _disposed has to stop a
                    // second pass through this block.
                    _keyViewList = null;
                }
                // Set even when disposing is false, so a later call with disposing set to true
                // will not run the managed cleanup.
                _disposed = true;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Accepts only key views whose state is a KeyViewStateSpr, the same state type the
        /// navigation handler requires; a null keyView throws a NullReferenceException.
        /// </summary>
        protected override bool AcceptKeyView(IKeyView keyView)
        {
            return (keyView.KeyViewState is KeyViewStateSpr);
        }

        /// <summary>
        /// Event-handler signature that ignores its sender and arguments and moves keyboard focus
        /// to _content.
        /// </summary>
        private void ResetFocus(object sender, EventArgs e)
        {
            _content.Focus();
        }
    }
}
