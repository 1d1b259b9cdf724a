using System.Runtime.Serialization;

namespace Valvaren.Hrs.DomainObjects.Annotations
{
    /// <summary>
    /// The way spine labels are handed out: from the head down, or from the foot up.
    /// </summary>
    [DataContract(Name = "SpineLabelDirection", Namespace = "http://www.imaging.example/Valvaren.Hrs/2009/08")]
    public enum SpineLabelDirection
    {
        [EnumMember]
        HeadToFoot,

        [EnumMember]
        FootToHead
    }

    /// <summary>
    /// The part of the spine a labeler starts in.
    /// </summary>
    [DataContract(Name = "SpineLabelRegion", Namespace = "http://www.imaging.example/Valvaren.Hrs/2009/08")]
    public enum SpineLabelRegion
    {
        [EnumMember]
        Cervical,

        [EnumMember]
        Thoracic,

        [EnumMember]
        Lumbar
    }
}
