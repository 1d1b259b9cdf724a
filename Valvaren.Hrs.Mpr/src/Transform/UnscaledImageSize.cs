/*
 * Computes a 2D image size from the patient-space extent of a volume's bounds, picking two of the
 * three extents according to the primary orientation. The primary orientation and the volume
 * properties are registered as inputs, and DoComputation reads both. The base corner of the bounds
 * is mapped with Transform, the three edge offsets are mapped with Transform33, and the seven
 * other corners are built by adding those offsets to the base. A running minimum and maximum over
 * all eight corners gives an axis-aligned box, and the box's side lengths supply the size.
 */
using System;
using Valvaren.Hrs.Framework.Cache;

namespace Valvaren.Hrs.Mpr.Transform {
    public class UnscaledImageSize : SimpleDerivedStateCache<Size2> {
        private readonly IReadOnlyState<Orientation> _primaryOrientation;
        private readonly IReadOnlyState<VolumeProperties> _volumeProperties;

        public UnscaledImageSize(
            IReadOnlyState<Orientation> primaryOrientation,
            IReadOnlyState<VolumeProperties> volumeProperties) {
            if (primaryOrientation == null) {
                throw new ArgumentNullException("primaryOrientation");
            }

            if (volumeProperties == null) {
                throw new ArgumentNullException("volumeProperties");
            }

            _primaryOrientation = primaryOrientation;
            _volumeProperties = volumeProperties;

            AcceptInput("PrimaryOrientation", _primaryOrientation);
            AcceptInput("VolumeProperties", _volumeProperties);
        }

        protected override Size2 DoComputation() {
            Matrix44 volumeToPatientTransform = _volumeProperties.Value.VolumeToPatientTransform;

            // The TopLeftFront corner is the base, and the bounds' dimensions are added to it
            // along the positive volume axes.
            Vector3 originalVolumeBoundsPoi = _volumeProperties.Value.VolumeBoundsInVolumeSpace.GetCorner(CubeCorner.TopLeftFront);
            Vector3 originalVolumeBoundsDimensions = _volumeProperties.Value.VolumeBoundsInVolumeSpace.Dimensions;

            // Each edge is mapped on its own, so a rotated volume yields edges that are no longer
            // aligned with the patient axes.
            Vector3 xFromOriginalVolumeBoundsPoi = volumeToPatientTransform.Transform33(new Vector3(originalVolumeBoundsDimensions.X, 0, 0));
            Vector3 yFromOriginalVolumeBoundsPoi = volumeToPatientTransform.Transform33(new Vector3(0, originalVolumeBoundsDimensions.Y, 0));
            Vector3 zFromOriginalVolumeBoundsPoi = volumeToPatientTransform.Transform33(new Vector3(0, 0, originalVolumeBoundsDimensions.Z));

            Vector3 originalVolumeBoundsPoiInPatient = volumeToPatientTransform.Transform(originalVolumeBoundsPoi);

            Vector3[] boundsCorners = new[] {
                originalVolumeBoundsPoiInPatient + xFromOriginalVolumeBoundsPoi,
                originalVolumeBoundsPoiInPatient + yFromOriginalVolumeBoundsPoi,
                originalVolumeBoundsPoiInPatient + zFromOriginalVolumeBoundsPoi,
                originalVolumeBoundsPoiInPatient + xFromOriginalVolumeBoundsPoi + yFromOriginalVolumeBoundsPoi,
                originalVolumeBoundsPoiInPatient + xFromOriginalVolumeBoundsPoi + zFromOriginalVolumeBoundsPoi,
                originalVolumeBoundsPoiInPatient + yFromOriginalVolumeBoundsPoi + zFromOriginalVolumeBoundsPoi,
                originalVolumeBoundsPoiInPatient + xFromOriginalVolumeBoundsPoi + yFromOriginalVolumeBoundsPoi + zFromOriginalVolumeBoundsPoi
            };

            // Both extremes start at the base corner, which is the eighth corner and is absent
            // from the array.
            Vector3 maxCorner = originalVolumeBoundsPoiInPatient;
            Vector3 minCorner = originalVolumeBoundsPoiInPatient;

            foreach (Vector3 boundsCorner in boundsCorners) {
                if (maxCorner.X < boundsCorner.X) {
                    maxCorner = new Vector3(boundsCorner.X, maxCorner.Y, maxCorner.Z);
                }

                if (maxCorner.Y < boundsCorner.Y) {
                    maxCorner = new Vector3(maxCorner.X, boundsCorner.Y, maxCorner.Z);
                }

                if (maxCorner.Z < boundsCorner.Z) {
                    maxCorner = new Vector3(maxCorner.X, maxCorner.Y, boundsCorner.Z);
                }

                if (minCorner.X > boundsCorner.X) {
                    minCorner = new Vector3(boundsCorner.X, minCorner.Y, minCorner.Z);
                }

                if (minCorner.Y > boundsCorner.Y) {
                    minCorner = new Vector3(minCorner.X, boundsCorner.Y, minCorner.Z);
                }

                if (minCorner.Z > boundsCorner.Z) {
                    minCorner = new Vector3(minCorner.X, minCorner.Y, boundsCorner.Z);
                }
            }

            // Each component is the full patient-space extent along that axis. For example, a 100
            // by 100 by 50 box rotated 45 degrees about Z gives about 141.4 by 141.4 by 50.
            Vector3 patientToViewTransDim = new Vector3(maxCorner.X - minCorner.X, maxCorner.Y - minCorner.Y, maxCorner.Z - minCorner.Z);

            patientToViewTransDim =
                new Vector3(
                    Math.Abs(patientToViewTransDim.X),
                    Math.Abs(patientToViewTransDim.Y),
                    Math.Abs(patientToViewTransDim.Z));

            // Axial uses X by Y, Coronal uses X by Z, Sagittal uses Y by Z. For example, a 300
            // by 200 by 100 mm extent gives 300 by 200 for Axial and 200 by 100 for
            // Sagittal.
            switch (_primaryOrientation.Value) {
                case Orientation.Axial:
                    return new Size2(patientToViewTransDim.X, patientToViewTransDim.Y);
                case Orientation.Coronal:
                    return new Size2(patientToViewTransDim.X, patientToViewTransDim.Z);
                case Orientation.Sagittal:
                    return new Size2(patientToViewTransDim.Y, patientToViewTransDim.Z);
                default:
                    // Any Orientation value other than the three handled above throws instead of
                    // returning a size.
                    throw new InvalidOperationException("Unknown Orientation: " + _primaryOrientation.Value);
            }
        }
    }
}
