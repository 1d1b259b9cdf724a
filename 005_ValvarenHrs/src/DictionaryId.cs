using System;
using System.Runtime.Serialization;

namespace Valvaren.Hrs
{
    /// <summary>
    /// A named key of a dictionary of ids (commands, events, modes, ...). Ids of the same kind are
    /// equal when their names are equal, so new instances of one name compare and hash alike.
    /// </summary>
    [DataContract(Namespace = MetaData.HrsNamespace)]
    public abstract class DictionaryId<T> : IEquatable<T> where T : DictionaryId<T>
    {
        protected DictionaryId(string id)
        {
            if (id == null)
            {
                throw new ArgumentNullException("id");
            }
            Id = id;
        }

        /// <summary>
        /// For deserialization and string extension; the id is set afterwards.
        /// </summary>
        protected DictionaryId()
        {
        }

        [DataMember(Name = "Id")]
        public string Id { get; private set; }

        public abstract ExtensionDataObject ExtensionData { get; set; }

        public bool Equals(T other)
        {
            return !ReferenceEquals(other, null) && other.GetType() == GetType() && string.Equals(Id, other.Id, StringComparison.Ordinal);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as T);
        }

        public override int GetHashCode()
        {
            return Id == null ? 0 : Id.GetHashCode();
        }

        public static bool operator ==(DictionaryId<T> lhs, DictionaryId<T> rhs)
        {
            return ReferenceEquals(lhs, null) ? ReferenceEquals(rhs, null) : lhs.Equals(rhs as T);
        }

        public static bool operator !=(DictionaryId<T> lhs, DictionaryId<T> rhs)
        {
            return !(lhs == rhs);
        }

        public override string ToString()
        {
            return Id;
        }
    }
}
