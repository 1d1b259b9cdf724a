/*
 * Extension carrying an MPR view's current state and a saved survey state for one frame of
 * reference, along with two message sources. Both sources, the current state and a non-empty id
 * are required. The saved survey state is not checked and may be null.
 */
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Mpr.Control;
namespace Valvaren.Hrs.Mpr.Message
{
    public class MprViewStateExtension : IMessageExtension
    {
        public MprViewStateExtension(MessageSource source, MessageSource originalMessageSource, string frameOfReferenceId, MprViewState currentState, MprViewState savedSurveyState)
        {
            PreconditionHelper.CheckNotNull(source, "source");
            PreconditionHelper.CheckNotNull(originalMessageSource, "originalMessageSource");
            // A null or empty id throws ArgumentNullException. This check sits between the
            // PreconditionHelper checks, so failures are reported in parameter order.
            if (string.IsNullOrEmpty(frameOfReferenceId))
            {
                throw new System.ArgumentNullException("frameOfReferenceId");
            }
            PreconditionHelper.CheckNotNull(currentState, "currentState");

            this.Source = source;
            this.OriginalMessageSource = originalMessageSource;
            this.FrameOfReferenceId = frameOfReferenceId;
            this.CurrentState = currentState;
            this.SavedSurveyState = savedSurveyState;
        }

        public MessageSource Source { get; private set; }
        /// <summary>
        /// Unlike the other properties, this setter is public. Code holding the extension can
        /// replace the original source after construction, and the constructor's null check does
        /// not apply to that assignment.
        /// </summary>
        public MessageSource OriginalMessageSource { get; set; }
        public string FrameOfReferenceId { get; private set; }
        public MprViewState CurrentState { get; private set; }
        /// <summary>
        /// The constructor does not check this value, so readers must allow for null.
        /// </summary>
        public MprViewState SavedSurveyState { get; private set; }
    }
}
