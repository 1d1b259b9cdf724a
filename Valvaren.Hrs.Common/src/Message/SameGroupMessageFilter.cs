using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Message;
using System;

namespace Valvaren.Hrs.Common.Message
{
    /// <summary>
    /// Accept a message if it came from a view in the same group as the
    /// view that this filter is associated with.
    /// </summary>
    public class SameGroupMessageFilter : IMessageFilter
    {
        private readonly IInvalidatingReadOnlyState<ViewLinkId> _viewLinkId;

        /// <summary>
        /// Create a new SameGroupMessageFiltger
        /// </summary>
        /// <param name="viewLinkId">The ViewId object that contains the ID of the 
        /// group that this filters view belongs to. </param>
        public SameGroupMessageFilter(IInvalidatingReadOnlyState<ViewLinkId> viewLinkId)
        {
            if (viewLinkId == null)
                throw new ArgumentNullException("viewLinkId");

            _viewLinkId = viewLinkId;
        }

        #region IMessageFilter Members

        /// <summary>
        /// Returns true if the message was sent by a view that is in the same group
        /// as this filter.
        /// </summary>
        public bool AcceptMessage(MessageSource source)
        {
            // The source is assumed non-null; a null source throws here.
            var sourceViewLinkId = source.ViewLinkId;

            // Does not broadcast message
            if (sourceViewLinkId == null)
                return false;

            // Source group ID is not defined
            if (!sourceViewLinkId.UniqueGroupId.HasValue)
                return false;

            var sourceUniqueGroupId = sourceViewLinkId.UniqueGroupId.Value;

            ViewLinkId senderId;
            // Message recipient is garbaged or its group ID is not defined
            if (!_viewLinkId.TryGetValue(out senderId) || senderId == null)
                return false;

            // Message recipient group ID is not defined
            if (!senderId.UniqueGroupId.HasValue)
                return false;

            var recipientUniqueGroupId = senderId.UniqueGroupId.Value;

            // Both ids must be defined and equal; a view with no group id matches nothing, not
            // even another view with no group id.
            return recipientUniqueGroupId == sourceUniqueGroupId;
        }

        #endregion IMessageFilter Members
    }
}
