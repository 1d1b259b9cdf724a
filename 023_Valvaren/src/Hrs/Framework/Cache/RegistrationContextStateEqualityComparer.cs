/*
 * Compares registration contexts by their frames of reference rather than by object identity, as a
 * state-value comparer. Instance lazily creates one shared comparer on first access, and the
 * private constructor allows no other.
 */
using System;
using Valvaren.Hrs.DataAccess;
using Valvaren.Hrs.DataAccess.NHibernateImpl;
using Valvaren.Hrs.DomainCommands.CacheImpl.GetAnObjectData;
using Valvaren.Hrs.DomainObjects;

namespace Valvaren.Hrs.Framework.Cache
{
    public class RegistrationContextStateEqualityComparer : StateValueEqualityComparerBase<IRegistrationContext>
    {
        private static RegistrationContextStateEqualityComparer _instance;

        private RegistrationContextStateEqualityComparer()
        {
        }

        public override bool Equals(IRegistrationContext x, IRegistrationContext y)
        {
            // A null on either side, even two nulls, gives false; otherwise the frames of
            // reference's own Equals decides.
            return (x!= null && y!=null && x.FramesOfReference.Equals(y.FramesOfReference));
        }

        public override int GetHashCode(IRegistrationContext obj)
        {
            // Hashing the same frames of reference keeps equal contexts on equal hash codes.
            return obj.FramesOfReference.GetHashCode();
        }

        public static RegistrationContextStateEqualityComparer Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new RegistrationContextStateEqualityComparer();
                }

                return _instance;
            }
        }
    }
}
