/*
 * How far volume data is reduced; each level keeps an eighth of the one before.
 */
namespace Valvaren.Hrs.Framework.Primitives
{
	public enum DownsizeLevel
	{
		FullVolume,
		OneEighthVolume,
		OneSixtyFourthVolume
	}
}
