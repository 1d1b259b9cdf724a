/*
 * An overlay with no tools that broadcasts the current lookup table as a SetWindowLevelMessage
 * each time the relayed lut state notifies it.
 */
using Valvaren.Hrs.Common.Message;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Framework.Message;

namespace Valvaren.Hrs.Common.Control
	{
	public class WindowLevelOverlay : Overlay
		{
		/// <summary>
		/// All instances share this one empty tool array.
		/// </summary>
		private static Tool[] _Tools = new Tool[0];
		private readonly IReadOnlyState<Lut> _lut;

		public WindowLevelOverlay(IReadOnlyState<Lut> lut) : base(_Tools)
			{
			if (lut == null) throw new System.ArgumentNullException("lut");

			this._lut = lut;

			// The relay reads _lut.Value only when it is notified, so each broadcast carries the
			// value current at that moment.
			AcceptRelayInput(_lut, RelayWindowLevelNotification);
			}

		private void SetWindowLevel(Lut lut)
			{
			MessageBroadcaster.Instance.Broadcast(new SetWindowLevelMessage(CreateMessageSource(), lut));
			}

		private void RelayWindowLevelNotification()
			{
			SetWindowLevel(_lut.Value);
			}
		}
	}
