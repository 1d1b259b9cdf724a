/*
 * Carries a secondary capture through a data contract. Every member is marked IsRequired, so
 * deserializing fails when any of them is absent from the data. Elements the contract does not
 * know are kept in ExtensionData through IExtensibleDataObject, so they are written back out on a
 * later serialization.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Valvaren.Hrs.DomainObjects.Dicom
{
    /// <summary>
    /// The Dicom information and RGB pixels of a secondary capture (a VR or IP view saved as an
    /// image), sent to the derived image service.
    /// </summary>
    [DataContract(Name = "SecondaryCaptureInfo", Namespace = "http://schemas.vendor.example/Valvaren.Hrs/2009/08")]
    public class SecondaryCaptureInfo : IExtensibleDataObject
    {
        /// <summary>
        /// Backs ExtensionData; it is not a DataMember, so it holds only what the serializer stores
        /// there.
        /// </summary>
        ExtensionDataObject _extensionDataObject;

        /// <summary>
        /// The images the capture was made from.
        /// </summary>
        [DataMember(IsRequired = true, Name = "SourceImageSequence")]
        public IEnumerable<ImageId> SourceImageSequence { get; set; }

        [DataMember(IsRequired = true, Name = "BurnedInAnnotations")]
        public bool BurnedInAnnotations { get; set; }

        [DataMember(IsRequired = true, Name = "PatientToSecondaryCaptureViewTransform")]
        public Matrix44 PatientToSecondaryCaptureViewTransform { get; set; }

        [DataMember(IsRequired = true, Name = "VRDisplayType")]
        public VRDisplayType VRDisplayType { get; set; }

        /// <summary>
        /// Under the PixelData layout, the pixel bytes come to Rows × Columns × 3: a 512 × 512
        /// capture needs 786,432 bytes.
        /// </summary>
        [DataMember(IsRequired = true, Name = "Rows")]
        public int Rows { get; set; }

        [DataMember(IsRequired = true, Name = "Columns")]
        public int Columns { get; set; }

        /// <summary>
        /// These bit counts are stored as given; nothing here checks them against each other or
        /// against PixelData.
        /// </summary>
        [DataMember(IsRequired = true, Name = "BitsAllocated")]
        public int BitsAllocated { get; set; }

        [DataMember(IsRequired = true, Name = "BitsUsed")]
        public int BitsUsed { get; set; }

        [DataMember(IsRequired = true, Name = "HighBit")]
        public int HighBit { get; set; }

        [DataMember(IsRequired = true, Name = "SamplesPerPixel")]
        public int SamplesPerPixel { get; set; }

        [DataMember(IsRequired = true, Name = "PhotometricInterpretation")]
        public PhotometricInterpretation PhotometricInterpretation { get; set; }

        [DataMember(IsRequired = true, Name = "PixelRepresentation")]
        public PixelRepresentation PixelRepresentation { get; set; }

        [DataMember(IsRequired = true, Name = "PlanarConfiguration")]
        public PlanarConfiguration PlanarConfiguration { get; set; }

        /// <summary>
        /// Interleaved RGB, one byte a sample, rows top to bottom.
        /// </summary>
        [DataMember(IsRequired = true, Name = "PixelData")]
        public byte[] PixelData { get; set; }

        /// <summary>
        /// The serializer fills this on read with unknown elements and emits them again on write.
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get { return _extensionDataObject; }
            set { _extensionDataObject = value; }
        }
    }
}
