using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;
using System.Runtime.Serialization;

namespace Valvaren.Hrs
{
    /// <summary>
    /// Implements a primary state instance that can be put into a hierarchy and bound to controls.
    /// It supports read-only three-way binding of values and bi-directional two-way binding of values.
    /// Its state is exported and imported by its consumers through the IPrimaryState interface.
    /// </summary>
    /// <typeparam name="TValue"></typeparam>
    [DataContract(Namespace = MetaData.HrsNamespace)]
    [KnownType("GetKnownTypes")]
    public sealed class PrimaryState<TValue> : IPrimaryState<TValue>, ICloneable, IExtensibleDataObject, IDispatcherObject
    {
        public PrimaryState()
        {
            // The value holder must exist before SetNewValue so that _value starts out pointing at
            // it and listening to its changes.
            _serialNumber = InstanceHelper.NewSerialNumber;
            _valueHolder = new ReadWriteState<TValue>();
            _propertyChangeHandler = PropertyChangeEvent;
            _propertyChangedListeners = new WeakPropertyChangedEventListeners();
            // Raises a Value notification at construction; no handlers can be attached yet, so
            // only the serial number moves.
            SetNewValue(_valueHolder);
        }

        public PrimaryState(TValue value) : this()
        {
            // Writes the holder directly, which bypasses the dispatcher check and the batching
            // done by the Value setter.
            _valueHolder.Value = value;
        }

        // implement IState interface

        /// <summary>
        /// Allows the primary state data value to be get or set imperatively.
        /// The data value may be a collection, property bag, or an atomic value type or reference type hierarchy.
        /// </summary>
        public TValue Value
        {
            get
            {
                return _value.Value;
            }
            set
            {
                // Throws when called off the application's UI thread; every mutating member of
                // this class keeps that rule.
                Application.Current.Dispatcher.VerifyAccess();
                // Notifications raised between BeginModify and EndModify are queued and replayed
                // in order, so listeners never see a half-applied change.
                BeginModify();
                if (_source != null)
                {
                    // With a source present the write is forwarded up the chain, so the root holds
                    // the data and this instance keeps no copy of its own.
                    _source.Value = value;
                    EndModify();
                }
                else
                {
                    // we never attempt to break a source binding from the holder value
                    _valueHolder.Value = value;

                    // Allow the algorithm to engage and masquerade the data value
                    if (_algorithm != null)
                    {
                        // Rebinding to the holder while an algorithm is active takes the algorithm
                        // out of effect, and the call below clears it; a plain write therefore
                        // replaces any algorithm.
                        SetNewValue(_valueHolder);
                        SetAlgorithm(this, null, true);
                    }

                    EndModify();
                }
            }
        }

        #region Implement IPrimaryState<TValue> Interface

        // IPrimaryState<TValue> Interface

        /// <summary>
        /// Provides access to the reference state instance for exporting and importing primary state.
        /// Through this interface, a leaf consumer may introduce or remove a content binding for its
        /// entire subtree or affect an algorithmic behavior that may reference a distant primary state
        /// data container. A root provider will by convention expose its primary state through this interface.
        /// </summary>
        IPrimaryState<TValue> IPrimaryState<TValue>.Source
        {
            get
            {
                return _source;
            }
            set
            {
                Application.Current.Dispatcher.VerifyAccess();
                // Assigning the same source again is a no-op and raises no notifications.
                if (_source != value)
                {
                    BeginModify();
                    bool fUpdateAtIndirection = false;

                    // Break the two-way tie, if any, making this a true leaf value.
                    if (_source != null)
                    {
                        // Implicit tie, save off the returned value.
                        _valueHolder.Value = _source.Value;
                        // The value was copied from the old source, so rebinding to the holder is
                        // not reported as a Value change.
                        fUpdateAtIndirection = true;
                    }

                    // importantly, we let the value binding to be made before adjusting the algorithm.
                    // In some cases an algorithm may be unresolveable. The data binding is inviolate.
                    _source = value;

                    // Queued, not raised, because the batch is open; it goes out in EndModify
                    // after the rebinding below.
                    OnPropertyChanged("Source");

                    // If there is no source, then the algorithm should stay in effect, else it is cleared.
                    SetAlgorithm(this, null, true);

                    if (_source != null)
                    {
                        // Binding to a new source always raises a Value change, since the data now
                        // comes from another container.
                        SetNewValue(_source);
                    }
                    else
                    {
                        SetNewValue(_valueHolder, fUpdateAtIndirection);
                    }

                    EndModify();
                }
            }
        }

        /// <summary>
        /// Allows an algorithm to be imposed on the current primary state instance or a single algorithm
        // be imposed on an entire sub-tree. When the data value is sent to a leaf consumer control, or
        // when a root provider imperatively gets or sets its Value property, the algorithm is invoked to
        // provide or seize control of the primary state value. If the reference is null, no algorithm is
        // imposed.
        /// </summary>
        IReadOnlyState<TValue> IPrimaryState<TValue>.Algorithm
        {
            get
            {
                // Navigate to root
                if (_source != null)
                {
                    // Algorithm reads and writes always go to the root of the source chain, so a
                    // whole subtree shares one algorithm.
                    return _source.Algorithm;
                }

                return _algorithm;
            }
            set
            {
                Application.Current.Dispatcher.VerifyAccess();
                BeginModify();
                // Navigate to root
                if (_source != null)
                {
                    _source.Algorithm = value;
                }
                else
                {
                    // True when the algorithm's last value is copied into the holder, so swapping
                    // back to the holder raises no Value change.
                    bool fRebind = false;

                    // If an algorithm previously existed, we must save the value first.
                    if (_algorithm != null)
                    {
                        // Keeps the value the algorithm was showing, so removing or replacing the
                        // algorithm does not lose it.
                        _valueHolder.Value = _algorithm.Value;
                        fRebind = true;
                    }

                    // Change the algorithm
                    SetAlgorithm(this, value, true);

                    // And signal an initial, though possibly masked, new value.
                    if (_algorithm != null)
                    {
                        // An installed algorithm always raises a Value change, even if it yields
                        // the same data.
                        SetNewValue(_algorithm);
                    }
                    else
                    {
                        SetNewValue(_valueHolder, fRebind);
                    }
                }

                EndModify();
            }
        }


        /// <summary>
        /// Provides access to the tree root provider instance (where tree is defined by content binding
        /// of children to parent providers. Allows children to query and affect the primary state
        /// provider and its imposed algorith.
        /// </summary>
        IPrimaryState<TValue> IPrimaryState<TValue>.Root
        {
            get
            {
                // Navigate to root
                if (_source != null)
                {
                    // Recurses through the source chain; the root is the first instance with no
                    // source.
                    return _source.Root;
                }

                return this;
            }
        }

        #endregion

        #region Implement IReadOnlyIdentityState Interface

        /// <summary>
        /// Gets the serial number associated with the value state.
        /// </summary>
        public long SerialNumber
        {
            get
            {
                // Navigate to root to get serial number
                if (_source != null)
                {
                    // Reports the root's serial number so every member of a chain agrees on the
                    // revision being shown.
                    return _source.SerialNumber;
                }

                return _serialNumber;
            }
        }


        public Dispatcher Dispatcher
        {
            get
            {
                return Application.Current.Dispatcher;
            }
        }

        #endregion

        /// <summary>
        /// Clones this primary state instance.
        /// </summary>
        public object Clone()
        {
            // The properties are set through the interface so each step runs the same dispatcher
            // check and notifications as a normal caller.
            IPrimaryState<TValue> cloneState = new PrimaryState<TValue>();
            cloneState.Value = this.Value;
            cloneState.Algorithm = this._algorithm;
            // The source is assigned last because assigning it clears the algorithm set just above
            // whenever the source is not null.
            cloneState.Source = this._source;
            return cloneState;
        }

        /// <summary>
        /// Answers whether this object instance is equal to the parameter instance.
        /// </summary>
        public bool Equals(PrimaryState<TValue> other)
        {
            if (other == null) return false;

            // Compares the bound containers, not the values they hold; two instances bound to
            // different holders are unequal even if their values match.
            if (this._value == null && other._value == null)
            {
                return true;
            }
            return (this._value != null && this._value.Equals(other._value));
        }

        #region Implement INotifyPropertyChanged Interface

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            // If we are in the middle of a collection operation, we cache up the notifications for sending
            // after the collection operation is concluded.
            if (_beingModified)
            {
                // The same name may be queued more than once; each entry is raised again at
                // EndModify.
                _batchedNotificationStrings.Add(propertyName);
                return;
            }

            // Increment serial number only before we broadcast the event to avoid race situation in
            // readers.
            if (propertyName == "Value")
            {
                // Only Value changes advance the serial number; Source and Algorithm notifications
                // leave it unchanged.
                _serialNumber = InstanceHelper.IncrementSerialNumber(_serialNumber);
            }

            // Allow listeners to update their states before emitting notification.
            EventHelper.RaiseEvent(PropertyChanged, this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        // listen to events from binding provider
        private void PropertyChangeEvent(object sender, PropertyChangedEventArgs e)
        {
            // re-broadcast an event
            OnPropertyChanged(e.PropertyName);
        }

        private void SetNewValue(IReadOnlyState<TValue> newValue)
        {
            SetNewValue(newValue, false);
        }

        /// <summary>
        /// valueUnchanged true swaps the listened-to container without a Value notification or
        /// serial number change.
        /// </summary>
        private void SetNewValue(IReadOnlyState<TValue> newValue, bool valueUnchanged)
        {
            // Remove old binding, if any
            if (_value != null)
            {
                // Detaches from the old container so its later changes are no longer rebroadcast
                // as this instance's changes.
                _propertyChangedListeners.RemoveListener(_value, _propertyChangeHandler);
            }

            _value = newValue;

            // Install new binding, if any
            if (_value != null)
            {
                // This method does not affect the serial number, unless !valueChanged, which
                // results in event broadcast. This is a binding change nearly equivalent to
                // passing a new value for data.
                _propertyChangedListeners.AddListener(_value, _propertyChangeHandler);
            }

            // This event broadcast might increment the serial number. This is because it represents
            // a true data change.
            if (!valueUnchanged)
            {
                OnPropertyChanged("Value");
            }
        }

        private void SetAlgorithm(PrimaryState<TValue> primaryState, IReadOnlyState<TValue> algorithm, bool bNotifyPropertyChange)
        {
            // Takes the instance explicitly but every shown call passes this.
            primaryState._algorithm = algorithm;

            // NOTE: Entirely possible installation of an algorithm had no effect on the value.
            // The effect may be to invoke different code in a new algorithm, but the value
            // provided could be the same. Thus we cannot make some claim about whether the
            // serial number should or shouldn't be incremented as the result of modifying
            // or removing an algorithm. The onus is on the algorithm to manipulate the serial
            // number as needed since at a vantage point where it is preserved.
            if (bNotifyPropertyChange)
            {
                OnPropertyChanged("Algorithm");
            }
        }

        private static Type[] GetKnownTypes()
        {
            // Lets the data contract serializer resolve the value type and the holder type behind
            // the interface-typed members.
            return new Type[] { typeof(TValue), typeof(ReadWriteState<TValue>) };
        }

        #region Implement IExtensibleDataObject Interface for Forward and Backward Service Compatability

        /// <summary>
        /// Accesses the full set of extended attributes brought by the serialization or deserialization
        /// process beyond this contract. During serialization, applications are responsible for setting
        /// the values of any extended attributes before Windows Communication Foundation consumes them.
        /// During deserialization the application is responsible for extracting any such values for later use.
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get { return _extensionDataObject; }
            set { _extensionDataObject = value; }
        }

        #endregion

        #region Deserialization Callbacks

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // The data contract serializer skips constructors, so the fields the constructor would
            // have set are rebuilt here before members are read.
            _serialNumber = InstanceHelper.NewSerialNumber;
            // Any value serialized for _value overwrites this assignment.
            _value = _valueHolder;
            _propertyChangeHandler = PropertyChangeEvent;
            _propertyChangedListeners = new WeakPropertyChangedEventListeners();
        }

        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            // Reattaches the rebroadcasting listener to the deserialized container, since listener
            // registrations are not serialized.
            if (_value != null)
            {
                // Install new binding, if any
                _propertyChangedListeners.AddListener(_value, _propertyChangeHandler);
            }
        }

        #endregion

        #region Implement Support for Batch Notification of Set Mutations

        /// <summary>
        /// Sets a flag causing the set to defer the broadcast of set mutation notifications,
        /// batching them up until the operation call is concluded.
        /// </summary>
        private void BeginModify()
        {
            // A fresh list is made per call, so nested Begin/End pairs are not supported; the
            // inner EndModify ends batching for the outer one.
            _batchedNotificationStrings = new List<string>();
            _beingModified = true;
        }

        /// <summary>
        /// Clears the batch notification flag and sends notification for all collected batch operations.
        /// </summary>
        private void EndModify()
        {
            // The flag is cleared first so the replayed calls below raise their events instead of
            // being queued again.
            _beingModified = false;
            foreach (string propertyName in _batchedNotificationStrings)
            {
                OnPropertyChanged(propertyName);
            }
        }

        #endregion

        // these fields are serialized with the auto-generated contract
        [DataMember(Name = "PrimaryStateValue")]
        private IReadOnlyState<TValue> _value;

        [DataMember(Name = "PrimaryStateValueHolder")]
        private IReadWriteState<TValue> _valueHolder;

        [DataMember(Name = "PrimaryStateSource")]
        private IPrimaryState<TValue> _source;

        [DataMember(Name = "PrimaryStateAlgorithm")]
        private IReadOnlyState<TValue> _algorithm;

        private long _serialNumber;
        private EventHandler<PropertyChangedEventArgs> _propertyChangeHandler;
        /// <summary>
        /// This initializer is overwritten by the constructor and by OnDeserializing.
        /// </summary>
        private WeakPropertyChangedEventListeners _propertyChangedListeners = new WeakPropertyChangedEventListeners();
        
        // when we are processing batched data changes, we collect notification events
        // as the data operations are executed and publish them only after the data operations
        // are concluded. This cuts the chatter down and prevents inconsistent/transient 
        // state notifications.
        private bool _beingModified;
        private List<string> _batchedNotificationStrings;

        // implement IExtensibleDataObject
        private ExtensionDataObject _extensionDataObject;
    }
}
