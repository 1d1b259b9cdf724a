using System;
using Valvaren.Hrs.Framework.Message;

namespace Valvaren.Hrs.Policies
{
    /// <summary>
    /// The policies a message can carry (the members the callers here name).
    /// </summary>
    public enum PolicyId
    {
        CopyMprToGroup,
        ShowWholeVolume,
        ShowBodyDomainOnly,
        ShowSculptOnly,
        ShowClipOnly,
        ApplyDisplayProtocol,
        ResetView,
        ResetViewOnDisplayProtocol,
        FitToWindowDisplayProtocol,
        CopyValuesToGroupOnFloatingDisplayArea,
        CopyValuesToSprViewOnFloatingDisplayArea,
        CopyLegacyDisplayProtocolValues,
        Copy2DPresentationValues
    }

    /// <summary>
    /// The base of the message extensions that carry a policy: the view that receives the message
    /// applies the values of the policy named by PolicyId.
    /// </summary>
    public abstract class PolicyMessageExtension : IMessageExtension
    {
        protected PolicyMessageExtension(MessageSource source, PolicyId policyId)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            Source = source;
            PolicyId = policyId;
        }

        public MessageSource Source { get; private set; }

        public PolicyId PolicyId { get; private set; }
    }
}
