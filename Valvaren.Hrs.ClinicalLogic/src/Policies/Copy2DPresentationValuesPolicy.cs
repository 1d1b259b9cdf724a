using System;
using System.Diagnostics.CodeAnalysis;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.PresentationModel;
using Valvaren.Hrs.Policies;
using Valvaren.Hrs.Mpr.Message;

namespace Valvaren.Hrs.ClinicalLogic.Policies
{
    /// <summary>
    /// Requests that display protocol values such as VR00, flip and others are copied to views
    /// that are initialized after the message that applies this policy is processed
    /// </summary>
    public class Copy2DPresentationValuesPolicy : ICopy2DPresentationValuesPolicy
    {
        /// <summary>
        /// Applies the specified flag left for right.
        /// </summary>
        /// <param name="flipHorizontal">Flag left for right.</param>
        /// <param name="flipVertical">Flag top for bottom.</param>
        /// <param name="viewRotationInDegrees">The view rotation in degrees.</param>
        /// <param name="zoomFactorAndType">The zoom factor and type.</param>
        /// <param name="pointOfInterestInPatientSpace">The point of interest in patient space.</param>
        /// <param name="lut">The lut.</param>
        /// <param name="targetGroup">The target group.</param>
        public void Apply(
            bool flipHorizontal,
            bool flipVertical,
            Double viewRotationInDegrees,
            Zoom zoomFactorAndType,
            Vector3 pointOfInterestInPatientSpace,
            Lut lut,
            IViewContextSocketGroup targetGroup)
        {
            // Only lut and targetGroup are checked here. The other values are plain structs or
            // flags taken as given.
            PreconditionHelper.CheckNotNull(lut, "lut");
            PreconditionHelper.CheckNotNull(targetGroup, "targetGroup");

            // Groups that do not support view-initialization policies are skipped silently, with
            // nothing applied and no error.
            IViewContextSocketGroupWithViewInitializationPolicy groupWithViewInitializationPolicy =
                targetGroup as IViewContextSocketGroupWithViewInitializationPolicy;
            
            if (groupWithViewInitializationPolicy != null)
            {
                // The table is cloned once, at apply time. Later changes the caller makes to its
                // own table do not reach views that open afterwards, and all of those views share
                // this one copy.
                Lut clonedLut = lut.Clone();
                // The factory runs when each view in the group is initialized, not now. That is
                // why the captured values must stay fixed until then.
                groupWithViewInitializationPolicy.ApplyPolicyOnViewInitialization(source => new Copy2DPresentationValuesPolicyExtension(source, 
                                                                            flipHorizontal, 
                                                                            flipVertical, 
                                                                            viewRotationInDegrees, 
                                                                            pointOfInterestInPatientSpace,
                                                                            clonedLut, 
                                                                            zoomFactorAndType));
            }
        }
    }
}
