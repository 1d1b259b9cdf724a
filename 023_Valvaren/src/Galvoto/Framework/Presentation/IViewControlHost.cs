using Valvaren.Galvoto.Framework.ViewControl;
using Valvaren.Galvoto.Framework.Primitives.Presentation;

namespace Valvaren.Galvoto.Framework.Presentation
{
	/// <summary>
	/// Exposes the hosted view control.
	/// </summary>
	public interface IViewControlHost
	{
		Valvaren.Galvoto.Framework.ViewControl.IViewControl ViewControl { get; }
	}
}
