/*
 * Snapshot of an SPR view's slab thickness, pan, rotation, zoom, orientation, point of interest,
 * viewpoint, projection mode and Lut. It is serialized through a data contract and compared
 * against earlier snapshots. The view-context constructor captures each state's current Value and
 * forwards it with the fixed originator id "1". CanReuse applies a tolerant multi-field match,
 * while MatchPlane compares only the point of interest.
 */
using System;
using System.Runtime.Serialization;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.PresentationModel;
namespace Valvaren.Hrs.Mpr.Model
{
    /// <summary>
    /// The contract Name and Namespace identify the serialized form, so changing them stops
    /// existing serialized data from matching this type.
    /// </summary>
    [DataContract(Name = "KeyViewStateSpr", Namespace = "http://schemas.imaging.example/Valvaren.Hrs/2009/08")]
    public class KeyViewStateSpr : IKeyViewState
    {
        /// <summary>
        /// viewContext is dereferenced in the chained call before any check runs, so passing null
        /// fails with NullReferenceException rather than ArgumentNullException.
        /// </summary>
        public KeyViewStateSpr(IViewContextSpr viewContext)
            : this("1", viewContext.SlabThicknessMm.Value, viewContext.ImagePan.Value, viewContext.ImageRotation.Value, viewContext.Zoom.Value, viewContext.Orientation.Value, viewContext.PointOfInterest.Value, viewContext.Viewpoint.Value, viewContext.ProjectionMode.Value, viewContext.Lut.Value)
        {
        }

        public KeyViewStateSpr(string originatorId, double slabThicknessMm, Vector3 imagePan, double imageRotation, Zoom zoom, Matrix44 patientOrientation, Vector3 pointOfInterest, Vector3 viewpoint, ProjectionMode projectionMode, Lut lut)
        {
            // An empty originatorId is rejected with ArgumentNullException, the same as null. Lut
            // is the only other argument checked.
            if (string.IsNullOrEmpty(originatorId))
            {
                throw new ArgumentNullException("originatorId");
            }
            if (lut == null)
            {
                throw new ArgumentNullException("lut");
            }
            OriginatorId = originatorId;
            SlabThicknessMm = slabThicknessMm;
            ImagePan = imagePan;
            ImageRotation = imageRotation;
            Zoom = zoom;
            PatientOrientation = patientOrientation;
            PointOfInterest = pointOfInterest;
            Viewpoint = viewpoint;
            ProjectionMode = projectionMode;
            Lut = lut;
        }

        /// <summary>
        /// OriginatorId has no DataMember attribute, so it is not serialized. Because
        /// DataContractSerializer does not run constructors, a deserialized instance has it null.
        /// </summary>
        public string OriginatorId { get; protected set; }

        #region Data Members

        [DataMember(Name = "SlabThicknessMm")]
        public double SlabThicknessMm { get; protected set; }

        [DataMember(Name = "ImagePan")]
        public Vector3 ImagePan { get; protected set; }

        [DataMember(Name = "ImageRotation")]
        public double ImageRotation { get; protected set; }

        [DataMember(Name = "Zoom")]
        public Zoom Zoom { get; protected set; }

        [DataMember(Name = "PatientOrientation")]
        public Matrix44 PatientOrientation { get; protected set; }

        [DataMember(Name = "PointOfInterest")]
        public Vector3 PointOfInterest { get; protected set; }

        [DataMember(Name = "Viewpoint")]
        public Vector3 Viewpoint { get; protected set; }

        [DataMember(Name = "ProjectionMode")]
        public ProjectionMode ProjectionMode { get; protected set; }

        [DataMember(Name = "Lut")]
        public Lut Lut { get; protected set; }

        #endregion

        /// <summary>
        /// Returns false for null or any type other than KeyViewStateSpr. PointOfInterest,
        /// Viewpoint, Zoom and ProjectionMode must be exactly equal. Orientation, slab thickness
        /// and pan may differ by up to Helpers.SingleEpsilon, and Lut uses Equals. ImageRotation
        /// and OriginatorId are never compared, so two snapshots that differ only in image rotation
        /// count as reusable.
        /// </summary>
        public bool CanReuse(IKeyViewState previous)
        {
            var other = previous as KeyViewStateSpr;
            if (other == null)
            {
                return false;
            }

            if (PointOfInterest == other.PointOfInterest
                && Viewpoint == other.Viewpoint
                && PatientOrientation.Equals(other.PatientOrientation, Helpers.SingleEpsilon)
                && Helpers.IsEqual(SlabThicknessMm, other.SlabThicknessMm, Helpers.SingleEpsilon)
                && ImagePan.Equals(other.ImagePan, Helpers.SingleEpsilon)
                && Zoom == other.Zoom
                && ProjectionMode == other.ProjectionMode
                && Lut.Equals(other.Lut))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Compares only PointOfInterest, using exact equality. Two snapshots with different
        /// orientations or zooms therefore still match when their points of interest are equal, and
        /// a null or non-KeyViewStateSpr argument gives false.
        /// </summary>
        public bool MatchPlane(IKeyViewState other)
        {
            var otherSpr = other as KeyViewStateSpr;
            if (otherSpr == null)
            {
                return false;
            }

            return PointOfInterest == otherSpr.PointOfInterest;
        }
    }
}
