/*
 * Static helpers for two 4-byte native handles: StringHandle shares and releases reference-counted
 * string data, and _bstr_t frees a nonzero value and then zeroes it, so a repeated Free does
 * nothing.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
namespace ATL {
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
unsafe internal struct StringHandle {
[SpecialName]
public static void CopyFrom (StringHandle* thisType, StringHandle* source) { CStringData* pstr=NativeMethods.AddRefStringData((*((int*)source))-16); *((int*)thisType)=(int)((byte*)pstr+16); }
[SpecialName]
public static void Release (StringHandle* thisType) { NativeMethods.ReleaseString((StringBase*)thisType); }
}
}
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal unsafe struct _bstr_t {
[SpecialName]
public static void Free (_bstr_t* thisType) { uint m=((uint)(*((int*)thisType))); if(m!=0) { NativeMethods.ReleaseBstrData(m); *((int*)thisType)=0; } }
}
