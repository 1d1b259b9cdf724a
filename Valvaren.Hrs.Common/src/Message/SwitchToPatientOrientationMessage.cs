/*
 * Message that carries a sender, a frame of reference id and a patient rotation matrix.
 */
using System;
using Valvaren.Hrs.Framework.Message;

namespace Valvaren.Hrs.Common.Message
{
    public class SwitchToPatientOrientationMessage : IMainMessage
    {
        public SwitchToPatientOrientationMessage(MessageSource source, string frameOfReferenceId, Matrix44 patientRotation)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            // Only null is rejected here, so an empty id passes. ResetViewMessage, by contrast,
            // also rejects an empty id.
            if (frameOfReferenceId == null)
            {
                throw new ArgumentNullException("frameOfReferenceId");
            }

            Source = source;
            FrameOfReferenceId = frameOfReferenceId;
            // The rotation matrix is stored as given. Nothing checks that it is a pure rotation.
            PatientRotation = patientRotation;
        }

        public MessageSource Source { get; private set; }
        public string FrameOfReferenceId { get; private set; }
        public Matrix44 PatientRotation { get; private set; }
    }
}
