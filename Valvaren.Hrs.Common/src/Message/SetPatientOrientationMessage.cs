using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Common.Message
{
    /// <summary>
    /// This message sets the orientation of the patient. Views might change their orientation based on this message
    /// </summary>
    public class SetPatientOrientationMessage : IMainMessage
    {
        public SetPatientOrientationMessage(MessageSource source, string frameOfReferenceId, Matrix44 patientRotation)
        {
            PreconditionHelper.CheckNotNull(source, "source");
            // Only null is rejected, so an empty id is accepted.
            PreconditionHelper.CheckNotNull(frameOfReferenceId, "frameOfReferenceId");

            Source = source;
            FrameOfReferenceId = frameOfReferenceId;
            PatientRotation = patientRotation;
        }

        /// <summary>
        /// Gets the MessageSource for this message.
        /// </summary>
        public MessageSource Source { get; private set; }

        public string FrameOfReferenceId { get; private set; }

        /// <summary>
        /// Patient rotation for the given frame of reference.
        /// </summary>
        public Matrix44 PatientRotation { get; private set; }
    }
}
