/*
 * Serializable choice of arrowhead placement: at the start, the end, or both.
 */
using System.Runtime.Serialization;

namespace Valvaren.Hrs.DomainObjects.Annotations
{
    /// <summary>
    /// ArrowPosition
    /// </summary>
    [DataContract(Name="ArrowHeadPosition", Namespace="http://www.imaging.example/Valvaren.Hrs/2009/08")]
    public enum ArrowHeadPosition
    {
        /// <summary>
        /// The EnumMember values fix the serialized text even if a member is renamed.
        /// </summary>
        [EnumMember(Value="Start")]
        Start,

        [EnumMember(Value="End")]
        End,

        [EnumMember(Value="Both")]
        Both
    }
}
