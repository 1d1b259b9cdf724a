namespace Valvaren.Hrs
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;

    /// <summary>
    /// Dictionary that sends notification upon any change in contents
    /// </summary>
    /// <typeparam name="TKey">type of the dictionary keys</typeparam>
    /// <typeparam name="TValue">type of dictionary values</typeparam>
    public class ObservableDictionary<TKey, TValue> : IObservableDictionary<TKey, TValue>, IState,
                                                      IDictionary<TKey, TValue>
    {
        #region Construction/Destruction
        /// <summary>
        /// Initializes a new instance of the <see cref="ObservableDictionary&lt;TKey, TValue&gt;"/> class.
        /// </summary>
        public ObservableDictionary()
        {
            // The instance starts with a fresh serial number from InstanceHelper, which every
            // change then advances.
            _serialNumber = InstanceHelper.NewSerialNumber;
            _dictionary = new Dictionary<TKey, TValue>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ObservableDictionary&lt;TKey, TValue&gt;"/> class.
        /// </summary>
        /// <param name="comparer">object used to compare dictionary keys</param>
        public ObservableDictionary(IEqualityComparer<TKey> comparer)
        {
            if (comparer == null)
            {
                throw new ArgumentNullException("comparer");
            }

            _serialNumber = InstanceHelper.NewSerialNumber;
            _dictionary = new Dictionary<TKey, TValue>(comparer);
        }

        #endregion

        #region Public Methods and Properties

        /// <summary>
        /// Gets the serial number of the current instance
        /// </summary>
        public long SerialNumber
        {
            get { return _serialNumber; }
        }        

        #endregion

        #region IObservableDictionary<TKey,TValue> Members
        /// <summary>
        /// Serial number of this instance; it is incremented on every change of the contents
        /// </summary>
        private long _serialNumber;

        /// <summary>
        /// Event to notify listeners of a change to a property
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Event to notify listeners of a change to this object
        /// </summary>
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        /// Raises the @CollectionChanged event
        /// </summary>
        /// <param name="sender">the object that caused the change</param>
        /// <param name="e">object containing arguments to the event</param>
        private void OnCollectionChanged(object sender, CustomNotifyCollectionChangedEventArgs e)
        {
            // Events always carry this dictionary as sender, and the sender argument is ignored.
            EventHelper.RaiseEvent(this.CollectionChanged, this, e);
        }

        /// <summary>
        /// Raises the @PropertyChanged event
        /// </summary>
        /// <param name="sender">the object that caused the change</param>
        /// <param name="e">object containing arguments to the event</param>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            EventHelper.RaiseEvent(this.PropertyChanged, this, e);
        }
         #endregion

        #region IDictionary<TKey,TValue> Members
        /// <summary>
        /// Dictionary containing all of the contents in this object
        /// </summary>
        private readonly Dictionary<TKey, TValue> _dictionary;

        /// <summary>
        /// Gets all of the keys
        /// </summary>
        public ICollection<TKey> Keys
        {
            // Keys and Values are live views of the inner dictionary, not copies. Changing the
            // dictionary while enumerating them throws InvalidOperationException.
            get { return _dictionary.Keys; }
        }

        /// <summary>
        /// Gets all of the values
        /// </summary>
        public ICollection<TValue> Values
        {
            get { return _dictionary.Values; }
        }

        /// <summary>
        /// Returns the value given a key
        /// </summary>
        /// <param name="key">key who's value is desired</param>
        /// <returns>value associated with the key</returns>
        public TValue this[TKey key]
        {
            get
            {
                return _dictionary[key];
            }

            set
            {
                TValue oldValue = default(TValue);
                // Overwriting an existing key raises Replace with the new and old values. Count
                // and Keys are not announced because they are unchanged. A new key goes through
                // Add and raises Add.
                if (_dictionary.TryGetValue(key, out oldValue))
                {
                    _dictionary[key] = value;
                    _serialNumber = InstanceHelper.IncrementSerialNumber(_serialNumber);
                    this.OnCollectionChanged(this, new CustomNotifyCollectionChangedEventArgs(CustomNotifyCollectionChangedAction.Replace, value, oldValue));
                    this.OnPropertyChanged(this, new PropertyChangedEventArgs("Values"));
                    this.OnPropertyChanged(this, new PropertyChangedEventArgs("SerialNumber"));
                }
                else
                {
                    this.Add(key, value);
                }
            }
        }

        /// <summary>
        /// Gets the count of all items in the dictionary
        /// </summary>
        public int Count
        {
            get { return _dictionary.Count; }
        }

        /// <summary>
        /// Gets a value indicating whether this dictionary can never be changed
        /// </summary>
        public bool IsReadOnly
        {
            get { return false; }
        }
        
        /// <summary>
        /// Adds an item with the given key and value to the dictionary
        /// </summary>
        /// <param name="key">key of the item to add</param>
        /// <param name="value">value of the item to add</param>
        public void Add(TKey key, TValue value)
        {
            // Dictionary.Add throws on a duplicate key before the serial number or any event
            // changes, so a failed add leaves no notification.
            _dictionary.Add(key, value);
            _serialNumber = InstanceHelper.IncrementSerialNumber(_serialNumber);
            this.OnCollectionChanged(this, new CustomNotifyCollectionChangedEventArgs(CustomNotifyCollectionChangedAction.Add, value));
            this.OnPropertyChanged(this, new PropertyChangedEventArgs("Count"));
            this.OnPropertyChanged(this, new PropertyChangedEventArgs("Keys"));
            this.OnPropertyChanged(this, new PropertyChangedEventArgs("Values"));
            this.OnPropertyChanged(this, new PropertyChangedEventArgs("SerialNumber"));
        }

        /// <summary>
        /// Determines whether the dictionary contains an element with the specified key.
        /// </summary>
        /// <param name="key">The key to locate in the dictionary</param>
        /// <returns>True if the dictionary contains an element with the key and false otherwise.</returns>
        public bool ContainsKey(TKey key)
        {
            return _dictionary.ContainsKey(key);
        }

        /// <summary>
        /// Removes the element with the specified key from the dictionary.
        /// </summary>
        /// <param name="key">The key of the element to remove.</param>
        /// <returns>True if the element is successfully removed and false if nothing is removed.</returns>
        public bool Remove(TKey key)
        {
            TValue oldValue = default(TValue);
            // Removing a missing key returns false without touching the serial number or raising
            // events.
            if (_dictionary.TryGetValue(key, out oldValue))
            {
                _dictionary.Remove(key);
                _serialNumber = InstanceHelper.IncrementSerialNumber(_serialNumber);
                this.OnCollectionChanged(this, new CustomNotifyCollectionChangedEventArgs(CustomNotifyCollectionChangedAction.Remove, oldValue));

                this.OnPropertyChanged(this, new PropertyChangedEventArgs("Count"));
                this.OnPropertyChanged(this, new PropertyChangedEventArgs("Keys"));
                this.OnPropertyChanged(this, new PropertyChangedEventArgs("Values"));
                this.OnPropertyChanged(this, new PropertyChangedEventArgs("SerialNumber"));
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gets the value associated with the specified key.
        /// </summary>
        /// <param name="key">The key whose value to get.</param>
        /// <param name="value">When this method returns, the value associated with the specified key, if the key is found; 
        /// otherwise, the default value for the type of the value parameter. This parameter is passed uninitialized.</param>
        /// <returns>True if the object that implements dictionary contains an element with the specified key; otherwise, false.</returns>
        public bool TryGetValue(TKey key, out TValue value)
        {
            return _dictionary.TryGetValue(key, out value);
        }

        #endregion
        #region ICollection<KeyValuePair<TKey,TValue>> Members
        /// <summary>
        /// Adds an item to the dictionary 
        /// </summary>
        /// <param name="item">item to add</param>
        public void Add(KeyValuePair<TKey, TValue> item)
        {
            this.Add(item.Key, item.Value);
        }

        /// <summary>
        /// Removes all items from the dictionary
        /// </summary>
        public void Clear()
        {
            // Clear always advances the serial number and raises its events, even when the
            // dictionary was already empty.
            _dictionary.Clear();
            _serialNumber = InstanceHelper.IncrementSerialNumber(_serialNumber);
            this.OnCollectionChanged(this, new CustomNotifyCollectionChangedEventArgs(CustomNotifyCollectionChangedAction.Clear));
            this.OnPropertyChanged(this, new PropertyChangedEventArgs("Count"));
            this.OnPropertyChanged(this, new PropertyChangedEventArgs("Keys"));
            this.OnPropertyChanged(this, new PropertyChangedEventArgs("Values"));
            this.OnPropertyChanged(this, new PropertyChangedEventArgs("SerialNumber"));
        }

        /// <summary>
        /// Atomic operation to replace the contents of the dictionary
        /// </summary>
        /// <param name="items">the new contents of the dictionary</param>
        public void ReplaceAll(IEnumerable<KeyValuePair<TKey, TValue>> items)
        {
            // The dictionary is cleared before items is enumerated, so items must not be a lazy
            // query over this dictionary. A duplicate key throws partway through, leaving partial
            // contents and no notification. On success, listeners get one ReplaceAll event instead
            // of one event per item.
            _dictionary.Clear();
            foreach (var item in items)
            {
                _dictionary.Add(item.Key, item.Value);
            }

            _serialNumber = InstanceHelper.IncrementSerialNumber(_serialNumber);
            this.OnCollectionChanged(this, new CustomNotifyCollectionChangedEventArgs(CustomNotifyCollectionChangedAction.ReplaceAll));
            this.OnPropertyChanged(this, new PropertyChangedEventArgs("Count"));
            this.OnPropertyChanged(this, new PropertyChangedEventArgs("Keys"));
            this.OnPropertyChanged(this, new PropertyChangedEventArgs("Values"));
            this.OnPropertyChanged(this, new PropertyChangedEventArgs("SerialNumber"));            
        }

        /// <summary>
        /// Determines whether the dictionary contains the specific value
        /// </summary>
        /// <param name="item">The key and value pair to locate in the dictionary</param>
        /// <returns>true if it can find the object in the dictionary</returns>
        public bool Contains(KeyValuePair<TKey, TValue> item)
        {
            // This matches on both key and value, using the inner dictionary's collection
            // implementation.
            return ((ICollection<KeyValuePair<TKey, TValue>>)_dictionary).Contains(item);
        }

        /// <summary>
        /// Copies the elements of the dictionary to an array starting at the specified array index.
        /// </summary>
        /// <param name="array"> The one-dimensional array that is the destination of the elements copied.
        /// The array must have zero-based indexing.</param>
        /// <param name="arrayIndex">  The zero-based index in array at which copying begins.</param>
        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            ((ICollection<KeyValuePair<TKey, TValue>>)_dictionary).CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Removes the first occurrence of the specified object from the dictionary 
        /// </summary>
        /// <param name="item">The key and value pair to remove </param>
        /// <returns>true if a key or value pair was removed; otherwise false</returns>
        public bool Remove(KeyValuePair<TKey, TValue> item)
        {
            // This removes by key alone, and the value in the pair is not compared.
            return this.Remove(item.Key);
        }

        #endregion

        #region IEnumerable<KeyValuePair<TKey,TValue>> Members
        /// <summary>
        /// Gets an enumerator for this dictionary
        /// </summary>
        /// <returns>Enumerator for this dictionary</returns>
        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            // This is the inner dictionary's enumerator, so changing the dictionary during
            // enumeration throws InvalidOperationException.
            return _dictionary.GetEnumerator();
        }
        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _dictionary.GetEnumerator();
        }
        #endregion
    }
}
