// Stands in for the two native C++ classes of 012_Valvaren's DLL that its managed bridges reach by member name
// (InteractiveZoomPanSelector, ManagedAnnotationHelper), which can't be had: the members those bridges name, with the
// types their uses imply; the native offsets of these members are not known here.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
[NativeCppClass]
internal struct InteractiveZoomPanState
{
    internal int IsExitedCommand;
    internal int ShouldUseZoomCommand;
}

[StructLayout(LayoutKind.Sequential)]
[NativeCppClass]
internal struct CValvaRenAnnotationTool
{
    internal int toolCurrent;
    internal int flagResultIsTemp;
    internal byte projMpr;
    internal bool m_dyncreator;
    internal int handleProtocolSyncronizer;
}
