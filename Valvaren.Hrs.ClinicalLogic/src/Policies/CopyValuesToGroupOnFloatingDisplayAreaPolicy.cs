/*
 * Chooses, from the kind of source view context, which policy message extension a target group
 * applies when its views initialize. Apply reads the current values from the source, captures them
 * in a factory closure, and hands that closure to ApplyPolicyOnViewInitialization, which later
 * supplies the message source. Groups that lack the view-initialization-policy interface are left
 * untouched.
 */
using System.Linq;
using Valvaren.Hrs.Common.Message;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Policies;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.ClinicalLogic.Policies
{
    /// <summary>
    /// Copy values to group on floating display area.
    /// </summary>
    internal class CopyValuesToGroupOnFloatingDisplayAreaPolicy : ICopyToGroupPolicy
    {
        #region IPolicy

        /// <exception cref="System.ArgumentNullException">If <see cref="IViewContextSocketGroup"/> is null.</exception>
        public void Apply(IViewContext sourceViewContext, IViewContextSocketGroup targetGroup)
        {
            PreconditionHelper.CheckNotNull(targetGroup, "targetGroup");
            var viewContextSocketGroupWithViewInitializationPolicy = targetGroup as IViewContextSocketGroupWithViewInitializationPolicy;
            // Only groups implementing IViewContextSocketGroupWithViewInitializationPolicy can
            // take a factory; any other group returns here without change.
            if (viewContextSocketGroupWithViewInitializationPolicy == null)
            {
                return;
            }

            // guard against double ApplyPolicyOnViewInitialization
            if (viewContextSocketGroupWithViewInitializationPolicy.Sockets.Select(s => s.ViewContext).Contains(sourceViewContext))
            {
                return;
            }

            // Both casts are made up front and MPR is tested first, so a context that is both MPR
            // and SPR follows the MPR branch.
            var contextMpr = sourceViewContext as IContextMpr;
            var contextSpr = sourceViewContext as IContextSpr;
            if (contextMpr != null)
            {
                // The values are read here, not inside the lambda, so the extension carries a
                // snapshot taken at Apply time; later changes to the source do not reach it.
                double slabThicknessMm = contextMpr.SlabThicknessMm.Value;
                var lut = contextMpr.Lut.Value;
                ProjectionMode projectionMode = contextMpr.ProjectionMode.Value;

                viewContextSocketGroupWithViewInitializationPolicy.ApplyPolicyOnViewInitialization(
                    messageSource => new CopyValuesToGroupOnFloatingDisplayAreaPolicyExtension(messageSource, slabThicknessMm, lut, projectionMode));
            }
            else if (contextSpr != null)
            {
                double slabThicknessMm = contextSpr.SlabThicknessMm.Value;
                var lut = contextSpr.Lut.Value;
                ProjectionMode projectionMode = contextSpr.ProjectionMode.Value;
                // The SPR branch also copies the patient orientation, which the MPR branch does
                // not.
                var patientOrientation = contextSpr.Orientation.Value;

                viewContextSocketGroupWithViewInitializationPolicy.ApplyPolicyOnViewInitialization(
                    messageSource => new CopyValuesToSprViewOnFloatingDisplayAreaPolicyExtension(messageSource, slabThicknessMm, lut, projectionMode, patientOrientation));
            }
            else if (sourceViewContext is IViewContextSequence)
            {
                // A sequence context copies no values here; only the message source is passed to
                // the extension.
                viewContextSocketGroupWithViewInitializationPolicy.ApplyPolicyOnViewInitialization(
                    messageSource => new Copy2DToGroupPolicyExtension(messageSource));
            }
            else
            {
                // Any other context gets a PolicyId.None extension, the same one ResetGroupPolicy
                // applies.
                viewContextSocketGroupWithViewInitializationPolicy.ApplyPolicyOnViewInitialization(
                    messageSource => new PolicyMessageExtension(messageSource, PolicyId.None));
            }
        }

        #endregion
    }
}
