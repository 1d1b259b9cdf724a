/*
 * Declares the text overlay display mode and eight overlay positions; only the position enum is a
 * data contract.
 */
namespace Valvaren.Hrs.PresentationModel
{
	using System.Runtime.Serialization;

	public enum TextOverlaysMode
	{
		None,
		Minimal,
		Full
	}

	[DataContract( Name = "TextOverlaysPosition", Namespace = "http://www.hrs-vendor.example/Valvaren.Hrs/2009/08" )]
	public enum TextOverlaysPosition
	{
		/// <summary>
		/// Serialized names drop the underscore, so Top_Left is written as TopLeft.
		/// </summary>
		[EnumMember( Value = "TopLeft" )]
		Top_Left,
		[EnumMember( Value = "TopCenter" )]
		Top_Center,
		[EnumMember( Value = "TopRight" )]
		Top_Right,
		[EnumMember( Value = "BottomLeft" )]
		Bottom_Left,
		[EnumMember( Value = "BottomCenter" )]
		Bottom_Center,
		[EnumMember( Value = "BottomRight" )]
		Bottom_Right,
		[EnumMember( Value = "CenterLeft" )]
		Center_Left,
		[EnumMember( Value = "CenterRight" )]
		Center_Right
	}
}
