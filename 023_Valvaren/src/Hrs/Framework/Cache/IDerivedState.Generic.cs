using Valvaren.Hrs.Framework.Primitives;

namespace Valvaren.Hrs.Framework.Cache
{
    /// <summary>
    /// A derived state whose value, of type <typeparamref name="TValue"/>, can be read at any of its
    /// resolutions; reading brings the resolution up to date first.
    /// </summary>
    public interface IDerivedState<TValue> : IDerivedState, IInvalidatingReadOnlyState<TValue>, IMultiResolutionReadOnlyState<TValue>
    {
        /// <summary>
        /// Throws InvalidDerivedStateException when the value cannot be produced.
        /// </summary>
        TValue GetValueForResolution(Resolution resolution);

        bool TryGetValueForResolution(Resolution resolution, out TValue value);
    }
}
