/*
 * Exposes a read-only state through an eagerly derived cache built from state.Derived(), and adds
 * nothing else.
 */
namespace Valvaren.Hrs.Framework.Tools
{
    using Framework.Cache;

    public class CachedReadOnlyState<TValue> : EagerDerivedState<TValue>
    {
        public CachedReadOnlyState(IReadOnlyState<TValue> state)
            : base(state.Derived())
        {
        }
    }
}
