namespace Valvaren.Hrs
{
	/// <summary>
	/// Identifies a specific edge of a 3D cube
	/// </summary>
	public enum CubeEdge
	{
		/// <summary>
		/// Numbering starts at zero, so values can index a twelve-element array.
		/// </summary>
		TopFront = 0,
		TopBack,
		TopLeft,
		TopRight,
		BottomFront,
		BottomBack,
		BottomLeft,
		BottomRight,
		LeftFront,
		LeftBack,
		RightFront,
		RightBack
	}
}
