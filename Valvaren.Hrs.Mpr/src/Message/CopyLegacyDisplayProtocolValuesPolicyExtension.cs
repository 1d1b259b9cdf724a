using System;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Policies;

namespace Valvaren.Hrs.Common.Message
{
    /// <summary>
    /// Carries the look-up table a legacy display protocol gives the view.
    /// </summary>
    public class CopyLegacyDisplayProtocolValuesPolicyExtension : PolicyMessageExtension
    {
        public CopyLegacyDisplayProtocolValuesPolicyExtension(MessageSource source, Lut lut)
            : base(source, PolicyId.CopyLegacyDisplayProtocolValues)
        {
            if (lut == null) { throw new ArgumentNullException("lut"); }

            Lut = lut;
        }

        public Lut Lut { get; private set; }
    }
}
