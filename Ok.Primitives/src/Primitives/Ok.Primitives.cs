/*
 * Builds a version label from a resource string, the process bitness and a trailing "r".
 */
namespace Ok.Primitives
{
    public static class OkVersion
    {
        public static string Version
        {
            get
            {
                string result = Properties.Resources.Version;
                string device = "32";
                // IntPtr.Size is 8 in a 64-bit process.
                if (System.IntPtr.Size == 8)
                    device = "64";
                return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}-{1}{2}", result, device, "r");
            }
        }
    }
}
