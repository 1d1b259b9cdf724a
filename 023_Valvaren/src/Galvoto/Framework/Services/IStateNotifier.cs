using Valvaren.Galvoto.Framework.Cache;
using System.Windows.Threading;

namespace Valvaren.Galvoto.Framework.Services
{
	/// <summary>
	/// Raises state change notices on its dispatcher.
	/// </summary>
	internal interface IStateNotifier : IState, IDispatcherObject
	{
		void Notify();
	}
}
