/*
 * Names each vertebra for the annotation data contracts. Each member serializes as its own name
 * through EnumMember's Value, and its number comes from implicit numbering from zero in
 * declaration order.
 */
using System.Runtime.Serialization;

namespace Valvaren.Hrs.DomainObjects.Annotations
{
    /// <summary>
    /// VertebraLabel. C1 to S1 run in anatomical order; L6 comes after S1, with the same numbers
    /// as the settings' ConfigVertebraLabel.
    /// </summary>
    [DataContract(Name="VertebraLabel", Namespace="http://www.imaging.example/Valvaren.Hrs/2009/08")]
    public enum VertebraLabel
    {
        /// <summary>
        /// Numbering starts at 0 here, so a label's number is its position in the list: C7 is 6.
        /// </summary>
        [EnumMember(Value="C1")]
        C1,

        [EnumMember(Value="C2")]
        C2,

        [EnumMember(Value="C3")]
        C3,

        [EnumMember(Value="C4")]
        C4,

        [EnumMember(Value="C5")]
        C5,

        [EnumMember(Value="C6")]
        C6,

        [EnumMember(Value="C7")]
        C7,

        /// <summary>
        /// T1 is 7, and the thoracic labels run from 7 to 18.
        /// </summary>
        [EnumMember(Value="T1")]
        T1,

        [EnumMember(Value="T2")]
        T2,

        [EnumMember(Value="T3")]
        T3,

        [EnumMember(Value="T4")]
        T4,

        [EnumMember(Value="T5")]
        T5,

        [EnumMember(Value="T6")]
        T6,

        [EnumMember(Value="T7")]
        T7,

        [EnumMember(Value="T8")]
        T8,

        [EnumMember(Value="T9")]
        T9,

        [EnumMember(Value="T10")]
        T10,

        [EnumMember(Value="T11")]
        T11,

        [EnumMember(Value="T12")]
        T12,

        /// <summary>
        /// The lumbar labels L1 to L5 take 19 to 23.
        /// </summary>
        [EnumMember(Value="L1")]
        L1,

        [EnumMember(Value="L2")]
        L2,

        [EnumMember(Value="L3")]
        L3,

        [EnumMember(Value="L4")]
        L4,

        [EnumMember(Value="L5")]
        L5,

        [EnumMember(Value="S1")]
        S1,

        /// <summary>
        /// L6 is 25, one past S1's 24, so sorting by number puts it after the sacrum, not between
        /// L5 and S1.
        /// </summary>
        [EnumMember(Value="L6")]
        L6
    }
}
