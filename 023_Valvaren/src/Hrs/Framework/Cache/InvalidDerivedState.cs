using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Framework.Cache
{
    /// <summary>
    /// Implementing an <see cref="IInvalidatingReadOnlyState{T}"/> that is already invalid.
    /// </summary>
    public class InvalidDerivedState<TValue> : SimpleDerivedStateCache<TValue>
    {
        /// <summary>
        /// Never yields a value, so this state stays invalid for its whole lifetime.
        /// </summary>
        protected override bool TryDoComputation(out TValue value)
        {
            value = default(TValue);
            return false;
        }
    }
}
