/*
 * Message filter that decides acceptance from three inputs: this view's link id, a shared
 * linked-views collection and the sender's identity. The link id comes through a delegate. Create
 * builds that delegate from an invalidating state, and it yields null whenever no value can be
 * read, which makes AcceptMessage reject. Both the delegate and the collection are read on every
 * call, so acceptance follows the current link state.
 */
using System;
using System.Linq;
using Valvaren.Hrs.Framework.Cache;

using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.Common.Message
{
    /// <summary>
    /// A message filter to accept messages only if the receiving view is linked to the sending view.
    /// </summary>
    public class LinkedViewMessageFilter : IMessageFilter
    {
        private readonly IReadOnlyState<LinkedViewsCollection> _linkedViews;
        private readonly Guid _thisId;
        private readonly Func<ViewLinkId> _viewLinkId;

        public LinkedViewMessageFilter(IReadOnlyState<LinkedViewsCollection> linkedViews, Guid viewId, Func<ViewLinkId> viewLinkId)
        {
            if (linkedViews == null)
            {
                throw new ArgumentNullException("linkedViews");
            }

            if(viewLinkId == null)
            {
                throw new ArgumentNullException("viewLinkId");
            }

            _linkedViews = linkedViews;
            _thisId = viewId;
            _viewLinkId = viewLinkId;
        }

        public static LinkedViewMessageFilter Create(Guid viewContextId, IInvalidatingReadOnlyState<ViewLinkId> viewLinkId, IReadOnlyState<LinkedViewsCollection> linkedViews)
        {
            return new LinkedViewMessageFilter(linkedViews, viewContextId, delegate
            {
                ViewLinkId linkId;
                // A failed TryGetValue and a stored null value both map to null.
                return viewLinkId.TryGetValue(out linkId) && linkId != null ? linkId : null;
            });
        }

        public bool AcceptMessage(MessageSource source)
        {
            ViewLinkId thisLinkId = _viewLinkId();
            if (thisLinkId == null)
            {
                return false;
            }
            
            var sourceCid = source.ViewLinkId;
            // A sender that has a view link must share this view's clinical logic id. A sender
            // without a link skips this check.
            if (sourceCid != null 
                    && (!sourceCid.ClinicalLogicId.HasValue || sourceCid.ClinicalLogicId.Value != thisLinkId.ClinicalLogicId.Value))
            {
                return false;
            }

            // Null entries in the linked collection are skipped before their ids are taken.
            var linkedViewIds =
                _linkedViews.Value.LinkedViews.Where(vc => vc != null)
                    .Select(vc => vc.Id)
                    .ToList();

            var filterIdMatchesContextType = true;

            // Only senders whose context type is a view context must be linked themselves. Other
            // senders pass this part.
            if (typeof (IViewContext).IsAssignableFrom(source.ContextType))
            {
                filterIdMatchesContextType = linkedViewIds.Contains(source.Id);
            }

            // Example: linked ids are V1 and V2, and this view is V1. A view sender V2 is
            // accepted, a view sender V3 is rejected, and a non-view sender is accepted. If this
            // view is not linked, every message is rejected.
            return linkedViewIds.Contains(_thisId) && filterIdMatchesContextType;
        }
    }
}
