/*
 * Hosts an MPR view inside a WPF control. The constructor builds bound states for the plane
 * description and the slab thickness, and sizes the 3D MPR button helper from the widest
 * orientation label. The overridden hooks are called from the base class and finish the wiring
 * once a ViewControlHost exists. InitializeIndexViewport picks the licensed or unlicensed context
 * menu and sizes the projection-mode menu and slab text box to their text.
 * InitializeViewControlHost maps commands to tool sets, handles key-view navigation by
 * broadcasting messages, and swaps the plane description for one that follows the view transform.
 * UninitializeViewControlHost undoes the host-time registrations, and Dispose clears bindings and
 * children once.
 */
namespace Valvaren.Hrs.WpfViewControls
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;
	using System.Linq;
	using System.Reflection;
	using System.Runtime.CompilerServices;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Controls.Primitives;
	using System.Windows.Data;
	using System.Windows.Input;
	using System.Windows.Media;
	using System.Xml.Serialization;
	using Valvaren.Hrs.Framework.Cache;
	using Valvaren.Hrs.Framework.Control;
	using Valvaren.Hrs.Framework.Message;
	using Valvaren.Hrs.Framework.Services;
	using Valvaren.Hrs.Framework.Tools;
	using Valvaren.Hrs.Framework.ViewControl;
	using Valvaren.Hrs.Common.Cache;
	using Valvaren.Hrs.Common.Control;
	using Valvaren.Hrs.Common.Dictionary.Transform;
	using Valvaren.Hrs.Common.Message;
	using Valvaren.Hrs.Common.Model;
	using Valvaren.Hrs.Common.Policies;
	using Valvaren.Hrs.Common.Presentation.Tools;
	using Valvaren.Hrs.DomainObjects.Dicom;
	using Valvaren.Hrs.DomainObjects;
	using Valvaren.Hrs.Input;
	using Valvaren.Hrs.Mpr.Cache;
	using Valvaren.Hrs.Mpr.Message;
	using Valvaren.Hrs.Mpr.Model;
	using Valvaren.Hrs.Mpr.Tools;
	using Valvaren.Hrs.Mpr.ViewControl;
	using Valvaren.Hrs.UILogic;
	using Valvaren.Hrs.VR.Model;
	using Valvaren.Hrs.PresentationModel;
	
	/// <summary>
	/// Represents the Wpf MPR View Control.
	/// </summary>
	public partial class WpfMprViewControl : VolumeBasedWpfControl
	{
		/// <summary>
		/// Represents the DependencyPropertyKey used to store the DependencyProperty ContextProperty.
		/// </summary>
		private static readonly DependencyPropertyKey ContextPropertyKey = DependencyProperty.RegisterReadOnly("Context", typeof(IViewContextMpr), typeof(WpfMprViewControl), new PropertyMetadata());

		/// <summary>
		/// Represents the DependencyProperty used to store the current state of the managed Context.
		/// </summary>
		public static readonly DependencyProperty ContextProperty = ContextPropertyKey.DependencyProperty;

		/// <summary>
		/// The LinkedProperty DependencyProperty.
		/// </summary>
		public static readonly DependencyProperty LinkedProperty = DependencyProperty.Register("Linked", typeof(LinkUnlinkToggle), typeof(WpfMprViewControl), new PropertyMetadata(null));

		/// <summary>
		/// Logger.
		/// </summary>
		private static readonly log4net.ILog _Log = log4net.LogManager.GetLogger(typeof(WpfMprViewControl));

		/// <summary>
		/// Binding adapter for the plane description.
		/// </summary>
		private ReadOnlyStateBindingAdapter<string> _planeDescription;

		/// <summary>
		/// Binding adapter for the readonly state whether the slab is not the minimum slab thickness.
		/// </summary>
		private readonly ReadOnlyStateBindingAdapter<bool> _slabIsNotMinimum;

		/// <summary>
		/// The CommandRequeryUpdateTarget who uses the state of the NotAvailableForReasons property of the Survey ViewTool command.
		/// </summary>
		private CommandRequeryUpdateTarget _canSurveyUpdateTarget;

		/// <summary>
		/// Flag indicating whether this class has been disposed.
		/// </summary>
		private bool _disposed = false;

		/// <summary>
		/// Licenses service instance.
		/// </summary>
		private Framework.Services.ILicenses _licenses;
		
		/// <summary>
		/// Creates a new instance of WpfMprViewControl.
		/// </summary>
		/// <param name="context">
		/// The IViewContextMpr this class represents.
		/// </param>
		public WpfMprViewControl(IViewContextMpr context)
			: base(
				context,
				context,
				MprViewTypeHelpers.CreateMessageSourceGenerator(context),
				new MprViewTypeStrings(),
				GantryTiltValidationSettings.Create(context),
				ModalityValidator.SupportedMprVrModalities)
		{
			// The licenses service is captured first because InitializeIndexViewport later reads
			// HasMprLicense from this field to choose the context menu.
			_licenses = ApplicationServices.Instance.Licenses;

			// InitializeComponent creates the named elements such as _3dMprMenu and
			// _projectionModeMenu, so every step below that touches them must come after it;
			// bindings declared in markup are first evaluated here, before the adapters below are
			// assigned.
			InitializeComponent();

			// Context must be set before the following lines, which read Sequence, Volume3d,
			// PrimaryOrientation and SlabThicknessMm through the property.
			Context = context;

			// SelectedVolume pairs the context's sequence and 3D volume; it feeds the derived
			// volume properties used for the slab state below.
			SelectedVolume selectedVolume = new SelectedVolume(Context.Sequence, Context.Volume3d);
			// Before a view transform exists, the nearest orthogonal plane comes straight from the
			// primary orientation with a second argument of 0, and the oblique indicator is fixed
			// to Orthogonal, so this first description always names an orthogonal plane.
			NearestOrthogonalPlane primary = new NearestOrthogonalPlane(Context.PrimaryOrientation.Value, 0);
			IReadOnlyState<DomainObjects.Dicom.OrientationDescription> orientationDescription =
				new Mpr.Cache.OrientationDescription(
					new ReadWriteState<ObliqueIndicator>(ObliqueIndicator.Orthogonal),
					new ReadWriteState<NearestOrthogonalPlane>(primary),
					Context.PrimaryOrientation);

			// Turns the orientation description into its localized text through
			// OrientationDescriptionAsLocalizedString.
			IReadOnlyState<string> planeDescription = new DelegateDerivedState<DomainObjects.Dicom.OrientationDescription, string>(
				orientationDescription,
				t => Mpr.Cache.OrientationDescription.OrientationDescriptionAsLocalizedString(t));

			// This adapter is temporary: InitializeViewControlHost replaces _planeDescription with
			// one built from the live view transform, and UninitializeViewControlHost and Dispose
			// release whichever one is current.
			_planeDescription = new ReadOnlyStateBindingAdapter<string>(planeDescription, UpdateTarget);
			// PlaneDescription is a plain property with no change notification, so bindings on
			// these two elements are pushed again by hand after _planeDescription is assigned; the
			// same pair of calls follows each later assignment.
			_3dMprButton.GetBindingExpression(ContentProperty).UpdateTarget();
			_3dMprMenu.GetBindingExpression(ContentProperty).UpdateTarget();

			// Finds the widest localized orientation label among all known descriptions, measured
			// in the 3D MPR menu's own font, culture and flow direction. For example, if two
			// labels measure 58 and 74 device-independent units, the second wins and its text
			// becomes the helper content.
			double maximumMenuDisplayLength = 0;
			string maximumMenuString = "";
			string tempText;
			foreach (DomainObjects.Dicom.OrientationDescription tempOrientationDescription in Mpr.Cache.OrientationDescription.Descriptions)
			{
				tempText = Mpr.Cache.OrientationDescription.OrientationDescriptionAsLocalizedString(tempOrientationDescription);

				// Two spaces are appended before measuring, so both the compared width and the
				// stored text include that padding.
				FormattedText textFormatter = new FormattedText(
					tempText + "  ",
					CultureInfo.CurrentUICulture,
					_3dMprMenu.FlowDirection,
					new Typeface(
						_3dMprMenu.FontFamily,
						_3dMprMenu.FontStyle,
						_3dMprMenu.FontWeight,
						_3dMprMenu.FontStretch),
					_3dMprMenu.FontSize,
					_3dMprMenu.Foreground);

				// The strict comparison keeps the first of several equally wide labels; if
				// Descriptions is empty the helper gets an empty string.
				if (textFormatter.Width > maximumMenuDisplayLength)
				{
					maximumMenuDisplayLength = textFormatter.Width;
					maximumMenuString = textFormatter.Text;
				}
			}
			// The helper holds the widest label text, padding included, not the label for the
			// current orientation.
			_3dMprButtonHelper.Content = maximumMenuString;

			{
				// The block scope keeps dvp local; only the state built from it is kept.
				DerivedVolumeProperties dvp = new DerivedVolumeProperties(selectedVolume, GantryTiltValidation);
				// _slabIsNotMinimum is readonly, so it can be assigned only here; it combines the
				// context's slab thickness with the voxel dimension derived from the selected
				// volume and the gantry tilt validation settings.
				_slabIsNotMinimum = new ReadOnlyStateBindingAdapter<bool>(
				   	new SlabIsNotMinimum(
						Context.SlabThicknessMm,
						dvp.Derived(vp => vp.VoxelDimensionMM)),
					UpdateTarget);

				// The projection-mode menu's IsEnabled multi-binding was first evaluated in
				// InitializeComponent, so it is refreshed here after the states above are in
				// place, and UpdateDisplay then runs once with them.
				BindingOperations.GetMultiBindingExpression(_projectionModeMenu, IsEnabledProperty).UpdateTarget();
				UpdateDisplay();
			}
		}

		/// <summary>
		/// Gets the widened MPR <see cref="IViewContextMpr">context</see>.
		/// </summary>
		/// <value>
		/// The context of the MPR view.
		/// </value>
		public IViewContextMpr Context
		{
			get
			{
				// Reads the read-only dependency property; it is null before the constructor
				// assigns it and again after Dispose clears it.
				return (IViewContextMpr)GetValue(ContextProperty);
			}
			private set
			{
				// Asks WPF to re-query CanExecute for commands before the new context is stored;
				// the value goes through the private key, so code outside this class cannot change
				// it.
				CommandManager.InvalidateRequerySuggested();
				SetValue(ContextPropertyKey, value);
			}
		}

		/// <summary>
		/// Gets the description of MPR plane orientation.
		/// </summary>
		/// <value>
		/// The plane description.
		/// </value>
		public IReadOnlyState<string> PlaneDescription
		{
			get
			{
				// Returns whichever adapter is current: the constructor's orthogonal one, the
				// transform-based one after host initialization, or null after
				// UninitializeViewControlHost.
				return _planeDescription;
			}
		}

		/// <summary>
		/// Gets the readonly state that indicates whether the slab is not the minimum slab thickness.
		/// </summary>
		/// <value>The readonly bool state.</value>
		public IReadOnlyState<bool> SlabIsNotMinimum
		{
			get
			{
				return _slabIsNotMinimum;
			}
		}

		/// <summary>
		/// Gets or sets the Linked property.
		/// </summary>
		/// <value>
		/// Defines <see cref="LinkUnlinkToggle"/> instance to keep link unlink button's name and tooltip. 
		/// </value>
		public LinkUnlinkToggle Linked
		{
			get
			{
				// Null until InitializeViewControlHost creates a LinkUnlinkToggle from the view
				// control's Linked state.
				return (LinkUnlinkToggle)this.GetValue(LinkedProperty);
			}

			set
			{
				this.SetValue(LinkedProperty, value);
			}
		}

		/// <summary>
		/// Gets the supported ProjectionModes.
		/// </summary>
		/// <value>
		/// A mapping between <see cref="ProjectionMode"/> and the localized strings for those values.
		/// </value>
		public Dictionary<ProjectionMode, string> SupportedProjectionModes
		{
			get
			{
				// The same dictionary instance is returned each time, so a caller that changes it
				// also changes what InitializeIndexViewport measures.
				return _supportedProjectionModes;
			}
		}

		/// <summary>
		/// Getter for the projection mode dropdown menu.
		/// </summary>
		private readonly Dictionary<ProjectionMode, string> _supportedProjectionModes = 
			new Dictionary<ProjectionMode, string>()
			{
				{ProjectionMode.Maximum, Localized.ProjectionModeMaximumIP},
				{ProjectionMode.Average, Localized.ProjectionModeAverageIP},
				{ProjectionMode.Minimum, Localized.ProjectionModeMinimumIP}
			};

		/// <summary>
		/// Gets or sets the <see cref="IPresenterYesNo"/> factory delegate.
		/// </summary>
		/// <value>
		/// <see cref="IPresenterYesNo"/> factory delegate. 
		/// </value>
		public Func<IPresenterYesNo> YesNoDialogFactory
		{
			get
			{
				// Defaults to UIFactory.Get<IPresenterYesNo>; ConfirmApplyRegistration calls it
				// each time it shows a prompt, so a replacement takes effect from the next prompt.
				return _yesNoDialogFactory;
			}
			set
			{
				_yesNoDialogFactory = value;
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="IPresenterWarning"/> factory delegate.
		/// </summary>
		/// <value>
		/// <see cref="IPresenterWarning"/> factory delegate 
		/// </value>
		public Func<IPresenterWarning> WarningDialogFactory
		{
			get
			{
				// Defaults to UIFactory.Get<IPresenterWarning>; PostRegistrationStep calls it each
				// time it shows a warning.
				return _warningDialogFactory;
			}
			set
			{
				_warningDialogFactory = value;
			}
		}

		/// <summary>
		/// The function for creating <see cref="IPresenterYesNo"/> instance.
		/// </summary>
		private Func<IPresenterYesNo> _yesNoDialogFactory = UIFactory.Get<IPresenterYesNo>;

		/// <summary>
		/// The function for creating <see cref="IPresenterWarning"/> instance.
		/// </summary>
		private Func<IPresenterWarning> _warningDialogFactory = UIFactory.Get<IPresenterWarning>;

		/// <summary>
		/// Force code to run at application initialization time to prevent delay builds the first time
		/// an MPR view is drawn.
		/// </summary>
		public static void ApplicationInitialize()
		{
			// Dispatcher.Invoke runs the work synchronously on the application's UI thread, so the
			// caller waits until the warm-up ends; Application.Current must already exist.
			Application.Current.Dispatcher.Invoke(new Action(() =>
				{
					try
					{
						// Only the assemblies that declare these two types are scanned; Distinct
						// below keeps one entry when both types share an assembly.
						Type[] assemblyTypes = { typeof(ViewControlHost), typeof(MprViewControl) };

						// Find all containing assemblies
						IEnumerable<Assembly> assemblies =
							from t in assemblyTypes
							select Assembly.GetAssembly(t);
							
						// Collects every method declared by every type, public or not, static or
						// instance, skipping abstract methods, which have no body, and methods
						// with open generic parameters, which cannot be prepared without concrete
						// type arguments.
						var methodInfos =
							from a in assemblies.Distinct()
							from t in a.GetTypes()
							from m in t.GetMethods(BindingFlags.DeclaredOnly | 
								                   BindingFlags.Instance |
								                   BindingFlags.Static |
								                   BindingFlags.Public |
													BindingFlags.NonPublic)
							where  m.IsAbstract == false && m.ContainsGenericParameters == false
							select m;
						
						foreach (MethodInfo info in methodInfos)
						{
							// PrepareMethod compiles each method ahead of its first call, moving
							// that JIT cost from the first MPR draw to application start.
							RuntimeHelpers.PrepareMethod(info.MethodHandle);
						}
					}
					catch (Exception ex)
					{
						// Any failure, such as a type that fails to load in GetTypes, is logged
						// and ends the loop early; only exceptions ExceptionHelpers rates as
						// critical are rethrown, so otherwise the warm-up simply stops partway.
						_Log.Error(ex);
						if (ExceptionHelpers.IsCritical(ex))
						{
							throw;
						}
					}
				}));
		}

        /// <summary>
        /// Initialization for index specific viewports.
        /// </summary>
        protected override void InitializeIndexViewport()
        {
            // Both menus come from the control's resources; the cast throws if a key holds
            // something other than a ContextMenu.
            ContextMenu contextMenu = (ContextMenu)Resources["LicensedMprMenu"];
            ContextMenu contextMenuUnlicensed = (ContextMenu)Resources["UnlicensedMprMenu"];
            // With an MPR license the full menu is shown, otherwise the unlicensed one; the choice
            // is made each time this method runs, not when the license changes.
            _3dMprMenu.ContextMenu = _licenses.HasMprLicense ? contextMenu : contextMenuUnlicensed;
            // Both menu buttons get the same context-menu configuration, after the licensed choice
            // has been assigned.
            ConfigureButtonContextMenu(_3dMprMenu);
            ConfigureButtonContextMenu(_newGroupMenuButton);
            // The registration menu binds against this control, so its DataContext is set
            // explicitly.
            _registrationContextMenu.DataContext = this;
            // Bindings on the 3D MPR button and menu, the projection-mode menu and the link button
            // are pushed again so they reflect the state present now rather than at
            // InitializeComponent time.
            _3dMprButton.GetBindingExpression(ContentProperty).UpdateTarget();
            _3dMprMenu.GetBindingExpression(ContentProperty).UpdateTarget();
            BindingOperations.GetMultiBindingExpression(_projectionModeMenu, IsEnabledProperty).UpdateTarget();
            _linkButton.GetBindingExpression(ButtonBase.CommandTargetProperty).UpdateTarget();
            _linkButton.GetBindingExpression(ButtonBase.CommandProperty).UpdateTarget();

            // Starting at double.MinValue lets the first measured label win; the dictionary always
            // holds three entries, so a real width replaces it.
            double maximumMenuDisplayLength = double.MinValue;

            foreach (string tempText in _supportedProjectionModes.Values)
            {
                FormattedText textFormatter = new FormattedText(
                    tempText,
                    CultureInfo.CurrentUICulture,
                    _projectionModeMenu.FlowDirection,
                    new Typeface(
                        _projectionModeMenu.FontFamily,
                        _projectionModeMenu.FontStyle,
                        _projectionModeMenu.FontWeight,
                        _projectionModeMenu.FontStretch),
                    _projectionModeMenu.FontSize,
                    _projectionModeMenu.Foreground);

                if (maximumMenuDisplayLength < textFormatter.Width)
                {
                    maximumMenuDisplayLength = textFormatter.Width;
                }
            }

            // The menu width is the widest label plus 20 units, for example 86 + 20 = 106 when the
            // longest projection-mode name measures 86.
            _projectionModeMenu.Width = maximumMenuDisplayLength + 20;

            // The slab text box is sized from the maximum slab thickness written with one decimal
            // in the UI culture, for example 40 becomes "40.0", and is then made 10 units wider
            // than that text.
            double maxSlabThickness = Context.MaximumSlabThickness.Value;
            string maxSlabThicknessText = string.Format(CultureInfo.CurrentUICulture, "{0:0.0}", maxSlabThickness);

            FormattedText maxLengthTextFormatter = new FormattedText(
                maxSlabThicknessText,
                CultureInfo.CurrentUICulture,
                _slabTextBox.FlowDirection,
                new Typeface(
                    _slabTextBox.FontFamily,
                    _slabTextBox.FontStyle,
                    _slabTextBox.FontWeight,
                    _slabTextBox.FontStretch),
                _slabTextBox.FontSize,
                _slabTextBox.Foreground);

            _slabTextBox.Width = maxLengthTextFormatter.Width + 10;
            InputBindingModes.CreateDefaultZeusBindings();
		}

		/// <summary>
		/// Creates a ViewControlHost to manage the composed ViewControl and ManagedViewObjects.
		/// </summary>
		/// <returns>
		/// A ViewControlHost which has been initialized for this ViewControl.
		/// </returns>
		protected override ViewControlHost CreateViewControlHost()
		{
			// Logs the volume and primary orientation before the base class builds the host,
			// matching the disposal log line written in Dispose.
			_Log.InfoFormat("WpfMprViewControl - creating view control: {0}, {1}", Context.Volume3d.Value, Context.PrimaryOrientation.Value);
			return base.CreateViewControlHost();
		}

        /// <summary>
        /// Initialize ViewControlHost.
        /// </summary>
        /// <param name="viewControlHost">Instance to be initialized.</param>
        protected override void InitializeViewControlHost(ViewControlHost viewControlHost)
        {
            // MPR bindings
            viewControlHost.AddCommandToToolBinding(MprCommands.Default, new Set<Tool>(CommonTools.Oblique, CommonTools.Intersection));
            // Each command is mapped to the set of tools it activates; the managed and plain
            // viewport command families are both mapped to the same navigation tools.
            viewControlHost.AddCommandToToolBinding(ManagedImageViewportCommands.RowForward, new Set<Tool>(CommonTools.RowForward));
            viewControlHost.AddCommandToToolBinding(ManagedImageViewportCommands.RowBackward, new Set<Tool>(CommonTools.RowBackward));
            viewControlHost.AddCommandToToolBinding(ManagedImageViewportCommands.PageForward, new Set<Tool>(CommonTools.PageForward));
            viewControlHost.AddCommandToToolBinding(ManagedImageViewportCommands.PageBackward, new Set<Tool>(CommonTools.PageBackward));
            viewControlHost.AddCommandToToolBinding(ImageViewportCommands.RowForward, new Set<Tool>(CommonTools.RowForward));
            viewControlHost.AddCommandToToolBinding(ImageViewportCommands.RowBackward, new Set<Tool>(CommonTools.RowBackward));
            viewControlHost.AddCommandToToolBinding(ImageViewportCommands.PageForward, new Set<Tool>(CommonTools.PageForward));
            viewControlHost.AddCommandToToolBinding(ImageViewportCommands.PageBackward, new Set<Tool>(CommonTools.PageBackward));
            viewControlHost.AddCommandToToolBinding(ImageViewportCommands.JumpToStart, new Set<Tool>(CommonTools.JumpToStart));
            viewControlHost.AddCommandToToolBinding(ImageViewportCommands.JumpToMiddle, new Set<Tool>(CommonTools.JumpToMiddle));
            viewControlHost.AddCommandToToolBinding(ImageViewportCommands.JumptoEnd, new Set<Tool>(CommonTools.JumpToEnd));
            viewControlHost.AddCommandToToolBinding(OrientationCommands.FlipHorizontally, new Set<Tool>(CommonTools.FlipHorizontally));
            viewControlHost.AddCommandToToolBinding(OrientationCommands.FlipVertically, new Set<Tool>(CommonTools.FlipVertically));
            viewControlHost.AddCommandToToolBinding(OrientationCommands.RotateClockwise, new Set<Tool>(CommonTools.RotateClockwise));
            viewControlHost.AddCommandToToolBinding(OrientationCommands.RotateCounterClockwise, new Set<Tool>(CommonTools.RotateCounterclockwise));
            // Each power-scroll command maps to a pair of tools, Scroll with ClickScroll for
            // slices and ScrollSlab with ClickScrollSlab for slabs.
            viewControlHost.AddCommandToToolBinding(ManagedImageViewportCommands.PowerScrollSlice, new Set<Tool>(CommonTools.Scroll, CommonTools.ClickScroll));
            viewControlHost.AddCommandToToolBinding(ManagedImageViewportCommands.PowerScrollSlab, new Set<Tool>(CommonTools.ScrollSlab, CommonTools.ClickScrollSlab));
            viewControlHost.AddCommandToToolBinding(MprCommands.ResetMpr, new Set<Tool>(CommonTools.ResetOrientation));
            viewControlHost.AddCommandToToolBinding(MprCommands.AlignMpr, new Set<Tool>(CommonTools.AlignMpr));
            viewControlHost.AddCommandToToolBinding(MprCommands.ChangeSlabThickness, new Set<Tool>(CommonTools.SlabThickness));
            viewControlHost.AddCommandToToolBinding(MprCommands.ProjectionModeMip, new Set<Tool>(CommonTools.ProjectionModeMIP));
            viewControlHost.AddCommandToToolBinding(MprCommands.ProjectionModeAverageIp, new Set<Tool>(CommonTools.ProjectionModeAveIP));
            viewControlHost.AddCommandToToolBinding(MprCommands.ProjectionModeMinIp, new Set<Tool>(CommonTools.ProjectionModeMinIP));
            viewControlHost.AddCommandToToolBinding(MprCommands.Triangulate, new Set<Tool>(CommonTools.Triangulate));
            viewControlHost.AddCommandToToolBinding(WpfCommands.Survey, new Set<Tool>(CommonTools.Survey));
            viewControlHost.AddCommandToToolBinding(LinkCommands.RemoveActiveSeriesRegistration, new Set<Tool>(CommonTools.RemoveActiveSeriesRegistration));
            viewControlHost.AddCommandToToolBinding(LinkCommands.RemoveAllRegistration, new Set<Tool>(CommonTools.RemoveAllRegistration));
            // QuickRegistration is bound with two extra handlers, ConfirmApplyRegistration and
            // PostRegistrationStep, which prompt the user and then either run LinkAll or show a
            // warning.
            viewControlHost.AddCommandToToolBinding(LinkCommands.QuickRegistration, new Set<Tool>(CommonTools.RegisterAll), ConfirmApplyRegistration, PostRegistrationStep);

            // Annotation bindings
            viewControlHost.AddCommandToToolBinding(ManagedAnnotationsCommands.EditOrDeleteAnnotation, new Set<Tool>(CommonTools.EditAnnotationSelectAll, CommonTools.DeleteAnnotation));
            viewControlHost.AddCommandToToolBinding(ManagedAnnotationsCommands.DeleteAnnotation, new Set<Tool>(CommonTools.EraseAnnotations));
            viewControlHost.AddCommandToToolBinding(AnnotationsCommands.DeleteAllAnnotationsInVolume, new Set<Tool>(CommonTools.DeleteAllAnnotations));
            viewControlHost.AddCommandToToolBinding(AnnotationsCommands.DeleteAllAnnotationsInView, new Set<Tool>(CommonTools.DeleteAnnotationsInView));
            viewControlHost.AddCommandToToolBinding(ManagedAnnotationsCommands.AngleAnnotation, new Set<Tool>(CommonTools.EditAnnotation, CommonTools.CreateAngleAnnotation));
            viewControlHost.AddCommandToToolBinding(ManagedAnnotationsCommands.ArrowAnnotation, new Set<Tool>(CommonTools.EditAnnotation, CommonTools.CreateArrowAnnotation));
            viewControlHost.AddCommandToToolBinding(ManagedAnnotationsCommands.CobbAngleAnnotation, new Set<Tool>(CommonTools.EditAnnotation, CommonTools.CreateCobbAngleAnnotation));
            viewControlHost.AddCommandToToolBinding(ManagedAnnotationsCommands.DistanceAnnotation, new Set<Tool>(CommonTools.EditAnnotation, CommonTools.CreateDistanceAnnotation));
            viewControlHost.AddCommandToToolBinding(ManagedAnnotationsCommands.EllipseAnnotation, new Set<Tool>(CommonTools.EditAnnotation, CommonTools.CreateEllipseAnnotation));
            viewControlHost.AddCommandToToolBinding(ManagedAnnotationsCommands.EllipseRoiAnnotation, new Set<Tool>(CommonTools.EditAnnotation, CommonTools.CreateEllipseRoiAnnotation));
            viewControlHost.AddCommandToToolBinding(ManagedAnnotationsCommands.VertebraeSpineLabelAnnotation, new Set<Tool>(CommonTools.EditAnnotation, CommonTools.CreateVertebraSpineLabelAnnotation));
            viewControlHost.AddCommandToToolBinding(ManagedAnnotationsCommands.DiskSpineLabelAnnotation, new Set<Tool>(CommonTools.EditAnnotation, CommonTools.CreateDiscSpineLabelAnnotation));
            viewControlHost.AddCommandToToolBinding(ManagedAnnotationsCommands.PointAnnotation, new Set<Tool>(CommonTools.EditAnnotation, CommonTools.CreatePointAnnotation));
            viewControlHost.AddCommandToToolBinding(ManagedAnnotationsCommands.TextAnnotation, new Set<Tool>(CommonTools.EditAnnotation, CommonTools.CreateTextAnnotation));
            viewControlHost.AddCommandToToolBinding(ManagedAnnotationsCommands.ArrowAnnotationOverlappingMode, new Set<Tool>(CommonTools.CreateArrowAnnotationOverlapping));
            viewControlHost.AddCommandToToolBinding(ManagedAnnotationsCommands.EllipseAnnotationOverlappingMode, new Set<Tool>(CommonTools.CreateEllipseAnnotationOverlapping));
            viewControlHost.AddCommandToToolBinding(ManagedAnnotationsCommands.AngleAnnotationOverlappingMode, new Set<Tool>(CommonTools.CreateAngleAnnotation));
            viewControlHost.AddCommandToToolBinding(ManagedAnnotationsCommands.CobbAngleAnnotationOverlappingMode, new Set<Tool>(CommonTools.CreateCobbAngleAnnotation));
            viewControlHost.AddCommandToToolBinding(ManagedAnnotationsCommands.DistanceAnnotationOverlappingMode, new Set<Tool>(CommonTools.CreateDistanceAnnotation));
            viewControlHost.AddCommandToToolBinding(ManagedAnnotationsCommands.EllipseRoiAnnotationOverlappingMode, new Set<Tool>(CommonTools.CreateEllipseRoiAnnotation));
            viewControlHost.AddCommandToToolBinding(ManagedAnnotationsCommands.PointAnnotationOverlappingMode, new Set<Tool>(CommonTools.CreatePointAnnotation));
            viewControlHost.AddCommandToToolBinding(ManagedAnnotationsCommands.TextAnnotationOverlappingMode, new Set<Tool>(CommonTools.CreateTextAnnotation));
            viewControlHost.AddCommandToToolBinding(LinkCommands.QuickRegistration, new Set<Tool>(CommonTools.RegisterAll), ConfirmApplyRegistration, PostRegistrationStep);

            // Handles navigation to a key view: the parameter must be a
            // Reference<ImmutableKeyView> whose state is a KeyViewStateMpr, and the host's view
            // control must have an MPR context; any other input is ignored without error.
            viewControlHost.CommandBindings.Add(
                new CommandBinding(WpfCommands.NavigateToKeyView, (s, e) =>
                {
                    IViewControl viewControl = viewControlHost.ViewControl;
                    if (viewControl != null && e != null)
                    {
                        if (e.Parameter is Reference<ImmutableKeyView>)
                        {
                            ImmutableKeyView key = ((Reference<ImmutableKeyView>)e.Parameter).RefersTo;
                            if (key != null && key.KeyViewState is KeyViewStateMpr && viewControl.BaseViewContext is IViewContextMpr)
                            {
                                KeyViewStateMpr keyViewState = key.KeyViewState as KeyViewStateMpr;
                                IViewContextMpr mprContext = viewControl.BaseViewContext as IViewContextMpr;

                                if (keyViewState != null && mprContext != null)
                                {
                                    // Sends the stored orientation, slab thickness, pan, rotation,
                                    // zoom, patient orientation, point of interest, viewpoint,
                                    // projection mode and LUT, tagged with this view's primary
                                    // orientation; the per-viewport maps are converted to
                                    // immutable dictionaries first.
                                    MessageBroadcaster.Instance.Broadcast<SetKeyViewStateMprMessage>(
                                        new SetKeyViewStateMprMessage(CreateMessageSource(), 
                                        mprContext.PrimaryOrientation.Value, 
                                        keyViewState.MprOrientation,
                                        keyViewState.SlabThicknessMm,
                                        keyViewState.ImagePan.ToImmutableDictionary(),
                                        keyViewState.ImageRotation.ToImmutableDictionary(),
                                        keyViewState.Zoom.ToImmutableDictionary(),
                                        keyViewState.PatientOrientation,
                                        keyViewState.PointOfInterest,
                                        keyViewState.Viewpoint.ToImmutableDictionary(),
                                        keyViewState.ProjectionMode,
                                        keyViewState.Lut));

                                    // The consolidation message is broadcast second, after the
                                    // key-view state message has been sent.
                                    MessageBroadcaster.Instance.Broadcast<ConsolidateLinkedStateMessage>(new ConsolidateLinkedStateMessage(CreateMessageSource()));
                                }
                            }
                        }
                    }
                }));

            // Keeps the Survey command's availability current through the update manager; the
            // field lets UninitializeViewControlHost revoke this exact registration.
            _canSurveyUpdateTarget = new CommandRequeryUpdateTarget(viewControlHost, CommonTools.Survey, WpfCommands.Survey);
            ApplicationServices.Instance.UpdateManager.RegisterUpdateTarget(_canSurveyUpdateTarget);

			// The toggle pairs the view control's Linked state with the unlink and link tooltips;
			// from here on Linked is no longer null.
			Linked = new LinkUnlinkToggle(
				viewControlHost.ViewControl.Linked,
				Localized.LinkingUnlinkTooltipMpr,
				Localized.LinkingLinkTooltipMpr);

            // ford tracks the nearest orthogonal plane of the live view-to-patient transform and
            // boink derives the oblique indicator from it, so unlike the constructor's fixed
            // states this description follows the view's orientation.
            var ford =
                new DerivedNearestOrthogonalPlane(
                    viewControlHost.ViewControl.TransformManager.Transforms.GetTransform(TransformSpaceIds.ViewSpace, TransformSpaceIds.PatientSpace));
            var boink = new DerivedObliqueIndicator(ford);
            IReadOnlyState<DomainObjects.Dicom.OrientationDescription> orientationDescription = new Mpr.Cache.OrientationDescription(
                boink,
                ford,
                Context.PrimaryOrientation);

            IReadOnlyState<string> planeDescription1 = new DelegateDerivedState<DomainObjects.Dicom.OrientationDescription, string>(
                orientationDescription,
                t => Mpr.Cache.OrientationDescription.OrientationDescriptionAsLocalizedString(t));

            // Replaces the constructor's adapter; the two bindings are pushed again because
            // PlaneDescription raises no change notification.
            _planeDescription = new ReadOnlyStateBindingAdapter<string>(planeDescription1, UpdateTarget);
            _3dMprButton.GetBindingExpression(ContentProperty).UpdateTarget();
            _3dMprMenu.GetBindingExpression(ContentProperty).UpdateTarget();

            // The base hook runs last, after this class has added its command bindings and states.
            base.InitializeViewControlHost(viewControlHost);
        }

        /// <summary>
        /// Ends initialization of <see cref="ViewControlHost"/> inialized earlier through InitializeViewControlHost(ViewControlHost).
        /// </summary>
        protected override void UninitializeViewControlHost()
        {
            // Setting the field to null after disposal keeps Dispose, which checks for null, from
            // disposing the same adapter a second time.
            if (_planeDescription != null)
            {
                _planeDescription.Dispose();
                _planeDescription = null;
            }
            // Revokes the target registered in InitializeViewControlHost before dropping the
            // reference.
            ApplicationServices.Instance.UpdateManager.RevokeUpdateTarget(_canSurveyUpdateTarget);
            _canSurveyUpdateTarget = null;

            base.UninitializeViewControlHost();
        }

        /// <summary>
        /// Dispose any resources contained within this class.
        /// </summary>
        /// <param name="disposing">
        /// A boolean value specifying whether the managed resources should be disposed.
        /// (true = dispose managed resources, false = no not dispose)
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // The flag makes this class's cleanup run only once, while base.Dispose is still
            // called on every call.
            if (!_disposed)
            {
                if (disposing)
                {
                    // Context is read for logging before ClearValue below removes it; with the
                    // order reversed the log call would read a null context.
                    _Log.InfoFormat("WpfMprViewControl - disposing: {0}, {1}", Context.Volume3d.Value, Context.PrimaryOrientation.Value);
                    // Bindings and command bindings are cleared on the control, on each dock panel
                    // child and on the key view list and its items, so the binding engine keeps no
                    // links to them.
                    BindingOperations.ClearAllBindings(this);
                    CommandBindings.Clear();
                    // The constructor always sets _slabIsNotMinimum, so it needs no null check,
                    // while _planeDescription may already be null after
                    // UninitializeViewControlHost.
                    _slabIsNotMinimum.Dispose();
                    if (_planeDescription != null)
                    {
                        _planeDescription.Dispose();
                    }

                    foreach (UIElement child in _dockPanel.Children)
                    {
                        BindingOperations.ClearAllBindings(child);
                        child.CommandBindings.Clear();
                    }

                    // Children are removed only after the loop above has cleared their bindings.
                    _dockPanel.Children.Clear();
                    ClearValue(ContextPropertyKey);
                    _linkButton.CommandParameter = null;
                    BindingOperations.ClearAllBindings(_linkButton);
                    BindingOperations.ClearAllBindings(_keyViewList);
                    _keyViewList.CommandBindings.Clear();

                    // Only items that are dependency objects can carry bindings; other items are
                    // skipped.
                    foreach (object child in _keyViewList.Items)
                    {
                        DependencyObject dependencyObject = child as DependencyObject;
                        if (dependencyObject != null)
                        {
                            BindingOperations.ClearAllBindings(dependencyObject);
                            dependencyObject = null;
                        }
                    }

                    // After the list is emptied the field is set to null, so no later code in this
                    // class may use _keyViewList.
                    _keyViewList.Items.Clear();
                    _keyViewList = null;
                }

                _disposed = true;
            }

            // Always forwarded, including on repeated calls.
            base.Dispose(disposing);
        }

		/// <summary>
		/// Evaluate whether we can handle an offered key view.
		/// </summary>
		/// <param name="keyView">Key view offered for navigation.</param>
		/// <returns>True if we understand context, or false if we do not.</returns>
		protected override bool AcceptKeyView(IKeyView keyView)
		{
            // Accepts only key views whose state is a LegacyKeyViewStateMpr; any other state type,
            // or a null state, gives false.
            return (keyView.KeyViewState as LegacyKeyViewStateMpr != null);
		}

        /// <summary>
        /// Presents the dialog asking user to confirm Apply Registration operation
        /// and cancels the operation routed through the routed message if the user
        /// did not confirm.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Input.ExecutedRoutedEventArgs"/> instance containing the event data.</param>
        private void ConfirmApplyRegistration(object sender, ExecutedRoutedEventArgs e)
        {
            bool confirmed = true;
            // The prompt is skipped when the user earlier chose not to be asked again, and
            // confirmed then stays true.
            if (!ApplicationServices.Instance.Settings.DoNotAskMeAgainApplyRegistration)
            {
                var yn = YesNoDialogFactory();
                yn.Caption = Localized.ConfirmRegistrationTitle;
                yn.Message1 = Localized.ConfirmRegistrationTextBody1;
                yn.Message2 = Localized.ConfirmRegistrationTextBody2;
                yn.YesText = Localized.ConfirmRegistrationApply;
                yn.NoText = Localized.ConfirmRegistrationCancel;
                yn.CheckBoxVisible = true;
                yn.DoNotShowAgain = false;
                yn.NavigateUriVisible = true;
                yn.NavigateUri = "tmp://";
                yn.Execute();

                // The checkbox choice is saved whether the user applied or cancelled, so ticking
                // it and cancelling also suppresses every later prompt, which then counts as
                // confirmed.
                ApplicationServices.Instance.Settings.DoNotAskMeAgainApplyRegistration = yn.DoNotShowAgain;
                confirmed = yn.Confirmed;
            }

            // Handled is the only output: true when the user declined, false when they confirmed
            // or the prompt was skipped.
            e.Handled = !confirmed;
        }

        /// <summary>
        /// Apply LinkAll if all checks were passed and show warning otherwise.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Input.ExecutedRoutedEventArgs"/> instance containing the event data.</param>
        private void PostRegistrationStep(object sender, ExecutedRoutedEventArgs e)
        {
            // Arriving with Handled false shows an error-type warning about ambiguous
            // registration; arriving with Handled true executes LinkAll with the same parameter
            // and source.
            if (!e.Handled)
            {
                var w = WarningDialogFactory();
                w.Caption = Localized.AmbiguousRegistrationTitle;
                w.Message1 = Localized.AmbiguousRegistrationTextBody1;
                w.Message2 = Localized.AmbiguousRegistrationTextBody2;
                w.CheckBoxVisible = false;
                w.NavigateUriVisible = false;
                w.MessageType = WarningMessageType.Error;
                w.Execute();
            }
            else
            {
                // e.Source is cast to IInputElement, so the source must be an input element for
                // LinkAll to run.
                LinkCommands.LinkAll.Execute(e.Parameter, (IInputElement)e.Source);
            }

            // Whichever branch ran, the event leaves this handler marked handled.
            e.Handled = true;
        }

       	/// <summary>
		/// Re-focuses this MPR view control after a series mnemonic shortcut has been invoked.
		/// </summary>
		/// <param name="sender">The reset button.</param>
		/// <param name="e">Event arguments.</param>
		private void ResetFocus(object sender, EventArgs e)
		{
			// Moves keyboard focus back to the _content element; the sender and arguments are not
			// used.
			_content.Focus();
		}
	}
}
