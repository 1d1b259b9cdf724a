/*
 * Serializable spinal disc labels, each naming two adjacent levels from C1C2 to L6S1 and written
 * on the wire under its own name. The data contract is named DiskLabel, so serialized data uses
 * that spelling rather than the type name DiscLabel.
 */
using System.Runtime.Serialization;

namespace Valvaren.Hrs.DomainObjects.Annotations
{
    /// <summary>
    /// DiscLabel
    /// </summary>
    [DataContract(Name="DiskLabel", Namespace="http://www.imaging.example/Valvaren.Hrs/2009/08")]
    public enum DiscLabel
    {
        [EnumMember(Value="C1C2")]
        C1C2,

        [EnumMember(Value="C2C3")]
        C2C3,

        [EnumMember(Value="C3C4")]
        C3C4,

        [EnumMember(Value="C4C5")]
        C4C5,

        [EnumMember(Value="C5C6")]
        C5C6,

        [EnumMember(Value="C6C7")]
        C6C7,

        [EnumMember(Value="C7T1")]
        C7T1,

        [EnumMember(Value="T1T2")]
        T1T2,

        [EnumMember(Value="T2T3")]
        T2T3,

        [EnumMember(Value="T3T4")]
        T3T4,

        [EnumMember(Value="T4T5")]
        T4T5,

        [EnumMember(Value="T5T6")]
        T5T6,

        [EnumMember(Value="T6T7")]
        T6T7,

        [EnumMember(Value="T7T8")]
        T7T8,

        [EnumMember(Value="T8T9")]
        T8T9,

        [EnumMember(Value="T9T10")]
        T9T10,

        [EnumMember(Value="T10T11")]
        T10T11,

        [EnumMember(Value="T11T12")]
        T11T12,

        [EnumMember(Value="T12L1")]
        T12L1,

        [EnumMember(Value="L1L2")]
        L1L2,

        [EnumMember(Value="L2L3")]
        L2L3,

        [EnumMember(Value="L3L4")]
        L3L4,

        [EnumMember(Value="L4L5")]
        L4L5,

        [EnumMember(Value="L5S1")]
        L5S1,

        /// <summary>
        /// L5L6 and L6S1 are declared after L5S1. Their numeric values therefore follow it rather
        /// than falling between L4L5 and L5S1, and any ordering by value puts them last.
        /// </summary>
        [EnumMember(Value="L5L6")]
        L5L6,

        [EnumMember(Value="L6S1")]
        L6S1
    }
}
