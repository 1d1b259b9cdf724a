namespace Valvaren.Hrs
{
	/// <summary>
	/// Explicit values allow the setting to be stored as an integer.
	/// </summary>
	public enum CrosshairLength : int
	{
		Short = 0,
		Long = 1,
		VeryLong = 2,
		// The full-length crosshair that 019's IntersectionLineHelpers leaves as it is.
		Normal = 3,
		// No crosshair drawn (a tool hides it while it drags).
		Invisible = 4,
		// What the MPR annotation tool asks for while it is active; no case of 019's IntersectionLineHelpers shortens it.
		Mpr = 5
	}
}
