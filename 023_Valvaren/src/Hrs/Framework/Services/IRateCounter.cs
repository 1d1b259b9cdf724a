/*
 * Counter whose rate is fed by one Increment call per event.
 */
namespace Valvaren.Hrs.Framework.Services
{
	public interface IRateCounter
	{
		void Increment();
	}
}
