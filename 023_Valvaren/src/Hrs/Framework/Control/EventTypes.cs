using System;

namespace Valvaren.Hrs.Framework.Control
{
	/// <summary>
	/// Several names share one bit, so those pairs cannot be told apart when decoding.
	/// </summary>
	[Flags]
	public enum FocusTypes
	{
		None = 0x0,
		ChangeCursor = 0x01,
		HighlightFocus = 0x01,				// Highlights tools in the tool panel.
		KeyHandled = 0x02,
		KeyboardFocus = 0x02,				// Sets the focus for routing keyboard events without capturing mouse events.
		FullFocus = 0x04,
		CaptureInput = 0x04,				// Sets the focus for routing both mouse and keyboard input.
		ForceLoseKeyboardFocus = 0x08,		// Forcibly takes keyboard focus away from the current owner of focus.
	}

	public enum EventType
	{
		MouseMove,
		MouseDrag,
		MouseDown,
		MouseUp,
		MouseWheel,
		MouseLeave,
		KeyboardDown,
		KeyboardUp,
		KeyboardChar,

		/// <summary>
		/// For updating 'as if' mouse is present when mouse is stationary.
		/// </summary>
		Timed
	}
}
