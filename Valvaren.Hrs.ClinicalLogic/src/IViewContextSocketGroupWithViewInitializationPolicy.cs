using System;
using Valvaren.Hrs.Common.Message;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.PresentationModel;
using Valvaren.Hrs.Policies;

namespace Valvaren.Hrs.ClinicalLogic
{
    /// <summary>
    /// Adds group initialization policy to <see cref="IViewContextSocketGroup"/>.
    /// </summary>
    internal interface IViewContextSocketGroupWithViewInitializationPolicy : IViewContextSocketGroup, IDisposable
    {
        /// <summary>
        /// Applies the policy on view initialization.
        /// </summary>
        /// <param name="policyMessageExtensionFactory">Function to create the policy message extension.</param>
        void ApplyPolicyOnViewInitialization(Func<MessageSource, PolicyMessageExtension> policyMessageExtensionFactory);
    }
}
