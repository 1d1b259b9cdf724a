using System;
using System.IO;
using System.Xml.Serialization;
namespace Valvaren.Hrs.Logging
{
    /// <summary>
    /// Serialized through XmlSerializer, so the public parameterless constructor and the public
    /// read/write Data property are both required.
    /// </summary>
    [XmlType]
    public class InfoEvent : PerformanceEvent
    {
        /// <summary>
        /// Creates an info event.
        /// </summary>
        /// <param name="id">The ID of the event.</param>
        public InfoEvent(InfoEventId id, string data)
            : base(id.Id)
        {
            _data = data;
        }

        /// <summary>
        /// Creates a blank info event.  Used only for deserialization.
        /// </summary>
        public InfoEvent()
        { }

        /// <summary>
        /// Gets and sets the data to log.
        /// </summary>
        [XmlAttribute]
        public string Data
        {
            get
            {
                return _data;
            }
            set
            {
                _data = value;
            }
        }

        /// <see cref="Valvaren.Hrs.Logging.PerformanceEvent" />
        public override void Serialize(Stream xmlStream)
        {
            // Passing the shared empty namespace set keeps xmlns declarations off the root
            // element.
            _xmlSerializer.Serialize(xmlStream, this, PerformanceEvent._NoNamespaces);
        }

        private string _data;
        /// <summary>
        /// Built per instance with an empty default namespace, so each event pays for constructing
        /// its own serializer.
        /// </summary>
        private XmlSerializer _xmlSerializer = new XmlSerializer(typeof(InfoEvent), String.Empty);
    }
}
