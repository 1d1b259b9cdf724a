using System;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Policies;

namespace Valvaren.Hrs.Common.Message
{
    /// <summary>
    /// Copies to the group from a 2D view: the receiving MPR views reset and keep their look-up table.
    /// </summary>
    public class Copy2DToGroupPolicyExtension : PolicyMessageExtension
    {
        public Copy2DToGroupPolicyExtension(MessageSource source)
            : base(source, PolicyId.CopyMprToGroup)
        {
        }
    }
}
