using System.Runtime.Serialization;

namespace Valvaren.Hrs.DomainObjects.Annotations
{
    /// <summary>
    /// Where a measurement's text sits: at the start, middle (an angle's vertex) or end point, or
    /// above, below or right of the annotation. The first three keep the numbers of the settings'
    /// MeasurementPositionSetting (Start, Vertex, End).
    /// </summary>
    [DataContract(Name = "MeasurementPosition", Namespace = "http://www.imaging.example/Valvaren.Hrs/2009/08")]
    public enum MeasurementPosition
    {
        [EnumMember]
        Start = 0,

        [EnumMember]
        Middle = 1,

        [EnumMember]
        End = 2,

        [EnumMember]
        Above = 3,

        [EnumMember]
        Below = 4,

        [EnumMember]
        Right = 5
    }

    /// <summary>
    /// How a distance is drawn: a plain line, or a line with arrowheads at both ends.
    /// </summary>
    [DataContract(Name = "MeasurementStyle", Namespace = "http://www.imaging.example/Valvaren.Hrs/2009/08")]
    public enum MeasurementStyle
    {
        [EnumMember]
        Line = 0,

        [EnumMember]
        Directional = 1
    }
}
