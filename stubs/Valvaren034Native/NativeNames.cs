// Stands in for the native names of part 034 (its C++ layout and drag-and-drop tool, Win32) that its managed
// files in the main library use (ChangeLayout, HrsDragDropHandler, Module1.Managed.cs): the opaque types with the
// sizes Native034 gives them, and extern declarations in the files' style. 034's Module1 is the only global Module1
// of the main library; the native rest of it builds in 034_Valvaren/Native034.csproj.
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

[StructLayout(LayoutKind.Sequential, Size = 468)]
[NativeCppClass]
internal struct CValvaRenLayoutAndDDropTool
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct HWND__
{
}

[StructLayout(LayoutKind.Sequential)]
internal struct tagPOINT
{
    public int x;
    public int y;
}

internal unsafe partial class Module1
{
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    internal static extern unsafe void kop(CValvaRenLayoutAndDDropTool* p0);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("user32.dll")]
    internal static extern unsafe HWND__* WindowFromPoint(tagPOINT p0);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("user32.dll")]
    internal static extern unsafe HWND__* ChildWindowFromPointEx(HWND__* p0, tagPOINT p1, uint p2);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("user32.dll")]
    internal static extern unsafe HWND__* GetParent(HWND__* p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool IsUnmanagedViewportImp(HWND__* p0, CValvaRenLayoutAndDDropTool* p1, out Guid p2);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool IsDropTargetMontageWindow(CValvaRenLayoutAndDDropTool* p0, tagPOINT p1);
}
