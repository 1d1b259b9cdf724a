/*
 * Two sequentially laid out structs with the same shape describe a native table. Each holds an
 * integer range, two raw buffers reached by pointer offset, and counters. They differ only in
 * element type, uint or byte.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct NativeColorOpacityTable
{
    internal VxrIntRange range;
    internal uint* entries;
    internal uint* offsetEntries;
    internal int reserved;
    internal int allocatedCount;
    internal bool ownsEntries;

    /// <summary>
    /// Resets to an empty range with no buffers and marks the buffers as owned; reserved is left
    /// unchanged.
    /// </summary>
    internal void Initialize()
    {
        range = VxrIntRange.Empty();
        entries = null;
        offsetEntries = null;
        allocatedCount = 0;
        ownsEntries = true;
    }

    /// <summary>
    /// Plain pointer arithmetic with no bounds check, so the caller must keep index inside the
    /// buffer that entries points to.
    /// </summary>
    internal uint* EntryAt(int index)
    {
        return entries + index;
    }

    internal uint* OffsetEntryAt(int index)
    {
        return offsetEntries + index;
    }

    internal int Size
    {
        get { return range.Size; }
    }
}

[StructLayout(LayoutKind.Sequential)]
public unsafe struct NativeObject
{
    internal VxrIntRange range;
    internal byte* entries;
    internal byte* offsetEntries;
    internal int reserved;
    internal int allocatedCount;
    internal bool ownsEntries;

    internal void Initialize()
    {
        range = VxrIntRange.Empty();
        entries = null;
        offsetEntries = null;
        allocatedCount = 0;
        ownsEntries = true;
    }

    internal byte* EntryAt(int index)
    {
        return entries + index;
    }

    internal byte* OffsetEntryAt(int index)
    {
        return offsetEntries + index;
    }

    internal int Size
    {
        get { return range.Size; }
    }
}
