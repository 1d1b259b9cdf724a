/*
 * Serializable description of one image volume: identifiers, data size, pixel size, voxel size,
 * origin, Z extent, modality, rescale values, anatomical region, tilt and image ids. Every data
 * member is set once, by the constructor or by the data contract serializer, and exposed
 * read-only. Equality and hashing leave out ImageSizeInPixels and ExtensionData, and
 * ChangedSignificantly narrows the comparison further to a chosen subset.
 */
using IntegerSize2 = Ok.Primitives.IntegerSize2;
using System;
using System.Drawing;
using System.Runtime.Serialization;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Primitives.Update;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Framework.Primitives
{
    [DataContract(Name="VolumeInformation", Namespace="http://schemas.example/Valvaren.Hrs/2009/08")]
    public class VolumeInformation : IEquatable<VolumeInformation>, IExtensibleDataObject
    {
        /// <summary>
        /// Only modality and imageIds are checked for null. DataContractSerializer creates
        /// instances without running this constructor, so deserialized objects skip these checks.
        /// The zDepthInVoxels argument becomes ZExtentInVoxels.
        /// </summary>
        public VolumeInformation(Guid sequenceId, Int64 studyId, UInt32 imageDataSizeInKilobytes, IntegerSize2 imageSizeInPixels, Double voxelDimensionMM, Vector3 origin, Double zDepthInVoxels, Modality modality, RescaleSlopeAndIntercept rescaleSlopeAndIntercept, AnatomicalRegion anatomicalRegion, Boolean isTilted, ImmutableCollection<ImageId> imageIds)
        {
            PreconditionHelper.CheckNotNull(modality, "modality");
            PreconditionHelper.CheckNotNull(imageIds, "imageIds");

            SequenceId = sequenceId;
            StudyId = studyId;
            ImageDataSizeInKilobytes = imageDataSizeInKilobytes;
            ImageSizeInPixels = imageSizeInPixels;
            VoxelDimensionMM = voxelDimensionMM;
            Origin = origin;
            ZExtentInVoxels = zDepthInVoxels;
            Modality = modality;
            RescaleSlopeAndIntercept = rescaleSlopeAndIntercept;
            AnatomicalRegion = anatomicalRegion;
            IsTilted = isTilted;
            ImageIds = imageIds;
            // Unknown members read during deserialization are kept in ExtensionData so they
            // survive a round trip. It is not marked as a data member and takes no part in
            // equality.
            ExtensionData = null;
        }

        [DataMember(Name="SequenceId")]
        public Guid SequenceId
        {
            get;
            private set;
        }

        [DataMember(Name="StudyId")]
        public Int64 StudyId
        {
            get;
            private set;
        }

        [DataMember(Name="ImageDataSizeInKilobytes")]
        public UInt32 ImageDataSizeInKilobytes
        {
            get;
            private set;
        }

        [DataMember(Name="ImageSizeInPixels")]
        public IntegerSize2 ImageSizeInPixels
        {
            get;
            private set;
        }

        [DataMember(Name="VoxelDimensionMM")]
        public Double VoxelDimensionMM
        {
            get;
            private set;
        }

        /// <summary>
        /// Size/extent along the (non-rotated) Z axis in units of voxels
        /// </summary>
        [DataMember(Name="ZExtentInVoxels")]
        public Double ZExtentInVoxels
        {
            get;
            private set;
        }

        [DataMember(Name="Origin")]
        public Vector3 Origin
        {
            get;
            private set;
        }

        [DataMember(Name="Modality")]
        public Modality Modality
        {
            get;
            private set;
        }

        [DataMember(Name="RescaleSlopeAndIntercept")]
        public RescaleSlopeAndIntercept RescaleSlopeAndIntercept
        {
            get;
            private set;
        }

        [DataMember(Name="AnatomicalRegion")]
        public AnatomicalRegion AnatomicalRegion
        {
            get;
            private set;
        }

        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }

        [DataMember(Name="IsTilted")]
        public Boolean IsTilted
        {
            get;
            private set;
        }

        [DataMember(Name="ImageIds")]
        public ImmutableCollection<ImageId> ImageIds
        {
            get;
            private set;
        }

        public override Int32 GetHashCode()
        {
            // Covers the same fields as Equals, so equal instances hash alike; ImageSizeInPixels
            // is left out of both.
            return 13 + 17 * SequenceId.GetHashCode() + 19 * StudyId.GetHashCode() + 23 * ImageDataSizeInKilobytes.GetHashCode() + 29 * VoxelDimensionMM.GetHashCode() + 31 * Origin.GetHashCode() + 37 * ZExtentInVoxels.GetHashCode() +
                41 * Modality.GetHashCode() + 43 * RescaleSlopeAndIntercept.GetHashCode() + 53 * AnatomicalRegion.GetHashCode() + 59 * IsTilted.GetHashCode() + 61 * ImageIds.GetHashCode();
        }

        public override Boolean Equals(Object obj)
        {
            return (Equals(obj as VolumeInformation));
        }

        public Boolean Equals(VolumeInformation other)
        {
            // Each field goes through static Object.Equals, which boxes value types and treats two
            // null references as equal.
            return (other != null && Object.Equals(other.SequenceId, SequenceId) && Object.Equals(other.StudyId, StudyId) && Object.Equals(other.ImageDataSizeInKilobytes, ImageDataSizeInKilobytes) && Object.Equals(other.VoxelDimensionMM, VoxelDimensionMM) &&
                Object.Equals(other.Origin, Origin) && Object.Equals(other.ZExtentInVoxels, ZExtentInVoxels) && Object.Equals(other.Modality, Modality) && Object.Equals(other.RescaleSlopeAndIntercept, RescaleSlopeAndIntercept) && 
                Object.Equals(other.AnatomicalRegion, AnatomicalRegion) && Object.Equals(other.IsTilted, IsTilted) && Object.Equals(other.ImageIds, ImageIds));
        }

        public static bool operator ==(VolumeInformation volumeInformation1, VolumeInformation volumeInformation2)
        {
            // Static Object.Equals returns true for two nulls or the same reference and false if
            // only one is null; otherwise it calls Equals(Object).
            return Object.Equals(volumeInformation1, volumeInformation2);
        }

        public static bool operator !=(VolumeInformation volumeInformation1, VolumeInformation volumeInformation2)
        {
            return (!(volumeInformation1 == volumeInformation2));
        }

        /// <summary>
        /// other must be non-null, since its properties are read directly.
        /// </summary>
        public Boolean ChangedSignificantly(VolumeInformation other)
        {
            // The copy takes SequenceId, StudyId, data size, voxel size, modality, rescale values
            // and region from other, and keeps this instance's pixel size, origin, Z extent, tilt
            // and image ids. Comparing it with this reports true only when one of those seven
            // taken fields differs. An other that differs only in origin gives false, while one
            // with a different VoxelDimensionMM gives true.
            VolumeInformation tentativeVolumeInformation = new VolumeInformation(other.SequenceId, other.StudyId, other.ImageDataSizeInKilobytes, ImageSizeInPixels, other.VoxelDimensionMM, Origin, ZExtentInVoxels, other.Modality, other.RescaleSlopeAndIntercept, other.AnatomicalRegion, IsTilted, ImageIds);
            return (!Equals(tentativeVolumeInformation));
        }
    }
}
