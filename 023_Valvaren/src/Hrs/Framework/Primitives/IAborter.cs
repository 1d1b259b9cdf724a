using System;

namespace Valvaren.Hrs.Framework.Primitives
{
	/// <summary>
	/// Lets long-running work check for cancellation and its time budget.
	/// </summary>
	public interface IAborter
	{
		event EventHandler AbortedChanged;
		bool HasAborted { get; }
		/// <summary>
		/// Gets a time in ms in which an action has to be finished.
		/// </summary>
		long TimeLeft { get; }
		void Abort();
		/// <summary>
		/// Reset clears HasAborted so the aborter can be reused.
		/// </summary>
		void Reset();
	}
}
