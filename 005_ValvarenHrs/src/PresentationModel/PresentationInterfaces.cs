namespace Valvaren.Hrs.PresentationModel
{
	using System.Collections.Generic;
	using System.Collections.ObjectModel;

	using Valvaren.Hrs.DomainObjects;
	using Valvaren.Hrs.DomainObjects.Annotations;
	using Valvaren.Hrs.ResourceLifetimeManagement;

	/// <summary>
	/// What the application gives every view context: the user, the licences and features, the
	/// desktop, the memory broker and the application-wide settings views read.
	/// </summary>
	public interface IContextApplication
	{
		IReadOnlyState<DesktopInformation> DesktopInformation { get; }

		IPrimaryState<string> ImageManipulationCursor { get; }

		IUser CurrentUser { get; }

		IDateAndTimeFormat DTFormat { get; }

		ILicence GetLicence(LicenceType type, ref LicenceStatus status);

		bool IsFeatureAvailable(AvailableFeatures feature);

		bool IsFeatureAvailableEx(AvailableFeatures feature, out FeatureAvailabilityFailureReason reason);

		IMemoryBroker MemoryBroker { get; }

		IReadOnlyState<TraceMode> TraceMode { get; }

		IPrimaryState<bool> EnableGantryTilt { get; }

		IPrimaryState<double> MinGantryTiltAngle { get; }

		IPrimaryState<double> MaxGantryTiltAngle { get; }

		IPrimaryState<double> MaxGantryTiltSpreadAngle { get; }

		int SegmentationThreadCount { get; }

		Range HuDimmingInterval { get; }

		IPrimaryState<bool> EnableB2BPlacement { get; }

		IPrimaryState<bool> EnableZoomToFitAnatomy { get; }

		IPrimaryState<bool> EnableBackgroundAirSuppression { get; }

		IPrimaryState<double> MaxTomosynthesisAcquisitionDirectionVariance { get; }

		IPrimaryState<int> MaxTomoSlabThickness { get; }

		IPrimaryState<double> MgLateralityLabelOffset { get; }
	}

	/// <summary>
	/// The spine labelling state of a view: the next vertebra and disc labels and the directions
	/// labels are handed out in.
	/// </summary>
	public interface IContextSpineLabel
	{
		IPrimaryState<DiscLabel?> DiscLabel { get; }

		IPrimaryState<VertebraLabel?> VertebraLabel { get; }

		IPrimaryState<SpineLabelDirection> VertebraUserDirection { get; }

		IPrimaryState<bool> HasVertebraUserDirection { get; }

		IPrimaryState<SpineLabelDirection> VertebraDirection { get; }

		IPrimaryState<SpineLabelDirection> DiscDirection { get; }

		IPrimaryState<SpineLabelDirection> DiscUserDirection { get; }

		IPrimaryState<bool> HasDiscUserDirection { get; }

		IContextSpineLabelDefaultValues ContextSpineLabelDefaults { get; }

		System.Guid ViewContextId { get; set; }

		IPrimaryState<SpineLabelDirection> Direction { get; }

		VertebraLabel? NextVertebraLabel();

		DiscLabel? NextDiscLabel();

		VertebraLabel? NextInOrderVertebraLabel(VertebraLabel? vertebraLabel, SpineLabelDirection direction, bool withCycling);

		DiscLabel? NextInOrderDiscLabel(DiscLabel? discLabel, SpineLabelDirection direction, bool withCycling);

		void UpdateOtherSpineLabels(SpineLabelType type);
	}

	/// <summary>
	/// The settings spine labelers start from.
	/// </summary>
	public interface IContextSpineLabelDefaultValues
	{
		IReadWriteState<bool> DoCycleLabels { get; }
		IReadWriteState<bool> VertebraResetLabelOnViewportChange { get; }
		IReadWriteState<VertebraLabel> VertebraNextLabelForReset { get; }
		IReadWriteState<SpineLabelDirection> VertebraDirectionForReset { get; }
		IReadWriteState<bool> DiscResetLabelOnViewportChange { get; }
		IReadWriteState<DiscLabel> DiscNextLabelForReset { get; }
		IReadWriteState<SpineLabelDirection> DiscDirectionForReset { get; }
		IReadWriteState<SpineLabelRegion> VertebraDefaultRegion { get; }
		IReadWriteState<SpineLabelRegion> DiscDefaultRegion { get; }
		IReadWriteState<SpineLabelDirection> VertebraCervicalDirection { get; }
		IReadWriteState<SpineLabelDirection> VertebraThoracicDirection { get; }
		IReadWriteState<SpineLabelDirection> VertebraLumbarDirection { get; }
		IReadWriteState<SpineLabelDirection> DiscCervicalDirection { get; }
		IReadWriteState<SpineLabelDirection> DiscThoracicDirection { get; }
		IReadWriteState<SpineLabelDirection> DiscLumbarDirection { get; }
		IReadWriteState<VertebraLabel> VertebraCervicalHeadToFootNextLabel { get; }
		IReadWriteState<VertebraLabel> VertebraCervicalFootToHeadNextLabel { get; }
		IReadWriteState<VertebraLabel> VertebraThoracicHeadToFootNextLabel { get; }
		IReadWriteState<VertebraLabel> VertebraThoracicFootToHeadNextLabel { get; }
		IReadWriteState<VertebraLabel> VertebraLumbarHeadToFootNextLabel { get; }
		IReadWriteState<VertebraLabel> VertebraLumbarFootToHeadNextLabel { get; }
		IReadWriteState<DiscLabel> DiscCervicalHeadToFootNextLabel { get; }
		IReadWriteState<DiscLabel> DiscCervicalFootToHeadNextLabel { get; }
		IReadWriteState<DiscLabel> DiscThoracicHeadToFootNextLabel { get; }
		IReadWriteState<DiscLabel> DiscThoracicFootToHeadNextLabel { get; }
		IReadWriteState<DiscLabel> DiscLumbarHeadToFootNextLabel { get; }
		IReadWriteState<DiscLabel> DiscLumbarFootToHeadNextLabel { get; }
	}

	/// <summary>
	/// The annotation styles of a view, one per kind of annotation.
	/// </summary>
	public interface IContextAnnotationStyle
	{
		IPrimaryState<AngleStyle> AngleStyle { get; }
		IPrimaryState<ArrowStyle> ArrowStyle { get; }
		IPrimaryState<CommonStyle> CobbAngleStyle { get; }
		IPrimaryState<DistanceStyle> DistanceStyle { get; }
		IPrimaryState<EllipseROIStyle> EllipseRoiStyle { get; }
		IPrimaryState<EllipseStyle> EllipseWithTextStyle { get; }
		IPrimaryState<PointAnalysisStyle> PointAnalysisStyle { get; }
		IPrimaryState<CommonStyle> VertebraLabelStyle { get; }
		IPrimaryState<CommonStyle> DiscLabelStyle { get; }
		IPrimaryState<CommonStyle> TextStyle { get; }
	}

	/// <summary>
	/// The 3D presets: the site's, the defaults with and without segmentation, and the preset of
	/// the active VR view.
	/// </summary>
	public interface IContext3DPresets
	{
		ImmutableDictionary<KeyValuePair<string, PresetAltKey>, VRPresetCommonData> Site3DPresetsCollection { get; }

		IPrimaryState<Dictionary<KeyValuePair<string, PresetAltKey>, VRPresetCommonData>> Default3DPresetsWithSegmentation { get; }

		IPrimaryState<Dictionary<KeyValuePair<string, PresetAltKey>, VRPresetCommonData>> Default3DPresetsWithoutSegmentation { get; }

		IPrimaryState<Dictionary<KeyValuePair<VRDisplayType, Modality>, KeyValuePair<string, PresetAltKey>>> Default3DPresetsKeysWithSegmentation { get; }

		IPrimaryState<Dictionary<KeyValuePair<VRDisplayType, Modality>, KeyValuePair<string, PresetAltKey>>> Default3DPresetsKeysWithoutSegmentation { get; }

		IPrimaryState<IViewContextVR> ActivViewContextVR { get; }

		IPrimaryState<IntensityTransform> ViewContext3DPreset { get; }
	}

	/// <summary>
	/// The cross reference lines a display protocol shows.
	/// </summary>
	public interface IContextCrossReferenceLines
	{
		IReadOnlyState<CrossReferenceLinesToShow> ShowCrossReferenceLines { get; }

		IReadOnlyState<double> CrossReferenceThresholdAngle { get; }

		IReadWriteState<ImmutableCollection<PatientSpacePlane>> CrossReferencePlanes { get; }
	}

	/// <summary>
	/// Linked scrolling across a display protocol's views.
	/// </summary>
	public interface IContextLinkedScroll
	{
		IReadWriteState<PatientSpacePlane> LinkedScrollLocation { get; }

		IReadOnlyState<double> LinkedScrollThresholdAngle { get; }
	}

	/// <summary>
	/// The views of a display protocol that are linked.
	/// </summary>
	public interface IContextLinkedViews
	{
		IReadWriteState<LinkedViewsCollection> LinkedViews { get; }
	}

	/// <summary>
	/// The frames of reference of a display protocol's studies and their registration.
	/// </summary>
	public interface IContextFramesOfReference
	{
		IReadOnlyState<ImmutableCollection<IFrameOfReference>> FramesOfReference { get; }

		IReadWriteState<bool> DoNotAskMeAgainApplyRegistration { get; }
	}

	/// <summary>
	/// A clinical module of a display protocol: it groups the protocol's view sockets and knows the
	/// key view state of its views.
	/// </summary>
	public interface IClinicalLogic
	{
		/// <summary>The module's id, by which a display protocol finds its instance (GetClinicalApplication).</summary>
		string Id { get; }

		IDisplayProtocolContext DisplayProtocolContext { get; set; }

		ReadOnlyObservableCollection<IViewContextSocketGroup> SocketGroups { get; }

		IKeyViewState GetKeyViewState(IViewContext mainView);

		IViewContextSocketGroup CreateSocketGroup(IEnumerable<ViewType> viewTypes);

		Valvaren.Hrs.Policies.IPolicy GetPolicy(Valvaren.Hrs.Policies.PolicyId policyId);
	}

	/// <summary>
	/// Turns a clinical module read back from a saved display protocol into the module the current
	/// rules give for it.
	/// </summary>
	public interface IClinicalLogicTranslator
	{
		IClinicalLogic Translate(IClinicalLogic clinicalLogic);
	}

	/// <summary>
	/// Which cross reference lines a view shows: none, those of the current plane, or all.
	/// </summary>
	public enum CrossReferenceLinesToShow
	{
		None,
		CurrentPlane,
		All
	}
}
