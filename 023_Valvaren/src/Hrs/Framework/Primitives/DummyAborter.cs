/*
 * An IAborter that never aborts: HasAborted is always false and TimeLeft is Int64.MaxValue, so
 * callers can poll it freely, but calling Abort or Reset throws NotSupportedException.
 */
using System;

namespace Valvaren.Hrs.Framework.Primitives
	{
	/// <summary>
	/// Summary description for DummyAborter.
	/// </summary>
	public class DummyAborter : IAborter
		{
		public event EventHandler AbortedChanged;

		public void Abort()
			{
			throw new System.NotSupportedException("The method or operation is not implemented.");
			}

		public void Reset()
			{
			throw new System.NotSupportedException("The method or operation is not implemented.");
			}
		
		public bool HasAborted
			{
			get { return false; }
			}
		
		public long TimeLeft
			{
			get { return Int64.MaxValue; }
			}
		}
	}
