#pragma warning disable 1591
using System;
using System.Diagnostics.CodeAnalysis;

namespace Valvaren.Hrs
{
    /// <summary>
    /// Class that encapsulates read-only volume information. This class is deliberately immutable once constructed.
    /// </summary>
    public struct VolumeProperties : IEquatable<VolumeProperties>
    {
        /// <summary>
        /// The volumeToPatientTransform, a transform from the volume's local space to the patient's space
        /// that encodes the volume's position and orientation within the patient and the voxel orientation
        /// within the volume (derived from the volume's slice orientation)
        /// </summary>
        private Matrix44 _volumeToPatientTransform;

        /// <summary>
        /// Coordinate of the center of the volume in patient space.
        /// </summary>
        private Vector3 _volumeCenterInPatientSpace;

        /// <summary>
        /// VolumeDimensionsInPatientSpace are used to compute the volume's data orientation within the patient.
        /// </summary>
        private Vector3 _volumeDimensionsInPatientSpace;

        /// <summary>
        /// VolumeBoundsInVolumeSpace is the bounds of the Volume in volume space.
        /// </summary>
        private Bounds3 _volumeBoundsInVolumeSpace;

        /// <summary>
        /// VoxelDimensionInMM gives the voxel size in MM.
        /// </summary>
        private double _voxelDimensionInMM;

        /// <summary>
        /// volume's slice spacing. May be null.
        /// </summary>
        private Nullable<double> _sliceSpacinginMM;

        /// <summary>
        /// The smallest distance between slice boundaries for this volume.
        /// </summary>
        private double _smallestSliceSpacingInMM;

        /// <summary>
        /// Initializes a new instance of the <see cref="VolumeProperties"/> class.
        /// </summary>
        /// <param name="volumeToPatientTransform">The volume to patient transform.</param>
        /// <param name="volumeCenterInPatientSpace">The volume center in patient space.</param>
        /// <param name="volumeDimensionsInPatientSpace">The volume dimensions in patient space.</param>
        /// <param name="volumeBoundsInVolumeSpace">The volume bounds in volume space.</param>
        /// <param name="voxelDimensionMM">The voxel dimension in mm.</param>
        /// <param name="sliceSpacingInMM">The slice spacing in MM.</param>
        /// <param name="smallestSliceSpacingInMM">The smallest slice spacing in MM.</param>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "InPatient", Justification = "These are two separate words.")]
        public VolumeProperties(
            Matrix44 volumeToPatientTransform,
            Vector3 volumeCenterInPatientSpace,
            Vector3 volumeDimensionsInPatientSpace,
            Bounds3 volumeBoundsInVolumeSpace,
            double voxelDimensionMM,
            Nullable<double> sliceSpacingInMM,
            double smallestSliceSpacingInMM)
        {
            // Values are stored exactly as given, without checks, and a null slice spacing is
            // allowed. The fields are assigned only here, which keeps the value fixed after
            // construction. A default instance skips this constructor, so every member holds its
            // default and the slice spacing is null.
            this._volumeToPatientTransform = volumeToPatientTransform;
            this._volumeCenterInPatientSpace = volumeCenterInPatientSpace;
            this._volumeDimensionsInPatientSpace = volumeDimensionsInPatientSpace;
            this._volumeBoundsInVolumeSpace = volumeBoundsInVolumeSpace;
            this._voxelDimensionInMM = voxelDimensionMM;
            this._sliceSpacinginMM = sliceSpacingInMM;
            this._smallestSliceSpacingInMM = smallestSliceSpacingInMM;
        }

        /// <summary>
        /// transform from the volume's local space to the patient's space
        /// that encodes the volume's position and orientation within the patient and the voxel orientation
        /// within the volume (derived from the volume's slice orientation)
        /// </summary>
        public Matrix44 VolumeToPatientTransform
        {
            get
            {
                return this._volumeToPatientTransform;
            }
        }

        /// <summary>
        /// Coordinate of the center of the volume in patient space.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "InPatient", Justification = "These are two separate words.")]
        public Vector3 VolumeCenterInPatientSpace
        {
            get
            {
                return this._volumeCenterInPatientSpace;
            }
        }

        /// <summary>
        /// VolumeDimensionsInPatientSpace are used to compute the volume's data orientation within the patient.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "InPatient", Justification = "These are two separate words.")]
        public Vector3 VolumeDimensionsInPatientSpace
        {
            get
            {
                return this._volumeDimensionsInPatientSpace;
            }
        }

        /// <summary>
        ///  bounds of the Volume in volume space.
        /// </summary>
        public Bounds3 VolumeBoundsInVolumeSpace
        {
            get
            {
                return this._volumeBoundsInVolumeSpace;
            }
        }

        /// <summary>
        /// VoxelDimensionInMM gives the voxel size in MM.
        /// </summary>
        public double VoxelDimensionMM
        {
            get
            {
                return this._voxelDimensionInMM;
            }
        }

        /// <summary>
        /// The volume's slice spacing. May be null.
        /// </summary>
        public Nullable<double> SliceSpacingInMM
        {
            get { return this._sliceSpacinginMM; }
        }

        /// <summary>
        /// The smallest distance between slice boundaries for this volume.
        /// </summary>
        public double SmallestSliceSpacingInMM
        {
            get { return this._smallestSliceSpacingInMM; }
        }

        /// <summary>
        /// Check for equality.
        /// </summary>
        public override bool Equals(object obj)
        {
            // The type check runs first, so null or any other type returns false instead of
            // failing the unboxing cast.
            return obj is VolumeProperties && this.Equals((VolumeProperties)obj);
        }

        /// <summary>
        /// Check for equality.
        /// </summary>
        public bool Equals(VolumeProperties other)
        {
            // Doubles are compared with Equals rather than ==, so NaN matches NaN here. There is
            // no tolerance: voxel sizes of 0.5 and 0.5000001 are unequal. Two null slice spacings
            // are equal, while null and any value are not.
            return other.VolumeBoundsInVolumeSpace.Equals(this.VolumeBoundsInVolumeSpace) &&
                   other.VolumeCenterInPatientSpace.Equals(this.VolumeCenterInPatientSpace) &&
                   other.VolumeDimensionsInPatientSpace.Equals(this.VolumeDimensionsInPatientSpace) &&
                   other.VolumeToPatientTransform.Equals(this.VolumeToPatientTransform) &&
                   other.VoxelDimensionMM.Equals(this.VoxelDimensionMM) &&
                   other.SliceSpacingInMM.Equals(this.SliceSpacingInMM) &&
                   other.SmallestSliceSpacingInMM.Equals(this.SmallestSliceSpacingInMM);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        public override int GetHashCode()
        {
            // Each member hash is weighted by a distinct prime, so the same value held in
            // different fields tends to change the sum. A null slice spacing counts as 1, adding
            // 37, rather than the 0 its own hash would give. Every member used here is also
            // compared in Equals, so equal instances give equal sums. In the default unchecked
            // context the sum wraps on overflow instead of throwing.
            return 13 + (17 * this.VolumeBoundsInVolumeSpace.GetHashCode())
                      + (19 * this.VolumeCenterInPatientSpace.GetHashCode())
                      + (23 * this.VolumeDimensionsInPatientSpace.GetHashCode())
                      + (29 * this.VolumeToPatientTransform.GetHashCode())
                      + (31 * this.VoxelDimensionMM.GetHashCode())
                      + (37 * (this.SliceSpacingInMM.HasValue ? this.SliceSpacingInMM.GetHashCode() : 1))
                      + (41 * this.SmallestSliceSpacingInMM.GetHashCode());
        }

        /// <summary>
        /// Check for equality.
        /// </summary>
        public static bool operator ==(VolumeProperties properties1, VolumeProperties properties2)
        {
            // Both operands are values and can never be null, so this is the same field-by-field
            // Equals.
            return properties1.Equals(properties2);
        }

        /// <summary>
        /// Check for inequality.
        /// </summary>
        public static bool operator !=(VolumeProperties properties1, VolumeProperties properties2)
        {
            // This is the exact negation of Equals, so == and != never both hold for one pair.
            return !properties1.Equals(properties2);
        }
    }
}
