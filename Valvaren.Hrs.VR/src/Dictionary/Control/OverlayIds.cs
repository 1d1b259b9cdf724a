/*
 * Holds the identifiers that name each overlay kind in the VR view. Each value comes from
 * Guid.NewGuid() during static initialization, so ids are unique and stable within one process but
 * change on every run. Compare them only in memory, and do not persist or exchange them.
 */
using System;

namespace Valvaren.Hrs.VR.Dictionary.Control
{
	public static class OverlayIds
	{
		public static readonly Guid LoadingProgressOverlay = Guid.NewGuid();

		public static readonly Guid Demographics = Guid.NewGuid();

		public static readonly Guid OrientationTextOverlay = Guid.NewGuid();

		public static readonly Guid RotateAboutClippedVolumeCenter = Guid.NewGuid();

		public static readonly Guid Zoom = Guid.NewGuid();

		public static readonly Guid ImagePan = Guid.NewGuid();

		public static readonly Guid VROrientation = Guid.NewGuid();

		public static readonly Guid ScrollToPoint = Guid.NewGuid();

		public static readonly Guid ClippedVolumeBounds = Guid.NewGuid();

		public static readonly Guid Annotation = Guid.NewGuid ();

		public static readonly Guid OrientationGraphicOverlay = Guid.NewGuid ();

		public static readonly Guid Segmentation = Guid.NewGuid ();

		public static readonly Guid IntensityTransform = Guid.NewGuid ();

		public static readonly Guid SculptOverlay = Guid.NewGuid();

		public static readonly Guid SegmentationAlgorithmOverlay = Guid.NewGuid();

		public static readonly Guid FlagOverlay = Guid.NewGuid();
	}
}
