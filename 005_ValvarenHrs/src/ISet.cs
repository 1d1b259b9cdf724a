/*
 * Set contract adding cloning, bulk add and remove, set algebra and indexed reads. Inside the
 * Valvaren.Hrs namespace, ISet<T> resolves to this interface even where System.Collections.Generic
 * is imported.
 */
using System;
using System.Collections.Generic;

namespace Valvaren.Hrs
{
    public interface ISet<T> : ICollection<T>, IEquatable<ISet<T>>
    {
        ISet<T> Clone();

        void AddRange(IEnumerable<T> collection);
        void RemoveRange(IEnumerable<T> collection);

        ISet<T> Intersection(IEnumerable<T> enumerable);
        ISet<T> Union(IEnumerable<T> enumerable);
        ISet<T> SetDifference(IEnumerable<T> enumerable);

        T this[int index] { get; }
    }
}
