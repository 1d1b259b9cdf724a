using Valvaren.Hrs.Framework.Message;

namespace Valvaren.Hrs.ClinicalLogic
{
    /// <summary>
    /// Accepts only messages from views of one socket group (the sender's view link carries the
    /// group's unique id).
    /// </summary>
    internal class SameSocketGroupFilter : IMessageFilter
    {
        readonly UniqueGroupId _uniqueGroupId;

        public SameSocketGroupFilter(UniqueGroupId uniqueGroupId)
        {
            _uniqueGroupId = uniqueGroupId;
        }

        public bool AcceptMessage(MessageSource source)
        {
            var viewLinkId = source.ViewLinkId;
            return viewLinkId != null && viewLinkId.UniqueGroupId.HasValue && viewLinkId.UniqueGroupId.Value == _uniqueGroupId;
        }
    }
}
