using System;
using System.ComponentModel;
using System.Runtime.Serialization;


namespace Valvaren.Hrs
{
    /// <summary>
    /// Implements a contractual simple state value container that supports change notification and
    /// serial numbering.
    /// </summary>
    [DataContract(Namespace = MetaData.HrsNamespace)]
    public class ReadWriteState<TValue> : ReadWriteStateBase<TValue>, IExtensibleDataObject
    {   
        public ReadWriteState()
        {
            _serialNumber = InstanceHelper.NewSerialNumber;
        }

        public ReadWriteState(TValue value) : this()
        {
            _value = value;
        }

        public override event PropertyChangedEventHandler PropertyChanged;

        public override long SerialNumber
        {
            get
            {
                return _serialNumber;
            }
        }

        public override TValue Value
        {
            get
            {
                return _value;
            }
            set
            {
                // Setting an equal value, or null over null, does nothing: no serial number change
                // and no event.
                if ((_value == null && value != null) ||
                    (_value != null && _value.Equals(value) == false))
                {
                    _value = value;

                    // Increment only value change.
                    _serialNumber = InstanceHelper.IncrementSerialNumber(_serialNumber);

                    EventHelper.RaiseEvent(PropertyChanged, this, new PropertyChangedEventArgs("Value"));
                }
            }
        }

        #region Implement IExtensibleDataObject Interface for Forward and Backward Service Compatability

        /// <summary>
        /// Accesses the full set of extended attributes brought by the serialization or deserialization
        /// process beyond this contract. During serialization, applications are responsible for setting
        /// the values of any extended attributes before Windows Communication Foundation consumes them.
        /// During deserialization the application is responsible for extracting any such values for later use.
        /// </summary>
        public override ExtensionDataObject ExtensionData
        {
            get { return _extensionDataObject; }
            set { _extensionDataObject = value; }
        }

        #endregion

        #region Deserialization Callbacks

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // A deserialized instance gets a new serial number instead of the sender's, because
            // the constructor does not run.
            _serialNumber = InstanceHelper.NewSerialNumber;
        }

        #endregion

        private TValue _value;

        private long _serialNumber;

        // implement IExtensibleDataObject
        private ExtensionDataObject _extensionDataObject;
    }
}
