/*
 * Reads local wall-clock time as 100-nanosecond ticks, or as whole milliseconds by dividing by
 * 10000.
 */
using System;

namespace Valvaren.Hrs.Framework.Tools
{
	public static class Ticks
	{
		public const long TicksPerMillisecond = 10000;

		public static long TickCount
		{
			get { return DateTime.Now.Ticks; }
		}

		public static long TickCountInMilliseconds
		{
			get { return TickCount / TicksPerMillisecond; }
		}
	}
}
