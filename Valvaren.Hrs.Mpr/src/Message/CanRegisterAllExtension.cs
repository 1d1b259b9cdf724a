/*
 * Message extension holding a frame of reference id, a count of registered frames of reference, a
 * triangulated flag and its source. The constructor rejects a null source and a null or empty id.
 * The count is not checked, so zero or negative values are stored as given.
 */
using System;
using Valvaren.Hrs.Framework.Message;
namespace Valvaren.Hrs.Mpr.Message
{
    public class CanRegisterAllExtension : IMessageExtension
    {
        public CanRegisterAllExtension(MessageSource source, string frameOfReferenceId, int registeredFramesOfReferenceCount, bool triangulated)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            // An empty id is rejected with ArgumentNullException, the same as null.
            if (string.IsNullOrEmpty(frameOfReferenceId))
            {
                throw new ArgumentNullException("frameOfReferenceId");
            }

            Source = source;
            FrameOfReferenceId = frameOfReferenceId;
            RegisteredFramesOfReferenceCount = registeredFramesOfReferenceCount;
            Triangulated = triangulated;
        }

        public MessageSource Source { get; private set; }
        public string FrameOfReferenceId { get; private set; }
        public int RegisteredFramesOfReferenceCount { get; private set; }
        public bool Triangulated { get; private set; }
    }
}
