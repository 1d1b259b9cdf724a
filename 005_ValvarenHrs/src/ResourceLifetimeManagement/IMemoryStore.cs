/*
 * Declares a store that is asked to free a given amount of memory and returns a long.
 */
namespace Valvaren.Hrs.ResourceLifetimeManagement
{
	public interface IMemoryStore
	{
		long FreeAvailableMemory( long memorySize );
	}
}
