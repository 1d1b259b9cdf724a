/*
 * Holds two static strings; the static constructor sets _safe_true from dummy_struct.dummy_string
 * and leaves _safe_false null.
 */
namespace msclr
{
    internal struct _detail_class
    {
        public static string _safe_true;
        public static string _safe_false;

        static _detail_class()
        {
            _safe_true = dummy_struct.dummy_string;
        }

        public struct dummy_struct
        {
            public static readonly string dummy_string = "";
        }
    }
}
