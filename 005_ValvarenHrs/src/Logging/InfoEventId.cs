using System.Runtime.Serialization;
namespace Valvaren.Hrs.Logging
{
    /// <summary>
    /// The contract name and namespace are part of the wire format; changing either breaks existing
    /// serialized IDs.
    /// </summary>
    [DataContract(Name = "InfoEventId", Namespace = "http://www.mig.example/Valvaren.Hrs/2009/08")]
    public sealed class InfoEventId : DictionaryId<InfoEventId>, IExtensibleDataObject
    {
        /// <summary>
        /// Creates an info event ID with a unique string ID.
        /// </summary>
        /// <param name="name">The name of the event ID, used to create a unique string ID</param>
        private InfoEventId(string name)
            : base(name)
        { }

        /// <summary>
        /// Creates an info event ID with a blank string ID, which is only used for deserialization.
        /// </summary>
        public InfoEventId()
        { }

        #region Constants

        /// <summary>
        /// An event ID for logging the frequency of the Windows timer as ticks per second.
        /// </summary>
        public readonly static InfoEventId TimerTickFrequency = new InfoEventId("TimerTickFrequency");

        /// <summary>
        /// An event ID for logging the current date and time in ticks.
        /// </summary>
        public readonly static InfoEventId CurrentDateTimeInTicks = new InfoEventId("CurrentDateTimeInTicks");

        #endregion

        /// <summary>
        /// Overrides the base member so data contract round-trips keep members this version does
        /// not know about.
        /// </summary>
        public override ExtensionDataObject ExtensionData
        {
            get { return _extensionDataObject; }
            set { _extensionDataObject = value; }
        }

        private ExtensionDataObject _extensionDataObject;
    }
}
