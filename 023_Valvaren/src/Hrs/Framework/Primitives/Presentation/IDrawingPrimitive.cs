/*
 * A single drawable item that renders itself into a given IDrawContext.
 */
using Valvaren.Hrs.Framework.Presentation;

namespace Valvaren.Hrs.Framework.Primitives.Presentation
{
	public interface IDrawingPrimitive
	{
		void Draw(IDrawContext drawContext);
	}
}
