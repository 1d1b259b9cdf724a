/*
 * Disposable work queue that takes plain actions or WaitCallbacks with state. HasWork reports
 * whether it has work.
 */
using System;
using System.Threading;

namespace Valvaren.Hrs.Framework.Services
{
	public interface IDisposableThreadPool : IDisposable
	{
		bool HasWork { get; }
		void QueueUserWorkItem(System.Action callback);
		void QueueUserWorkItem(WaitCallback callback, object stateToPassToCallback);
	}
}
