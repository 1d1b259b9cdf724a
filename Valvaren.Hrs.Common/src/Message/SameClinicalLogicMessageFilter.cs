/*
 * Message filter that accepts messages whose sender belongs to the same clinical logic instance as
 * this view. It reads this view's ViewLinkId from an invalidating state on every call. It compares
 * only the ClinicalLogicInstanceId parts of the two group ids, so group ids that differ in other
 * parts still match.
 */
using System;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Message;

namespace Valvaren.Hrs.Common.Message
{
    public class SameClinicalLogicMessageFilter : IMessageFilter
    {
        private readonly IInvalidatingReadOnlyState<ViewLinkId> _viewLinkId;

        public SameClinicalLogicMessageFilter(IInvalidatingReadOnlyState<ViewLinkId> viewLinkId)
        {
            if (viewLinkId == null)
            {
                throw new ArgumentNullException("viewLinkId");
            }

            _viewLinkId = viewLinkId;
        }

        public bool AcceptMessage(MessageSource source)
        {
            ViewLinkId otherViewLinkId = source.ViewLinkId;
            // Unlike DifferentGroupMessageFilter, a sender without a view link is rejected. There
            // is also no check for this view's own id, so its own messages pass when the instance
            // matches.
            if (otherViewLinkId == null)
            {
                return false;
            }

            if (!otherViewLinkId.UniqueGroupId.HasValue)
            {
                return false;
            }

            UniqueGroupId otherUniqueGroupId = otherViewLinkId.UniqueGroupId.Value;

            ViewLinkId viewLinkId;
            // While the own link is unreadable, null or has no group id, every message is
            // rejected.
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

            return (otherUniqueGroupId.ClinicalLogicInstanceId == uniqueGroupId.ClinicalLogicInstanceId);
        }
    }
}
