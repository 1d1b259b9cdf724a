/*
 * Records a command as a TimedEvent named by the CommandId's Id string.
 */
using System;
using System.Xml.Serialization;
using Valvaren.Hrs.Sal;

namespace Valvaren.Hrs.Logging
{
    [Serializable, XmlType]
    public class CommandEvent : TimedEvent
    {
        public CommandEvent(CommandId id) : base(id.Id)
        {
        }

        /// <summary>
        /// Needed by XmlSerializer; the base constructor still creates an empty Events list.
        /// </summary>
        public CommandEvent()
        {
        }
    }
}
