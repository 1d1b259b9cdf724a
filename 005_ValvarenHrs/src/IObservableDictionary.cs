using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Valvaren.Hrs
{
    /// <summary>
    /// A dictionary that tells its listeners of every change to its contents.
    /// </summary>
    public interface IObservableDictionary<TKey, TValue> : IDictionary<TKey, TValue>, INotifyCollectionChanged, INotifyPropertyChanged
    {
        /// <summary>
        /// Replaces the whole contents with the items, with one notification.
        /// </summary>
        void ReplaceAll(IEnumerable<KeyValuePair<TKey, TValue>> items);
    }
}
