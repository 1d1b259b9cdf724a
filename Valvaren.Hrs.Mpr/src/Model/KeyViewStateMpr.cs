/*
 * Holds a serializable snapshot of an MPR key view: the primary orientation, slab thickness,
 * patient orientation matrix, point of interest, projection mode and LUT, plus per-orientation
 * pan, rotation, zoom and viewpoint dictionaries. Subclasses fill these through the protected
 * setters. CanReuse rebuilds the view direction of this state and of a previous one from
 * orientation matrices and compares the two planes within annotation tolerances. It then checks
 * that the display settings match. MatchPlane compares only the planes.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Valvaren.Hrs.Common.Cache;
using Valvaren.Hrs.Common.Model;
using Valvaren.Hrs.Common.Tools;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Mpr.Tools;
using Valvaren.Hrs.PresentationModel;
using Valvaren.Hrs.PresentationModel3d.Events;

namespace Valvaren.Hrs.Mpr.Model
{
    [DataContract(Name = "KeyViewStateMpr", Namespace = "http://www.mig.synolin.com/Valvaren.Hrs/2009/08")]
    public abstract class KeyViewStateMpr : IKeyViewState
    {
        /// <summary>
        /// The dictionaries are stored by reference, not copied, so later changes the caller makes
        /// to them show through this state.
        /// </summary>
        protected KeyViewStateMpr(
            string originatorId,
            Orientation mprOrientation,
            double slabThicknessMm,
            Dictionary<Orientation, Vector3> imagePan,
            Dictionary<Orientation, double> imageRotation,
            Dictionary<Orientation, Zoom> zoom,
            Matrix44 patientOrientation,
            Vector3 pointOfInterest,
            Dictionary<Orientation, Vector3> viewpoint,
            ProjectionMode projectionMode,
            Lut lut)
        {
            OriginatorId = originatorId;
            MprOrientation = mprOrientation;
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
        /// This property has no DataMember, so the base contract does not serialize it and
        /// subclasses must persist it themselves.
        /// </summary>
        public string OriginatorId { get; protected set; }

        [DataMember(Name = "MprOrientation")]
        public Orientation MprOrientation { get; protected set; }

        [DataMember(Name = "SlabThicknessMm")]
        public double SlabThicknessMm { get; protected set; }

        [DataMember(Name = "ImagePan")]
        public Dictionary<Orientation, Vector3> ImagePan { get; protected set; }

        [DataMember(Name = "ImageRotation")]
        public Dictionary<Orientation, double> ImageRotation { get; protected set; }

        [DataMember(Name = "Zoom")]
        public Dictionary<Orientation, Zoom> Zoom { get; protected set; }
        
        [DataMember(Name = "PatientOrientation")]
        public Matrix44 PatientOrientation { get; protected set; }

        [DataMember(Name = "PointOfInterest")]
        public Vector3 PointOfInterest { get; protected set; }

        [DataMember(Name = "Viewpoint")]
        public Dictionary<Orientation, Vector3> Viewpoint { get; protected set; }

        [DataMember(Name = "ProjectionMode")]
        public ProjectionMode ProjectionMode { get; protected set; }

        [DataMember(Name = "Lut")]
        public Lut Lut { get; protected set; }

        /// <summary>
        /// A state of any other IKeyViewState type casts to null and is never reusable.
        /// </summary>
        public bool CanReuse(IKeyViewState previous)
        {
            return CanReuse(previous as KeyViewStateMpr);
        }

        private bool CanReuse(KeyViewStateMpr previous)
        {
            if (previous == null)
            {
                return false;
            }

            // Rotates the patient orientation about the point of interest; only its rotation part
            // is used below, so the result depends on orientation, not position.
            Matrix44 original =
                Matrix44.ConnectSpaces(
                    Matrix44.Translate(PointOfInterest.Negate()),
                    PatientOrientation,
                    Matrix44.Translate(PointOfInterest));

            // Chains that rotation with the standard plane for MprOrientation and the in-plane
            // image rotation. ImageRotation must hold an entry for MprOrientation, otherwise the
            // indexer throws KeyNotFoundException.
            Matrix44 finalViewOrientation = Matrix44.ConnectSpaces(
                original.RotationElements(),
                PlaneOrientation.GetPlaneOrientation(MprOrientation),
                Matrix44.RotateZ(ImageRotation[MprOrientation]));

            // Inverting the view-to-patient orientation gives the view whose look and across
            // vectors describe the displayed plane.
            Matrix44 currentView = finalViewOrientation.Invert();

           Vector3 viewLook = currentView.GetViewLook();

           Vector3 viewAcross = currentView.Transform33(TransformSpaceHelpers.ViewAcross);

           Vector3 previousPoI = previous.PointOfInterest;

            // Same construction for the previous state, using its own orientation and its rotation
            // entry.
            Matrix44 previousOriginal = Matrix44.ConnectSpaces(
                    Matrix44.Translate(previousPoI.Negate()),
                    previous.PatientOrientation,
                    Matrix44.Translate(previous.PointOfInterest));



            Matrix44 previousView = Matrix44.ConnectSpaces(
                    previousOriginal.RotationElements(),
                    PlaneOrientation.GetPlaneOrientation(previous.MprOrientation),
                    Matrix44.RotateZ(previous.ImageRotation[previous.MprOrientation])).Invert();

            Vector3 previousViewLook = previousView.GetViewLook();

            Vector3 previousViewAcross = previousView.Transform33(TransformSpaceHelpers.ViewAcross);

            // Plane match within AnnotationTolerances distance and angle limits; an identical
            // plane panned or shifted within itself still counts.
            bool arePointsCoplanar = Helpers.AreCoplanar(PointOfInterest, viewLook, viewAcross, previousPoI, previousViewLook, previousViewAcross, AnnotationTolerances.DistanceInMM, AnnotationTolerances.AngleInRadians);

            bool imagePanEqual = true;
            // A missing key in the previous state yields false rather than an exception, but this
            // state's own ImagePan must contain MprOrientation.
            if (!previous.ImagePan.ContainsKey(MprOrientation))
            {
                imagePanEqual = false;
            }
            else
            {
                imagePanEqual = ImagePan[MprOrientation].Equals(previous.ImagePan[MprOrientation], Helpers.SingleEpsilon);
            }

            bool zoomEqual = true;
            if (!previous.Zoom.ContainsKey(MprOrientation))
            {
                zoomEqual = false;
            }
            else
            {
                // Relies on the == operator of Zoom, with no tolerance, unlike pan.
                zoomEqual = (Zoom[MprOrientation] == previous.Zoom[MprOrientation]);
            }

            // Every check must pass. Slab thickness uses a tolerance, so for example 2.0 and 2.0
            // plus a rounding error still match.
            return arePointsCoplanar
                && MprOrientation.Equals(previous.MprOrientation)                
                && imagePanEqual
                && zoomEqual
                && ProjectionMode.Equals(previous.ProjectionMode)
                && Helpers.IsEqual(SlabThicknessMm, previous.SlabThicknessMm, Helpers.SingleEpsilon)
                && Lut.Equals(previous.Lut);

        }

        /// <summary>
        /// Unlike CanReuse, this ignores pan, zoom, slab, LUT and projection, and delegates to the
        /// coplanarity test on the two states.
        /// </summary>
        public bool MatchPlane(IKeyViewState other)
        {
            return MatchPlane(other as KeyViewStateMpr);
        }

        private bool MatchPlane(KeyViewStateMpr other)
        {
            if (other == null)
                return false;

            return this.IsCoplanarWith(other);
        }
    }
}
