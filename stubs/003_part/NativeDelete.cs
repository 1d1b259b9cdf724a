// Stands in for the one-argument operator delete of 003_part's DLL (the C++ runtime it links):
// an extern declaration beside the part's own two-argument delete.

using System.Runtime.CompilerServices;
using System.Security;

internal partial class Module1
{
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public static extern unsafe void delete(void* p0);

    // The same delete, for the callers that pass the pointer as the 4-byte value read from its slot.
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public static extern void delete(int p0);
}
