/*
 * Turns changes of a nullable boolean state into broadcast messages. The constructor registers a
 * callback with a StateChangeMessageRelay. Whenever the relay invokes it, the callback records the
 * value and, if the relay is relaying, broadcasts a
 * ChangeModeRequestedClippedVolumeBoundsVisibilityMessage when the value differs from the last one
 * seen.
 */
using System;
using Valvaren.Hrs.Common.Message;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.VR.Control
{
public class ModeRequestedShownClippedVolumeBoundsStateChangeMessageRelay : System.IDisposable
{
	private bool _disposed;
	private readonly System.Func<Valvaren.Hrs.Framework.Message.MessageSource> _createMessageSource;
	private readonly Valvaren.Hrs.IReadOnlyState<bool?> _modeRequestedShowClippedVolumeBounds;
	/// <summary>
	/// Starts as null, so a first value of null is not broadcast, but a first true or false is.
	/// </summary>
	private bool? _previousValue;
	private readonly Valvaren.Hrs.Framework.Message.StateChangeMessageRelay _stateChangeMessageRelay;

	public ModeRequestedShownClippedVolumeBoundsStateChangeMessageRelay(System.Func<Valvaren.Hrs.Framework.Message.MessageSource> createMessageSource, Valvaren.Hrs.IReadOnlyState<bool?> modeRequestedShowClippedVolumeBounds)
	{
		this._createMessageSource = Valvaren.Hrs.Framework.Tools.PreconditionHelper.CheckNotNull(createMessageSource, "createMessageSource");
		this._modeRequestedShowClippedVolumeBounds = 
		Valvaren.Hrs.Framework.Tools.PreconditionHelper.CheckNotNull(modeRequestedShowClippedVolumeBounds, "modeRequestedShowClippedVolumeBounds");
		this._stateChangeMessageRelay = new Valvaren.Hrs.Framework.Message.StateChangeMessageRelay();
		this._stateChangeMessageRelay.AcceptRelayInput(this._modeRequestedShowClippedVolumeBounds, () =>
		{
			this.RelayModeRequestedClippedVolumeBoundsVisibilityNotification(this._modeRequestedShowClippedVolumeBounds.Value);
		});
		return;
	}

	public void Dispose()
	{
		this.Dispose(true);
		System.GC.SuppressFinalize(this);
		return;
	}

	protected virtual void Dispose(bool disposing)
	{
		if (!this._disposed)
		{
			// The inner relay is released only on the Dispose() path, not when disposing is false.
			if (disposing)
			{
				this._stateChangeMessageRelay.Dispose();
			}
			this._disposed = true;
		}
		return;
	}

	private void RelayModeRequestedClippedVolumeBoundsVisibilityNotification(bool? value)
	{
		bool? vp;

		vp = this._previousValue;
		// Recorded before the relay check, so a change seen while relaying is off is not announced
		// later.
		this._previousValue = value;
		if (this._stateChangeMessageRelay.RelayNotifications)
		{
			// Comparing HasValue as well keeps null, false and true distinct; null to false gives
			// false for both GetValueOrDefault calls but differs in HasValue.
			if ((((bool)vp.GetValueOrDefault()) != ((bool)value.GetValueOrDefault())) || (vp.HasValue != value.HasValue))
			{
				// The message carries the state's Value read again here, not the value parameter.
				Valvaren.Hrs.Framework.Message.MessageBroadcaster.Instance.Broadcast<Valvaren.Hrs.Common.Message.ChangeModeRequestedClippedVolumeBoundsVisibilityMessage>(new Valvaren.Hrs.Common.Message.ChangeModeRequestedClippedVolumeBoundsVisibilityMessage(this.CreateMessageSource(), this._modeRequestedShowClippedVolumeBounds.Value));
			}
		}
		return;
	}

	private Valvaren.Hrs.Framework.Message.MessageSource CreateMessageSource()
	{
		return this._createMessageSource();
	}
}
}
