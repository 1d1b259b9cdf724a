namespace Valvaren.Hrs
{
	/// <summary>
	/// Explicit values allow the setting to be stored as an integer.
	/// </summary>
	public enum CrosshairLength : int
	{
		Short = 0,
		Long = 1,
		VeryLong = 2
	}
}
