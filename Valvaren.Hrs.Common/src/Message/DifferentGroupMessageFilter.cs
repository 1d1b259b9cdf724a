/*
 * Message filter that accepts messages from views outside this view's link group. It compares the
 * sender's ViewLinkId group id with this view's own. The own value is read from an invalidating
 * state on every call, so a group change takes effect on the next message.
 */
using System;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Message;

namespace Valvaren.Hrs.Common.Message
{
    public class DifferentGroupMessageFilter : IMessageFilter
    {
        private readonly Guid _viewContextId;
        private readonly IInvalidatingReadOnlyState<ViewLinkId> _viewLinkId;

        public DifferentGroupMessageFilter(Guid viewContextId, IInvalidatingReadOnlyState<ViewLinkId> viewLinkId)
        {
            if (viewLinkId == null)
            {
                throw new ArgumentNullException("viewLinkId");
            }

            _viewContextId = viewContextId;
            _viewLinkId = viewLinkId;
        }

        public bool AcceptMessage(MessageSource source)
        {
            // Messages sent by this view context itself are never accepted.
            if(source.Id == _viewContextId)
            {
                return false;
            }

            ViewLinkId otherViewLinkId = source.ViewLinkId;
            // A sender without any view link is accepted. SameClinicalLogicMessageFilter rejects
            // this same case.
            if (otherViewLinkId == null)
            {
                return true;
            }

            // From here on, every missing value leads to rejection: a sender link without a group
            // id, an unreadable own link, a null own link, or an own link without a group id.
            if (!otherViewLinkId.UniqueGroupId.HasValue)
            {
                return false;
            }

            UniqueGroupId otherUniqueGroupId = otherViewLinkId.UniqueGroupId.Value;

            ViewLinkId viewLinkId;
            if(!_viewLinkId.TryGetValue(out viewLinkId))
            {
                return false;
            }

            if (viewLinkId == null)
            {
                return false;
            }

            if (!viewLinkId.UniqueGroupId.HasValue)
            {
                return false;
            }

            UniqueGroupId uniqueGroupId = viewLinkId.UniqueGroupId.Value;

            // Whole group ids are compared. Example: this view in group A and a sender in group B
            // gives true; a sender in group A gives false.
            return (otherUniqueGroupId != uniqueGroupId);
        }
    }
}
