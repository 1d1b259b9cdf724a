using System;
using System.Runtime.Serialization;

namespace Valvaren.Hrs
{
    /// <summary>
    /// Represents primary (editable) state, that describes a certain non-deterministic entity by some value.
    /// </summary>
    /// <typeparam name="TValue">
    /// Type of the primary or derived value managed by this object, e.g. <see cref="int"/>, <see cref="IEnumerable{Int32}"/> etc.
    /// </typeparam>
    public interface IPrimaryState<TValue> : IReadWriteState<TValue>, ICloneable, IExtensibleDataObject, IDispatcherObject
    {
        /// <summary>
        /// Represents ETL source state.
        /// Intermediate state points to 'aggregated' (previous) state 
        /// or null if state represents data from the single ETL source. 
        /// </summary>
        IPrimaryState<TValue> Source { get; set; }

        /// <summary>
        /// Determines algorithm that will be used to derive value for intermediate states from ETL sources.
        /// If not set value indicates that state is 'exhausted'.
        /// </summary>
        IReadOnlyState<TValue> Algorithm { get; set; }

        /// <summary>
        /// Deepest primary state in the state tree.
        /// </summary>
        IPrimaryState<TValue> Root { get; }
    }
}
