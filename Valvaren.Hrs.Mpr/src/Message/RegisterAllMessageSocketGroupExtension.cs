/*
 * Extension pairing a UniqueGroupId with a collection of view contexts and its source. A null
 * source or null collection throws ArgumentNullException. An empty collection is accepted, and
 * GroupId is stored unchecked.
 */
using System;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.PresentationModel;
namespace Valvaren.Hrs.Mpr.Message
{
    public class RegisterAllMessageSocketGroupExtension : IMessageExtension
    {
        public RegisterAllMessageSocketGroupExtension(MessageSource source, UniqueGroupId groupId, ImmutableCollection<IViewContext> viewContexts)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            if (viewContexts == null)
            {
                throw new ArgumentNullException("viewContexts");
            }

            Source = source;
            GroupId = groupId;
            ViewContexts = viewContexts;
        }

        public MessageSource Source { get; private set; }
        public UniqueGroupId GroupId { get; private set; }
        public ImmutableCollection<IViewContext> ViewContexts { get; private set; }
    }
}
