/*
 * Keeps one shared instance that holds two lists of view ids: the registered ones and the cycling
 * ones. Register and Unregister change the first list on the calling thread. The cycling list is
 * changed only through ApplicationThread.Execute in synchronous mode, so the caller waits until
 * the application thread has run the change. Adds first check Contains, which keeps both lists
 * free of duplicates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using Valvaren.Hrs.CliUtils;

namespace Valvaren.Hrs.DisplayProtocolSynchronizer
{
	/// <summary>
	/// Singleton storage for the ViewIds that are designated as SEQUENCE.
	/// </summary>
	public sealed class SeqStorage
	{
		private List<Guid> _viewIds;
		private List<Guid> _cyclingViewIds;
		private static SeqStorage _seqStorage;

		/// <summary>
		/// Creates the instance on the first call and returns that same instance afterwards.
		/// </summary>
		public static SeqStorage Get()
		{
			if (_seqStorage == null)
			{
				_seqStorage = new SeqStorage();
			}

			return (_seqStorage);
		}

		public void Register(Guid viewId)
		{
			if (!_viewIds.Contains(viewId))
			{
				_viewIds.Add(viewId);
			}
		}

		public bool IsRegistered(Guid viewId)
		{
			return (_viewIds.Contains(viewId));
		}

		public void Unregister(Guid viewId)
		{
			if (_viewIds.Contains(viewId))
			{
				_viewIds.Remove(viewId);
			}
		}

		/// <summary>
		/// Runs on the application thread, and args[0] must hold a boxed Guid.
		/// </summary>
		private void RegisterCycling(object[] args)
		{
			Guid viewId = (Guid)args[0];

			if (!(bool)IsCycling(args))
			{
				_cyclingViewIds.Add(viewId);
			}
		}

		public void RegisterCycling(Guid viewId)
		{
			ApplicationThread.FunctionInvoke registerCycling = new ApplicationThread.FunctionInvoke(RegisterCycling);
			ApplicationThread.Execute(ApplicationThread.InvocationMode.Synchronous, DispatcherPriority.Normal, registerCycling, new object[] { viewId });
		}

		private object IsCycling(object[] args)
		{
			Guid viewId = (Guid)args[0];
			return _cyclingViewIds.Contains(viewId);
		}

		private void UnregisterCycling(object[] args)
		{
			Guid viewId = (Guid)args[0];
			if (IsCycling(args) != null)
			{
				_cyclingViewIds.Remove(viewId);
			}
		}

		public void UnregisterCycling(Guid viewId)
		{
			ApplicationThread.FunctionInvoke unregisterCycling = new ApplicationThread.FunctionInvoke(UnregisterCycling);
			ApplicationThread.Execute(ApplicationThread.InvocationMode.Synchronous, DispatcherPriority.Normal, unregisterCycling, new object[] { viewId });
		}

		/// <summary>
		/// Both lists start empty, so every query returns false until something is registered.
		/// </summary>
		private SeqStorage()
		{
			_viewIds = new List<Guid>();
			_cyclingViewIds = new List<Guid>();
		}
	}
}
