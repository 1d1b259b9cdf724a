namespace Valvaren.Hrs
{
	/// <summary>
	/// Identifies a specific corner of a 3D cube
	/// </summary>
	public enum CubeCorner
	{
		/// <summary>
		/// Numbering starts at zero, so values can index an eight-element array.
		/// </summary>
		TopLeftFront = 0,
		TopLeftBack,
		TopRightFront,
		TopRightBack,
		BottomLeftFront,
		BottomLeftBack,
		BottomRightFront,
		BottomRightBack
	}
}
