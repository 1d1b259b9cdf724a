/*
 * Serializable enum naming four edges; its EnumMember values set the serialized names
 * independently of the member names.
 */
namespace Valvaren.Hrs.PresentationModel
{
	using System.Runtime.Serialization;

	[DataContract( Name = "ScaleEdge", Namespace = "http://www.hrs-vendor.example/Valvaren.Hrs/2009/08" )]
	public enum ScaleEdge
	{
		[EnumMember( Value = "Top" )]
		Top,
		[EnumMember( Value = "Bottom" )]
		Bottom,
		[EnumMember( Value = "Left" )]
		Left,
		[EnumMember( Value = "Right" )]
		Right
	}
}
