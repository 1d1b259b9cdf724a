using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Security.Policy;
using System.Collections.Specialized;
using System.Linq;
using Valvaren.Hrs.Framework.Core;
using Valvaren.Hrs.Framework.Tools;


namespace Valvaren.Hrs.Framework.Cache
{
    /// <summary>
    /// Exposes whichever dictionary the getter returns from the state, and falls back to an empty
    /// private dictionary while that getter yields null, so reads still work and writes throw
    /// InvalidOperationException.
    /// </summary>
    public class ObservableDictionaryProxyFromStateProperty<TState, TKey, TValue> : IObservableDictionary<TKey, TValue> where TState : INotifyPropertyChanged
    {
        private long _serialNumber;
        /// <summary>
        /// Never written to here, so it stays empty; it only answers reads while there is no source
        /// dictionary.
        /// </summary>
        private readonly ObservableDictionary<TKey, TValue> _defaultDictionary = new ObservableDictionary<TKey, TValue>();
        private readonly IReadOnlyState<IObservableDictionary<TKey, TValue>> _sourceState;
        private IObservableDictionary<TKey, TValue> _proxiedValue;
        /// <summary>
        /// Kept beside _proxiedValue so every member can choose between the source and the empty
        /// fallback with a single flag test.
        /// </summary>
        private bool _proxiedValueIsNull;
        private readonly WeakPropertyChangedEventListeners _sourceStateListener = new WeakPropertyChangedEventListeners();
        /// <summary>
        /// The handlers are kept in fields because the weak listeners must get the same delegate
        /// instance on removal as on addition, and a field also keeps the delegate alive while only
        /// a weak reference points to it.
        /// </summary>
        private readonly EventHandler<PropertyChangedEventArgs> _sourceStateHandler;
        private readonly WeakPropertyChangedEventListeners _propertyListener = new WeakPropertyChangedEventListeners();
        private readonly EventHandler<PropertyChangedEventArgs> _propertyHandler;
        private readonly WeakCollectionChangedEventListeners _collectionListener = new WeakCollectionChangedEventListeners();
        private readonly EventHandler<NotifyCollectionChangedEventArgs> _collectionHandler;

        /// <summary>
        /// Initializes a new Framework.ObservableDictionaryProxyFromStateProperty~TState~TKey~TValue`.
        /// </summary>
        /// <param name="state">The state that contains the state we want to proxy.</param>
        /// <param name="getProperty">The getter to get the observable dictionary to proxy on the state.</param>
        public ObservableDictionaryProxyFromStateProperty(IReadOnlyState<TState> state,
            Func<IReadOnlyState<TState>, IObservableDictionary<TKey, TValue>> getProperty)
        {
            // Starts from a fresh serial number; every later change in this object replaces it
            // with an incremented value.
            _serialNumber = InstanceHelper.NewSerialNumber;
            _sourceState = new NotifyingObjectPropertyAdapter<IReadOnlyState<TState>, IObservableDictionary<TKey, TValue>>(state, getProperty);
            _sourceStateHandler = OnSourceStateChanged;
            // The listener is registered before the first sync below, so a change raised during
            // construction is still observed.
            _sourceStateListener.AddListener(_sourceState, _sourceStateHandler);
            _propertyHandler = OnPropertyChanged;
            _collectionHandler = OnCollectionChanged;

            // Runs the same path as a real change, so the first dictionary gets hooked, the null
            // flag is set and a Reset notice is raised; no subscriber can exist yet, so the notice
            // is lost.
            OnSourceStateChanged(this, new PropertyChangedEventArgs(""));
        }

        #region IState<IDictionary<TKey,TValue>> Members

        /// <summary>
        /// Gets the unique serialization number of the validity.
        /// </summary>
        /// <value>
        /// The serial number, it cannot be 0.
        /// </value>
        public long SerialNumber
        {
            get { return _serialNumber; }
        }

        #endregion

        #region IDictionary<TKey,TValue> Members

        /// <summary>
        /// Gets an Enumeration of Keys in this dictionary.
        /// </summary>
        /// <value>
        /// The value is a Enumeration of Keys in this dictionary.
        /// </value>
        /// <returns>
        /// Returns System.Collections.Generic.ICollection{TKey}.
        /// </returns>
        /// <exception cref="System.NotSupportedException">Thrown if the value is get, is set.</exception>
        public ICollection<TKey> Keys
        {
            // With no source this returns the keys of the empty fallback, so callers get an empty
            // collection and never a null.
            get { return _proxiedValueIsNull ? _defaultDictionary.Keys : _proxiedValue.Keys; }
        }

        /// <summary>
        /// Adds an element with the provided TKey and TValue to the DependencyObject{System.Collections.Generic.IDictionary{TKey,TValue}}.
        /// </summary>
        /// <param name="key">The object to use as the key of the element to add.</param>
        /// <param name="value">The object to use as the value of the element to add.</param>
        /// <exception cref="System.NullReferenceException">Thrown if the key cannot be null.</exception>
        /// <exception cref="System.NotSupportedException">Thrown if the value is get, is set.</exception>
        public void Add(TKey key, TValue value)
        {
            // Writes are never redirected to the fallback, because anything added there would
            // disappear once a source dictionary shows up.
            if (_proxiedValueIsNull)
            {
                throw new InvalidOperationException("The source dictionary is null.");
            }
            _proxiedValue.Add(key, value);
        }

        /// <summary>
        /// Checks if the DependencyObject{System.Collections.Generic.IDictionary{TKey,TValue}} contains an element with the provided key.
        /// </summary>
        /// <param name="key">The key value to check.</param>
        /// <returns>
        /// Returns true if the DependencyObject{System.Collections.Generic.IDictionary{TKey,TValue}} contains an element with the key; otherwise, false.
        /// </returns>
        public bool ContainsKey(TKey key)
        {
            return _proxiedValueIsNull ? _defaultDictionary.ContainsKey(key) : _proxiedValue.ContainsKey(key);
        }

        /// <summary>
        /// Removes the element with the specified key from this dictionary.
        /// </summary>
        /// <param name="key">The key of the dictionary.</param>
        /// <returns>
        /// Returns true if key was found and removed from the dictionary; otherwise, false.
        /// </returns>
        /// <exception cref="System.NullReferenceException">Thrown if the key cannot be null.</exception>
        /// <exception cref="System.NotSupportedException">Thrown if the value is get, is set.</exception>
        public bool Remove(TKey key)
        {
            if (_proxiedValueIsNull)
            {
                throw new InvalidOperationException("The source dictionary is null.");
            }
            return _proxiedValue.Remove(key);
        }

        /// <summary>
        /// Gets the value associated with the specified key.
        /// </summary>
        /// <param name="key">The key whose value to get.</param>
        /// <param name="value">When this method returns, value of the key, if the key was found; otherwise, the default value for the type of the value parameter.</param>
        /// <returns>
        /// Returns true if the object that implements System.Collections.Generic.IDictionary{TKey,TValue} contains an element with the specified key; otherwise, false.
        /// </returns>
        public bool TryGetValue(TKey key, out TValue value)
        {
            return !_proxiedValueIsNull ? _proxiedValue.TryGetValue(key, out value) : _defaultDictionary.TryGetValue(key, out value);
        }

        /// <summary>
        /// Gets an Enumeration of values in this dictionary.
        /// </summary>
        /// <value>
        /// The value is an Enumeration of values in this dictionary.
        /// </value>
        /// <returns>
        /// Returns System.Collections.Generic.ICollection{TValue}.
        /// </returns>
        /// <exception cref="System.NotSupportedException">Thrown if the value is get, is set.</exception>
        public ICollection<TValue> Values
        {
            get { return _proxiedValueIsNull ? _defaultDictionary.Values : _proxiedValue.Values; }
        }

        /// <summary>
        /// Gets or sets the element with the provided key.
        /// </summary>
        /// <param name="key">The key of the item <see cref="TKey"/>.</param>
        /// <value>
        /// The element with the provided key.
        /// </value>
        /// <returns>
        /// Returns the element with the provided key.
        /// </returns>
        /// <exception cref="System.InvalidOperationException">Thrown if the proxied dictionary is null.</exception>
        public TValue this[TKey key]
        {
            // With no source, the getter reads the empty fallback, so every key lookup fails the
            // same way it would on a dictionary that lacks the key.
            get { return _proxiedValueIsNull? _defaultDictionary[key] : _proxiedValue[key]; }
            set
            {
                if (_proxiedValueIsNull)
                {
                    throw new InvalidOperationException("The source dictionary is null.");
                }
                _proxiedValue[key] = value;
            }
        }

        #endregion

        #region ICollection<KeyValuePair<TKey,TValue>> Members

        /// <summary>
        /// Gets the count of the items in the dictionary.
        /// </summary>
        /// <value>
        /// Returns the count of the items in the dictionary.
        /// </value>
        /// <returns>
        /// Returns the count of the items in the dictionary.
        /// </returns>
        /// <exception cref="System.NotSupportedException">Thrown if the value is get, is set.</exception>
        public int Count
        {
            get { return _proxiedValueIsNull ? _defaultDictionary.Count : _proxiedValue.Count; }
        }

        /// <summary>
        /// Gets if the DependencyObject{System.Collections.Generic.IDictionary{TKey,TValue}} is read-only.
        /// </summary>
        /// <value>
        /// Returns true if the value is read-only; false otherwise.
        /// </value>
        public bool IsReadOnly
        {
            // Reports read-only while no source is present, which matches the mutators that throw
            // in that case.
            get { return _proxiedValueIsNull || _proxiedValue.IsReadOnly; }
        }

        /// <summary>
        /// Adds an item to the DependencyObject{System.Collections.Generic.IDictionary{TKey,TValue}}.
        /// </summary>
        /// <param name="item">The item to add.</param>
        /// <exception cref="System.NotSupportedException">Thrown if the value is get, is set.</exception>
        /// <exception cref="System.InvalidOperationException">Thrown if the proxied dictionary is null.</exception>
        /// <exception cref="System.NullReferenceException">Thrown if the Key of the KeyValuePair is null.</exception>
        public void Add(KeyValuePair<TKey, TValue> item)
        {
            if (_proxiedValueIsNull)
            {
                throw new InvalidOperationException("The source dictionary is null.");
            }
            _proxiedValue.Add(item);
        }

        /// <summary>
        /// Clears the DependencyObject{System.Collections.Generic.IDictionary{TKey,TValue}} dictionary.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">Thrown if the proxied dictionary is null.</exception>
        /// <exception cref="System.NotSupportedException">Thrown if the value is get, is set.</exception>
        public void Clear()
        {
            if (_proxiedValueIsNull)
            {
                throw new InvalidOperationException("The source dictionary is null.");
            }
            _proxiedValue.Clear();
        }

        /// <summary>
        /// Replaces the dictionary items with the specified items.
        /// </summary>
        /// <param name="items">The items to replace all dictionary items with. Key and Value cannot be null.</param>
        /// <exception cref="System.ArgumentNullException">Thrown if items is null.</exception>
        /// <exception cref="System.InvalidOperationException">Thrown if the proxied dictionary is null.</exception>
        public void ReplaceAll(IEnumerable<KeyValuePair<TKey, TValue>> items)
        {
            if (_proxiedValueIsNull)
            {
                throw new InvalidOperationException("The source dictionary is null.");
            }
            _proxiedValue.ReplaceAll(items);
        }

        /// <summary>
        /// Check to see if the DependencyObject{System.Collections.Generic.IDictionary{TKey,TValue}} contains the item.
        /// </summary>
        /// <param name="item">The item to check.</param>
        /// <returns>
        /// True if the item is contained in the dictionary; false otherwise.
        /// </returns>
        public bool Contains(KeyValuePair<TKey, TValue> item)
        {
            return _proxiedValueIsNull ? _defaultDictionary.Contains(item) : _proxiedValue.Contains(item);
        }

        /// <summary>
        /// Copies the items in the dictionary to an array.
        /// </summary>
        /// <param name="array">The array to copy the dictionary items to.</param>
        /// <param name="arrayIndex">The arrayIndex of the index with in the passed in array to use as a starting point for copying the dictionary items to the array.</param>
        /// <exception cref="System.ArgumentNullException">Thrown if the array is null.</exception>
        /// <exception cref="System.ArgumentOutOfRangeException">Thrown if the arrayIndex is invalid.</exception>
        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            if (_proxiedValueIsNull)
            {
                _defaultDictionary.CopyTo(array, arrayIndex);
                return;
            }

            _proxiedValue.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Remove the passed in item from the dictionary.
        /// </summary>
        /// <param name="item">The item to remove from the dictionary.</param>
        /// <returns>
        /// True if the item was successfully removed from the dictionary, else false.
        /// </returns>
        /// <exception cref="System.InvalidOperationException">Thrown if the proxied dictionary is null.</exception>
        public bool Remove(KeyValuePair<TKey, TValue> item)
        {
            if (_proxiedValueIsNull)
            {
                throw new InvalidOperationException("The source dictionary is null.");
            }
            return _proxiedValue.Remove(item);
        }

        #endregion

        #region IEnumerable<KeyValuePair<TKey,TValue>> Members

        /// <summary>
        /// Gets the Enumerator to iterate over the DependencyObject{System.Collections.Generic.IDictionary{TKey,TValue}}.
        /// </summary>
        /// <returns>
        /// Return the Enumerator to iterate over the DependencyObject{System.Collections.Generic.IDictionary{TKey,TValue}}.
        /// </returns>
        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            return _proxiedValueIsNull ? _defaultDictionary.GetEnumerator() : _proxiedValue.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _proxiedValueIsNull ? _defaultDictionary.GetEnumerator() : _proxiedValue.GetEnumerator();
        }

        #endregion

        #region IEquatable<IObservableDictionary<TKey,TValue>>  Members

        /// <summary>
        /// Returns if the passed in state is equal to this state.
        /// </summary>
        /// <param name="other">The state to compare to.</param>
        /// <returns>
        /// Returns if the passed in state is equal to this state.
        /// </returns>
        public bool Equals(IObservableDictionary<TKey, TValue> other)
        {
            // Delegates to whichever dictionary is active, so the result depends on that
            // dictionary's own equality and never on this wrapper's identity.
            return _proxiedValueIsNull ? _defaultDictionary.Equals(other) : _proxiedValue.Equals(other);
        }

        #endregion

        #region EventHandlers

        /// <summary>
        /// Moves the subscriptions off the previous dictionary and onto the new one, so edits made
        /// to a replaced dictionary stop coming through.
        /// </summary>
        private void OnSourceStateChanged(object sender, PropertyChangedEventArgs args)
        {
            var oldCollection = _proxiedValue;
            var newCollection = _sourceState.Value;

            // The null check covers the first call, where no dictionary has been proxied yet.
            if (oldCollection != null)
            {
                _propertyListener.RemoveListener(oldCollection, _propertyHandler);
                _collectionListener.RemoveListener(oldCollection, _collectionHandler);
            }

            if (newCollection != null)
            {
                _propertyListener.AddListener(newCollection, _propertyHandler);
                _collectionListener.AddListener(newCollection, _collectionHandler);
            }
            // The flag and the reference are set after the listeners change, and before any notice
            // goes out, so handlers reading this object see the new dictionary.
            _proxiedValueIsNull = newCollection == null;
            _proxiedValue = newCollection;

            // The serial number is incremented here, and OnCollectionChanged and each
            // OnPropertyChanged below increment it again, so one swap advances it five times.
            _serialNumber = InstanceHelper.IncrementSerialNumber(_serialNumber);

            // A Reset is raised because the old and new contents can't be described as single-item
            // changes.
            OnCollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            OnPropertyChanged(this, new PropertyChangedEventArgs("Count"));
            OnPropertyChanged(this, new PropertyChangedEventArgs("Keys"));
            OnPropertyChanged(this, new PropertyChangedEventArgs("Values"));
        }

        /// <summary>
        /// Also serves as the forwarding handler for the proxied dictionary; events go out with
        /// this proxy as sender in place of the source dictionary.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            _serialNumber = InstanceHelper.IncrementSerialNumber(_serialNumber);
            PropertyChanged.RaiseEvent(this, e);
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            _serialNumber = InstanceHelper.IncrementSerialNumber(_serialNumber);
            CollectionChanged.RaiseEvent(this, e);
        }
        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Event that is raised when a Property changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region INotifyCollectionChanged Members
        /// <summary>
        /// Event that is raised when the Collection changes.
        /// </summary>
        public event NotifyCollectionChangedEventHandler CollectionChanged;
        #endregion
    }
}
