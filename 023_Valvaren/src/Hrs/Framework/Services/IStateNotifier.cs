/*
 * Internal state that pushes a notification when Notify is called.
 */
using Valvaren.Hrs.Framework.Cache;
using System.Windows.Threading;

namespace Valvaren.Hrs.Framework.Services
{
	internal interface IStateNotifier : IState, IDispatcherObject
	{
		void Notify();
	}
}
