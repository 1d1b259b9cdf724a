namespace Valvaren.Hrs
{
    /// <summary>
    /// Represents non-editable state.
    /// </summary>
    /// <typeparam name="TValue">
    /// Type of the value managed by this object, e.g. <see cref="int"/>, <see cref="IEnumerable{Int32}"/> etc.
    /// </typeparam>
    public interface IReadOnlyState<out TValue> : IState
    {
        /// <summary>
        /// Declared covariant (out), so a state of a derived value type can be used where a base
        /// type is expected.
        /// </summary>
        TValue Value { get; }
    }
}
