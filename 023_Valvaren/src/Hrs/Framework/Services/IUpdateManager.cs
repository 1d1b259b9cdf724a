/*
 * Runs update cycles over registered IUpdateTarget objects. Events mark each cycle's start and
 * end, and background work can be aborted with or without waiting.
 */
using Valvaren.Hrs.Framework.Primitives.Update;
using System;

namespace Valvaren.Hrs.Framework.Services
{
	public interface IUpdateManager : IDisposable
	{
		event EventHandler UpdateCycleStartEvent;
		event EventHandler UpdateCycleEndEvent;

		void StartUpdate();
		void AbortBackgroundUpdate(bool waitForCompletion);

		void RegisterUpdateTarget(IUpdateTarget target);
		void RevokeUpdateTarget(IUpdateTarget target);

		long DesiredFrameTime { get; set; }
		bool CycleStarted { get; }
	}
}
