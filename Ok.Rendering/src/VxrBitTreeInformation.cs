/*
 * Sequential 84-byte layout for a native bit-tree information record, with one static method that
 * passes a pointer straight to a native routine.
 */
using System.Runtime.InteropServices;

// Wrapper for native type BitTreeInformation
[StructLayout(LayoutKind.Sequential, Size = 84)]
internal unsafe struct VxrBitTreeInformation
{
  [global::System.Runtime.CompilerServices.SpecialName]
  public static void InitializeNativeInfo(VxrBitTreeInformation* ptr)
  {
    Ok.Rendering.NativeMethods.VxrBitTreeInformation_operator_Delete(ptr);
  }
}
