/*
 * Wraps the held object in a new GCHandle, passed as a pointer; null when nothing is held.
 */
using System;
using System.Runtime.InteropServices;

namespace msclr.com
{
    internal partial class DiscardableObjectPointer
    {
        private unsafe IMcKMMDiscardableObject* GetInterface()
        {
            return obj_rcw == null ? null : (IMcKMMDiscardableObject*)GCHandle.ToIntPtr(GCHandle.Alloc(obj_rcw));
        }
    }
}
