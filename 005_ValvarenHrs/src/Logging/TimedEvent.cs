/*
 * Models a performance event that records an elapsed tick count and holds child events. A child
 * may itself be a TimedEvent, so events nest into a tree. The event serializes itself to XML,
 * writing the tick count as an attribute and each child as an element.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Xml.Serialization;

namespace Valvaren.Hrs.Logging
{
    [Serializable, XmlType]
    public class TimedEvent : PerformanceEvent
    {
        private long _elapsedTicks;
        private List<PerformanceEvent> _events;
        private readonly XmlSerializer _xmlSerializer = new XmlSerializer(typeof(TimedEvent), "");
        
        public TimedEvent(TimedEventId id) : this(id.Id)
        {
        }

        /// <summary>
        /// Protected so subclasses such as CommandEvent can pass a plain name; public callers go
        /// through TimedEventId.
        /// </summary>
        protected TimedEvent(string name) : base(name)
        {
            _events = new List<PerformanceEvent>();
        }

        /// <summary>
        /// Parameterless constructor for XML deserialization. It creates an empty event list, like
        /// the named constructor.
        /// </summary>
        public TimedEvent()
        {
            _events = new List<PerformanceEvent>();
        }

        [XmlAttribute]
        public long ElapsedTicks
        {
            get
            {
                return _elapsedTicks;
            }
            set
            {
                _elapsedTicks = value;
            }
        }

        /// <summary>
        /// The four XmlElement attributes list the concrete types the serializer recognises in this
        /// list, and the element each is written as. The property is get-only, so the constructors
        /// must create the list.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists", Justification = "This is required to be a List<T> as this will be serialized and the the XML Serializer does not currently support ICollection<T>.")]
        [XmlElement(typeof(NamedEvent))]
        [XmlElement(typeof(CommandEvent))]
        [XmlElement(typeof(DetailedEvent))]
        [XmlElement(typeof(TimedEvent))]
        public List<PerformanceEvent> Events { get { return _events; } }

        public override void Serialize(Stream xmlStream)
        {
            _xmlSerializer.Serialize(xmlStream, this, _NoNamespaces);
        }
    }
}
