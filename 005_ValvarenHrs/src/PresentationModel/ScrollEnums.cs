/*
 * Declares three plain enums for scroll direction, interaction mode and scroll mode.
 */
namespace Valvaren.Hrs.PresentationModel
{
	public enum ScrollDirection
	{
		Horizontal,
		Vertical
	}

	public enum ScrollInteractionMode
	{
		Drag,
		Click
	}

	public enum ScrollMode
	{
		Proportional,
		Velocity
	}
}
