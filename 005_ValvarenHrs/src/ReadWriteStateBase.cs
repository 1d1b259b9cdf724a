using System;
using System.Runtime.Serialization;
using System.ComponentModel;

namespace Valvaren.Hrs
{
    /// <summary>
    /// Abstract base class to implement shared state that has both read and write capabilities.
    /// </summary>
    [KnownType("GetKnownTypes")]
    [DataContract(Namespace = "http://hrs.example/Valvaren.Hrs/2009/08")]
    public abstract class ReadWriteStateBase<TValue> : IReadWriteState<TValue>, IExtensibleDataObject
    {
        #region ReadWriteStateBase<TValue> members

        #region IReadWriteState<TValue> members

        /// <summary>
        /// Event to notify of changes to this state.
        /// This event can be raised on any thread when the value of this
        /// state object is changed in anyway.
        /// </summary>
        public abstract event PropertyChangedEventHandler PropertyChanged;


        /// <summary>
        /// Accessor to Value property to be used with writable stateful variables (e.g. <see cref="IProperty{Value}"/>),
        /// that exposes current and future values at the same time.
        /// This method will raise the <see cref="PropertyChangedEventHandler"/> event if
        /// the new value is different from the current value.
        /// </summary>
        [DataMember(Name = "Value")]
        public abstract TValue Value { get; set; }

        /// <summary>
        /// Return a number that is change whenever the value has been changed.
        /// </summary>
        public abstract long SerialNumber
        {
            // Works together with Value: a reader that caches this number can spot a change by
            // comparing numbers, without comparing values.
            get;
        }

        #endregion

        #region IExtensibleDataObject members

        /// <summary>
        /// Returns the structure that is used to store extra data that is not in the data contract.
        /// </summary>
        public virtual ExtensionDataObject ExtensionData
        {
            get { return _extensionDataObject; }
            // Holds members from a newer data contract version that this type does not declare, so
            // they survive a round trip.
            set { _extensionDataObject = value; }
        }

        #endregion

        #region Private members

        private ExtensionDataObject _extensionDataObject;

        /// <summary>
        /// Named in the KnownType attribute; registers TValue so the serializer can handle the
        /// generic Value member.
        /// </summary>
        private static Type[] GetKnownTypes()
        {
            return new Type[] { typeof(TValue) };
        }

        #endregion

        #endregion
    }
}
