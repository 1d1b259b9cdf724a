/*
 * Contract for a view overlay. It exposes its draw lists as derived state and takes the view size,
 * cursor manager and message-source factory through settable properties. Mouse, key, hit-test and
 * imperative events, most tagged with a Tool, go to handlers that return Feedback.
 */
using IntegerSize2 = Ok.Primitives.IntegerSize2;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Presentation;
using Valvaren.Hrs.Framework.Primitives.Presentation;
using System;
using System.Collections.Generic;

namespace Valvaren.Hrs.Framework.Control
{
	public interface IOverlay : IDerivedState<ImmutableCollection<IDrawList>>, IDisposable
	{
		System.Collections.Generic.IList<Tool> Tools { get; }
		IReadOnlyState<IntegerSize2> ViewSize { get; set; }
		ICursorManager CursorManager { get; set; }
		DrawMode DrawMode { get; }
		Func<Message.MessageSource> MessageSourceCreator { get; set; }

		bool OnTestImperativeEvent(Tool tool);
		Feedback OnImperativeEvent(Tool tool);
		Feedback OnMouseEvent(Tool tool, InputEvent inputEvent);
		Feedback OnKeyEvent(InputEvent inputEvent);
		Feedback OnHitTest(Tool tool, InputEvent inputEvent);
		void OnLostFocus(FocusTypes typeOfFocusLost);
	}
}
