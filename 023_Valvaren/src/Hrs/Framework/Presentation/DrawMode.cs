namespace Valvaren.Hrs.Framework.Presentation
{
	/// <summary>
	/// Whether overlay drawing is redrawn each time or cached between frames.
	/// </summary>
	public enum DrawMode
	{
		Uncached,
		Cached,
		// Drawn straight into view space (019's demographics overlay).
		ViewSpace,
	}
}
