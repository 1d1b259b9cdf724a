namespace Valvaren.Hrs
{
    /// <summary>
    /// Represents editable state.
    /// </summary>
    /// <typeparam name="TValue">
    /// Type of the value managed by this object, e.g. <see cref="int"/>, <see cref="IEnumerable{Int32}"/> etc.
    /// </typeparam>
    public interface IReadWriteState<TValue> : IReadOnlyState<TValue>
    {
        /// <summary>
        /// Hides the read-only Value with a settable one; IState requires SerialNumber to rise on
        /// each change.
        /// </summary>
        new TValue Value { get; set; }
    }
}
