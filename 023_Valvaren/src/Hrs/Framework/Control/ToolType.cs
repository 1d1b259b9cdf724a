namespace Valvaren.Hrs.Framework.Control
{
	/// <summary>
	/// Kinds of input a tool responds to; ImperativeEventTool is driven by commands rather than
	/// input.
	/// </summary>
	public enum ToolType
	{
		None,
		MouseDrag,
		/// <summary>A drag with the secondary (right) mouse button.</summary>
		SecondaryDrag,
		/// <summary>A drag with the tertiary (middle) mouse button.</summary>
		TertiaryDrag,
		MouseDragWithTolerance,
		MouseBoundedDraggableObject,
		MouseClick,
		MouseContextualClickAndMove,
		MouseContextualDrag,
		MouseWheel,
		ImperativeEventTool,
		// The kinds 019's tool catalogue also names: pointer motion with no button held, and the
		// left-button-only click, press and drag.
		MouseMove,
		MouseLeftButtonClick,
		MouseLeftButtonDown,
		MouseLeftButtonDrag
	}
}
