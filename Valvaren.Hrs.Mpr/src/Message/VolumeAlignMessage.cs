/*
 * Main message carrying a patient rotation matrix for one frame of reference id. Source and id are
 * checked for null only, so an empty id passes. The matrix is stored as given, and nothing can
 * change after construction.
 */
using System;
using Valvaren.Hrs.Framework.Message;
namespace Valvaren.Hrs.Mpr.Message
{
    public class VolumeAlignMessage : IMainMessage
    {
        public VolumeAlignMessage(MessageSource source, string frameOfReferenceId, Matrix44 patientRotation)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            if (frameOfReferenceId == null)
            {
                throw new ArgumentNullException("frameOfReferenceId");
            }

            Source = source;
            FrameOfReferenceId = frameOfReferenceId;
            PatientRotation = patientRotation;
        }

        public MessageSource Source { get; private set; }
        public string FrameOfReferenceId { get; private set; }
        public Matrix44 PatientRotation { get; private set; }
    }
}
