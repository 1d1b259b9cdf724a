/*
 * Snapshot of a VR view's key state (rotation, zoom, pan, display type, clipping, body-only flag,
 * intensity transform and sculpt actions), stored under a data contract for serialization.
 * CanReuse decides whether a previous snapshot matches: it first requires near-parallel view
 * directions, then equal values for every other captured field. Deserialization fills a missing
 * sculpt list with an empty collection, so comparisons do not meet a null list.
 */
using Valvaren.Hrs.Common.Tools;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.PresentationModel;
using System;
using System.Runtime.Serialization;

namespace Valvaren.Hrs.VR.Model
{
	/// <summary>
	/// The contract name and namespace identify stored snapshots; changing them stops existing data
	/// from deserializing into this type.
	/// </summary>
	[DataContract(Name = "KeyViewStateVR", Namespace = "http://www.mig.vendor.example/Valvaren.Hrs/2009/08")]
	public class KeyViewStateVR : IKeyViewState, IExtensibleDataObject
	{
		#region Constructors

		/// <summary>
		/// Captures the current value of each view context state at construction time, with the
		/// originator id fixed to "1".
		/// </summary>
		public KeyViewStateVR (IViewContextVR viewContext)
			: this ("1", viewContext.Orientation.Value, viewContext.Zoom.Value, viewContext.ImagePan.Value,
                viewContext.VRDisplayType.Value, viewContext.ClippedVolumeBoundsInVolume.Value, 
                viewContext.ShowClippedVolumeBounds.Value, viewContext.ShowBodyDomainOnly.Value,
				viewContext.IntensityTransform.Value, viewContext.UserSculptDomain.Value)
		{
		}

		/// <summary>
		/// Only the intensity transform and the sculpt list are null-checked; originatorId and the
		/// other arguments are stored as given.
		/// </summary>
		public KeyViewStateVR(string originatorId, Matrix44 patientRotation, Zoom zoom, Vector3 imagePan, VRDisplayType displayType, Bounds3 clippedVolumeBounds, bool showClippedVolumeBounds, bool showBodyDomainOnly, IntensityTransform intensityTransform, ImmutableCollection<UserSculptAction> sculptDomain)
		{
            PreconditionHelper.CheckNotNull(intensityTransform, "intensityTransform");
            PreconditionHelper.CheckNotNull(sculptDomain, "sculptDomain");
            OriginatorId = originatorId;
			PatientRotation = patientRotation;
			Zoom = zoom;
			ImagePan = imagePan;
			DisplayType = displayType;
			ClippedVolumeBounds = clippedVolumeBounds;
			ShowClippedVolumeBounds = showClippedVolumeBounds;
			ShowBodyDomainOnly = showBodyDomainOnly;
			IntensityTransform = intensityTransform;
			SculptDomain = sculptDomain;
		}

		#endregion

		#region Properties

		[DataMember(Name = "OriginatorId")]
		public string OriginatorId { get; private set; }

		/// <summary>
		/// The serialized member name differs from the property name. The DataMember name, not the
		/// property name, must stay fixed for stored data to load.
		/// </summary>
		[DataMember(Name = "PatientOrientation")]
		public Matrix44 PatientRotation { get; private set; }

		[DataMember(Name = "Zoom")]
		public Zoom Zoom { get; private set; }

		[DataMember(Name = "ImagePan")]
		public Vector3 ImagePan { get; private set; }

		[DataMember(Name = "DisplayType")]
		public VRDisplayType DisplayType { get; private set; }

		[DataMember(Name = "ClippedVolumeBounds")]
		public Bounds3 ClippedVolumeBounds { get; private set; }

		[DataMember(Name = "ShowClippedVolumeBounds")]
		public bool ShowClippedVolumeBounds { get; private set; }

		[DataMember(Name = "ShowBodyDomainOnly")]
		public bool ShowBodyDomainOnly { get; private set; }

		[DataMember(Name = "IntensityTransform")]
		public IntensityTransform IntensityTransform { get; private set; }

		/// <summary>
		/// Marked optional so that data written without this member still loads. A missing value
		/// arrives as null and is replaced in OnDeserialized.
		/// </summary>
		[DataMember(Name = "PrototypeSculptDomainV1", IsRequired = false)]
		public ImmutableCollection<UserSculptAction> SculptDomain { get; private set; }

		/// <summary>
		/// Holds members unknown to this contract so they survive a deserialize-then-serialize
		/// round trip.
		/// </summary>
		public ExtensionDataObject ExtensionData { get; set; }

		#endregion

		#region Methods

		/// <summary>
		/// Returns false for anything that is not a KeyViewStateVR. Otherwise it requires matching
		/// view planes and equality of all other snapshot fields; OriginatorId and ExtensionData
		/// take no part.
		/// </summary>
		public bool CanReuse (IKeyViewState previous)
		{
			var previousView = previous as KeyViewStateVR;

			if (previousView == null) {
				return false;
			}
			var canReuse = MatchPlane (previous);

			return canReuse && Zoom == previousView.Zoom && ImagePan == previousView.ImagePan && DisplayType == previousView.DisplayType 
                && ClippedVolumeBounds == previousView.ClippedVolumeBounds && ShowClippedVolumeBounds == previousView.ShowClippedVolumeBounds
                && ShowBodyDomainOnly == previousView.ShowBodyDomainOnly 
				&& IntensityTransform.Equals(previousView.IntensityTransform) && SculptDomain.Equals(previousView.SculptDomain);
		}

		public bool MatchPlane (IKeyViewState other)
		{
			return ArePatientRotationsCoplanar (PatientRotation, other);
		}

        /// <summary>
        /// Inverts both rotations, takes each one's view look direction, and treats them as
        /// coplanar only when the angle between them is strictly below
        /// AnnotationTolerances.AngleInRadians. A non-VR state is never coplanar.
        /// </summary>
        public static bool ArePatientRotationsCoplanar(Matrix44 patientRotation, IKeyViewState keyViewState)
        {
			var vrKeyViewState = keyViewState as KeyViewStateVR;
			if (vrKeyViewState == null) {
				return false;
			}
			var thisPatientOrientationInverted = patientRotation.Invert();
			var thisLook = thisPatientOrientationInverted.GetViewLook();
			
			var patientOrientationInvertedOfOther = vrKeyViewState.PatientRotation.Invert();
			var otherLook = patientOrientationInvertedOfOther.GetViewLook();

            return thisLook.AngleInRadians(otherLook) < AnnotationTolerances.AngleInRadians;
        }

        [OnDeserialized]
		internal void OnDeserialized(StreamingContext context)
		{
			// Data contract deserialization does not run the constructor, so this is the only
			// place a missing sculpt list gets its empty default.
			if (SculptDomain == null) {
				SculptDomain = ImmutableCollection<UserSculptAction>.Empty;
			}
		}

		#endregion
	}
}
