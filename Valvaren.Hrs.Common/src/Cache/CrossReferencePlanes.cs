using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.Framework.Cache;
using System;
using System.Collections.Generic;

namespace Valvaren.Hrs.Common.Cache
{
    /// <summary>
    /// This class, used in classic MPR view, represents a cache of three view planes
    /// localized in the Patient Coordinate System.
    /// These planes are a main resulting plane in the view intersected
    /// by two additional planes representing the limits of the 3d volume
    /// in direction perpendicular to the main view plane.
    /// In other words given a plane, the three additional planes can be thought
    /// of as rectangles determining a volume along a perpendicular direction to
    /// the given view plane.
    /// As the volume approaches the viewing plane, the rectangular shape of the
    /// included 3D volume is reduced
    /// </summary>
    public class CrossReferencePlanes : SimpleDerivedStateCache<ImmutableCollection<PatientSpacePlane>>
    {
        /// <summary>
        /// Represents an empty list or planes in case of invalid inputs
        /// </summary>
        public static readonly ImmutableCollection<PatientSpacePlane> EmptyPlanes = new ImmutableCollection<PatientSpacePlane>(
                new PatientSpacePlane[] { null, null, null });

        #region Inputs:

        // annotation description from the source of the view plane
        private IReadOnlyState<string> _sequenceDescription;

        // The plane to cross-reference
        private IReadOnlyState<AnnotationPlane?> _viewPlane;

        // The volume containing this viewer
        private IReadOnlyState<IVolume3d> _selectedVolume;

        // The volume limits in current Volume Space
        private IReadOnlyState<VolumeProperties> _volumeProperties;

        // The matrix to convert from Patient space to selected Volume Space
        private IReadOnlyState<Matrix44> _patientToVolume;

        // The matrix to convert from Volume space to current View space
        private IReadOnlyState<Matrix44> _volumeToView;

        // The matrix to convert from Patient space to current View space
        private IReadOnlyState<Matrix44> _patientToView;

        #endregion

        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="selectedVolume">The volume containing this viewer</param>
        /// <param name="volumeProperties">The volume limits in current Volume Space</param>
        /// <param name="viewPlane">The plane to cross-reference</param>
        /// <param name="patientToVolume">The matrix to convert from Patient to current Volume space</param>
        /// <param name="volumeToView">The matrix to convert from Volume to current View space</param>
        /// <param name="patientToView">The matrix to convert from Patient to current View space</param>
        /// <param name="sequenceDescription">Cached plane annotation description from the source of view plane</param>
        public CrossReferencePlanes(
            IReadOnlyState<IVolume3d> selectedVolume,
            IReadOnlyState<VolumeProperties> volumeProperties,
            IReadOnlyState<AnnotationPlane?> viewPlane,
            IReadOnlyState<Matrix44> patientToVolume,
            IReadOnlyState<Matrix44> volumeToView,
            IReadOnlyState<Matrix44> patientToView,
            IReadOnlyState<string> sequenceDescription
            )
        {
            if (selectedVolume == null)
            {
                throw new ArgumentNullException("selectedVolume");
            }
            if (volumeProperties == null)
            {
                throw new ArgumentNullException("volumeProperties");
            }
            if (viewPlane == null)
            {
                throw new ArgumentNullException("viewPlane");
            }
            if (patientToVolume == null)
            {
                throw new ArgumentNullException("patientToVolume");
            }
            if (volumeToView == null)
            {
                throw new ArgumentNullException("volumeToView");
            }
            if (patientToView == null)
            {
                throw new ArgumentNullException("patientToView");
            }
            if (sequenceDescription == null)
            {
                throw new ArgumentNullException("sequenceDescription");
            }

            _selectedVolume = selectedVolume;
            _volumeProperties = volumeProperties;
            _viewPlane = viewPlane;
            _patientToVolume = patientToVolume;
            _volumeToView = volumeToView;
            _patientToView = patientToView;
            _sequenceDescription = sequenceDescription;

            // Each input is registered by name so a change to any of them marks the planes stale;
            // the names must stay unique within this cache.
            AcceptInput("SelectedVolume", _selectedVolume);
            AcceptInput("VolumeProperties", _volumeProperties);
            AcceptInput("ViewPlane", _viewPlane);
            AcceptInput("PatientToVolume", _patientToVolume);
            AcceptInput("VolumeToView", _volumeToView);
            AcceptInput("PatientToView", _patientToView);
            AcceptInput("SequenceDescription", _sequenceDescription);
        }

        /// <summary>
        /// DoComputation implementation
        /// </summary>
        protected override ImmutableCollection<PatientSpacePlane> DoComputation()
        {
            var volume = _selectedVolume.Value;
            var viewPlane = _viewPlane.Value;
            // A null volume, a volume without a frame of reference or a null view plane gives
            // EmptyPlanes rather than an exception, so callers always get exactly three entries.
            if (volume != null &&
                volume.FrameOfReference != null &&
                viewPlane != null)
            {
                var forOfRef = volume.FrameOfReference;

                // View Plane in Patient space:
                AnnotationPlane plane = viewPlane.Value;

                // The two limit planes are the volume ends nearest and farthest along the view
                // normal, in that order.
                List<AnnotationPlane> limits = GetLimitPlanes(plane);

                // Limit Planes and View Plane are returned in Patient Space
                return new ImmutableCollection<PatientSpacePlane>(new []
                    {
                        new PatientSpacePlane(forOfRef, limits[0], null),
                        new PatientSpacePlane(forOfRef, plane, _sequenceDescription.Value),
                        new PatientSpacePlane(forOfRef, limits[1], null)
                    });
            }

            // Default Cross Reference Value for this Hosting in case of invalid inputs:
            return EmptyPlanes;
        }

        /// <summary>
        /// TryDoComputationInvalidInputs implementation
        /// </summary>
        protected override bool TryDoComputationInvalidInputs(out ImmutableCollection<PatientSpacePlane> value)
        {
            // Default Cross Reference Value for this Hosting in case of invalid inputs:
            value = EmptyPlanes;
            // Returning true means invalid inputs still yield a value, the three-null collection,
            // instead of leaving the cache without one.
            return true;
        }

        #region Private methods

        /// <summary>
        /// Builds two planes parallel to the view plane, sharing its axes and size, that pass
        /// through the volume corners with the smallest and largest signed distance to it.
        /// </summary>
        private List<AnnotationPlane> GetLimitPlanes(AnnotationPlane annotationViewPlaneInPatient)
        {
            // Matrix to convert positions from Patient to current Volume space
            var p2v = _patientToVolume.Value;

            // Matrix to convert positions from current Volume to current View space
            var v2w = _volumeToView.Value;

            // Matrix to convert positions from current  View to Patient space
            var w2l = _patientToView.Value.Invert();

            // Matrix to convert positions from Patient to current View space
            var l2w = _patientToView.Value;

            // The bounds of the volume are read in volume space, so they are transformed with the
            // volume-to-view matrix, not the patient-to-view one.
            var proj = _volumeProperties.Value;

            #region Compute ViewPlane in Volume space:

            // Compute the View Plane Normal in Volume space:
            Vector3 viewPlaneNormalInVolume = p2v.Transform33(annotationViewPlaneInPatient.Normal).Normalize();

            // Create the View Plane in Volume space:
            Plane viewPlaneInVolume = new Plane(viewPlaneNormalInVolume, p2v.Transform(annotationViewPlaneInPatient.Origin));

            #endregion

            #region Compute ImageSize:

            // Find size of rectangular area in view space that contains clipped intersections
            // Use the Volume Limits in current Volume space:
            Bounds3 bounds = proj.VolumeBoundsInVolumeSpace;

            // This List will contain the distance from the corner of the bounds to the view plane in volume
            // and the corner in view space
            List<KeyValuePair<double, Vector3>> vertices = new List<KeyValuePair<double, Vector3>>();

            // Find Corners that maximize the volume
            foreach (Vector3 corner in bounds.Nodes())
            {
                //Compute the distance of this corner to the view plane in Volume Space
                double d = viewPlaneInVolume.SignedDistanceTo(corner);

                //Store the signed distance of this point to the plane and the corner in View space
                vertices.Add(new KeyValuePair<double, Vector3>(d, v2w.Transform(corner)));
            }

            //Find extreme X and Y coordinates in view space of the points clipped to the plane
            double minX = vertices[0].Value.X, maxX = vertices[0].Value.X;
            // The box has eight corners, so the first one always exists and seeds the minimum and
            // maximum.
            double minY = vertices[0].Value.Y, maxY = vertices[0].Value.Y;

            // The X and Y extent of all projected corners gives the 2D rectangle in view space
            // that covers the whole volume; Z is ignored here.
            for (int i = 1; i < vertices.Count; i++)
            {
                Vector3 pt = vertices[i].Value;
                minX = Math.Min(minX, pt.X);
                maxX = Math.Max(maxX, pt.X);
                minY = Math.Min(minY, pt.Y);
                maxY = Math.Max(maxY, pt.Y);
            }

            //Compute the extreme points of the clipped volume in View space:
            Vector3 horizontalVectorInView = new Vector3(maxX - minX, 0.0, 0.0);
            // For example corners spanning X from -40 to 60 give a horizontal extent vector of
            // (100, 0, 0).
            Vector3 verticalVectorInView = new Vector3(0.0, maxY - minY, 0.0);
            #endregion

            #region Compute Axes and Image Size
            // Compute ImageSize in mm from these points transformed from View to Patient space:
            double imageSizeX = w2l.Transform33(horizontalVectorInView).Magnitude();
            // Only the 3x3 part is applied, so the extents are converted as directions; their
            // lengths become the image size in patient units.
            double imageSizeY = w2l.Transform33(verticalVectorInView).Magnitude();

            // Compute X and Y axis in Patient coordinates. AnnotationPlane class normalizes them:
            Vector3 desiredXAxis = new Vector3(1, 0, 0);
            Vector3 desiredYAxis = new Vector3(0, 1, 0);
            Vector3 xAxisInPatient = w2l.Transform33(desiredXAxis);
            // The view X and Y unit axes are mapped back to patient space; AnnotationPlane
            // normalizes them, so any scale in the matrix does not matter.
            Vector3 yAxisInPatient = w2l.Transform33(desiredYAxis);
            #endregion

            // Compute the minimum corner of the clipped area in view space and convert it to Patient space.
            // This point is in the Main View intersection plane:
            AnnotationPlane limitsPlaneInPatient = new AnnotationPlane(
                    xAxisInPatient, yAxisInPatient, w2l.Transform(new Vector3(minX, minY, 0))
                    , new Size2(imageSizeX, imageSizeY));

            // Sort by signed distance
            vertices.Sort((first, second) => first.Key.CompareTo(second.Key));

            // Clone the crosshair position for the two limit planes
            // because we want all planes at the same position.
            // Then move each one to its position in volume.
            return new List<AnnotationPlane>() { GetEndPlane(w2l, l2w, vertices[0].Value, limitsPlaneInPatient)
                                               , GetEndPlane(w2l, l2w, vertices[vertices.Count - 1].Value, limitsPlaneInPatient) };
        }

        /// <summary>
        /// Moves the given plane along the view Z axis to the depth of the given corner while
        /// keeping its view X and Y, axes and image size.
        /// </summary>
        private static AnnotationPlane GetEndPlane(Matrix44 viewToPatient, Matrix44 patientToView,
                                                   Vector3 cornerInView, AnnotationPlane planeInPatient)
        {
            Vector3 planeOriginInView = patientToView.Transform(planeInPatient.Origin);
            // Only Z changes, so both end planes stay aligned with the main plane when seen from
            // the view.
            Vector3 originPlaneLimitPlaneInPatient = viewToPatient.Transform(planeOriginInView.WithZ(cornerInView.Z));

            return new AnnotationPlane(
                planeInPatient.XAxis,
                planeInPatient.YAxis,
                originPlaneLimitPlaneInPatient,
                planeInPatient.ImageSize);
        }
        #endregion
    }
}
