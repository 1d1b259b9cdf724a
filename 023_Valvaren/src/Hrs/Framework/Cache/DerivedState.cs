/*
 * Gives typed read access to a derived state. Each read first asks the base update machinery to
 * bring the requested resolution up to date. It then fetches the stored value for the resolution
 * the update actually produced. Subclasses supply only that lookup, and the throwing accessors
 * wrap the Try ones.
 */
using Valvaren.Hrs.Framework.Primitives;

namespace Valvaren.Hrs.Framework.Cache
{
    public abstract class DerivedState<TValue> : DerivedStateUpdate, IDerivedState<TValue>
    {
        protected DerivedState(UpdateType updateType, Resolution defaultResolution, params Resolution[] otherValidResolutions)
            : base(updateType, defaultResolution, otherValidResolutions)
        {
        }

        #region Derived state implementation

        protected abstract bool TryGetValueInternal(Resolution resolution, out TValue value);

        #endregion

        #region Value retrieval

        public TValue GetValueForResolution(Resolution resolution)
        {
            TValue result;
            if (!TryGetValueForResolution(resolution, out result))
                throw new InvalidDerivedStateException(resolution);
            return result;
        }

        public bool TryGetValueForResolution(Resolution resolution, out TValue value)
        {
            Resolution producedResolution;

            // The update reports the resolution it produced, which can differ from the one
            // requested, so the lookup below uses producedResolution.
            StatusCode updateResult = Update(new DummyAborter(), resolution, out producedResolution);
            switch (updateResult)
            {
                // An aborted or failed update yields false and default(TValue) without reading any
                // stored value.
                case StatusCode.Aborted:
                case StatusCode.Failed:
                    value = default(TValue);
                    return false;
                default:
                    return TryGetValueInternal(producedResolution, out value);
            }
        }

        public bool TryGetValue(out TValue value)
        {
            return TryGetValueForResolution(DefaultResolution, out value);
        }

        /// <summary>
        /// Reads at DefaultResolution, throwing InvalidDerivedStateException if the update aborts
        /// or fails, or if no value is stored.
        /// </summary>
        public TValue Value
        {
            get { return GetValueForResolution(DefaultResolution); }
        }

        #endregion
    }
}
