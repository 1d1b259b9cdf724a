using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Common.Message
{
    /// <summary>
    /// Message indicating that a view has initialized all of it's 
    /// association with the filtering controllers in that view.
    /// it is important to note that if a view is not visible when
    /// it is started, not all of it's controllers may pass their
    /// state to the view.
    /// </summary>
    public class ViewInitializeMessage : IMainMessage
    {
        /// <summary>
        /// Gets the MessageSource for this message.
        /// </summary>
        public MessageSource Source { get; private set; }

        public ViewInitializeMessage(MessageSource source)
        {
            // The source is checked by the helper and stored in one step.
            Source = PreconditionHelper.CheckNotNull(source, "source");
        }
    }
}
