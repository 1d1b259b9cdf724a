/*
 * Resets a target group by handing it a factory that yields a PolicyId.None policy extension for
 * the message source the group supplies; a null group throws, and a group without the
 * view-initialization-policy interface is left as it is.
 */
using Valvaren.Hrs.Common.Message;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Policies;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.ClinicalLogic.Policies
{
    /// <summary>
    /// Reset group policy.
    /// </summary>
    internal class ResetGroupPolicy : IResetGroupPolicy
    {
        #region IPolicy

        /// <exception cref="System.ArgumentNullException">If <see cref="IViewContextSocketGroup"/> is null.</exception>
        public void Apply(IViewContextSocketGroup targetGroup)
        {
            PreconditionHelper.CheckNotNull(targetGroup, "targetGroup");
            var viewContextSocketGroupWithViewInitializationPolicy = targetGroup as IViewContextSocketGroupWithViewInitializationPolicy;
            if (viewContextSocketGroupWithViewInitializationPolicy != null)
            {
                // The factory takes no values from any view context; only the message source
                // passed in by the group is used.
                viewContextSocketGroupWithViewInitializationPolicy.ApplyPolicyOnViewInitialization(
                    src => new PolicyMessageExtension(src, PolicyId.None));
            }
        }

        #endregion
    }
}
