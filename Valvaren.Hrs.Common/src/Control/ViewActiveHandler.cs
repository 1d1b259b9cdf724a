using Valvaren.Hrs.Common.Message;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Tools;

using System.Linq;

namespace Valvaren.Hrs.Common.Control
	{
	public class ViewActiveHandler
		{
		private readonly IMessageFilter _messageFilter;
		private readonly IReadWriteState<bool> _viewIsActive;

		public ViewActiveHandler(IMessageFilter messageExtensionFilter, IReadWriteState<bool> viewIsActive)
			{
			PreconditionHelper.CheckNotNull(messageExtensionFilter, "messageExtensionFilter");
			PreconditionHelper.CheckNotNull(viewIsActive, "viewIsActive");

			_messageFilter = messageExtensionFilter;
			_viewIsActive = viewIsActive;
			}

		/// <summary>
		/// The message type itself is ignored; only the attached extensions decide the active
		/// state.
		/// </summary>
		public void HandleViewActive(Message<ViewSelectedMessage> message)
			{
			HandleMessageWithViewActiveExtensions(message);
			}

		public void HandleViewInactive(Message<ViewNoLongerActiveMessage> message)
			{
			HandleMessageWithViewActiveExtensions(message);
			}

		public void HandleViewInitialize(Message<ViewInitializeMessage> message)
			{
			HandleMessageWithViewActiveExtensions(message); 
			}

		/// <summary>
		/// Handle the view active extension messages. Additional effort is required here because we can receive the view active messages from another view (for example the multiview when forcing only one view active)
		/// </summary>
		public void HandleMessageWithViewActiveExtensions<T>(Message<T> message) where T:class,IMainMessage
			{
			var viewActiveExtensions = from ext
									   in message.Extensions.OfType<ViewActiveMessageExtension>()
									   where _messageFilter.AcceptMessage(ext.Source)
									   select ext;

			_viewIsActive.Value = viewActiveExtensions.Any(o => o.IsViewActive);
			}
		}
	}
