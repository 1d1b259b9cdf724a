/*
 * Holds a fixed value as an Algorithm result. This gives a lambda body with no tracked property
 * the same static ToIReadOnlyState entry point that the tracker types offer.
 */
namespace Valvaren.Hrs.LinqTracking.Internal
{
    internal class ConstantWrapper<TResult> : Algorithm<TResult>
    {
        public ConstantWrapper(TResult result)
        {
            this.Value = result;
        }

        public static IReadOnlyState<TOtherResult> ToIReadOnlyState<TSourceResult, TOtherResult>(ConstantWrapper<TSourceResult> source)
            where TSourceResult : TOtherResult
        {
            // When the wrapper already is an IReadOnlyState of the target type, it is returned as
            // is; otherwise a TrackerConverter adapts it, relying on TSourceResult deriving from
            // TOtherResult.
            return source as IReadOnlyState<TOtherResult> ?? new TrackerConverter<TSourceResult, TOtherResult>(source);
        }
    }
}
