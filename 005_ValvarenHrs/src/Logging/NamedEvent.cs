using System;
using System.IO;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace Valvaren.Hrs.Logging
{
    /// <summary>
    /// Uses the same contract namespace as the event IDs; name and namespace are part of the wire
    /// format.
    /// </summary>
    [DataContract(Name = "NamedEvent", Namespace = "http://www.mig.example/Valvaren.Hrs/2009/08")]
    public class NamedEvent : TimedEvent, IExtensibleDataObject
    {
        /// <summary>
        /// Creates an event with the specified name.
        /// </summary>
        /// <param name="name">The name of the event to log.</param>
        public NamedEvent(string name)
            : base(name)
        { }

        /// <summary>
        /// Creates an event for deserialization.
        /// </summary>
        public NamedEvent()
        { }

        #region Public serialization operations

        /// <see cref="IExtensibleDataObject.ExtensionData" />
        public ExtensionDataObject ExtensionData
        {
            get { return _extensionDataObject; }
            set { _extensionDataObject = value; }
        }

        /// <see cref="Valvaren.Hrs.Logging.PerformanceEvent.Serialize" />
        public override void Serialize(Stream xmlStream)
        {
            // The empty namespace set keeps xmlns declarations out of the written element.
            _xmlSerializer.Serialize(xmlStream, this, PerformanceEvent._NoNamespaces);
        }

        #endregion

        #region Private fields

        /// <see cref="IExtensibleDataObject" />
        private ExtensionDataObject _extensionDataObject;
        /// <summary>
        /// Created per instance with an empty default namespace; each NamedEvent builds its own
        /// serializer.
        /// </summary>
        private XmlSerializer _xmlSerializer = new XmlSerializer(typeof(NamedEvent), String.Empty);
        #endregion
    }
}
