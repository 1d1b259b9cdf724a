// Stands in for the Win32 GUID struct (guiddef.h) that the recovered C++/CLI code passes by pointer.
// Declared here so the name does not bind to the internal _GUID of the WPF reference assemblies.
internal unsafe struct _GUID
{
    public uint Data1;
    public ushort Data2;
    public ushort Data3;
    public fixed byte Data4[8];
}
