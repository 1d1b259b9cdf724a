using System;
using Valvaren.Hrs.Framework.Message;

namespace Valvaren.Hrs.Policies
{
    /// <summary>
    /// The policies: the ids a policy message extension carries to the views that initialize, and
    /// the keys IClinicalLogic.GetPolicy gives its policies under. One id can go by several names:
    /// each view type reads the group reset and the display protocol reset under its own name, and
    /// each caller of GetPolicy asks under the name of its use.
    /// </summary>
    public enum PolicyId
    {
        CopyMprToGroup,
        ResetView,
        ResetViewOnDisplayProtocol,
        CopyValuesToGroupOnFloatingDisplayArea,
        CopyValuesToSprViewOnFloatingDisplayArea,
        CopyLegacyDisplayProtocolValues,
        Copy2DPresentationValues,
        ShowBodyDomainOnly,
        ShowSculptOnly,
        ShowClipOnly,

        // The group reset (ResetGroupPolicy sends None) and the reset on applying a display
        // protocol (ResetOnApplyDisplayProtocolPolicy sends ResetLayouts), as MPR, SPR and VR
        // views read them.
        None = ResetView,
        ShowWholeVolume = ResetView,
        ResetLayouts = ResetViewOnDisplayProtocol,
        FitToWindowDisplayProtocol = ResetViewOnDisplayProtocol,
        ApplyDisplayProtocol = ResetViewOnDisplayProtocol,

        // The keys of GetPolicy.
        ResetGroupPolicy = 100,
        CopyToGroup,
        CopyLegacyDisplayProtocolValuesPolicy,
        FloatingDisplayAreaLayout,
        Layout = CopyToGroup,
        CopyToApplyGroup = CopyToGroup,
        CopyToApplyGroupIfFloating = FloatingDisplayAreaLayout
    }

    /// <summary>
    /// The base of the message extensions that carry a policy: the view that receives the message
    /// applies the values of the policy named by PolicyId.
    /// </summary>
    public class PolicyMessageExtension : IMessageExtension
    {
        public PolicyMessageExtension(MessageSource source, PolicyId policyId)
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
