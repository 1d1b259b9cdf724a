/*
 * Wraps a view kind's string Id in a data contract type whose Equals, GetHashCode, == and != all
 * go by Id alone, so two separate instances with the same Id count as equal and can serve as
 * dictionary keys.
 */
using System;
using System.Runtime.Serialization;

namespace Valvaren.Hrs.PresentationModel
{
    /// <summary>
    /// The kind of view a socket holds, named by its Id ("AX", "VR", ...); see ViewTypes.
    /// </summary>
    [DataContract(Name = "ViewType", Namespace = MetaData.HrsNamespace)]
    public sealed class ViewType : IEquatable<ViewType>
    {
        public ViewType(string id)
        {
            Id = id;
        }

        [DataMember(Name = "Id")]
        public string Id { get; private set; }

        /// <summary>
        /// A null other gives false; two instances whose Ids are both null count as equal, since
        /// string == treats null == null as true.
        /// </summary>
        public bool Equals(ViewType other)
        {
            return !ReferenceEquals(other, null) && Id == other.Id;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ViewType);
        }

        public override int GetHashCode()
        {
            return Id == null ? 0 : Id.GetHashCode();
        }

        /// <summary>
        /// Checks lhs for null first so a null left side never calls Equals: null == null is true,
        /// and null == x is false for any non-null x.
        /// </summary>
        public static bool operator ==(ViewType lhs, ViewType rhs)
        {
            return ReferenceEquals(lhs, null) ? ReferenceEquals(rhs, null) : lhs.Equals(rhs);
        }

        public static bool operator !=(ViewType lhs, ViewType rhs)
        {
            return !(lhs == rhs);
        }

        public override string ToString()
        {
            return Id;
        }
    }
}
