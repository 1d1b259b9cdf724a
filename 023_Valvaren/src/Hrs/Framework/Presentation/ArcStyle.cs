/*
 * Whether a drawn arc is left open or closed.
 */
namespace Valvaren.Hrs.Framework.Presentation
{
	public enum ArcStyle
	{
		Open,
		Closed
	}
}
