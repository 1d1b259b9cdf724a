/*
 * Compares sequences by their Id alone, so two distinct sequence objects with the same Id count as
 * equal state values. Instance lazily creates one shared comparer, and the private constructor
 * allows no other.
 */
using Valvaren.Hrs.DataAccess;
using Valvaren.Hrs.DomainCommands.CacheImpl.GetAnObjectData;
using Valvaren.Hrs.DomainObjects;

namespace Valvaren.Hrs.Framework.Cache
{
    public class SequenceStateGuidEqualityComparer : StateValueEqualityComparerBase<ISequence>
    {
        private static SequenceStateGuidEqualityComparer _instance;

        public override bool Equals(ISequence x, ISequence y)
        {
            // A null on either side, including two nulls, yields false.
            return (x !=null && y!=null && x.Id == y.Id);
        }

        public override int GetHashCode(ISequence obj)
        {
            // Hashing only the Id keeps hash codes consistent with Equals.
            return obj.Id.GetHashCode();
        }

        public static SequenceStateGuidEqualityComparer Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new SequenceStateGuidEqualityComparer();
                }

                return _instance;
            }
        }

        private SequenceStateGuidEqualityComparer()
        {
        }
    }
}
