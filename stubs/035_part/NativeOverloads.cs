// Stands in for the one-argument fhy of 035_part's DLL (ATL's string-resource lookup over the module's
// resource instances, native code not in the repo): an extern declaration beside the part's own two-argument fhy.

using System.Runtime.CompilerServices;
using System.Security;

internal partial class Module1
{
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public static extern unsafe ATL.ATLSTRINGRESOURCEIMAGE* fhy(uint p0);
}
