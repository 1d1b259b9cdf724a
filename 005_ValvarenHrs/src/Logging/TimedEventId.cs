using System.Runtime.Serialization;

namespace Valvaren.Hrs.Logging
{
    /// <summary>
    /// Contract name and namespace define the serialized form; changing them breaks stored or
    /// exchanged IDs.
    /// </summary>
    [DataContract(Name = "TimedEventId", Namespace = "http://www.mig.example/Valvaren.Hrs/2009/08")]
    public sealed class TimedEventId : DictionaryId<TimedEventId>, IExtensibleDataObject
    {
        #region Public operations

        /// <see cref="DictionaryId" />
        /// <param name="name">The string ID of this ID</param>
        public TimedEventId(string name)
            : base(name)
        {
        }

        /// <summary>
        /// Creates an empty ID for deserialization.
        /// </summary>
        public TimedEventId()
        { }

        #endregion

        /// <see cref="IExtensibleDataObject"/>
        public override ExtensionDataObject ExtensionData
        {
            get { return _extensionDataObject; }
            set { _extensionDataObject = value; }
        }

        private ExtensionDataObject _extensionDataObject;
    }
}
