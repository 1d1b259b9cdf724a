/*
 * Volume regions that analysis reports as bit volumes.
 */
namespace Valvaren.Hrs.Framework.Services
{
	public enum Domain
	{
		NotBody,
		Bone
	}
}
