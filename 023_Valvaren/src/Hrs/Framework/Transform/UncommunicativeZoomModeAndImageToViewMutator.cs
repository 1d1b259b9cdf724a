/*
 * Decorates a zoom-and-mode mutator so SetZoom is forwarded unchanged through a supplied delegate
 * that wraps the call.
 */
using System;
using Valvaren.Hrs.Framework;
using Valvaren.Hrs.Framework.Transform;

namespace Valvaren.Hrs.Framework.Transform
{
	public class UncommunicativeZoomModeAndImageToViewMutator : IZoomModeAndImageToViewMutator
	{
		public UncommunicativeZoomModeAndImageToViewMutator(
			Action<Action> suppressStateChangeMessages, 
			IZoomModeAndImageToViewMutator decorated)
		{
			_suppressStateChangeMessages = suppressStateChangeMessages;
			_decorated = decorated;
		}

		public void SetZoom(double scaleFactor, ZoomMode mode)
		{
			// The zoom takes effect only if the delegate invokes the action it is given.
			SuppressStateChangeMessages(() => _decorated.SetZoom(scaleFactor, mode));
		}

		private void SuppressStateChangeMessages(Action action)
		{
			_suppressStateChangeMessages(action);
		}

		private readonly Action<Action> _suppressStateChangeMessages;
		private readonly IZoomModeAndImageToViewMutator _decorated;
	}
}
