/*
 * Combines a read-only value with resolution awareness, so a value can be fetched or tried per
 * resolution.
 */
using Valvaren.Hrs.Framework.Primitives;

namespace Valvaren.Hrs.Framework.Cache
{
	public interface IMultiResolutionReadOnlyState<TValue> : IReadOnlyState<TValue>, IMultiResolutionState
	{
		TValue GetValueForResolution(Resolution resolution);
        bool TryGetValueForResolution(Resolution resolution, out TValue value);
	}
}
