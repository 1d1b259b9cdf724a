/*
 * Represents a named performance event that carries one extra free-text string. The string is
 * written as an XML attribute when the event serializes itself to a stream.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace Valvaren.Hrs.Logging
{
    [Serializable, XmlType]
    public class DetailedEvent : PerformanceEvent
    {
        private string _additionalInfo;
        /// <summary>
        /// Each instance builds its own serializer for this exact type. The empty default namespace
        /// leaves elements unqualified.
        /// </summary>
        private readonly XmlSerializer _xmlSerializer = new XmlSerializer(typeof(DetailedEvent), "");
        
        public DetailedEvent(string name, string additionalInfo) : base(name)
        {
            _additionalInfo = additionalInfo;
        }

        /// <summary>
        /// For XmlSerializer; AdditionalInfo stays null until set.
        /// </summary>
        public DetailedEvent()
        {
        }

        [XmlAttribute]
        public string AdditionalInfo
        {
            get
            {
                return _additionalInfo;
            }
            set
            {
                _additionalInfo = value;
            }
        }

        public override void Serialize(Stream xmlStream)
        {
            _xmlSerializer.Serialize(xmlStream, this, _NoNamespaces);
        }
    }
}
