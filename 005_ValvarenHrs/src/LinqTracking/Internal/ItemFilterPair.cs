/*
 * Pairs one collection item with the live result of a predicate for it. The predicate is called
 * once with the item and its index. Value holds the item with the predicate state's latest
 * boolean.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Valvaren.Hrs.LinqTracking.Internal
{
    internal class ItemFilterPair<T> : Algorithm<KeyValuePair<T, bool>>
    {
        private T _payload;
        private IReadOnlyState<bool> _source;

        public ItemFilterPair(T payload, int index, System.Func<T, int, IReadOnlyState<bool>> predicate)
        {
            this._payload = payload;
            this._source = predicate(payload, index);
            // The handler is attached before the initial Value is read, so the pair follows every
            // later change of the predicate state.
            this._source.PropertyChanged += this.Source_PropertyChanged;

            this.Value = new KeyValuePair<T, bool>(this._payload, this._source.Value);
        }

        public T Payload => _payload;

        private void Source_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Value is reassigned only when the boolean actually differs; events that leave the
            // result unchanged produce no new pair.
            if (this.Value.Value != this._source.Value)
            {
                this.Value = new KeyValuePair<T, bool>(this._payload, this._source.Value);
            }
        }
    }
}
