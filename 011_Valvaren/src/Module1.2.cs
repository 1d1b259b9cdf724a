/*
 * Provides low-level helpers that work on native objects through raw 32-bit offsets: growable
 * arrays of 4-byte and 128-byte elements, tree teardown, node allocation with overflow caps, and
 * records that hold BSTR strings. The record copiers nest: CopyStudyInfo hands its block at offset
 * 24 to CopyAssessment, and PushStudyInfo fills new array slots through ocx. The array helpers
 * share one layout, with first, last and capacity-end pointers at offsets 0, 4 and 8. The other
 * members are a Win32 event-and-mutex lock, COM status stubs, query helpers and a dialog
 * visibility toggle. Pointers are stored as int throughout, so every layout here assumes 4-byte
 * pointers.
 */
using System;
using System.Runtime.InteropServices;

internal partial class Module1
{
/// <summary>
/// Zeroes both words before calling obr, so obr sees a cleared object. The first word is then
/// replaced with obr's result, and self is returned so the call can be chained.
/// </summary>
internal static unsafe std.agc * InitializeBuffer(std.agc * self)
{
    *(int *)(self + 0) = 0;
    *(int *)((nint)self + 4) = 0;
    *(int *)(self + 0) = obr((std.agn *)(self));
    return self;
}
/// <summary>
/// Forwards to obt with a false flag and the global erb. The iterator is written into the
/// caller-supplied result, which is also returned.
/// </summary>
internal static unsafe std.agf * MakeIterator(std.agc * self, std.agf * result, std.adu * _Val)
{
    obt((std.agg *)(self), result, false, _Val, erb);
    return result;
}
/// <summary>
/// Copies the single word at offset 0 into result and returns result.
/// </summary>
internal static unsafe std.afy * CopyValue(std.agg * self, std.afy * result)
{
    *(int *)(result + 0) = *(int *)(self + 0);
    return result;
}
/// <summary>
/// Passes the stored first word to delete. The word itself is not cleared, so the object still
/// holds the old value afterwards.
/// </summary>
internal static unsafe void FreeHandle(std.agh * self)
{
    delete(*(int *)(self + 0));
}
/// <summary>
/// Has an empty body, so releasing this object does no work; ClearRange below is empty in the same
/// way.
/// </summary>
internal static unsafe void ReleaseBlock(agd * self)
{
}
internal static unsafe void ClearRange(std.age * self, char * *_First, char * *_Last)
{
}
/// <summary>
/// Acts only when the first pointer is nonzero, so an empty or already released object is left as
/// it is. tja runs before the block is deleted. All three pointers are then zeroed, so a repeated
/// call does nothing.
/// </summary>
internal static unsafe void ReleaseStorage(std.age * self)
{
    if (*(int *)(self + 0) != 0)
    {
        tja((std._Container_base0 *)(self));
        delete(*(int *)(self + 0));
        *(int *)(self + 0) = 0;
        *(int *)((nint)self + 4) = 0;
        *(int *)((nint)self + 8) = 0;
    }
}
/// <summary>
/// Uses the same steps as InitializeBuffer but for std.agg. The _Parg and _Al arguments are not
/// read.
/// </summary>
internal static unsafe std.agg * InitFromAllocator(std.agg * self, std.agk * _Parg, std.agl * _Al)
{
    *(int *)(self + 0) = 0;
    *(int *)((nint)self + 4) = 0;
    *(int *)(self + 0) = obr((std.agn *)(self));
    return self;
}
/// <summary>
/// Compares only the first words, so two objects are equal exactly when those words match.
/// </summary>
[return: MarshalAs(UnmanagedType.U1)]
internal static unsafe bool AreEqual(std.afy * self, std.afy * _Right)
{
    return *(int *)(self + 0) == *(int *)(_Right + 0);
}
/// <summary>
/// Only the node pointer is used: it goes to delete, and self is ignored.
/// </summary>
internal static unsafe void FreeNode(std.agn * self, std.agm * _Pnode)
{
    delete((void *)(_Pnode));
}
/// <summary>
/// Stores the node address as the only word; _Plist is not recorded.
/// </summary>
internal static unsafe std.agp * WrapNode(std.agp * self, std.agm * _Pnode, std.ago * _Plist)
{
    *(int *)(self + 0) = (int)_Pnode;
    return self;
}
/// <summary>
/// Frees a subtree whose nodes hold child links at offsets 0 and 8, a stop byte at offset 13 and a
/// value at offset 16. The offset-8 link is handled by recursion and the offset-0 link by the loop,
/// so recursion depth grows only along offset-8 chains. A nonzero byte at 13 ends the walk, so a
/// root with that byte set frees nothing.
/// </summary>
internal static unsafe void DestroyTree(std.agg * self, std.agm * _Rootnode)
{
    std.agm * node = _Rootnode;
    if (*(sbyte *)((nint)_Rootnode + 13) == 0)
    {
        do
        {
            DestroyTree(self, (std.agm *)(*(int *)((nint)node + 8)));
            // Reads the offset-0 link before the current node is deleted, because the link cannot
            // be read afterwards.
            node = (std.agm *)(*(int *)(node + 0));
            // The value at offset 16 is passed to nto before its node goes to delete.
            nto((std.adu *)((nint)_Rootnode + 16), true, 0U);
            delete((void *)(_Rootnode));
            _Rootnode = node;
        } while (*(sbyte *)((nint)node + 13) == 0);
    }
}
/// <summary>
/// Returns null for a count of zero. Each node takes 40 bytes and the size is computed in uint, so
/// counts above 107374182 are sent to tiu. 107374182 × 40 = 4294967280 still fits, while 107374183
/// × 40 = 4294967320 would wrap past 2^32. The hint argument is not read.
/// </summary>
internal static unsafe std.agm * AllocateNodes(uint _Count, std.agm * hint)
{
    void * memory = null;
    if (_Count != 0)
    {
        if (107374182U < _Count)
        {
            tiu();
            return null;
        }
        memory = @new(_Count * 40U);
        // An allocation that yields null also goes through tiu, and null is returned if tiu comes
        // back.
        if (memory == null)
        {
            tiu();
            return null;
        }
    }
    return (std.agm *)(memory);
}
/// <summary>
/// Moves the range as raw bytes with memmove, which accepts overlapping source and destination, and
/// returns the address just past the last copied element. The byte length is the element count
/// times 4. For _First = 0x1000 and _Last = 0x100C it is (12 &gt;&gt; 2) × 4 = 12, and the result
/// is _Dest + 12. The allocator, hint and tag parameters are not read.
/// </summary>
internal static unsafe char * *CopyCharPointers(char * *_First, char * *_Last, char * *_Dest, std.agj * allocator, char * *destHint, std._Scalar_ptr_iterator_tag iteratorTag)
{
    uint byteCount = (uint)(int)(((nint)_Last - (nint)_First >> 2) * 4);
    return (char * *)((nint)memmove((void *)_Dest, (void *)_First, byteCount) + (int)byteCount);
}
/// <summary>
/// SysStringLen gives 0 for a null string, so null and empty strings are skipped. Any other string
/// is upper-cased in place by CharUpperBuffW. The function always returns 0.
/// </summary>
internal static unsafe int UpperCaseBstr(ATL.CComBSTR * self)
{
    if (SysStringLen(*(int *)(self + 0)) > 0)
    {
        uint length = SysStringLen(*(int *)(self + 0));
        CharUpperBuffW(*(int *)(self + 0), length);
    }
    return 0;
}
/// <summary>
/// Frees the 18 string slots, at offset 8 and at offsets 16 through 80, with SysFreeString, and
/// zeroes every slot, including the plain words at 0, 4, 12 and 84. Because each slot is zeroed
/// after its free, a second call passes only zeros, which SysFreeString ignores. Always returns 0.
/// </summary>
internal static unsafe int ClearBiomarkerRow(tag_SValvaRenBreastDensityBioMarkersRow * row)
{
    *(int *)(row + 0) = 0;
    *(int *)((nint)row + 4) = 0;
    SysFreeString(*(int *)((nint)row + 8));
    *(int *)((nint)row + 8) = 0;
    *(int *)((nint)row + 12) = 0;
    SysFreeString(*(int *)((nint)row + 16));
    *(int *)((nint)row + 16) = 0;
    SysFreeString(*(int *)((nint)row + 20));
    *(int *)((nint)row + 20) = 0;
    SysFreeString(*(int *)((nint)row + 24));
    *(int *)((nint)row + 24) = 0;
    SysFreeString(*(int *)((nint)row + 28));
    *(int *)((nint)row + 28) = 0;
    SysFreeString(*(int *)((nint)row + 32));
    *(int *)((nint)row + 32) = 0;
    SysFreeString(*(int *)((nint)row + 36));
    *(int *)((nint)row + 36) = 0;
    SysFreeString(*(int *)((nint)row + 40));
    *(int *)((nint)row + 40) = 0;
    SysFreeString(*(int *)((nint)row + 44));
    *(int *)((nint)row + 44) = 0;
    SysFreeString(*(int *)((nint)row + 48));
    *(int *)((nint)row + 48) = 0;
    SysFreeString(*(int *)((nint)row + 52));
    *(int *)((nint)row + 52) = 0;
    SysFreeString(*(int *)((nint)row + 56));
    *(int *)((nint)row + 56) = 0;
    SysFreeString(*(int *)((nint)row + 60));
    *(int *)((nint)row + 60) = 0;
    SysFreeString(*(int *)((nint)row + 64));
    *(int *)((nint)row + 64) = 0;
    SysFreeString(*(int *)((nint)row + 68));
    *(int *)((nint)row + 68) = 0;
    SysFreeString(*(int *)((nint)row + 72));
    *(int *)((nint)row + 72) = 0;
    SysFreeString(*(int *)((nint)row + 76));
    *(int *)((nint)row + 76) = 0;
    SysFreeString(*(int *)((nint)row + 80));
    *(int *)((nint)row + 80) = 0;
    *(int *)((nint)row + 84) = 0;
    return 0;
}
/// <summary>
/// Hands the object to nxu as a CRenterixMessageSupport. ShutdownAniMessageSupport does the same
/// for ani.
/// </summary>
internal static unsafe void ShutdownMessageSupport(ahv * self)
{
    nxu((CRenterixMessageSupport *)(self));
}
internal static unsafe char * NullCharPointer()
{
    return null;
}
internal static unsafe void ReleaseControl(aid * self)
{
}
/// <summary>
/// Always reports 0 and does not read self.
/// </summary>
internal static unsafe int GetZeroStatus(aid * self)
{
    return 0;
}
/// <summary>
/// Only a null pv reaches ofj; any other pv fails. With a null ppv a failure code comes back and
/// nothing is written. Otherwise *ppv is set to zero first, so the caller does not read a stale
/// pointer, and then a different failure code is returned.
/// </summary>
internal static unsafe int QueryFactoryInterface(void * pv, _GUID * riid, void * *ppv)
{
    if (pv == null) return ofj(0, riid, ppv);
    if (ppv == null) return -2147467261;
    *(int *)(ppv + 0) = 0;
    return -2147221232;
}
internal static unsafe char * NullTextPointer()
{
    return null;
}
/// <summary>
/// Writes the same host pointer to both offset 8 and offset 12. No reference count is changed in
/// this code.
/// </summary>
internal static unsafe void SetHostPointers(aig * self, void * ipHost)
{
    *(int *)((nint)self + 8) = (int)ipHost;
    *(int *)((nint)self + 12) = (int)ipHost;
}
internal static unsafe void ReleaseHost(aig * self)
{
}
/// <summary>
/// Follows the same pattern as QueryFactoryInterface, with ofl taking the null-pv path.
/// </summary>
internal static unsafe int QueryHostInterface(void * pv, _GUID * riid, void * *ppv)
{
    if (pv == null) return ofl(0, riid, ppv);
    if (ppv == null) return -2147467261;
    *(int *)(ppv + 0) = 0;
    return -2147221232;
}
internal static unsafe void ReleaseHostObject(aig * self)
{
}
/// <summary>
/// Adds one to the count at offset 32 with a plain read-modify-write and returns the new value. For
/// example, a count of 3 becomes 4, and 4 is returned.
/// </summary>
internal static unsafe uint IncrementRefCount(ajt * self)
{
    *(int *)((nint)self + 32) = *(int *)((nint)self + 32) + 1;
    return (uint)(*(int *)((nint)self + 32));
}
/// <summary>
/// Skips everything when self and rhs are the same object. The words at 4, 8, 16 and 88 are copied
/// directly, and the string slots at 12, 20 through 84 and 92 through 100 go through tre. The word
/// at offset 0 is not copied. Returns self.
/// </summary>
internal static unsafe BreastDensityBiomarkers.CadSRAssesment * CopyAssessment(BreastDensityBiomarkers.CadSRAssesment * self, BreastDensityBiomarkers.CadSRAssesment * rhs)
{
    if (self != rhs)
    {
        *(int *)((nint)self + 4) = *(int *)((nint)rhs + 4);
        *(int *)((nint)self + 8) = *(int *)((nint)rhs + 8);
        tre((ATL.CComBSTR *)((nint)self + 12), (ATL.CComBSTR *)((nint)rhs + 12));
        *(int *)((nint)self + 16) = *(int *)((nint)rhs + 16);
        tre((ATL.CComBSTR *)((nint)self + 20), (ATL.CComBSTR *)((nint)rhs + 20));
        tre((ATL.CComBSTR *)((nint)self + 24), (ATL.CComBSTR *)((nint)rhs + 24));
        tre((ATL.CComBSTR *)((nint)self + 28), (ATL.CComBSTR *)((nint)rhs + 28));
        tre((ATL.CComBSTR *)((nint)self + 32), (ATL.CComBSTR *)((nint)rhs + 32));
        tre((ATL.CComBSTR *)((nint)self + 36), (ATL.CComBSTR *)((nint)rhs + 36));
        tre((ATL.CComBSTR *)((nint)self + 40), (ATL.CComBSTR *)((nint)rhs + 40));
        tre((ATL.CComBSTR *)((nint)self + 44), (ATL.CComBSTR *)((nint)rhs + 44));
        tre((ATL.CComBSTR *)((nint)self + 48), (ATL.CComBSTR *)((nint)rhs + 48));
        tre((ATL.CComBSTR *)((nint)self + 52), (ATL.CComBSTR *)((nint)rhs + 52));
        tre((ATL.CComBSTR *)((nint)self + 56), (ATL.CComBSTR *)((nint)rhs + 56));
        tre((ATL.CComBSTR *)((nint)self + 60), (ATL.CComBSTR *)((nint)rhs + 60));
        tre((ATL.CComBSTR *)((nint)self + 64), (ATL.CComBSTR *)((nint)rhs + 64));
        tre((ATL.CComBSTR *)((nint)self + 68), (ATL.CComBSTR *)((nint)rhs + 68));
        tre((ATL.CComBSTR *)((nint)self + 72), (ATL.CComBSTR *)((nint)rhs + 72));
        tre((ATL.CComBSTR *)((nint)self + 76), (ATL.CComBSTR *)((nint)rhs + 76));
        tre((ATL.CComBSTR *)((nint)self + 80), (ATL.CComBSTR *)((nint)rhs + 80));
        tre((ATL.CComBSTR *)((nint)self + 84), (ATL.CComBSTR *)((nint)rhs + 84));
        *(int *)((nint)self + 88) = *(int *)((nint)rhs + 88);
        tre((ATL.CComBSTR *)((nint)self + 92), (ATL.CComBSTR *)((nint)rhs + 92));
        tre((ATL.CComBSTR *)((nint)self + 96), (ATL.CComBSTR *)((nint)rhs + 96));
        tre((ATL.CComBSTR *)((nint)self + 100), (ATL.CComBSTR *)((nint)rhs + 100));
    }
    return self;
}
/// <summary>
/// Zeroes all 22 words from offset 0 to 84 without calling SysFreeString, so any strings the row
/// holds are not released by this call. Unlike ClearBiomarkerRow, it leaves offset 84 set to 1
/// instead of 0.
/// </summary>
internal static unsafe int ResetBiomarkerRow(tag_SValvaRenBreastDensityBioMarkersRow * row)
{
    *(int *)(row + 0) = 0;
    *(int *)((nint)row + 4) = 0;
    *(int *)((nint)row + 8) = 0;
    *(int *)((nint)row + 12) = 0;
    *(int *)((nint)row + 16) = 0;
    *(int *)((nint)row + 20) = 0;
    *(int *)((nint)row + 24) = 0;
    *(int *)((nint)row + 28) = 0;
    *(int *)((nint)row + 32) = 0;
    *(int *)((nint)row + 36) = 0;
    *(int *)((nint)row + 40) = 0;
    *(int *)((nint)row + 44) = 0;
    *(int *)((nint)row + 48) = 0;
    *(int *)((nint)row + 52) = 0;
    *(int *)((nint)row + 56) = 0;
    *(int *)((nint)row + 60) = 0;
    *(int *)((nint)row + 64) = 0;
    *(int *)((nint)row + 68) = 0;
    *(int *)((nint)row + 72) = 0;
    *(int *)((nint)row + 76) = 0;
    *(int *)((nint)row + 80) = 0;
    *(int *)((nint)row + 84) = 1;
    return 0;
}
/// <summary>
/// Skips the copy when self and rhs are the same object. Otherwise it copies three words, the byte
/// at 12, the string at 16 through tre, and the four bytes at 20 to 23. The nested assessment at
/// offset 24 is then copied by CopyAssessment, whose own identity check compares the two offset
/// addresses.
/// </summary>
internal static unsafe CValvaRenBreastDensityBiomarkersTool.CValvarenStudyInfoEx * CopyStudyInfo(CValvaRenBreastDensityBiomarkersTool.CValvarenStudyInfoEx * self, CValvaRenBreastDensityBiomarkersTool.CValvarenStudyInfoEx * rhs)
{
    if (self != rhs)
    {
        *(int *)(self + 0) = *(int *)(rhs + 0);
        *(int *)((nint)self + 4) = *(int *)((nint)rhs + 4);
        *(int *)((nint)self + 8) = *(int *)((nint)rhs + 8);
        *(byte *)((nint)self + 12) = *(byte *)((nint)rhs + 12);
        tre((ATL.CComBSTR *)((nint)self + 16), (ATL.CComBSTR *)((nint)rhs + 16));
        *(byte *)((nint)self + 20) = *(byte *)((nint)rhs + 20);
        *(byte *)((nint)self + 21) = *(byte *)((nint)rhs + 21);
        *(byte *)((nint)self + 22) = *(byte *)((nint)rhs + 22);
        *(byte *)((nint)self + 23) = *(byte *)((nint)rhs + 23);
        CopyAssessment((BreastDensityBiomarkers.CadSRAssesment *)((nint)self + 24), (BreastDensityBiomarkers.CadSRAssesment *)((nint)rhs + 24));
    }
    return self;
}
/// <summary>
/// Creates a manual-reset event at offset 8 that starts nonsignaled, an auto-reset event at offset
/// 0 that starts signaled, and an unowned mutex at offset 4. Offset 12 is then set to -1.
/// </summary>
internal static unsafe CRWLock * InitializeRwLock(CRWLock * self)
{
    *(int *)((nint)self + 8) = CreateEventW(0, 1, 0, 0);
    *(int *)(self + 0) = CreateEventW(0, 0, 1, 0);
    *(int *)((nint)self + 4) = CreateMutexW(0, 0, 0);
    *(int *)((nint)self + 12) = -1;
    return self;
}
/// <summary>
/// Closes the three handles in the order they were created. After this call the lock functions must
/// not be used on the object.
/// </summary>
internal static unsafe void CloseRwLockHandles(CRWLock * self)
{
    CloseHandle(*(int *)((nint)self + 8));
    CloseHandle(*(int *)(self + 0));
    CloseHandle(*(int *)((nint)self + 4));
}
/// <summary>
/// Takes the mutex first and then waits on the auto-reset event at offset 0, both with no timeout.
/// The successful wait returns that event to nonsignaled until ReleaseRwLock sets it again.
/// </summary>
internal static unsafe void AcquireRwLock(CRWLock * self)
{
    WaitForSingleObject(*(int *)((nint)self + 4), uint.MaxValue);
    WaitForSingleObject(*(int *)(self + 0), uint.MaxValue);
}
/// <summary>
/// Signals the event before releasing the mutex, reversing AcquireRwLock, so the next thread to get
/// the mutex finds the event signaled.
/// </summary>
internal static unsafe void ReleaseRwLock(CRWLock * self)
{
    SetEvent(*(int *)(self + 0));
    ReleaseMutex(*(int *)((nint)self + 4));
}
/// <summary>
/// Zeroes twelve words, from offset 0 to 44, and returns self. The order of the stores has no
/// effect on the result.
/// </summary>
internal static unsafe CLocalizationCommonWrapper * ResetLocalizationWrapper(CLocalizationCommonWrapper * self)
{
    *(int *)((nint)self + 44) = 0;
    *(int *)((nint)self + 24) = 0;
    *(int *)((nint)self + 28) = 0;
    *(int *)((nint)self + 32) = 0;
    *(int *)((nint)self + 36) = 0;
    *(int *)((nint)self + 40) = 0;
    *(int *)(self + 0) = 0;
    *(int *)((nint)self + 8) = 0;
    *(int *)((nint)self + 4) = 0;
    *(int *)((nint)self + 20) = 0;
    *(int *)((nint)self + 12) = 0;
    *(int *)((nint)self + 16) = 0;
    return self;
}
/// <summary>
/// Hands all teardown to omk.
/// </summary>
internal static unsafe void DisposeLocalizationWrapper(CLocalizationCommonWrapper * self)
{
    omk(self);
}
internal static unsafe void ReleaseAtlObject(alu * self)
{
    owe((ATL.aic *)(self));
}
/// <summary>
/// Both this query and GetSaveStatus return 0 without reading the tool.
/// </summary>
internal static unsafe int GetDirtyStatus(CValvaRenBreastDensityBiomarkersTool * self)
{
    return 0;
}
internal static unsafe int GetSaveStatus(CValvaRenBreastDensityBiomarkersTool * self)
{
    return 0;
}
/// <summary>
/// Reports no property pages: the count is set to 0 and the array pointer to null, and the function
/// returns 1 rather than 0.
/// </summary>
internal static unsafe int GetPropertyPages(CValvaRenBreastDensityBiomarkersTool * self, int * opnCount, _GUID * * oppstPropertyPagesGUIDArray)
{
    *opnCount = 0;
    *(int *)(oppstPropertyPagesGUIDArray + 0) = 0;
    return 1;
}
/// <summary>
/// Ignores all of its arguments and returns 0.
/// </summary>
internal static unsafe int HandleNotification(CValvaRenBreastDensityBiomarkersTool * self, uint inCount, _SRenterixPBNotification * ipNotification, IUnknown * ipTrigger)
{
    return 0;
}
/// <summary>
/// Appends a copy of *_Val to an int array with first, last and capacity-end pointers at 0, 4 and
/// 8. If _Val points inside the array, its index is taken before oyj can move the storage, and the
/// source is rebuilt from the new first pointer. For first = 0x2000 and _Val = 0x2008 the index is
/// 2, and the value is read from newFirst + 8.
/// </summary>
internal static unsafe void InsertIntoVector(std.alx * self, int * _Val)
{
    uint end = (uint)(*(int *)((nint)self + 4));
    if ((nuint)_Val < end && (uint)(*(int *)(self + 0)) <= (nuint)_Val)
    {
        // The byte distance shifted right by 2 gives the element index.
        nint index = (nint)_Val - *(int *)(self + 0) >> 2;
        // Growth is needed only when last has reached capacity-end.
        if ((int)end == *(int *)((nint)self + 8))
        {
            oyj(self, 1U);
        }
        int * source = (int *)(*(int *)(self + 0) + index * 4);
        int * target = (int *)(*(int *)((nint)self + 4));
        int * saved = target;
        try
        {
            if (target != null)
            {
                *(int *)(target + 0) = *(int *)(source + 0);
            }
        }
        catch
        {
            // If the store throws, the slot is passed to delete and the exception is rethrown, so
            // last is not advanced.
            delete((void *)saved, (void *)target);
            throw;
        }
        *(int *)((nint)self + 4) = *(int *)((nint)self + 4) + 4;
    }
    else
    {
        // Here _Val lies outside the array, so growth cannot move it and it is read directly after
        // oyj.
        if ((int)end == *(int *)((nint)self + 8))
        {
            oyj(self, 1U);
        }
        int * slot = (int *)(*(int *)((nint)self + 4));
        if (slot != null)
        {
            *(int *)(slot + 0) = *(int *)(_Val + 0);
        }
        *(int *)((nint)self + 4) = *(int *)((nint)self + 4) + 4;
    }
}
/// <summary>
/// Calls lpk on the member at 48, ljj on the member at 44 with the word at 40, lmg on the member at
/// 52 with the address of 40, and finally DestroyCursor on the handle at 60.
/// </summary>
internal static unsafe void ClearControlState(aid * self)
{
    lpk((ATL.fh *)((nint)self + 48), 0);
    aid * field = (aid *)((nint)self + 40);
    ljj((ATL.ek *)((nint)self + 44), *(int *)(field + 0));
    lmg((ATL.fo *)((nint)self + 52), (ATL.fp *)(field));
    DestroyCursor(*(int *)((nint)self + 60));
}
internal static unsafe void ReleaseAieHandle(aie * self)
{
}
/// <summary>
/// Like SetHostPointers, stores ipHost at both offset 8 and offset 12.
/// </summary>
internal static unsafe void SetAifHost(aif * self, void * ipHost)
{
    *(int *)((nint)self + 8) = (int)ipHost;
    *(int *)((nint)self + 12) = (int)ipHost;
}
internal static unsafe void ReleaseAhl(ahl * self)
{
}
internal static unsafe void ReleaseAhp(ahp * self)
{
}
internal static unsafe void ClearAlzContainer(std.alz * self)
{
    ouh(self);
}
/// <summary>
/// Returns through result the word at offset 4, which is the last pointer in the layout that
/// PushStudyInfo uses.
/// </summary>
internal static unsafe std.alh * CopyAlhValue(std.alz * self, std.alh * result)
{
    *(int *)(result + 0) = *(int *)((nint)self + 4);
    return result;
}
/// <summary>
/// Appends a 128-byte record with the same steps as InsertIntoVector, using oug to grow and ocx to
/// copy. The index is the byte offset shifted right by 7. For example, _Val = first + 384 gives
/// index 3, and after growth the source is newFirst + 384. In both branches a throw from the copy
/// leaves last unchanged.
/// </summary>
internal static unsafe void PushStudyInfo(std.alz * self, CValvaRenBreastDensityBiomarkersTool.CValvarenStudyInfoEx * _Val)
{
    uint end = (uint)(*(int *)((nint)self + 4));
    if ((nuint)_Val < end && (uint)(*(int *)(self + 0)) <= (nuint)_Val)
    {
        nint index = (nint)_Val - *(int *)(self + 0) >> 7;
        if ((int)end == *(int *)((nint)self + 8))
        {
            oug(self, 1U);
        }
        // The source is rebuilt from the possibly new first pointer, because oug may have moved
        // the element that _Val pointed at.
        CValvaRenBreastDensityBiomarkersTool.CValvarenStudyInfoEx * source = (CValvaRenBreastDensityBiomarkersTool.CValvarenStudyInfoEx *)(*(int *)(self + 0) + index * 128);
        CValvaRenBreastDensityBiomarkersTool.CValvarenStudyInfoEx * target = (CValvaRenBreastDensityBiomarkersTool.CValvarenStudyInfoEx *)(*(int *)((nint)self + 4));
        CValvaRenBreastDensityBiomarkersTool.CValvarenStudyInfoEx * saved = target;
        try
        {
            if (target != null)
            {
                ocx(target, source);
            }
        }
        catch
        {
            delete((void *)saved, (void *)target);
            throw;
        }
        *(int *)((nint)self + 4) = *(int *)((nint)self + 4) + 128;
    }
    else
    {
        if ((int)end == *(int *)((nint)self + 8))
        {
            oug(self, 1U);
        }
        CValvaRenBreastDensityBiomarkersTool.CValvarenStudyInfoEx * slot = (CValvaRenBreastDensityBiomarkersTool.CValvarenStudyInfoEx *)(*(int *)((nint)self + 4));
        CValvaRenBreastDensityBiomarkersTool.CValvarenStudyInfoEx * saved = slot;
        try
        {
            if (slot != null)
            {
                ocx(slot, _Val);
            }
        }
        catch
        {
            delete((void *)saved, (void *)slot);
            throw;
        }
        *(int *)((nint)self + 4) = *(int *)((nint)self + 4) + 128;
    }
}
/// <summary>
/// Does nothing when both arguments are the same container. Otherwise tkg runs on the two bases
/// first, and then the first, last and capacity-end words are exchanged in pairs, so no elements
/// are copied or freed.
/// </summary>
internal static unsafe void SwapContainers(std.alz * self, std.alz * _Right)
{
    if (self != _Right)
    {
        tkg((std._Container_base0 *)(self), (std._Container_base0 *)(_Right));
        CValvaRenBreastDensityBiomarkersTool.CValvarenStudyInfoEx * first = (CValvaRenBreastDensityBiomarkersTool.CValvarenStudyInfoEx *)(*(int *)(self + 0));
        *(int *)(self + 0) = *(int *)(_Right + 0);
        *(int *)(_Right + 0) = (int)first;
        CValvaRenBreastDensityBiomarkersTool.CValvarenStudyInfoEx * last = (CValvaRenBreastDensityBiomarkersTool.CValvarenStudyInfoEx *)(*(int *)((nint)self + 4));
        *(int *)((nint)self + 4) = *(int *)((nint)_Right + 4);
        *(int *)((nint)_Right + 4) = (int)last;
        CValvaRenBreastDensityBiomarkersTool.CValvarenStudyInfoEx * capacityEnd = (CValvaRenBreastDensityBiomarkersTool.CValvarenStudyInfoEx *)(*(int *)((nint)self + 8));
        *(int *)((nint)self + 8) = *(int *)((nint)_Right + 8);
        *(int *)((nint)_Right + 8) = (int)capacityEnd;
    }
}
internal static unsafe void ClearAmh(util.amh * self)
{
    ouj(self);
}
/// <summary>
/// The four sinks from here on share otf on their aie base. The SSCNIA sink uses oth, and the three
/// after it use otj.
/// </summary>
internal static unsafe void DisposeDpRootEvents(CValvaRenBreastDensityBiomarkersTool.CDPRootEvents * self)
{
    otf((aie *)(self));
}
internal static unsafe void DisposeActiveStudyEvents(CValvaRenBreastDensityBiomarkersTool.CActiveStudyContextEvents * self)
{
    otf((aie *)(self));
}
internal static unsafe void DisposeSingleDpEvents(CValvaRenBreastDensityBiomarkersTool.CSingleActiveDPEvents * self)
{
    otf((aie *)(self));
}
internal static unsafe void DisposeActiveRepositoryEvents(CValvaRenBreastDensityBiomarkersTool.CActiveRepositoryEvents * self)
{
    otf((aie *)(self));
}
internal static unsafe void DisposeSsCnIaStudyEvents(CValvaRenBreastDensityBiomarkersTool.CSSCNIAStudyEvents * self)
{
    oth((ahl *)(self));
}
internal static unsafe void DisposeStudyContextEvents(CValvaRenBreastDensityBiomarkersTool.CStudyContextEvents * self)
{
    otj((ahp *)(self));
}
internal static unsafe void DisposeActiveDpEvents(CValvaRenBreastDensityBiomarkersTool.CActiveDPEvents * self)
{
    otj((ahp *)(self));
}
internal static unsafe void DisposeRepositoryEvents(CValvaRenBreastDensityBiomarkersTool.CRepositoryEvents * self)
{
    otj((ahp *)(self));
}
internal static unsafe void ReleaseAifEvents(aif * self)
{
}
internal static unsafe std.ahm * CopyAiqValue(std.aiq * self, std.ahm * result)
{
    *(int *)(result + 0) = *(int *)(self + 0);
    return result;
}
internal static unsafe std.ahq * CopyAisValue(std.ais * self, std.ahq * result)
{
    *(int *)(result + 0) = *(int *)(self + 0);
    return result;
}
internal static unsafe ATL.alw * ResetAlwHandle(ATL.alw * self)
{
    *(int *)(self + 0) = 0;
    return self;
}
/// <summary>
/// Passes the stored buffer word to delete without clearing it. The next three functions do the
/// same for other types.
/// </summary>
internal static unsafe void FreeAilBuffer(std.ail * self)
{
    delete(*(int *)(self + 0));
}
internal static unsafe void FreeAjvBuffer(std.ajv * self)
{
    delete(*(int *)(self + 0));
}
internal static unsafe void FreeAjfBuffer(std.ajf * self)
{
    delete(*(int *)(self + 0));
}
internal static unsafe void FreeAjlBuffer(std.ajl * self)
{
    delete(*(int *)(self + 0));
}
/// <summary>
/// Like MakeIterator, forwards to owk with a false flag and the global ftu.
/// </summary>
internal static unsafe std.aiz * CreateIUnknownIterator(std.ahz * self, std.aiz * result, IUnknown * * _Val)
{
    owk(self, result, false, _Val, ftu);
    return result;
}
/// <summary>
/// Performs the same teardown as DestroyTree but has no nto step for a value. Recursion follows
/// offset 8, the loop follows offset 0, and a nonzero byte at offset 13 stops the walk.
/// </summary>
internal static unsafe void DestroyAikTree(std.ahz * self, std.aik * _Rootnode)
{
    std.aik * node = _Rootnode;
    if (*(sbyte *)((nint)_Rootnode + 13) == 0)
    {
        do
        {
            DestroyAikTree(self, (std.aik *)(*(int *)((nint)node + 8)));
            node = (std.aik *)(*(int *)(node + 0));
            delete((void *)(_Rootnode));
            _Rootnode = node;
        } while (*(sbyte *)((nint)node + 13) == 0);
    }
}
/// <summary>
/// Uses the same walk as DestroyAikTree, for ajb nodes.
/// </summary>
internal static unsafe void DestroyAjbTree(std.aim * self, std.ajb * _Rootnode)
{
    std.ajb * node = _Rootnode;
    if (*(sbyte *)((nint)_Rootnode + 13) == 0)
    {
        do
        {
            DestroyAjbTree(self, (std.ajb *)(*(int *)((nint)node + 8)));
            node = (std.ajb *)(*(int *)(node + 0));
            delete((void *)(_Rootnode));
            _Rootnode = node;
        } while (*(sbyte *)((nint)node + 13) == 0);
    }
}
internal static unsafe std.aiu * MakeAiuIterator(std.aiu * self, std.aik * _Pnode, std.ait * _Plist)
{
    *(int *)(self + 0) = (int)_Pnode;
    return self;
}
/// <summary>
/// Stores the element pointer; _Pvector is not kept.
/// </summary>
internal static unsafe std.amf * MakeAmfIterator(std.amf * self, CValvaRenBreastDensityBiomarkersTool.CValvarenStudyInfoEx * _Parg, std._Container_base0 * _Pvector)
{
    *(int *)(self + 0) = (int)_Parg;
    return self;
}
internal static unsafe std.ami * MakeAmiIterator(std.ami * self, int * _Parg, std._Container_base0 * _Pvector)
{
    *(int *)(self + 0) = (int)_Parg;
    return self;
}
[return: MarshalAs(UnmanagedType.U1)]
internal static unsafe bool AreAhkEqual(std.ahk * self, std.ahk * _Right)
{
    return *(int *)(self + 0) == *(int *)(_Right + 0);
}
[return: MarshalAs(UnmanagedType.U1)]
internal static unsafe bool AreAhoEqual(std.aho * self, std.aho * _Right)
{
    return *(int *)(self + 0) == *(int *)(_Right + 0);
}
/// <summary>
/// Zeroes both words before owb runs and then stores owb's result in the first word, as
/// InitializeBuffer does with obr.
/// </summary>
internal static unsafe std.akh * InitAkhContainer(std.akh * self, std.amk * _Al)
{
    *(int *)(self + 0) = 0;
    *(int *)((nint)self + 4) = 0;
    *(int *)(self + 0) = owb((std.ajc *)(self));
    return self;
}
internal static unsafe std.ajp * MakeAjpIterator(std.ajp * self, std.aje * _Pnode, std.aji * _Plist)
{
    *(int *)(self + 0) = (int)_Pnode;
    return self;
}
internal static unsafe std.ajr * MakeAjrIterator(std.ajr * self, std.ajk * _Pnode, std.ajo * _Plist)
{
    *(int *)(self + 0) = (int)_Pnode;
    return self;
}
/// <summary>
/// Formats _Value in base _Radix with _itow_s into a buffer given as 50 wide characters, and
/// returns the status from _itow_s, which is zero on success.
/// </summary>
internal static unsafe int FormatIntToString(int _Value, c.aml * _Dest, int _Radix)
{
    return _itow_s(_Value, (char *)_Dest, 50U, _Radix);
}
/// <summary>
/// Same pattern as AllocateNodes, with 20-byte nodes. 214748364 × 20 = 4294967280 fits in uint and
/// one more would wrap, so larger counts go to tiu.
/// </summary>
internal static unsafe std.aik * AllocateAikNodes(uint _Count, std.aik * hint)
{
    void * memory = null;
    if (_Count != 0)
    {
        if (214748364U < _Count)
        {
            tiu();
            return null;
        }
        memory = @new(_Count * 20U);
        if (memory == null)
        {
            tiu();
            return null;
        }
    }
    return (std.aik *)(memory);
}
/// <summary>
/// Uses 24-byte nodes with a limit of 178956970, since 178956970 × 24 = 4294967280.
/// </summary>
internal static unsafe std.ajb * AllocateAjbNodes(uint _Count, std.ajb * hint)
{
    void * memory = null;
    if (_Count != 0)
    {
        if (178956970U < _Count)
        {
            tiu();
            return null;
        }
        memory = @new(_Count * 24U);
        if (memory == null)
        {
            tiu();
            return null;
        }
    }
    return (std.ajb *)(memory);
}
/// <summary>
/// Uses 32-byte nodes with a limit of 134217727, since 134217727 × 32 = 4294967264.
/// AllocateAjkNodes uses the same numbers.
/// </summary>
internal static unsafe std.aje * AllocateAjeNodes(uint _Count, std.aje * hint)
{
    void * memory = null;
    if (_Count != 0)
    {
        if (134217727U < _Count)
        {
            tiu();
            return null;
        }
        memory = @new(_Count * 32U);
        if (memory == null)
        {
            tiu();
            return null;
        }
    }
    return (std.aje *)(memory);
}
internal static unsafe std.ajk * AllocateAjkNodes(uint _Count, std.ajk * hint)
{
    void * memory = null;
    if (_Count != 0)
    {
        if (134217727U < _Count)
        {
            tiu();
            return null;
        }
        memory = @new(_Count * 32U);
        if (memory == null)
        {
            tiu();
            return null;
        }
    }
    return (std.ajk *)(memory);
}
/// <summary>
/// Forwards to owy with a false flag and the global ftu.
/// </summary>
internal static unsafe std.akb * CreateAkbIterator(std.aim * self, std.akb * result, std.aiw * _Val)
{
    owy(self, result, false, _Val, ftu);
    return result;
}
/// <summary>
/// Uses the same byte count and memmove as CopyCharPointers, applied to int elements.
/// </summary>
internal static unsafe int * CopyIntPointers(int * _First, int * _Last, int * _Dest, std.amm * allocator, int * destHint, std._Scalar_ptr_iterator_tag iteratorTag)
{
    uint byteCount = (uint)(int)(((nint)_Last - (nint)_First >> 2) * 4);
    return (int *)((nint)memmove((void *)_Dest, (void *)_First, byteCount) + (int)byteCount);
}
internal static unsafe void ClearAmu(util.amu * self)
{
    oyk(self);
}
/// <summary>
/// Same steps as ReleaseStorage: nothing happens on an empty array, and otherwise tja runs, the
/// block goes to delete, and all three pointers are zeroed.
/// </summary>
internal static unsafe void ClearAlxContainer(std.alx * self)
{
    if (*(int *)(self + 0) != 0)
    {
        tja((std._Container_base0 *)(self));
        delete(*(int *)(self + 0));
        *(int *)(self + 0) = 0;
        *(int *)((nint)self + 4) = 0;
        *(int *)((nint)self + 8) = 0;
    }
}
internal static unsafe void ResetAlxContainer(std.alx * self)
{
    ClearAlxContainer(self);
}
/// <summary>
/// A negative size sends a failure code to lwd. A size of zero stores a null string without
/// allocating. Otherwise SysAllocStringLen with a null source reserves nSize characters whose
/// content is not set. The result is stored before the null check, so self already holds null when
/// lwd is called for a failed allocation.
/// </summary>
internal static unsafe ATL.CComBSTR * AllocateBstr(ATL.CComBSTR * self, int nSize)
{
    if (nSize < 0)
    {
        lwd(-2147024809);
    }
    if (nSize == 0)
    {
        *(int *)(self + 0) = 0;
    }
    else
    {
        char * buffer = SysAllocStringLen(0, (uint)nSize);
        *(int *)(self + 0) = (int)buffer;
        if (buffer == null)
        {
            lwd(-2147024882);
        }
    }
    return self;
}
internal static unsafe void ClearBstr(ATL.CComBSTR * self)
{
    SysFreeString(*(int *)(self + 0));
    *(int *)(self + 0) = 0;
}
/// <summary>
/// Rejects a null pbstr with a failure code. Otherwise the result of mtx on self is written out. It
/// counts as an error only when that result is null while self holds a string, so a null self gives
/// a null output and a return of 0.
/// </summary>
internal static unsafe int GetBstrPointer(ATL.CComBSTR * self, char * *pbstr)
{
    if (pbstr == null) return -2147467261;
    char * copy = mtx(self);
    *(int *)(pbstr + 0) = (int)copy;
    if (copy == null && (*(int *)(self + 0) != 0)) return -2147024882;
    return 0;
}
internal static unsafe void ShutdownAniMessageSupport(ani * self)
{
    nxu((CRenterixMessageSupport *)(self));
}
internal static void InitializeDicomControllerIid()
{
    gdg = IID_IValvaRenDicomHeaderViewerDialogController;
}
/// <summary>
/// Acts only when the handle at 28 is nonzero and IsWindow accepts it. Showing happens only from
/// the hidden state, and it also enables the window and calls SetWindowPos with -1, zero position
/// and size, and flags 16387. Hiding happens only from the visible state, so repeated calls with
/// the same bShow change nothing.
/// </summary>
internal static unsafe void SetDialogVisibility(CValvaRenDicomHeaderViewerDialogController * self, int bShow)
{
    uint window = (uint)(*(int *)((nint)self + 28));
    if ((window != 0) && (IsWindow(window) != 0))
    {
        if (bShow != 0)
        {
            if (IsWindowVisible(*(int *)((nint)self + 28)) == 0)
            {
                ShowWindow(*(int *)((nint)self + 28), 5);
                EnableWindow(*(int *)((nint)self + 28), 1);
                SetWindowPos(*(int *)((nint)self + 28), -1, 0, 0, 0, 0, 16387U);
            }
        }
        else
        {
            if (IsWindowVisible(*(int *)((nint)self + 28)) != 0)
            {
                ShowWindow(*(int *)((nint)self + 28), 0);
            }
        }
    }
}
/// <summary>
/// Always writes 1 to *opEndDialog, passes the pressed item to ozt together with the global gdi,
/// and returns 1. ipUnknownObject is not read.
/// </summary>
internal static unsafe int OnDialogButtonPressed(tagEGeneralDlgItem iePressedDlgItem, int * opEndDialog, void * ipUnknownObject)
{
    *opEndDialog = 1;
    ozt(gdi, iePressedDlgItem);
    return 1;
}
internal static unsafe char * NullStringPointer()
{
    return null;
}
internal static unsafe void SetAnmHost(anm * self, void * ipHost)
{
    *(int *)((nint)self + 8) = (int)ipHost;
    *(int *)((nint)self + 12) = (int)ipHost;
}
internal static unsafe void ReleaseAnm(anm * self)
{
}
/// <summary>
/// Follows the same query pattern as QueryFactoryInterface, delegating to pax when pv is null.
/// </summary>
internal static unsafe int QueryAnmInterface(void * pv, _GUID * riid, void * *ppv)
{
    if (pv == null) return pax(0, riid, ppv);
    if (ppv == null) return -2147467261;
    *(int *)(ppv + 0) = 0;
    return -2147221232;
}
internal static unsafe void ReleaseAnmObject(anm * self)
{
}
internal static unsafe ATL.anl * ResetAnlHandle(ATL.anl * self)
{
    *(int *)(self + 0) = 0;
    return self;
}
/// <summary>
/// Performs the same plain increment of the count at offset 32 as IncrementRefCount.
/// </summary>
internal static unsafe uint IncrementAnoRefCount(ano * self)
{
    *(int *)((nint)self + 32) = *(int *)((nint)self + 32) + 1;
    return (uint)(*(int *)((nint)self + 32));
}
/// <summary>
/// Copies the interface ID into the global gls, as InitializeDicomControllerIid does for gdg.
/// </summary>
internal static void InitializeDicomViewerIid()
{
    gls = IID_IValvaRenDicomHeaderViewerTool;
}
internal static unsafe void ReleaseAodHandle(anw * self)
{
    phl((ATL.aod *)(self));
}
/// <summary>
/// This query and IsViewerBusy both return 0 without reading self.
/// </summary>
internal static unsafe int IsViewerLocked(CValvaRenDicomHeaderViewerTool * self)
{
    return 0;
}
internal static unsafe int IsViewerBusy(CValvaRenDicomHeaderViewerTool * self)
{
    return 0;
}
/// <summary>
/// Gives the same result as GetPropertyPages: a zero count, a null array and a return of 1.
/// </summary>
internal static unsafe int GetViewerPropertyPages(CValvaRenDicomHeaderViewerTool * self, int * opnCount, _GUID * * oppstPropertyPagesGUIDArray)
{
    *opnCount = 0;
    *(int *)(oppstPropertyPagesGUIDArray + 0) = 0;
    return 1;
}
/// <summary>
/// Frees each of the four string slots at offsets 0 through 12 that is nonzero; self is not read.
/// The slots are not reset to zero here, so the row still holds the old values after the call.
/// </summary>
internal static unsafe void FreeDicomHeaderRow(CValvaRenDicomHeaderViewerTool * self, tag_SValvaRenDicomHeaderRow * psDHRow)
{
    uint firstText = (uint)(*(int *)(psDHRow + 0));
    if (firstText != 0)
    {
        SysFreeString(firstText);
    }
    uint secondText = (uint)(*(int *)((nint)psDHRow + 4));
    if (secondText != 0)
    {
        SysFreeString(secondText);
    }
    uint thirdText = (uint)(*(int *)((nint)psDHRow + 8));
    if (thirdText != 0)
    {
        SysFreeString(thirdText);
    }
    uint fourthText = (uint)(*(int *)((nint)psDHRow + 12));
    if (fourthText != 0)
    {
        SysFreeString(fourthText);
    }
}
internal static unsafe char * NullPointerText()
{
    return null;
}
internal static unsafe void ReleaseAnxHandle(anx * self)
{
}
/// <summary>
/// Always returns 0 without reading self.
/// </summary>
internal static unsafe int GetAnxStatus(anx * self)
{
    return 0;
}
}
