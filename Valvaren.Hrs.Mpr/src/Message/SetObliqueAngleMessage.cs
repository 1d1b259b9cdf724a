/*
 * Main message carrying, for one frame of reference id, a patient rotation matrix, a view rotation
 * value and a view orientation.
 */
using System;
using Valvaren.Hrs.Framework.Message;
namespace Valvaren.Hrs.Mpr.Message
{
    public class SetObliqueAngleMessage : IMainMessage
    {
        public SetObliqueAngleMessage(MessageSource source, string frameOfReferenceId, Matrix44 patientRotation, double viewRotation, Orientation viewOrientation)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            // The id is checked only for null, so an empty string passes here, unlike the
            // extensions that reject empty ids.
            if (frameOfReferenceId == null)
            {
                throw new ArgumentNullException("frameOfReferenceId");
            }

            Source = source;
            FrameOfReferenceId = frameOfReferenceId;
            // The matrix, rotation and orientation are stored without any validation.
            PatientRotation = patientRotation;
            ViewRotation = viewRotation;
            ViewOrientation = viewOrientation;
        }

        public MessageSource Source { get; private set; }
        public string FrameOfReferenceId { get; private set; }
        public Matrix44 PatientRotation { get; private set; }
        public double ViewRotation { get; private set; }
        public Orientation ViewOrientation { get; private set; }
    }
}
