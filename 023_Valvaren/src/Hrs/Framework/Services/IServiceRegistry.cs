/*
 * Adds a service, checks liveness and raises Shutdown.
 */
using System;

namespace Valvaren.Hrs.Framework.Services
{
	public interface IServiceRegistry
	{
		void AddService();
		bool IsAlive();

		event EventHandler<EventArgs> Shutdown;
	}
}
