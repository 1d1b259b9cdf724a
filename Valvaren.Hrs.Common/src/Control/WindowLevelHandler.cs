/*
 * Copies the lookup table carried by each SetWindowLevelMessage into shared read-write state.
 */
using Valvaren.Hrs.Common.Message;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Common.Control
	{
	public class WindowLevelHandler
		{
		private IReadWriteState<Lut> _lut;

		public WindowLevelHandler(IReadWriteState<Lut> lut)
			{
			if (lut == null) throw new System.ArgumentNullException("lut");

			this._lut = lut;
			}

		public void HandleSetWindowLevel(SetWindowLevelMessage message)
			{
			// The new value is not compared with the old one, so the same table is written again
			// each time.
			_lut.Value = message.Lut;
			}
		}
	}
