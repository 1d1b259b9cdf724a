namespace Valvaren.Hrs
{
	/// <summary>
	/// List of available features in Intelligent Session.
	/// Specified by name to be consistent across all layers.
	/// </summary>
	/// <remarks>Need to change LicenseFeatureMapper class too.</remarks>
	public enum AvailableFeatures
	{
		/// <summary>
		/// Features are referenced by name across layers, so renaming a member breaks that mapping.
		/// </summary>
		SavePresentation,
		SaveBookmark,
		DeleteImage,
		Flag,
		MprOblique,
		MprSlab,
		MprProjection,
		SaveMprProjectionInDisplayProtocols,
		MprTriangulation,
		MprPersistantAnnotation,
		MprPersistantFlag,
		SavedDerivedView,
		ZeusDisplayProtocols,
		ADV_MAMMO_ZOOM_FIT_ANATOMY,
		ADV_MAMMO_QUADRANT_ZOOM,
		ADV_MAMMO_HISTORICAL_IMG_COMPARISON,
		ADV_MAMMO_ENHANCED_CAD_SR,
		ADV_MAMMO_B2B_PLACEMENT,
		ADV_MAMMO_BACKGROUND_AIR_SUPPRESSION,
		ADV_MAMMO_AUTO_DIM,
		SAVE_SEQORDER,
		DXV_AUTO_REFRESH,
		DXV_WEB_PATIENT_EDITOR,
		DXV_WEB_STUDY_EDITOR,
		SAVE_MONTAGE,
		SaveKeyViewInHRSD,
		ADV_MAMMO2_VIEW_DBT_SERIES,
		DBT_SLABBING,
		ADV_MAMMO2_BREAST_DENSITY,
		ADV_MAMMO2_MAGNIFYING_GLASS,
		ADV_MAMMO2_STACK_INDICATOR,
		Mpr,

		/// <summary>
		/// Kept last so its value equals the number of features; add new members before it.
		/// </summary>
		Last
	}
}
