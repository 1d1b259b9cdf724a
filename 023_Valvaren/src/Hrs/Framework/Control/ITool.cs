/*
 * Callbacks for an interaction tool. It has begin, active and end phases for an input event, and
 * key down, char and key up handlers that return bools. It also tests for and handles imperative
 * events.
 */
using System.Windows.Input;

namespace Valvaren.Hrs.Framework.Control
{
	public interface ITool
	{
		void OnBeginActive(InputEvent inputEvent, Tool tool);
		void OnActive(InputEvent inputEvent, Tool tool);
		void OnEndActive(InputEvent inputEvent, Tool tool);
		bool OnKeyDown(InputEvent inputEvent, Key key);
		bool OnChar(InputEvent inputEvent, char key);
		bool OnKeyUp(InputEvent inputEvent, Key key);
		bool OnTestImperativeEvent(Tool tool);
		bool OnImperativeEvent(Tool tool);
	}
}
