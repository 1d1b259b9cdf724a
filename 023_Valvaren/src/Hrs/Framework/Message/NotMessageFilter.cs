/*
 * Inverts another filter: each message the wrapped filter accepts is rejected and each it rejects
 * is accepted, with the source passed through unchanged.
 */
using System;
using Valvaren.Hrs.Framework.Tools;


namespace Valvaren.Hrs.Framework.Message
{
    public class NotMessageFilter : IMessageFilter
    {
        private readonly IMessageFilter _filter;

        public NotMessageFilter(IMessageFilter filter)
        {
            if (filter == null)
                throw new ArgumentNullException("filter");

            _filter = filter;
        }

        public bool AcceptMessage(MessageSource source)
        {
            return !_filter.AcceptMessage(source);
        }
    }
}
