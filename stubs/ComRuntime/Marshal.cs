// Stands in for the COM runtime calls (System.Runtime.InteropServices.Marshal) that the msclr
// com::ptr helpers make. The stand-in COM servers in stubs/SAL are managed objects handed out as
// their COM-callable wrappers; on such a pointer the runtime gives back the managed object itself
// (Mono has no GetUniqueObjectForIUnknown at all), and a managed object is not released as an RCW.
// Everything else goes to the runtime's own Marshal.
using System;
using SystemMarshal = System.Runtime.InteropServices.Marshal;

namespace msclr
{
    internal static class Marshal
    {
        public static object GetUniqueObjectForIUnknown(IntPtr unknown)
        {
            try
            {
                return SystemMarshal.GetUniqueObjectForIUnknown(unknown);
            }
            catch (PlatformNotSupportedException)
            {
                return SystemMarshal.GetObjectForIUnknown(unknown);
            }
            catch (NotImplementedException)
            {
                return SystemMarshal.GetObjectForIUnknown(unknown);
            }
        }

        public static int ReleaseComObject(object o)
        {
            return SystemMarshal.IsComObject(o) ? SystemMarshal.ReleaseComObject(o) : 0;
        }

        public static IntPtr GetIUnknownForObject(object o)
        {
            return SystemMarshal.GetIUnknownForObject(o);
        }

        public static int AddRef(IntPtr unknown)
        {
            return SystemMarshal.AddRef(unknown);
        }

        public static int Release(IntPtr unknown)
        {
            return SystemMarshal.Release(unknown);
        }

        public static IntPtr StringToHGlobalUni(string s)
        {
            return SystemMarshal.StringToHGlobalUni(s);
        }

        public static void FreeHGlobal(IntPtr p)
        {
            SystemMarshal.FreeHGlobal(p);
        }

        public static IntPtr StringToBSTR(string s)
        {
            return SystemMarshal.StringToBSTR(s);
        }

        public static void FreeBSTR(IntPtr p)
        {
            SystemMarshal.FreeBSTR(p);
        }
    }
}
