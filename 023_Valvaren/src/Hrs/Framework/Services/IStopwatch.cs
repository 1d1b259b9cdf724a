/*
 * Timing hooks with separate measurement calls and start/stop calls.
 */
namespace Valvaren.Hrs.Framework.Services
{
	public interface IStopwatch
	{
		void BeginMeasurement();
		void Start();
		void Stop();
		void EndMeasurement();
	}
}
