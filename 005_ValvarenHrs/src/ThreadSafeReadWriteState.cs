using System;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;

namespace Valvaren.Hrs
{
    /// <summary>
    /// Class to create shared state that has both read and write capabilities.
    /// </summary>
    [DataContract(Namespace = "http://hrs.example/Valvaren.Hrs/2009/08")]
    public class ThreadSafeReadWriteState<TValue> : ReadWriteStateBase<TValue>, IExtensibleDataObject
    {
        #region ReadWriteStateBase<T> members

        #region IReadWriteState<TValue> members

        /// <summary>
        /// Event to notify of changes to this state.
        /// This event can be raised on any thread when the value of this
        /// state object is changed in anyway.
        /// </summary>
        public override event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Return a number that is change whenever the value has been changed.
        /// </summary>
        public override long SerialNumber
        {
            // The lock is there because a 64-bit read is not guaranteed to be atomic on 32-bit
            // processes.
            get
            {
                long serialNumber;
                lock (_lockObject)
                {
                    serialNumber = _serialNumber;
                }

                return serialNumber;
            }
        }

        /// <summary>
        /// Accessor to Value property to be used with writable stateful variables (e.g. <see cref="IProperty{Value}"/>),
        /// that exposes current and future values at the same time.
        /// This method will raise the <see cref="PropertyChangedEventHandler"/> event if
        /// the new value is different from the current value.
        /// </summary>
        public override TValue Value
        {
            get
            {
                TValue value;
                lock (_lockObject)
                {
                    value = _value;
                }
                return value;
            }
            set
            {
                bool valueChanged = false;

                lock (_lockObject)
                {
                    // Null is handled on its own so that Equals is never called on a null
                    // reference. Setting null over null, or an equal value, does nothing.
                    if ((_value == null && value != null) || (_value != null && !_value.Equals(value)))
                    {
                        _value = value;
                        _serialNumber = InstanceHelper.IncrementSerialNumber(_serialNumber);           //Ensure that the readers of the serial number can detect a change (even if the property itself does not detect a difference in value for some reason)    
                        valueChanged = true;
                    }
                }

                // The event is raised outside the lock, so handlers cannot deadlock against other
                // threads that take the lock.
                if (PropertyChanged != null)
                {
                    if (valueChanged)
                    {
                        // With no WPF Application, as in unit tests, the event is raised inline on
                        // the calling thread.
                        var dispatcher = Framework.Services.VolumeServiceHelpers.IsMono ? null : ApplicationDispatcher();
                        Action raiseEventAction = () => EventHelper.RaiseEvent(PropertyChanged, this, new PropertyChangedEventArgs("Value"));
                        // Off the UI thread the event is queued asynchronously. Handlers may then
                        // run after later writes and should read Value again rather than assume an
                        // order.
                        if (dispatcher != null && !dispatcher.CheckAccess())
                        {
                            dispatcher.BeginInvoke(DispatcherPriority.Normal, raiseEventAction);
                        }
                        else
                        {
                            raiseEventAction();
                        }
                    }
                }
            }
        }

        #endregion

        #region IExtensibleDataObject members

        /// <summary>
        /// Returns the structure that is used to store extra data that is not in the data contract.
        /// </summary>
        public override ExtensionDataObject ExtensionData
        {
            get { return _extensionDataObject; }
            set { _extensionDataObject = value; }
        }

        #endregion

        #region Private members

        // The WPF Application's dispatcher, read apart so that Mono, which has no
        // PresentationFramework, never compiles the read.
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static Dispatcher ApplicationDispatcher()
        {
            return Application.Current == null ? null : Application.Current.Dispatcher;
        }

        private ExtensionDataObject _extensionDataObject;
        private TValue _value;
        private long _serialNumber;
        private object _lockObject = new object();

        #endregion

        #endregion

        #region ThreadSafeReadWriteState<TValue> members

        /// <summary>
        /// Default constructor.
        /// </summary>
        public ThreadSafeReadWriteState()
        {
            _serialNumber = InstanceHelper.NewSerialNumber;
        }


        /// <summary>
        /// Default constructor.
        /// </summary>
        public ThreadSafeReadWriteState(TValue value) : this()
        {
            // Sets the field directly, so creating an instance raises no PropertyChanged and keeps
            // the serial number from the chained constructor.
            _value = value;
        }

        #endregion
        #region DataContract stuff
        /// <summary>
        /// The data contract serializer does not run constructors, so without this a deserialized
        /// instance would start with serial number zero.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            _serialNumber = InstanceHelper.NewSerialNumber;
        }
        #endregion
    }
}
