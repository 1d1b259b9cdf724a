/*
 * A value key that pairs a clinical logic instance id with a group id. Equals, both operators and
 * the hash compare both Guids, so two keys match only when both parts match.
 */
using System;

namespace Valvaren.Hrs
{
    /// <summary>
    /// Names a group of linked views across clinical logic instances: the clinical logic instance
    /// and the group within it.
    /// </summary>
    public struct UniqueGroupId : IEquatable<UniqueGroupId>
    {
        /// <summary>
        /// Chaining to this() zero-initialises the struct, which older C# versions require before
        /// auto-properties can be assigned in a struct constructor.
        /// </summary>
        public UniqueGroupId(Guid clinicalLogicInstanceId, Guid groupId)
            : this()
        {
            ClinicalLogicInstanceId = clinicalLogicInstanceId;
            GroupId = groupId;
        }

        public Guid ClinicalLogicInstanceId { get; private set; }

        public Guid GroupId { get; private set; }

        public bool Equals(UniqueGroupId other)
        {
            return ClinicalLogicInstanceId == other.ClinicalLogicInstanceId && GroupId == other.GroupId;
        }

        public override bool Equals(object obj)
        {
            // The is check is false for null and for any other boxed type, so the cast never
            // throws.
            return obj is UniqueGroupId && Equals((UniqueGroupId)obj);
        }

        public override int GetHashCode()
        {
            // The factor 31 keeps equal ids from cancelling out: X ^ X would give 0 for every such
            // pair, but X ^ 31X does not.
            return ClinicalLogicInstanceId.GetHashCode() ^ (GroupId.GetHashCode() * 31);
        }

        public static bool operator ==(UniqueGroupId lhs, UniqueGroupId rhs)
        {
            return lhs.Equals(rhs);
        }

        public static bool operator !=(UniqueGroupId lhs, UniqueGroupId rhs)
        {
            return !lhs.Equals(rhs);
        }
    }
}
