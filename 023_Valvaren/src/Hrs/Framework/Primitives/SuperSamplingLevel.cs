/*
 * Supersampling setting for rendering: off, low or high.
 */
namespace Valvaren.Hrs.Framework.Primitives
{
	public enum SuperSamplingLevel
	{
		Off,
		Low,
		High
	}
}
