/*
 * Provides two static strings, set once by the static constructor: _safe_true gets a non-null
 * string and _safe_false is null.
 */
using System.Runtime.CompilerServices;

namespace msclr
{
	internal struct _detail_class
	{
		public static string _safe_true;

		public static string _safe_false;

		static unsafe _detail_class()
		{
			_safe_true = dummy_struct.dummy_string;
			_safe_false = null;
		}

		public struct dummy_struct
		{
			public static readonly string dummy_string = "";
		}
	}
}
