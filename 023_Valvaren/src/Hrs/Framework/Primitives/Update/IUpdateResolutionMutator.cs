/*
 * Lets a caller set the resolution that an update must reach.
 */
namespace Valvaren.Hrs.Framework.Primitives.Update
{
	public interface IUpdateResolutionMutator
	{
		void SetUpdateResolution(Resolution requiredResolution);
	}
}
