/*
 * Exposes the IViewControl held by the implementing object.
 */
using Valvaren.Hrs.Framework.ViewControl;
using Valvaren.Hrs.Framework.Primitives.Presentation;

namespace Valvaren.Hrs.Framework.Presentation
{
	public interface IViewControlHost
	{
		Valvaren.Hrs.Framework.ViewControl.IViewControl ViewControl { get; }
	}
}
