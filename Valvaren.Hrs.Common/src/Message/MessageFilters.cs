/*
 * Static factory for message filters. SameView wraps the given view context id in a
 * SameIdMessageFilter.
 */
using System;
using Valvaren.Hrs.Framework.Message;

namespace Valvaren.Hrs.Common.Message
{
    public static class MessageFilters
    {
        public static IMessageFilter SameView(Guid viewContextId)
        {
            return new SameIdMessageFilter(viewContextId);
        }
    }
}
