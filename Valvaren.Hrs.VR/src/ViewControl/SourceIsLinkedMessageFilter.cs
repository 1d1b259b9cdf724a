/*
 * Lets a message through only when its source id matches a non-null entry among the linked views
 * currently held in the state.
 */
using System;
using System.Linq;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.VR.ViewControl
{
    /// <summary>
    /// Accepts a message whose source view is one of the linked views.
    /// </summary>
    public class SourceIsLinkedMessageFilter : IMessageFilter
    {
        private readonly IReadOnlyState<LinkedViewsCollection> _linkedViews;

        public SourceIsLinkedMessageFilter(IReadOnlyState<LinkedViewsCollection> linkedViews)
        {
            if (linkedViews == null)
            {
                throw new ArgumentNullException("linkedViews");
            }

            _linkedViews = linkedViews;
        }

        public bool AcceptMessage(MessageSource source)
        {
            // The state's Value is read on every call, so link changes apply at once. An empty
            // collection rejects every message.
            return _linkedViews.Value.LinkedViews.Any(vc => vc != null && vc.Id == source.Id);
        }
    }
}
