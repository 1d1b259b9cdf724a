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
		MouseDragWithTolerance,
		MouseBoundedDraggableObject,
		MouseClick,
		MouseContextualClickAndMove,
		MouseContextualDrag,
		MouseWheel,
		ImperativeEventTool
	}
}
