/*
 * Main message carrying new zoom mode and scale factor values for one frame of reference id, with
 * an optional patient-space point.
 */
using System;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Mpr.Transform;
namespace Valvaren.Hrs.Mpr.Message
{
    public class SetZoomMessage : IMainMessage
    {
        public SetZoomMessage(MessageSource source, string frameOfReferenceId, ZoomModeAndScaleFactorStateValues zoomStateValues, Vector3? patientSpacePoint)
        {
            PreconditionHelper.CheckNotNull(source, "source");
            // A null or empty id throws ArgumentException rather than the ArgumentNullException
            // used by most of these messages, so callers catching by type must allow for both.
            if (string.IsNullOrEmpty(frameOfReferenceId))
            {
                throw new ArgumentException("frameOfReferenceId may not be null or empty.", "frameOfReferenceId");
            }

            Source = source;
            FrameOfReferenceId = frameOfReferenceId;
            ZoomStateValues = PreconditionHelper.CheckNotNull(zoomStateValues, "zoomStateValues");
            // The point is nullable and not checked, so null is a valid value.
            PatientSpacePoint = patientSpacePoint;
        }

        public MessageSource Source { get; private set; }
        public string FrameOfReferenceId { get; private set; }
        public ZoomModeAndScaleFactorStateValues ZoomStateValues { get; private set; }
        public Vector3? PatientSpacePoint { get; private set; }
    }
}
