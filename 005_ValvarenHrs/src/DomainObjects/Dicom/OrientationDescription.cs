using System.Runtime.Serialization;

namespace Valvaren.Hrs.DomainObjects.Dicom
{
    /// <summary>
    /// How a derived image's plane lies in the patient: one of the three orthogonal planes, an
    /// oblique near one of them, an arbitrary oblique, or a user-defined plane.
    /// </summary>
    [DataContract(Name = "OrientationDescription", Namespace = "http://schemas.vendor.example/Valvaren.Hrs/2009/08")]
    public enum OrientationDescription
    {
        [EnumMember]
        Axial,

        [EnumMember]
        Coronal,

        [EnumMember]
        Sagittal,

        [EnumMember]
        AxialOblique,

        [EnumMember]
        CoronalOblique,

        [EnumMember]
        SagittalOblique,

        [EnumMember]
        ArbitraryOblique,

        [EnumMember]
        UserDefined
    }
}
