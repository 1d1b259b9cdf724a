namespace Valvaren.Hrs
{
    /// <summary>
    /// Contains read only value.
    /// </summary>
    public interface IReadOnlyValue<TValue>
    {
        /// <summary>
        /// Gets value.
        /// </summary>
        TValue Value { get; }
    }
}
