/*
 * Extension describing one view by ViewId, together with its frame of reference id, whether it is
 * the active view, and the source. A null source or a null or empty id throws
 * ArgumentNullException. ViewId is not checked, so Guid.Empty is accepted.
 */
using System;
using Valvaren.Hrs.Framework.Message;
namespace Valvaren.Hrs.Mpr.Message
{
    public class IsRegistrationAmbiguousExtension : IMessageExtension
    {
        public IsRegistrationAmbiguousExtension(MessageSource source, Guid viewId, string frameOfReferenceId, bool activeView)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            if (string.IsNullOrEmpty(frameOfReferenceId))
            {
                throw new ArgumentNullException("frameOfReferenceId");
            }

            Source = source;
            ViewId = viewId;
            FrameOfReferenceId = frameOfReferenceId;
            ActiveView = activeView;
        }

        public MessageSource Source { get; private set; }
        public Guid ViewId { get; private set; }
        public string FrameOfReferenceId { get; private set; }
        public bool ActiveView { get; private set; }
    }
}
