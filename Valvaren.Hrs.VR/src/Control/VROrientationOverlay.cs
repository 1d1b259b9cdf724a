/*
 * A toolbar overlay for a VR view that offers six patient-orientation tools and a reset tool, and
 * turns each tool press into a broadcast message tagged with the view's frame-of-reference id.
 * Orientation tools send a SwitchToPatientOrientationMessage carrying one of the PlaneOrientation
 * matrices, and the reset tool sends a ResetViewMessage. The overlay changes nothing locally;
 * whatever listens on MessageBroadcaster.Instance acts on the request.
 */
using System;
using Valvaren.Hrs.Common.Cache;
using Valvaren.Hrs.Common.Control;
using Valvaren.Hrs.Common.Dictionary.Control;
using Valvaren.Hrs.Common.Message;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Framework.Message;

namespace Valvaren.Hrs.VR.Control
{
    public class VROrientationOverlay : Overlay
    {
        /// <summary>
        /// This array is static and shared by every instance, and the base constructor receives it.
        /// Each entry needs a matching branch in OnImperativeEventInternal, or pressing that tool
        /// throws.
        /// </summary>
        private static Tool[] _Tools = new[]
        {
            CommonTools.SwitchToSuperior,
            CommonTools.SwitchToInferior,
            CommonTools.SwitchToAnterior,
            CommonTools.SwitchToPosterior,
            CommonTools.SwitchToLeft,
            CommonTools.SwitchToRight,
            CommonTools.ResetVRPresentation,
        };

        private readonly string _frameOfReferenceId;

        public VROrientationOverlay(string frameOfReferenceId)
            : base(_Tools)
        {
            // An empty id is rejected as well as a null one, and both raise ArgumentNullException.
            if (string.IsNullOrEmpty(frameOfReferenceId))
                throw new ArgumentNullException("frameOfReferenceId");

            _frameOfReferenceId = frameOfReferenceId;
        }

        /// <summary>
        /// Compares the tool id against each known id in turn. Any id not listed throws
        /// ArgumentException, so true is returned only for a tool that was handled.
        /// </summary>
        protected override bool OnImperativeEventInternal(Tool tool)
        {
            if (tool.Id == ToolIds.SwitchToSuperior)
                SetOrientation(PlaneOrientation.SuperiorOrientation);
            else if (tool.Id == ToolIds.SwitchToInferior)
                SetOrientation(PlaneOrientation.InferiorOrientation);
            else if (tool.Id == ToolIds.SwitchToAnterior)
                SetOrientation(PlaneOrientation.AnteriorOrientation);
            else if (tool.Id == ToolIds.SwitchToPosterior)
                SetOrientation(PlaneOrientation.PosteriorOrientation);
            else if (tool.Id == ToolIds.SwitchToLeft)
                SetOrientation(PlaneOrientation.LeftOrientation);
            else if (tool.Id == ToolIds.SwitchToRight)
                SetOrientation(PlaneOrientation.RightOrientation);
            else if (tool.Id == ToolIds.ResetVRPresentation)
                ResetView();
            else
                throw new ArgumentException("Unsupported tool: " + tool.Id);

            return true;
        }

        private void SetOrientation(Matrix44 orientation)
        {
            // A fresh message source is created for every broadcast, and the frame-of-reference id
            // is what ties the request to this view's volume.
            MessageBroadcaster.Instance.Broadcast(
                new SwitchToPatientOrientationMessage(CreateMessageSource(), _frameOfReferenceId, orientation));
        }

        private void ResetView()
        {
            MessageBroadcaster.Instance.Broadcast(
                new ResetViewMessage(CreateMessageSource(), _frameOfReferenceId));
        }
    }
}
