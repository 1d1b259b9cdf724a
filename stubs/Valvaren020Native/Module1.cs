// Stands in for the native half of 020 (its C runtime): afv is the free() behind
// msclr.interop.NativePointerHolder, whose buffers come from the unmanaged heap.
using System;
using System.Runtime.InteropServices;

namespace msclr.interop
{
    internal static unsafe class Module1
    {
        public static void afv(void* pointer)
        {
            if (pointer != null)
            {
                System.Runtime.InteropServices.Marshal.FreeHGlobal(new IntPtr(pointer));
            }
        }
    }
}
