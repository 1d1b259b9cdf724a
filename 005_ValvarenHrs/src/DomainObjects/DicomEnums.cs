using System.Runtime.Serialization;

namespace Valvaren.Hrs.DomainObjects
{
    /// <summary>
    /// DICOM Photometric Interpretation (0028,0004) of the pixel data.
    /// </summary>
    [DataContract(Name = "PhotometricInterpretation", Namespace = "http://schemas.vendor.example/Valvaren.Hrs/2009/08")]
    public enum PhotometricInterpretation
    {
        [EnumMember]
        Monochrome1,

        [EnumMember]
        Monochrome2,

        [EnumMember]
        Rgb
    }

    /// <summary>
    /// DICOM Pixel Representation (0028,0103): unsigned (0) or two's complement signed (1).
    /// </summary>
    [DataContract(Name = "PixelRepresentation", Namespace = "http://schemas.vendor.example/Valvaren.Hrs/2009/08")]
    public enum PixelRepresentation
    {
        [EnumMember]
        Unsigned = 0,

        [EnumMember]
        Signed = 1
    }

    /// <summary>
    /// DICOM Planar Configuration (0028,0006): colour samples interleaved per pixel (0) or one
    /// plane per colour (1).
    /// </summary>
    [DataContract(Name = "PlanarConfiguration", Namespace = "http://schemas.vendor.example/Valvaren.Hrs/2009/08")]
    public enum PlanarConfiguration
    {
        [EnumMember]
        Interleaved = 0,

        [EnumMember]
        Planar = 1
    }

    /// <summary>
    /// The private DICOM attributes an image can be asked for through TryGetDicomAttribute.
    /// </summary>
    public enum DicomAttributeType
    {
        ForDerivedImageCreation,
        KeyViewState,
        ViewLabel,
        VolumeImageIds
    }
}
