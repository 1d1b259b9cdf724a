/*
 * Background updater for IUpdateTarget objects. Start begins the work, Abort stops it and can wait
 * for completion, and two events mark the start and end of each cycle. It is disposable.
 */
using Valvaren.Hrs.Framework.Primitives.Update;
using System;
using System.Collections.Generic;

namespace Valvaren.Hrs.Framework.Services
{
	public interface IBackgroundUpdate : IDisposable, IDispatcherObject
	{
		event EventHandler BackgroundUpdateCycleStartEvent;
		event EventHandler BackgroundUpdateCycleEndEvent;

		void Start();
		void Abort(bool waitForCompletion);

		void AddUpdateTargets(IEnumerable<IUpdateTarget> targets);
		void RemoveUpdateTarget(IUpdateTarget target);

		bool Started { get; }

		bool HasWork { get; }
		long DesiredFrameTime { get; set; }
	}
}
