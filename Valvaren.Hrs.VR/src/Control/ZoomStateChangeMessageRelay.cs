/*
 * Turns changes of a read-only zoom state into broadcast messages. A state relay calls back with
 * each new value, or with null when no value is reported. A message pair goes out only when
 * notifications are on and the value differs from the last one recorded. Callers that mutate zoom
 * can run the change with relaying suppressed, then report it once with a patient-space point.
 */
using System;
using Valvaren.Hrs.Common.Message;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.VR.Message;

namespace Valvaren.Hrs.VR.Control
{
	public class ZoomStateChangeMessageRelay : IDisposable
	{
		private bool _disposed;
		/// <summary>
		/// Called for each message sent, so every message gets its own source object.
		/// </summary>
		private readonly Func<MessageSource> _createMessageSource;
		private readonly IReadOnlyState<Zoom> _zoomState;
		/// <summary>
		/// Last value passed to OnZoomChange, null at start. It is updated even when nothing is
		/// broadcast.
		/// </summary>
		private Zoom? _previousZoomStateValue;
		private readonly StateChangeMessageRelay _zoomStateMessageRelay;

		public ZoomStateChangeMessageRelay(Func<MessageSource> createMessageSource, IReadOnlyState<Zoom> zoomState)
		{
			PreconditionHelper.CheckNotNull(createMessageSource, "createMessageSource");
			PreconditionHelper.CheckNotNull(zoomState, "zoomState");

			_createMessageSource = createMessageSource;
			_zoomState = zoomState;
			// A missing value is reported as null, which resets the comparison so the next real
			// value is broadcast.
			_zoomStateMessageRelay = StateChangeMessageRelay.Create(_zoomState.Derived(), o => OnZoomChange(o, null), () => OnZoomChange(null, null));
		}

		public Action<Action> SuppressStateChangeMessages
		{
			get { return _zoomStateMessageRelay.SuppressRelayWhileMutatingInputStates; }
		}

		public void SuppressRelayWhileMutatingInputStates(Action action, Vector3? patientSpacePoint)
		{
			SuppressZoomRelayWhileMutatingZoomInputStates(action);
			// Reports the resulting value directly after the suppressed mutation so the point
			// travels with the message. Nothing is sent if the value equals the last one recorded.
			OnZoomChange(_zoomState.Value, patientSpacePoint);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (!_disposed)
			{
				if (disposing)
				{
					_zoomStateMessageRelay.Dispose();
				}
				_disposed = true;
			}
		}

		private void OnZoomChange(Zoom? zoom, Vector3? patientSpacePosition)
		{
			Zoom? previousValue = _previousZoomStateValue;
			_previousZoomStateValue = zoom;

			// Null zooms are recorded but never broadcast.
			if (_zoomStateMessageRelay.RelayNotifications && zoom != null)
			{
				if (previousValue == null || previousValue.Value.Equals(zoom.Value) == false)
				{
					_previousZoomStateValue = zoom;
					BroadcastZoomInitiatedMessage();
					// ZoomInitiatedMessage is sent first, so listeners get it before the new mode
					// and factor.
					MessageBroadcaster.Instance.Broadcast(new SetZoomModeAndFactorMessage(CreateMessageSource(), _zoomState.Value, patientSpacePosition));
				}
			}
		}

		private void SuppressZoomRelayWhileMutatingZoomInputStates(Action action)
		{
			SuppressStateChangeMessages(action);
		}

		private void BroadcastZoomInitiatedMessage()
		{
			MessageBroadcaster.Instance.Broadcast(new ZoomInitiatedMessage(CreateMessageSource()));
		}

		private MessageSource CreateMessageSource()
		{
			return _createMessageSource();
		}
	}
}
