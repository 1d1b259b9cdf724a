using System;

namespace Valvaren.Hrs
{
	/// <summary>
	/// Factory to instantiate a new Tuple object
	/// </summary>
	public static class Tuple
	{
		/// <summary>
		/// Factory to create a new Tuple object
		/// </summary>
		/// <param name="item1">First item of the tuple</param>
		/// <param name="item2">Second item of the tuple</param>
		public static Tuple<T1, T2> Create<T1, T2>(T1 item1, T2 item2)
		{
			// Lets the type arguments be inferred from the items, so callers can write
			// Tuple.Create(a, b).
			return new Tuple<T1, T2>(item1, item2);
		}
	}
}
