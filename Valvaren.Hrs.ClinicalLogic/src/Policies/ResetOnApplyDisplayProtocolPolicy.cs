using System;
using System.Linq;
using Valvaren.Hrs.Common.Message;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Policies;

namespace Valvaren.Hrs.ClinicalLogic.Policies
{
    /// <summary>
    /// Reset on apply display protocol policy.
    /// </summary>
    internal class ResetOnApplyDisplayProtocolPolicy : IResetClinicalLogic
    {
        /// <summary>
        /// The parent is held through a Reference rather than directly, and Apply checks it for
        /// null before use.
        /// </summary>
        private Reference<AdvancedClinicalLogic> _parent;

        /// <summary>
        /// Initializes a new instance of the <see cref="ResetOnApplyDisplayProtocolPolicy"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <exception cref="System.ArgumentNullException">If <paramref name="parent"/> is null.</exception>
        public ResetOnApplyDisplayProtocolPolicy(AdvancedClinicalLogic parent)
        {
            PreconditionHelper.CheckNotNull(parent, "parent");

            _parent = new Reference<AdvancedClinicalLogic>(parent);
        }

        #region IPolicy Members

        /// <inherit/>
        public void Apply()
        {
            // The parent may no longer be available; in that case Apply does nothing.
            AdvancedClinicalLogic parent = _parent.RefersTo;
            if (parent != null)
            {
                // Only groups supporting view initialization are reset; other socket groups in the
                // parent are skipped.
                foreach (var viewContextGroup in parent.SocketGroups.OfType<IViewContextSocketGroupWithViewInitializationPolicy>())
                {
                    // Every qualifying group gets the same ResetLayouts policy for views
                    // initialized after this call.
                    viewContextGroup.ApplyPolicyOnViewInitialization(src => new PolicyMessageExtension(src, PolicyId.ResetLayouts));
                }
            }
        }

        #endregion
    }
}
