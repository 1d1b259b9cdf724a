namespace Valvaren.Hrs.PresentationModel
{
	using System;
	using System.Collections.Generic;
	using System.Windows.Media;

	using Valvaren.Hrs.Configuration;
	using Valvaren.Hrs.DomainObjects;
	using Valvaren.Hrs.DomainObjects.Annotations;

	// The facets a view context is made of. A member stands in one facet only, and facets that
	// share members build on each other, so a view context joining several facets has no
	// ambiguous member.

	/// <summary>
	/// A node of the presentation model whose relevance (visible, pointed at, active) is tracked.
	/// </summary>
	public interface IContextRelevance
	{
		IReadOnlyState<bool> IsVisible { get; }

		IReadOnlyState<bool> IsPointedAt { get; }

		IReadOnlyState<Relevance> Relevance { get; }
	}

	/// <summary>
	/// A node of the presentation model that its parent's children collection hands the parent to.
	/// </summary>
	public interface IChild<TParent>
	{
		TParent Parent { set; }
	}

	/// <summary>
	/// The sequence a view shows.
	/// </summary>
	public interface IContextSequence
	{
		IPrimaryState<ISequence> Sequence { get; }

		string SequenceDescription { get; set; }
	}

	/// <summary>
	/// What every view of a volume shares: its sequence, its volume and the annotation in focus.
	/// </summary>
	public interface IContextCommon : IContextSequence
	{
		IPrimaryState<IVolume3d> Volume3d { get; }

		IPrimaryState<Guid> FocusedAnnotationId { get; }
	}

	/// <summary>
	/// Image processing of a view: its colour table and projection mode.
	/// </summary>
	public interface IContextIp
	{
		IPrimaryState<Lut> Lut { get; }

		IPrimaryState<ProjectionMode> ProjectionMode { get; }
	}

	/// <summary>
	/// The clipped volume bounds a 3D view may show.
	/// </summary>
	public interface IContextClippedVolumeBounds
	{
		IPrimaryState<bool> ShowClippedVolumeBounds { get; }

		/// <summary>
		/// A mode's request to show (or hide) the bounds; null leaves the view's own setting.
		/// </summary>
		IPrimaryState<bool?> ModeRequestedShowClippedVolumeBounds { get; }

		IPrimaryState<Bounds3> ClippedVolumeBoundsInVolume { get; }
	}

	/// <summary>
	/// A view of a volume in 3D: its orientation, viewpoint and point of interest.
	/// </summary>
	public interface IContext3d : IContextClippedVolumeBounds
	{
		IPrimaryState<Matrix44> Orientation { get; }

		IPrimaryState<Vector3> Viewpoint { get; }

		IPrimaryState<Vector3> PointOfInterest { get; }
	}

	/// <summary>
	/// A slab through a volume (SPR): thickness, crosshair and derived images.
	/// </summary>
	public interface IContextSpr : IContextIp, IContext3d
	{
		IPrimaryState<double> SlabThicknessMm { get; }

		IReadOnlyState<double> SlabThicknessSensitivity { get; }

		IReadOnlyState<double> MaximumSlabThickness { get; }

		IReadOnlyState<CrosshairLength> CrosshairLength { get; }

		IReadOnlyState<bool> AutomaticallyCreateDerivedImages { get; }

		IPrimaryState<CrosshairLength?> ModeRequestedCrosshairLength { get; }

		IPrimaryState<CrosshairLength?> ToolRequestedCrosshairLength { get; }
	}

	/// <summary>
	/// An SPR slab in one of the three orthogonal orientations (MPR).
	/// </summary>
	public interface IContextMpr : IContextSpr
	{
		IPrimaryState<Orientation> PrimaryOrientation { get; }
	}

	/// <summary>
	/// Annotations in a view: permissions, styles, spine labels and measurement settings.
	/// </summary>
	public interface IContextAnnotation
	{
		bool IsTemporaryForced(AnnotationOperations temporaryAllowedOperation);

		IContextAnnotationStyle ContextAnnotationStyle { get; }

		IReadOnlyState<AnnotationMeasurementUnits> MeasurementUnits { get; }

		IReadOnlyState<int> MeasurementPrecision { get; }

		IReadWriteState<AnnotationMode> AnnotationPermissions { get; }

		IReadOnlyState<bool> AutosaveAnnotationForAlreadyReportedStudiesOnCloseStudy { get; }

		IReadOnlyState<int> AnnotationHandleRadius { get; }

		IReadOnlyState<int> DefaultCalloutDistance { get; }

		IReadOnlyState<AnnotationCursorSetting> AnnotationCursor { get; }

		AnnotationPlacementContext AnnotationPlacementContext { get; }

		IPrimaryState<Matrix44> PatientToSecondaryCaptureTransform { get; }

		IPrimaryState<ImmutableCollection<Guid>> VisibleAnnotationIds { get; }

		IContextSpineLabel ContextSpineLabel { get; }
	}

	/// <summary>
	/// The text overlays and indicators drawn over a view.
	/// </summary>
	public interface IContextTextOverlay
	{
		IReadOnlyState<ScaleEdge> ScaleEdge { get; }

		IReadOnlyState<bool> ShowScaleIndicatorOverlay { get; }

		IReadOnlyState<bool> ShowMGNavigationIndicator { get; }

		IReadOnlyState<bool> ShowAnnotationOverlay { get; }

		IReadOnlyState<TextOverlaysMode> TextMode { get; }

		IReadOnlyState<string> FontName { get; }

		IReadOnlyState<int> MaxFontSize { get; }

		IReadOnlyState<int> MinFontSize { get; }

		IReadOnlyState<int> ViewportSizeFull { get; }

		IReadOnlyState<int> ViewportSizeMinimum { get; }

		IReadOnlyState<double> ViewportPercentage { get; }

		IReadOnlyState<double> OrientationPercentage { get; }

		IReadOnlyState<Color> TextOverlaysColor { get; }

		IReadOnlyState<ImmutableCollection<KeyValuePair<TextOverlaysPosition, TextOverlaysFontSizeMinMax>>> TextOverlaysFontSizeInfo { get; }

		IReadOnlyState<TextOverlaysFontSizeMinMax> OrientationFontSizeInfo { get; }

		IReadOnlyState<string> OrientationFontName { get; }
	}

	/// <summary>
	/// Power scrolling through a view's slices.
	/// </summary>
	public interface IContextPowerScroll
	{
		IReadOnlyState<bool> ScrollEnable { get; }

		IReadOnlyState<ScrollMode> ScrollMode { get; }

		IReadOnlyState<ScrollInteractionMode> ScrollInteractionMode { get; }

		IReadOnlyState<ScrollDirection> ScrollInteractionDirection { get; }

		IReadOnlyState<int> ScrollSpeedRegion { get; }
	}

	/// <summary>
	/// An MPR view context.
	/// </summary>
	public interface IViewContextMpr : IViewContext, IContextMpr, IContextCommon, IContextViewport, IContextAnnotation, IContextTextOverlay, IContextPowerScroll
	{
	}

	/// <summary>
	/// A volume rendering (VR) view context.
	/// </summary>
	public interface IViewContextVR : IViewContext, IContextVR, IContextCommon, IContextViewport, IContextAnnotation, IContextTextOverlay
	{
		IPrimaryState<bool> ShowBodyDomainOnly { get; }

		IPrimaryState<ImmutableCollection<UserSculptAction>> UserSculptDomain { get; }
	}
}
