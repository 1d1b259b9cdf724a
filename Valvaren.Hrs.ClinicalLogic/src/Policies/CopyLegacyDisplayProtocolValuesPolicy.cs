using System;
using System.Linq;
using Valvaren.Hrs.Common.Message;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.PresentationModel;
using Valvaren.Hrs.Policies;

namespace Valvaren.Hrs.ClinicalLogic.Policies
{
    /// <summary>
    /// This policy is used to copy values from a display protocol. After this policy is applied
    /// the target socket group is updated through CopyLegacyDisplayProtocolValuesPolicyExtension policy extension.
    /// </summary>
    /// <remarks>This class is thread-safe</remarks>
    class CopyLegacyDisplayProtocolValuesPolicy : ICopyLegacyDisplayProtocolValuesPolicy
    {
        /// <summary>
        /// Applies this policy.
        /// </summary>
        public void Apply(Lut lut, IViewContextSocketGroup targetGroup)
        {
            // A null group gives ArgumentNullException, but a null table gives
            // InvalidOperationException, so callers that catch one type will not catch the other.
            if (targetGroup == null)
            {
                throw new ArgumentNullException("targetGroup");
            }

            if (lut == null)
            {
                throw new InvalidOperationException("[lut] cannot be null");
            }

            // Groups without view-initialization support are ignored without any error.
            var groupWithViewInitializationPolicy = targetGroup as IViewContextSocketGroupWithViewInitializationPolicy;

            if (groupWithViewInitializationPolicy != null)
            {
                // The caller's table is passed along without cloning, so later changes to it show
                // up in views that open afterwards.
                groupWithViewInitializationPolicy.ApplyPolicyOnViewInitialization(source =>
                    new Valvaren.Hrs.Common.Message.CopyLegacyDisplayProtocolValuesPolicyExtension(source, lut));
            }
        }
    }
}
