namespace msclr
{
    // used in detecting false values.
    // This specific implementation was chosen to
    // work nicely with the null reference type.
    internal struct _detail_class
    {
        /// <summary>
        /// Only nullness tells these apart: true is a non-null string and false is null.
        /// </summary>
        public static string _safe_true = dummy_struct.dummy_string;
        public static string _safe_false = null;

        public struct dummy_struct
        {
            public static readonly string dummy_string = "";
        }
    }
}
