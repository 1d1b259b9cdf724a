/*
 * A serializable exception that carries a message and an optional inner exception. The protected
 * constructor rebuilds it from SerializationInfo during deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace Valvaren.Hrs.Framework.Tools
{
    [Serializable]
    public class ConfigNodeException : Exception
    {
        public ConfigNodeException(string message) : base(message)
        {
            
        }

        protected ConfigNodeException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public ConfigNodeException() { }
        public ConfigNodeException(string message, Exception inner) : base(message, inner) { }
    }
}
