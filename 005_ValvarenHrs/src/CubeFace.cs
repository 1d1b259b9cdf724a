namespace Valvaren.Hrs
{
	/// <summary>
	/// Identifies a specific face of a 3D cube
	/// </summary>
	public enum CubeFace
	{
		/// <summary>
		/// Numbering starts at zero, so values can index a six-element array.
		/// </summary>
		Front = 0,
		Back,
		Left,
		Right,
		Top,
		Bottom
	}
}
