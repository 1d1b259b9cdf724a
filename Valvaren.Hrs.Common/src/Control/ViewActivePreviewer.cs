/*
 * Attaches a ViewActiveMessageExtension to view-initialize, view-selected and
 * view-no-longer-active messages. The extension records whether this view's selection state
 * includes the Active flag, along with a new message source. The three preview methods do the same
 * work and differ only in the message type they accept.
 */
using Valvaren.Hrs.Common.Message;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Tools;

using System;

namespace Valvaren.Hrs.Common.Control
	{
	public class ViewActivePreviewer
		{
		private Func<MessageSource> _createMessageSource;
		private IReadOnlyState<SelectionState> _viewSelectionState;

		public ViewActivePreviewer(Func<MessageSource> createMessageSource, IReadOnlyState<SelectionState> viewSelectionState)
			{
			PreconditionHelper.CheckNotNull(createMessageSource, "createMessageSource");
			PreconditionHelper.CheckNotNull(viewSelectionState, "viewSelectionState");

			_createMessageSource = createMessageSource;
			_viewSelectionState = viewSelectionState;
			}

		public void PreviewViewInitialize(Message<ViewInitializeMessage> message)
			{
			// The selection state can combine flags, so the Active bit is masked out on its own; a
			// value with Active set alongside other bits still counts as active.
			var isViewActive = (_viewSelectionState.Value & SelectionState.Active) != 0;
			// The factory is called on every preview, so each extension gets its own message
			// source.
			message.AddExtension(new ViewActiveMessageExtension(_createMessageSource(), isViewActive));
			}

		public void PreviewViewSelectedMessage(Message<ViewSelectedMessage> message)
			{
			var isViewActive = (_viewSelectionState.Value & SelectionState.Active) != 0;
			message.AddExtension(new ViewActiveMessageExtension(_createMessageSource(), isViewActive));
			}

		public void PreviewViewNoLongerActiveMessage(Message<ViewNoLongerActiveMessage> message)
			{
			var isViewActive = (_viewSelectionState.Value & SelectionState.Active) != 0;
			message.AddExtension(new ViewActiveMessageExtension(_createMessageSource(), isViewActive));
			}
		}
	}
