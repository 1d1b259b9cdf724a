/*
 * Registers, on the target socket group, a factory that adds a policy extension to views the group
 * initializes later, so they pick up values from the source view context. Nothing is registered
 * when the group lacks view-initialization support or already contains the source. MPR sources
 * copy slab, point of interest, orientation, lut and projection mode; sequence sources get a 2D
 * copy extension; any other source gets a generic display-protocol extension.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Valvaren.Hrs.Common.Message;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.PresentationModel;
using Valvaren.Hrs.Policies;

namespace Valvaren.Hrs.ClinicalLogic.Policies
{
    /// <summary>
    /// Copy2D to group
    /// Copy MPR to group
    /// </summary>
    /// <remarks>This class is thread-safe</remarks>
    class CopyToGroupPolicy : ICopyToGroupPolicy
    {
        /// <summary>
        /// Applies this policy.
        /// </summary>
        /// <param name="sourceViewContext">The source.</param>
        /// <param name="targetGroup">The target group.</param>
        public void Apply(IViewContext sourceViewContext, IViewContextSocketGroup targetGroup)
        {
            if (targetGroup == null)
            {
                throw new ArgumentNullException("targetGroup");
            }

            var groupWithViewInitializationPolicy = targetGroup as IViewContextSocketGroupWithViewInitializationPolicy;
            // A group without view-initialization support is skipped without an error.
            if (groupWithViewInitializationPolicy == null)
            {
                return;
            }

            // If the source is already one of the group's views, there is nothing to copy into the
            // group.
            if(groupWithViewInitializationPolicy.Sockets.Select(s => s.ViewContext).Contains(sourceViewContext))
            {
                return;
            } 

            var contextMpr = sourceViewContext as IContextMpr;
            if (contextMpr != null)
            {
                // These values are read once, when the policy is applied. The lambda uses these
                // locals, not the live context.
                var slabThicknessMm = contextMpr.SlabThicknessMm.Value;
                var pointOfInterest = contextMpr.PointOfInterest.Value;
                var orientation = contextMpr.Orientation.Value;
                var lut = contextMpr.Lut.Value;
                var projectionMode = contextMpr.ProjectionMode.Value;
                groupWithViewInitializationPolicy.ApplyPolicyOnViewInitialization(
                    messageSource => new CopyMprToGroupPolicyExtension(messageSource,
                              slabThicknessMm,
                              pointOfInterest,
                              orientation,
                              lut,
                              projectionMode));
            }
            else
            {
                if (sourceViewContext is IViewContextSequence)
                {
                    groupWithViewInitializationPolicy.ApplyPolicyOnViewInitialization(
                        messageSource => new Copy2DToGroupPolicyExtension(messageSource));
                }
                else
                {
                    // A source that is neither MPR nor sequence falls back to a plain extension
                    // tagged CopyLegacyDisplayProtocolValues.
                    groupWithViewInitializationPolicy.ApplyPolicyOnViewInitialization(
                        source => new PolicyMessageExtension(source, PolicyId.CopyLegacyDisplayProtocolValues));
                }
            }
        }
    }
}
