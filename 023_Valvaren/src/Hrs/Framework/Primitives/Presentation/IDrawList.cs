/*
 * Named list of drawing primitives, flagged for emphasis and for drawing in two passes.
 */
using Valvaren.Hrs.Shared.Extensions;
using System.Collections.Generic;

namespace Valvaren.Hrs.Framework.Primitives.Presentation
{
	public interface IDrawList : IList<IDrawingPrimitive>
	{
		string Name { get; }
		bool Emphasize { get; }
		bool TwoPasses { get; }
	}
}
