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
		ImperativeEventTool
	}
}
