/*
 * Declares a broker that answers a memory request of a given size with a MemoryPromise.
 */
namespace Valvaren.Hrs.ResourceLifetimeManagement
{
	public interface IMemoryBroker
	{
		MemoryPromise RequestMemory( long memorySize );
	}
}
