using System;
using System.Runtime.InteropServices;

namespace msclr._detail
{
    internal partial class NativeObjectHandle
    {
        /// <summary>A second reference on the same object (AddRef), released by its own Dispose.</summary>
        public unsafe NativeObjectHandle(NativeObjectHandle other)
        {
            ptr = other.ptr == null ? null : (IMcKMMDiscardableObject*)GCHandle.ToIntPtr(GCHandle.Alloc(GCHandle.FromIntPtr((IntPtr)other.ptr).Target));
        }

        private unsafe void ReleasePointer()
        {
            if (ptr != null)
            {
                GCHandle.FromIntPtr((IntPtr)ptr).Free();
                ptr = null;
            }
        }
    }
}
