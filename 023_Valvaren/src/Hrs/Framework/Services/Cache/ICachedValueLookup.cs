/*
 * Declares a try-get lookup of a cached value keyed by a ComputedStateInputTuple.
 */
namespace Valvaren.Hrs.Framework.Services.Cache
{
    public interface ICachedValueLookup<TValue>
    {
        bool TryGetValue(ComputedStateInputTuple valueInputs, out TValue value);
    }
}
