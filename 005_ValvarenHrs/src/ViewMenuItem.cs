/*
 * Pairs an entry id and a tool id, both set by the public constructor and exposed read-only;
 * [Serializable] lets runtime serialization store both private fields.
 */
using System;

namespace Valvaren.Hrs
{
    /// <summary>
    /// Serializable class for storing a view menu item
    /// </summary>
    [Serializable()]
    public class ViewMenuItem
    {
        public ViewMenuItem(Guid entryId, Guid toolId)
        {
            _entryId = entryId;
            _toolId = toolId;
        }

        public Guid EntryId
        {
            get { return _entryId; }
        }

        public Guid ToolId
        {
            get { return _toolId; }
        }

        /// <summary>
        /// Leaves both ids at Guid.Empty; being private, outside code cannot make an item without
        /// ids.
        /// </summary>
        private ViewMenuItem()
        {
        }

        private Guid _entryId;
        private Guid _toolId;
    }
}
