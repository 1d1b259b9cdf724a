/*
 * A drawable overlay part that returns a default ITool and picks an ITool for each input event in
 * preview and regular hit tests.
 */
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Primitives.Presentation;

namespace Valvaren.Hrs.Framework.Control
{
	public interface IOverlayWidget : IDerivedState<ImmutableCollection<IDrawList>>
	{
		ITool DefaultTool();
		ITool OnPreviewHitTest(InputEvent inputEvent, Tool tool);
		ITool OnHitTest(InputEvent inputEvent, Tool tool);
	}
}
