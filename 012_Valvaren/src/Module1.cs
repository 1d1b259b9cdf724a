/*
 * Manages native memory laid out as 32-bit words at fixed byte offsets from a base pointer:
 * resizable arrays of 20-byte time-horizon records, vectors of 48-byte projection groups, 28-byte
 * menu items and dialog pointers, tree nodes, and task-memory holders. Most vector helpers share
 * one layout, with begin at offset 0, end at 4 and a bound at 8. Their clear and destroy paths
 * walk the elements between begin and end before they reset or free those words. A second group
 * drives magic-glass dialog and panel objects by reading and writing flags at set offsets, and
 * SetSynchronization writes its flags before UpdateSynchronizedState reads them. Event-sink
 * destroyers cast each sink to a base pointer type and call that base's routine.
 */
using System;
using System.Runtime.InteropServices;

internal partial class Module1
{
    /// <summary>
    /// Resizes a record array whose header holds the data pointer at offset 0, the element count at
    /// 4, the slot count at 8 and a grow-by value at 12; each element is 20 bytes. Size zero
    /// releases everything. A size within the slot count only constructs or tears down the tail,
    /// and a larger size first calls rch. Returns false only when rch fails, and in that case the
    /// count at offset 4 is left as it was.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SetTimeHorizonCount(ATL.anb* array, uint nNewSize, int nGrowBy)
    {
        // Passing -1 keeps the stored grow-by value; any other value replaces it before the resize
        // runs.
        if (nGrowBy != -1)
        {
            *(int*)((nint)array + 12) = nGrowBy;
        }
        uint nCurSize;
        // A zero size destroys every element and frees the block, then zeroes count and slot
        // count, so the header reads as empty even when the data pointer was already null.
        if (nNewSize == 0u)
        {
            uint data = (uint)(*(int*)array);
            if (data != 0u)
            {
                uint count = (uint)(*(int*)((nint)array + 4));
                if (0u < count)
                {
                    tagSHistoricalImagesTimeHorizonInfo* element = (tagSHistoricalImagesTimeHorizonInfo*)data;
                    uint remaining = count;
                    do
                    {
                        // Each element is passed to per in turn, stepping 20 bytes at a time,
                        // before the block is freed.
                        per((ATL.mh*)element);
                        element = (tagSHistoricalImagesTimeHorizonInfo*)((nint)element + 20);
                        remaining = remaining - 1u;
                    }
                    while (remaining > 0u);
                }
                // The data pointer is cleared after free so a later call does not free the block a
                // second time.
                free((void*)*(int*)array);
                *(int*)array = 0;
            }
            *(int*)((nint)array + 4) = 0;
            *(int*)((nint)array + 8) = 0;
        }
        else if (nNewSize <= (uint)(*(int*)((nint)array + 8)))
        {
            // Within the current slot count no allocation is needed; only the elements between the
            // old and new counts change.
            nCurSize = (uint)(*(int*)((nint)array + 4));
            if (nNewSize > nCurSize)
            {
                // New tail elements start at data + count * 20; for example, growing from 3 to 5
                // passes data + 60 and a count of 2 to rci.
                rci((int)(nCurSize * 20u) + *(int*)array, nNewSize - nCurSize);
            }
            else if (nCurSize > nNewSize)
            {
                uint nTmp = nCurSize - nNewSize;
                // For a shrink from 5 to 2, the first element to tear down sits at data + 40, and
                // three elements are passed to per.
                tagSHistoricalImagesTimeHorizonInfo* first = (tagSHistoricalImagesTimeHorizonInfo*)((int)(nNewSize * 20u) + *(int*)array);
                if (0u < nTmp)
                {
                    tagSHistoricalImagesTimeHorizonInfo* element = first;
                    uint remaining = nTmp;
                    do
                    {
                        per((ATL.mh*)element);
                        element = (tagSHistoricalImagesTimeHorizonInfo*)((nint)element + 20);
                        remaining = remaining - 1u;
                    }
                    while (remaining > 0u);
                }
            }
            *(int*)((nint)array + 4) = (int)nNewSize;
        }
        else
        {
            // A size beyond the slot count goes through rch first; if rch fails, the method
            // returns before the count is written.
            if (!rch(array, nNewSize))
            {
                return false;
            }
            // The count and data pointer are both re-read from the header after rch, and rci then
            // handles only the slots above the old count.
            nCurSize = (uint)(*(int*)((nint)array + 4));
            rci((int)(nCurSize * 20u) + *(int*)array, nNewSize - nCurSize);
            *(int*)((nint)array + 4) = (int)nNewSize;
        }
        return true;
    }

    internal static unsafe void DestroyTimeHorizon(tagSHistoricalImagesTimeHorizonInfo* rTimeHorizon)
    {
        per((ATL.mh*)rTimeHorizon);
    }

    /// <summary>
    /// Runs per on the record and, when bit 0 of flags is set, also releases its memory with
    /// delete; the same pointer value is returned in both cases, so callers that set the bit must
    /// not use it afterwards.
    /// </summary>
    internal static unsafe void* DeleteTimeHorizon(tagSHistoricalImagesTimeHorizonInfo* timeHorizon, uint flags)
    {
        per((ATL.mh*)timeHorizon);
        if ((flags & 1u) != 0u)
        {
            delete((void*)timeHorizon);
        }
        return (void*)timeHorizon;
    }

    /// <summary>
    /// Uses the same header layout as SetTimeHorizonCount: runs per on each of the count elements
    /// at offset 4 and frees the block. Unlike the zero-size path there, the header words keep
    /// their old values.
    /// </summary>
    internal static unsafe void DestroyTimeHorizonArray(ATL.anb* rSrc)
    {
        uint data = (uint)(*(int*)rSrc);
        if (data != 0u)
        {
            uint ownCount = (uint)(*(int*)((nint)rSrc + 4));
            if (0u < ownCount)
            {
                tagSHistoricalImagesTimeHorizonInfo* ptr = (tagSHistoricalImagesTimeHorizonInfo*)data;
                uint num = ownCount;
                do
                {
                    per((ATL.mh*)ptr);
                    ptr = (tagSHistoricalImagesTimeHorizonInfo*)((nint)ptr + 20);
                    num = num - 1u;
                }
                while (num > 0u);
            }
            free((void*)*(int*)rSrc);
        }
    }

    /// <summary>
    /// Calls rcp with 0 on each 48-byte group from _First up to but not including _Last. An equal
    /// pair is an empty range and does nothing, and _Last must be reachable in 48-byte steps or the
    /// loop does not stop.
    /// </summary>
    internal static unsafe void DestroyProjectionGroupRange(std.amv* rThis, tagSHistoricalImagesProjectionGroup* _First, tagSHistoricalImagesProjectionGroup* _Last)
    {
        tagSHistoricalImagesProjectionGroup* ptr3 = _First;
        if (ptr3 != _Last)
        {
            do
            {
                rcp(ptr3, 0u);
                ptr3 = (tagSHistoricalImagesProjectionGroup*)((nint)ptr3 + 48);
            }
            while (ptr3 != _Last);
        }
    }

    /// <summary>
    /// Releases a projection-group vector in a fixed order: vjd runs first, each group between
    /// begin and end goes through rcp, then the storage is deleted and all three words are zeroed.
    /// A null begin means there is no storage, and nothing is done.
    /// </summary>
    internal static unsafe void TidyProjectionGroups(std.amv* rThis)
    {
        if (*(int*)rThis != 0)
        {
            vjd((std._Container_base0*)rThis);
            tagSHistoricalImagesProjectionGroup* ptr = (tagSHistoricalImagesProjectionGroup*)(*(int*)((nint)rThis + 4));
            tagSHistoricalImagesProjectionGroup* ptr2 = (tagSHistoricalImagesProjectionGroup*)(*(int*)rThis);
            if (ptr2 != ptr)
            {
                do
                {
                    rcp(ptr2, 0u);
                    ptr2 = (tagSHistoricalImagesProjectionGroup*)((nint)ptr2 + 48);
                }
                while (ptr2 != ptr);
            }
            delete((void*)*(int*)rThis);
            *(int*)rThis = 0;
            *(int*)((nint)rThis + 4) = 0;
            *(int*)((nint)rThis + 8) = 0;
        }
    }

    internal static unsafe void DestroyProjectionGroups(std.amv* rCols)
    {
        TidyProjectionGroups(rCols);
    }

    /// <summary>
    /// Two items match only when their 16-byte GUIDs at offset 0 are equal, VarBstrCmp returns 1
    /// (equal) for the strings at offset 16, and the ints at 20 and 24 are equal. The checks stop
    /// at the first mismatch, so the strings are not compared when the GUIDs differ.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AreMenuItemsEqual(CValvaRenHistoricalImagesTool.CValvarenHistoricalMenuItem* refValvarenHistoricalMenuItem, CValvaRenHistoricalImagesTool.CValvarenHistoricalMenuItem* refValvarenHistoricalMenuItemCopy)
    {
        return IsEqualGUID((_GUID*)refValvarenHistoricalMenuItem, (_GUID*)refValvarenHistoricalMenuItemCopy) != 0
            && VarBstrCmp(*(int*)((nint)refValvarenHistoricalMenuItem + 16), *(int*)((nint)refValvarenHistoricalMenuItemCopy + 16), 1024u, 0u) == 1
            && *(int*)((nint)refValvarenHistoricalMenuItem + 20) == *(int*)((nint)refValvarenHistoricalMenuItemCopy + 20)
            && *(int*)((nint)refValvarenHistoricalMenuItem + 24) == *(int*)((nint)refValvarenHistoricalMenuItemCopy + 24);
    }

    /// <summary>
    /// Orders two GUIDs by their 16 raw bytes from first to last, and the first differing byte
    /// decides. For example, if bytes 0 to 2 match and byte 3 is 0x10 on the left and 0x20 on the
    /// right, the result is true. Equal GUIDs give false, so the ordering is strict.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsIidLess(CValvaRenHistoricalImagesTool.IIDComp* comparer, _GUID* left, _GUID* right)
    {
        byte* leftBytes = (byte*)left;
        byte* rightBytes = (byte*)right;
        for (int i = 0; i < 16; i++)
        {
            if (leftBytes[i] != rightBytes[i])
            {
                return leftBytes[i] < rightBytes[i];
            }
        }
        return false;
    }

    internal static unsafe CValvaRenAdvancedMammography* AssignAdvancedMammography(CValvaRenAdvancedMammography* rhs)
    {
        return rhs;
    }

    internal static unsafe void DestroyAdvancedMammography(CValvaRenAdvancedMammography* pThis)
    {
    }

    internal static void InitializeToolIid()
    {
        iav = IID_IValvaRenHistoricalImagesTool;
    }

    internal static unsafe void DestroyConnectionPoint(aoj* pt)
    {
        rtz((ATL.aoy*)pt);
    }

    /// <summary>
    /// Zeroes both words of the unknown array that begins 4 bytes into the connection point and
    /// returns the same pointer.
    /// </summary>
    internal static unsafe ATL.aoy* ConstructConnectionPoint(ATL.aoy* rThis)
    {
        ATL.CComDynamicUnkArray* unknowns = (ATL.CComDynamicUnkArray*)((nint)rThis + 4);
        *(int*)((nint)unknowns + 4) = 0;
        *(int*)unknowns = 0;
        return rThis;
    }

    /// <summary>
    /// Both notification handlers ignore their arguments and report 0.
    /// </summary>
    internal static unsafe int OnToolNotification(CValvaRenHistoricalImagesTool* tool, uint inCount, _SRenterixPBNotification* ipNotification, IUnknown* ipTrigger)
    {
        return 0;
    }

    internal static unsafe int OnToolNotificationAlt(CValvaRenHistoricalImagesTool* tool, uint inCount, _SRenterixPBNotification* ipNotification, IUnknown* ipTrigger)
    {
        return 0;
    }

    /// <summary>
    /// Moves the pointer back 20 bytes before calling rgm, so callers pass a pointer that sits 20
    /// bytes into the object rgm receives.
    /// </summary>
    internal static unsafe void ForwardToToolBase(CValvaRenHistoricalImagesTool* tool)
    {
        rgm((CValvaRenHistoricalImagesTool*)((nint)tool - 20));
    }

    internal static unsafe int GetDefaultResult(CValvaRenHistoricalImagesTool* tool)
    {
        return 0;
    }

    internal static unsafe int GetDefaultResultAlt(CValvaRenHistoricalImagesTool* tool)
    {
        return 0;
    }

    /// <summary>
    /// Frees only the string at offset 16; the GUID and the two ints beside it are plain values
    /// with nothing to release.
    /// </summary>
    internal static unsafe void DestroyMenuItem(CValvaRenHistoricalImagesTool.CValvarenHistoricalMenuItem* refValvarenHistoricalMenuItem)
    {
        SysFreeString(*(int*)((nint)refValvarenHistoricalMenuItem + 16));
    }

    /// <summary>
    /// The viewport info passed to rio starts 16 bytes into the entry.
    /// </summary>
    internal static unsafe void DestroyViewportInfoEntry(std.apk* rThis)
    {
        rio((CValvaRenHistoricalImagesTool._SHsiViewportInfo*)((nint)rThis + 16));
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNull(ATL.eu* rThis)
    {
        return *(int*)rThis == 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool PointsTo(ATL.ol* rThis, IRenterixDPZoom* pT)
    {
        return *(int*)rThis == (nint)pT;
    }

    internal static unsafe char* GetNullString()
    {
        return null;
    }

    internal static unsafe int GetDefaultResult(aok* owner)
    {
        return 0;
    }

    /// <summary>
    /// Releases the owner's members in a fixed order: pff on the member at 48 with 0, then oeh on
    /// the member at 44 given the word at 40, then orp on the member at 52 given a pointer to that
    /// same word, and finally DestroyCursor on the handle held at 60.
    /// </summary>
    internal static unsafe void ReleaseCursorResources(aok* owner)
    {
        pff((ATL.ry*)((nint)owner + 48), 0);
        aok* rThis = (aok*)((nint)owner + 40);
        oeh((ATL.jk*)((nint)owner + 44), *(int*)rThis);
        orp((ATL.mx*)((nint)owner + 52), (ATL.vx*)rThis);
        DestroyCursor(*(int*)((nint)owner + 60));
    }

    internal static unsafe void DestroySinkBase(apm* sink)
    {
    }

    /// <summary>
    /// Writes ipHost into both words at offsets 8 and 12, so the two slots hold the same host after
    /// the call.
    /// </summary>
    internal static unsafe void SetHost(apn* sink, void* ipHost)
    {
        *(int*)((nint)sink + 8) = (int)ipHost;
        *(int*)((nint)sink + 12) = (int)ipHost;
    }

    internal static unsafe void DestroySinkBase(anv* sink)
    {
    }

    internal static unsafe void DestroySinkBase(apo* sink)
    {
    }

    internal static unsafe void DestroySinkBase(app* sink)
    {
    }

    internal static unsafe void DestroySinkBase(apq* sink)
    {
    }

    internal static unsafe void DestroySinkBase(anz* sink)
    {
    }

    /// <summary>
    /// Zeroes the first two words, then stores in the first word whatever rts returns when given
    /// the container itself, so rts sees the cleared words.
    /// </summary>
    internal static unsafe std.aox* ConstructContainer(std.aox* rThis)
    {
        *(int*)rThis = 0;
        *(int*)((nint)rThis + 4) = 0;
        *(int*)rThis = (int)rts((std.aqn*)rThis);
        return rThis;
    }

    internal static unsafe void DestroyMenuItems(std.apt* rCellStorage)
    {
        TidyMenuItems(rCellStorage);
    }

    /// <summary>
    /// Menu items are 28 bytes (a 16-byte GUID, a string at 16 and ints at 20 and 24), so the count
    /// is the byte distance from begin to end divided by 28. For example, begin 1000 and end 1084
    /// give 3.
    /// </summary>
    internal static unsafe uint GetMenuItemCount(std.apt* rhs)
    {
        return (uint)((*(int*)((nint)rhs + 4) - *(int*)rhs) / 28);
    }

    /// <summary>
    /// Empties the vector by freeing each item's string and moving end back to begin; the storage
    /// and the bound at offset 8 are kept.
    /// </summary>
    internal static unsafe void ClearMenuItems(std.apt* rCellStorage)
    {
        vjd((std._Container_base0*)rCellStorage);
        DestroyMenuItemRange(rCellStorage, (CValvaRenHistoricalImagesTool.CValvarenHistoricalMenuItem*)(*(int*)rCellStorage), (CValvaRenHistoricalImagesTool.CValvarenHistoricalMenuItem*)(*(int*)((nint)rCellStorage + 4)));
        *(int*)((nint)rCellStorage + 4) = *(int*)rCellStorage;
    }

    /// <summary>
    /// A null pv sends the request to rrs with 0 as its first argument. A non-null pv fails: with a
    /// null ppv a fixed failure code is returned and nothing is written. Otherwise *ppv is set to
    /// null before a different failure code is returned, so the caller never reads a stale pointer
    /// there.
    /// </summary>
    internal static unsafe int CreateInstance(void* pv, _GUID* riid, void** ppv)
    {
        int result;
        if (pv == null)
        {
            result = rrs(0, riid, ppv);
        }
        else if (ppv == null)
        {
            result = -2147467261;
        }
        else
        {
            *(int*)ppv = 0;
            result = -2147221232;
        }
        return result;
    }

    internal static unsafe void DisposeHolder(util.apw* holder)
    {
        rrn(holder);
    }

    internal static unsafe void DisposeHolder(util.apy* holder)
    {
        rro(holder);
    }

    internal static unsafe void DisposeHolder(util.apz* holder)
    {
        FreeTaskMemory(holder);
    }

    internal static unsafe void DisposeHolder(util.aqc* holder)
    {
        rrq(holder);
    }

    /// <summary>
    /// Each DestroyEventSink overload casts its sink to a base pointer type and hands it to that
    /// base's routine. Seven of them share rpz through the apo view: the source and HSI
    /// sequence-viewport, DP root, study context, active DP, stage and repository sinks.
    /// </summary>
    internal static unsafe void DestroyEventSink(CValvaRenHistoricalImagesTool.CAdhocHSISequenceEvents* sink)
    {
        rpw((apm*)sink);
    }

    internal static unsafe void DestroyEventSink(CValvaRenHistoricalImagesTool.CEmbeddedHSISequenceEvents* sink)
    {
        rpy((anv*)sink);
    }

    internal static unsafe void DestroyEventSink(CValvaRenHistoricalImagesTool.CDPSourceSequenceViewportEvents* sink)
    {
        rpz((apo*)sink);
    }

    internal static unsafe void DestroyEventSink(CValvaRenHistoricalImagesTool.CDPHSISequenceViewportEvents* sink)
    {
        rpz((apo*)sink);
    }

    internal static unsafe void DestroyEventSink(CValvaRenHistoricalImagesTool.CAnchorImageIndexEvents* sink)
    {
        rqa((app*)sink);
    }

    internal static unsafe void DestroyEventSink(CValvaRenHistoricalImagesTool.CDPRootEvents* sink)
    {
        rpz((apo*)sink);
    }

    internal static unsafe void DestroyEventSink(CValvaRenHistoricalImagesTool.CActiveStudyContextEvents* sink)
    {
        rpz((apo*)sink);
    }

    internal static unsafe void DestroyEventSink(CValvaRenHistoricalImagesTool.CActiveDPEvents* sink)
    {
        rpz((apo*)sink);
    }

    internal static unsafe void DestroyEventSink(CValvaRenHistoricalImagesTool.CActiveStageEvents* sink)
    {
        rpz((apo*)sink);
    }

    internal static unsafe void DestroyEventSink(CValvaRenHistoricalImagesTool.CActiveRepositoryEvents* sink)
    {
        rpz((apo*)sink);
    }

    internal static unsafe void DestroyEventSink(CValvaRenHistoricalImagesTool.CSelectionEvents* sink)
    {
        rqb((apq*)sink);
    }

    internal static unsafe void DestroyEventSink(CValvaRenHistoricalImagesTool.CDOStudyEvents* sink)
    {
        rqd((anz*)sink);
    }

    /// <summary>
    /// Deletes the block whose pointer is at offset 0 but leaves that word unchanged, so the
    /// pointer still reads as set afterwards.
    /// </summary>
    internal static unsafe void DeleteStorage(std.aqg* pThis)
    {
        delete((void*)*(int*)pThis);
    }

    internal static unsafe void DestroySinkBase(apn* sink)
    {
    }

    /// <summary>
    /// An iterator here is one word holding a node pointer, so copying it copies that word and
    /// returns result.
    /// </summary>
    internal static unsafe std.anw* CopyIterator(std.aqk* rWhere, std.anw* result)
    {
        *(int*)result = *(int*)rWhere;
        return result;
    }

    internal static unsafe std.aoa* CopyIterator(std.aql* rWhere, std.aoa* ret)
    {
        *(int*)ret = *(int*)rWhere;
        return ret;
    }

    /// <summary>
    /// Frees the tree below _Rootnode. In each node the words at offsets 0 and 8 are links, and a
    /// nonzero byte at 13 marks the sentinel that ends every branch. The link at 8 is followed by
    /// recursion and the link at 0 by the loop, so recursion depth grows only with steps through
    /// offset 8.
    /// </summary>
    internal static unsafe void EraseSubtree(std.apr* rThis, std.aqm* _Rootnode)
    {
        std.aqm* ptr = _Rootnode;
        if (*(sbyte*)((nint)_Rootnode + 13) == 0)
        {
            do
            {
                EraseSubtree(rThis, (std.aqm*)(*(int*)((nint)ptr + 8)));
                ptr = (std.aqm*)(*(int*)ptr);
                // The payload starts 16 bytes into the node and the viewport info 16 bytes
                // further, at node + 32, and rio runs on it. The next link is saved in ptr first,
                // because delete then frees the node.
                std.aqf* rSource = (std.aqf*)((nint)_Rootnode + 16);
                rio((CValvaRenHistoricalImagesTool._SHsiViewportInfo*)((nint)rSource + 16));
                delete((void*)_Rootnode);
                _Rootnode = ptr;
            }
            while (*(sbyte*)((nint)ptr + 13) == 0);
        }
    }

    /// <summary>
    /// Frees the string of each 28-byte item from _First up to _Last, and an equal pair is an empty
    /// range. Only the strings are released; the item memory stays with the vector.
    /// </summary>
    internal static unsafe void DestroyMenuItemRange(std.apt* rCellStorage, CValvaRenHistoricalImagesTool.CValvarenHistoricalMenuItem* _First, CValvaRenHistoricalImagesTool.CValvarenHistoricalMenuItem* _Last)
    {
        CValvaRenHistoricalImagesTool.CValvarenHistoricalMenuItem* ptr2 = _First;
        if (ptr2 != _Last)
        {
            do
            {
                SysFreeString(*(int*)((nint)ptr2 + 16));
                ptr2 = (CValvaRenHistoricalImagesTool.CValvarenHistoricalMenuItem*)((nint)ptr2 + 28);
            }
            while (ptr2 != _Last);
        }
    }

    /// <summary>
    /// Unlike ClearMenuItems, this also deletes the storage and zeroes begin, end and bound, so the
    /// vector ends with no allocation. A null begin skips everything.
    /// </summary>
    internal static unsafe void TidyMenuItems(std.apt* rCellStorage)
    {
        if (*(int*)rCellStorage != 0)
        {
            vjd((std._Container_base0*)rCellStorage);
            DestroyMenuItemRange(rCellStorage, (CValvaRenHistoricalImagesTool.CValvarenHistoricalMenuItem*)(*(int*)rCellStorage), (CValvaRenHistoricalImagesTool.CValvarenHistoricalMenuItem*)(*(int*)((nint)rCellStorage + 4)));
            delete((void*)*(int*)rCellStorage);
            *(int*)rCellStorage = 0;
            *(int*)((nint)rCellStorage + 4) = 0;
            *(int*)((nint)rCellStorage + 8) = 0;
        }
    }

    /// <summary>
    /// The task-memory pointer lives at offset 4. It is zeroed after CoTaskMemFree, so a second
    /// call finds null and frees nothing.
    /// </summary>
    internal static unsafe void FreeTaskMemory(util.apz* rThis)
    {
        uint hGlobal = (uint)(*(int*)((nint)rThis + 4));
        if (hGlobal != 0u)
        {
            CoTaskMemFree((void*)hGlobal);
            *(int*)((nint)rThis + 4) = 0;
        }
    }

    internal static unsafe ATL.apg* InitializeNull(ATL.apg* ptr)
    {
        *(int*)ptr = 0;
        return ptr;
    }

    internal static unsafe void DeleteStorage(std.rt* pThis)
    {
        delete((void*)*(int*)pThis);
    }

    internal static unsafe void DeleteStorage(std.ux* pThis)
    {
        delete((void*)*(int*)pThis);
    }

    internal static unsafe void DeleteStorage(std.aqu* pThis)
    {
        delete((void*)*(int*)pThis);
    }

    internal static unsafe void DeleteStorage(std.aqv* pThis)
    {
        delete((void*)*(int*)pThis);
    }

    /// <summary>
    /// Passes false and hym to ruh along with the value, and returns the same _Result pointer it
    /// handed to ruh.
    /// </summary>
    internal static unsafe std.tf* InsertNode(std.ml* rThis, std.tf* _Result, IUnknown** _Val)
    {
        ruh(rThis, _Result, false, _Val, hym);
        return _Result;
    }

    /// <summary>
    /// Walks the tree the same way as the viewport-tree overload, but deletes each node without any
    /// payload cleanup.
    /// </summary>
    internal static unsafe void EraseSubtree(std.ml* rThis, std.rs* _Rootnode)
    {
        std.rs* ptr = _Rootnode;
        if (*(sbyte*)((nint)_Rootnode + 13) == 0)
        {
            do
            {
                EraseSubtree(rThis, (std.rs*)(*(int*)((nint)ptr + 8)));
                ptr = (std.rs*)(*(int*)ptr);
                delete((void*)_Rootnode);
                _Rootnode = ptr;
            }
            while (*(sbyte*)((nint)ptr + 13) == 0);
        }
    }

    internal static unsafe void EraseSubtree(std.ru* rThis, std.th* _Rootnode)
    {
        std.th* ptr = _Rootnode;
        if (*(sbyte*)((nint)_Rootnode + 13) == 0)
        {
            do
            {
                EraseSubtree(rThis, (std.th*)(*(int*)((nint)ptr + 8)));
                ptr = (std.th*)(*(int*)ptr);
                delete((void*)_Rootnode);
                _Rootnode = ptr;
            }
            while (*(sbyte*)((nint)ptr + 13) == 0);
        }
    }

    internal static unsafe void FreeNode(std.aqn* list, std.aqm* _Pnode)
    {
        delete((void*)_Pnode);
    }

    /// <summary>
    /// Stores the node pointer as the iterator's only word; _Plist is not stored.
    /// </summary>
    internal static unsafe std.sm* MakeIterator(std.sm* _It, std.rs* _Pnode, std.sl* _Plist)
    {
        *(int*)_It = (int)_Pnode;
        return _It;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IteratorEquals(std.anu* rThis, std.anu* _Right)
    {
        return *(int*)rThis == *(int*)_Right;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IteratorEquals(std.any* rThis, std.any* _Right)
    {
        return *(int*)rThis == *(int*)_Right;
    }

    internal static unsafe std.aqr* MakeIterator(std.aqr* _It, std.aqm* _Pnode, std.aqo* _Plist)
    {
        *(int*)_It = (int)_Pnode;
        return _It;
    }

    internal static unsafe std.wl* ConstructContainer(std.wl* rThis, std.aqy* _Al)
    {
        *(int*)rThis = 0;
        *(int*)((nint)rThis + 4) = 0;
        *(int*)rThis = (int)rtv((std.ti*)rThis);
        return rThis;
    }

    internal static unsafe std.arj* MakeIterator(std.arj* _It, std.ara* _Pnode, std.ard* _Plist)
    {
        *(int*)_It = (int)_Pnode;
        return _It;
    }

    internal static unsafe std.ark* MakeIterator(std.ark* _It, std.arf* _Pnode, std.ari* _Plist)
    {
        *(int*)_It = (int)_Pnode;
        return _It;
    }

    internal static unsafe std.aqm* AllocateNodes(uint _Count, std.aqm* unusedHint)
    {
        void* result;
        uint sizeToAlloc;
        if (_Count != 0)
        {
            if (107374182u < _Count)
            {
                viz();
                result = null;
            }
            else
            {
                sizeToAlloc = _Count * 40u;
                result = (void*)@new(sizeToAlloc);
                if (result == null)
                {
                    viz();
                    result = null;
                }
            }
        }
        else
        {
            result = null;
        }
        return (std.aqm*)result;
    }

    /// <summary>
    /// Same scheme for 20-byte nodes: 214748364 * 20 = 4294967280 is the largest size that fits in
    /// 32 bits.
    /// </summary>
    internal static unsafe std.rs* AllocateNodes(uint _Count, std.rs* unusedHint)
    {
        void* result;
        uint sizeToAlloc;
        if (_Count != 0)
        {
            if (214748364u < _Count)
            {
                viz();
                result = null;
            }
            else
            {
                sizeToAlloc = _Count * 20u;
                result = (void*)@new(sizeToAlloc);
                if (result == null)
                {
                    viz();
                    result = null;
                }
            }
        }
        else
        {
            result = null;
        }
        return (std.rs*)result;
    }

    /// <summary>
    /// Same scheme for 24-byte nodes: 178956970 * 24 = 4294967280 keeps the size within 32 bits.
    /// </summary>
    internal static unsafe std.th* AllocateNodes(uint _Count, std.th* unusedHint)
    {
        void* result;
        uint sizeToAlloc;
        if (_Count != 0)
        {
            if (178956970u < _Count)
            {
                viz();
                result = null;
            }
            else
            {
                sizeToAlloc = _Count * 24u;
                result = (void*)@new(sizeToAlloc);
                if (result == null)
                {
                    viz();
                    result = null;
                }
            }
        }
        else
        {
            result = null;
        }
        return (std.th*)result;
    }

    /// <summary>
    /// Same scheme for 32-byte nodes: 134217727 * 32 = 4294967264, while 134217728 would need
    /// exactly 2^32 bytes and wrap to 0.
    /// </summary>
    internal static unsafe std.ara* AllocateNodes(uint _Count, std.ara* unusedHint)
    {
        void* result;
        uint sizeToAlloc;
        if (_Count != 0)
        {
            if (134217727u < _Count)
            {
                viz();
                result = null;
            }
            else
            {
                sizeToAlloc = _Count * 32u;
                result = (void*)@new(sizeToAlloc);
                if (result == null)
                {
                    viz();
                    result = null;
                }
            }
        }
        else
        {
            result = null;
        }
        return (std.ara*)result;
    }

    /// <summary>
    /// Same 32-byte limit as the previous overload.
    /// </summary>
    internal static unsafe std.arf* AllocateNodes(uint _Count, std.arf* unusedHint)
    {
        void* result;
        uint sizeToAlloc;
        if (_Count != 0)
        {
            if (134217727u < _Count)
            {
                viz();
                result = null;
            }
            else
            {
                sizeToAlloc = _Count * 32u;
                result = (void*)@new(sizeToAlloc);
                if (result == null)
                {
                    viz();
                    result = null;
                }
            }
        }
        else
        {
            result = null;
        }
        return (std.arf*)result;
    }

    internal static unsafe std.wc* InsertNode(std.ru* rThis, std.wc* _Result, std.st* _Val)
    {
        rux(rThis, _Result, false, _Val, hym);
        return _Result;
    }

    /// <summary>
    /// Applies to one node the teardown that EraseSubtree applies to each: rio on the viewport info
    /// at node + 32, then delete.
    /// </summary>
    internal static unsafe void DestroyViewportNode(std.apr* tree, std.aqm* _Newnode)
    {
        std.aqf* rSource = (std.aqf*)((nint)_Newnode + 16);
        rio((CValvaRenHistoricalImagesTool._SHsiViewportInfo*)((nint)rSource + 16));
        delete((void*)_Newnode);
    }

    internal static unsafe ATL.arx* InitializeNull(ATL.arx* phrase)
    {
        *(int*)phrase = 0;
        return phrase;
    }

    /// <summary>
    /// SysStringLen returns 0 for an empty or null string, so CharLowerBuffW only runs with a
    /// positive length. The text is lowered in place, and 0 is returned in every case.
    /// </summary>
    internal static unsafe int ToLowerInPlace(ATL.CComBSTR* text)
    {
        if (SysStringLen(*(int*)text) > 0u)
        {
            uint num = SysStringLen(*(int*)text);
            CharLowerBuffW(*(int*)text, num);
        }
        return 0;
    }

    internal static unsafe ATL.asb* InitializeNull(ATL.asb* pa)
    {
        *(int*)pa = 0;
        return pa;
    }

    internal static unsafe void DisposeHolder(util.asc* holder)
    {
        rxn(holder);
    }

    internal static unsafe void DisposeHolder(util.asd* holder)
    {
        rxq(holder);
    }

    internal static unsafe ATL.ase* InitializeNull(ATL.ase* pv)
    {
        *(int*)pv = 0;
        return pv;
    }

    internal static unsafe ATL.asg* InitializeNull(ATL.asg* pl)
    {
        *(int*)pl = 0;
        return pl;
    }

    /// <summary>
    /// VarBstrCmp returns 1 only for equal strings, so any other result, including an error code,
    /// counts as different.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AreBstrsDifferent(ATL.CComBSTR* bstrSrc1, ATL.CComBSTR* bstrSrc)
    {
        return VarBstrCmp(*(int*)bstrSrc1, *(int*)bstrSrc, 1024u, 0u) != 1;
    }

    internal static unsafe ATL.adx* InitializeNull(ATL.adx* ptr)
    {
        *(int*)ptr = 0;
        return ptr;
    }

    internal static unsafe void DestroyMessageSupport(pf* rThis)
    {
        pfg((CRenterixMessageSupport*)rThis);
    }

    /// <summary>
    /// Passing 0 to ShowWindow hides the window whose handle is at offset 112.
    /// </summary>
    internal static unsafe void HidePanel(MagicGlassPanelContainer* rThis)
    {
        ShowWindow(*(int*)((nint)rThis + 112), 0);
    }

    internal static unsafe void ForwardPanelHandle(MagicGlassPanelContainer* rThis)
    {
        sew((pg*)((nint)rThis + 8), *(int*)((nint)rThis + 88));
    }

    /// <summary>
    /// Accepts every interface: 1 is returned whatever riid holds.
    /// </summary>
    internal static unsafe int IsInterfaceAccepted(SequenceViewportEventsHandler* handler, _GUID* riid)
    {
        return 1;
    }

    /// <summary>
    /// These thunks receive a pointer 24 bytes into a MagicGlassDlgContainer and shift it back
    /// before calling the matching routine, so the callee gets the start of the object.
    /// </summary>
    internal static unsafe void PanelCallbackThunk(MagicGlassDlgContainer* rThis)
    {
        sbm((MagicGlassDlgContainer*)((nint)rThis - 24));
    }

    internal static unsafe void AdjustSizeThunk(MagicGlassDlgContainer* rThis, int diff, int size)
    {
        sbl((MagicGlassDlgContainer*)((nint)rThis - 24), diff, size);
    }

    internal static unsafe void PanelSecondaryCallbackThunk(MagicGlassDlgContainer* rThis)
    {
        sbn((MagicGlassDlgContainer*)((nint)rThis - 24));
    }

    internal static unsafe void SetZoomMultiplierThunk(MagicGlassDlgContainer* rThis, int multiplier)
    {
        sbp((MagicGlassDlgContainer*)((nint)rThis - 24), multiplier);
    }

    /// <summary>
    /// Both refresh variants call scf with 1, then sch, then scg. They differ only in the last sch
    /// argument and the scg argument, which are 1 here and 0 in RefreshWithoutOverlay, and both
    /// return 0.
    /// </summary>
    internal static unsafe int RefreshWithOverlay(MagicGlassDlgContainer* rThis)
    {
        scf(rThis, 1);
        sch(rThis, 0, 0, 1, 1);
        scg(rThis, 1);
        return 0;
    }

    internal static unsafe int RefreshWithoutOverlay(MagicGlassDlgContainer* rThis)
    {
        scf(rThis, 1);
        sch(rThis, 0, 0, 1, 0);
        scg(rThis, 0);
        return 0;
    }

    /// <summary>
    /// Zeroes the two ints at 152 and 156 and the five flag bytes from 160 to 164.
    /// </summary>
    internal static unsafe void ResetInteractionState(MagicGlassDlgContainer* rThis)
    {
        *(int*)((nint)rThis + 152) = 0;
        *(int*)((nint)rThis + 156) = 0;
        *(sbyte*)((nint)rThis + 160) = 0;
        *(sbyte*)((nint)rThis + 164) = 0;
        *(sbyte*)((nint)rThis + 163) = 0;
        *(sbyte*)((nint)rThis + 162) = 0;
        *(sbyte*)((nint)rThis + 161) = 0;
    }

    /// <summary>
    /// Returns 1 without doing anything when the word at 16 is zero. Otherwise it clears the byte
    /// at 165, resets interaction state, calls sby with 0, keeps sbu's result, hides the window at
    /// 20, and returns that result.
    /// </summary>
    internal static unsafe int HideDialog(MagicGlassDlgContainer* rThis)
    {
        if (*(int*)((nint)rThis + 16) != 0)
        {
            *(sbyte*)((nint)rThis + 165) = 0;
            ResetInteractionState(rThis);
            sby(rThis, 0);
            int result = sbu(rThis);
            ShowWindow(*(int*)((nint)rThis + 20), 0);
            return result;
        }
        return 1;
    }

    /// <summary>
    /// The sync flag is written at 256 and copied to 259, and the calibration flag at 288, all
    /// before UpdateSynchronizedState runs, because that method reads 259 and 288.
    /// </summary>
    internal static unsafe void SetSynchronization(MagicGlassDlgContainer* rThis, [MarshalAs(UnmanagedType.U1)] bool isSynchronized, double synchronizedZoomFactor, [MarshalAs(UnmanagedType.U1)] bool masterHasCalibrationInfo)
    {
        *(bool*)((nint)rThis + 256) = isSynchronized;
        vlk(*(int*)((nint)rThis + 16), isSynchronized);
        *(byte*)((nint)rThis + 259) = *(byte*)((nint)rThis + 256);
        *(bool*)((nint)rThis + 288) = masterHasCalibrationInfo;
        UpdateSynchronizedState(rThis);
        // vlj receives the inverse of the stored sync flag.
        vlj(*(int*)((nint)rThis + 16), *(byte*)((nint)rThis + 259) == 0);
        // When synchronized, the zoom factor is stored at 264 and -1 goes to sbp; otherwise sbp
        // gets the value kept at 52.
        if (*(byte*)((nint)rThis + 259) != 0)
        {
            *(double*)((nint)rThis + 264) = synchronizedZoomFactor;
            sbp(rThis, -1);
        }
        else
        {
            sbp(rThis, *(int*)((nint)rThis + 52));
        }
    }

    /// <summary>
    /// The checks run in order and stop at the first false: a nonzero word at 16, then IsWindow and
    /// IsWindowVisible on the handle at 20.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsDialogVisible(MagicGlassDlgContainer* rThis)
    {
        return *(int*)((nint)rThis + 16) != 0
            && IsWindow(*(int*)((nint)rThis + 20)) != 0
            && IsWindowVisible(*(int*)((nint)rThis + 20)) != 0;
    }

    /// <summary>
    /// The flag passed to vlb is true only when byte 259 is set and either byte 288 or byte 272 is
    /// zero. For example, 259 = 1, 288 = 1 and 272 = 0 give true, while 259 = 1, 288 = 1 and 272 =
    /// 1 give false.
    /// </summary>
    internal static unsafe void UpdateSynchronizedState(MagicGlassDlgContainer* rThis)
    {
        bool flag = *(byte*)((nint)rThis + 259) != 0
            && (*(byte*)((nint)rThis + 288) == 0 || *(byte*)((nint)rThis + 272) == 0);
        vlb(*(int*)((nint)rThis + 16), flag);
    }

    /// <summary>
    /// Shifts back 28 bytes, not the 24 used by the other thunks.
    /// </summary>
    internal static unsafe void RefreshWithOverlayThunk(MagicGlassDlgContainer* rThis)
    {
        RefreshWithOverlay((MagicGlassDlgContainer*)((nint)rThis - 28));
    }

    internal static unsafe int ShowMagicGlassPanel(CValvaRenMagicGlassDialogController* rThis)
    {
        if (*(int*)((nint)rThis + 188) == 0)
        {
            MagicGlassPanelContainer* ptr = (MagicGlassPanelContainer*)@new(152u);
            MagicGlassPanelContainer* ptr2;
            bool flag = false;
            try
            {
                if (ptr != null)
                {
                    CValvaRenMagicGlassDialogController* ptr3 = (CValvaRenMagicGlassDialogController*)((nint)rThis + 12);
                    ptr2 = sab(ptr, (MagicGlassConfig*)((nint)rThis + 208), (ConvolutionFiltersConfig*)((nint)rThis + 248), (IMagicGlassPanelCallbacks*)ptr3, 1);
                    flag = true;
                }
                else
                {
                    ptr2 = null;
                    flag = true;
                }
            }
            finally
            {
                if (!flag)
                {
                    delete((void*)ptr);
                }
            }
            *(MagicGlassPanelContainer**)((nint)rThis + 188) = ptr2;
        }
        return sag(*(MagicGlassPanelContainer**)((nint)rThis + 188));
    }

    /// <summary>
    /// sbq runs only when the word at 192 is nonzero.
    /// </summary>
    internal static unsafe void ReleaseDialog(CValvaRenMagicGlassDialogController* rThis)
    {
        uint tmp2 = (uint)(*(int*)((nint)rThis + 192));
        if (tmp2 != 0u)
        {
            sbq(tmp2);
        }
    }

    /// <summary>
    /// sdr and sdq receive the pointer shifted back 12 bytes, but the flag byte is written at 256
    /// from the unshifted pointer.
    /// </summary>
    internal static unsafe void CloseDialogThunk(CValvaRenMagicGlassDialogController* rThis)
    {
        CValvaRenMagicGlassDialogController* ptr = (CValvaRenMagicGlassDialogController*)((nint)rThis - 12);
        sdr(ptr);
        sdq(ptr);
        *(sbyte*)((nint)rThis + 256) = 1;
    }

    /// <summary>
    /// Stores the dialog container at 188, then calls sej with the controller pointer shifted back
    /// 16 bytes. AttachDialogContainerAlt repeats these exact steps.
    /// </summary>
    internal static unsafe void AttachDialogContainer(CValvaRenMagicGlassDialogController* rThis, MagicGlassDlgContainer* pDlgContainer)
    {
        *(MagicGlassDlgContainer**)((nint)rThis + 188) = pDlgContainer;
        sej((CValvaRenMagicGlassDialogController*)((nint)rThis - 16));
    }

    internal static unsafe void AttachDialogContainerAlt(CValvaRenMagicGlassDialogController* rThis, MagicGlassDlgContainer* pDlgContainer)
    {
        *(MagicGlassDlgContainer**)((nint)rThis + 188) = pDlgContainer;
        sej((CValvaRenMagicGlassDialogController*)((nint)rThis - 16));
    }

    internal static unsafe void DestroySinkBase(ph* sink)
    {
    }

    internal static unsafe void SetHost(pi* sink, void* ipHost)
    {
        *(int*)((nint)sink + 8) = (int)ipHost;
        *(int*)((nint)sink + 12) = (int)ipHost;
    }

    internal static unsafe void DestroySinkBase(pj* sink)
    {
    }

    internal static unsafe void DestroyPointerVector(std.asp* rThis)
    {
        shj(rThis);
    }

    internal static unsafe std.asn* GetBeginIterator(std.pm* rThis, std.asn* result)
    {
        *(int*)result = *(int*)rThis;
        return result;
    }

    internal static unsafe std.asn* GetEndIterator(std.pm* rThis, std.asn* result)
    {
        *(int*)result = *(int*)((nint)rThis + 4);
        return result;
    }

    /// <summary>
    /// Appends one pointer to a vector with begin at 0, end at 4 and bound at 8, and calls shk with
    /// 1 when end equals the bound. A null end slot skips the write, but end still advances by 4.
    /// </summary>
    internal static unsafe void PushBackDialog(std.pm* rThis, MagicGlassDlgContainer** _Val)
    {
        uint end = (uint)(*(int*)((nint)rThis + 4));
        uint begin = (uint)(*(int*)rThis);
        uint address = (uint)_Val;
        if (address < end && begin <= address)
        {
            // When _Val points into the vector's own storage, its position is kept as an index so
            // the value is read from begin as re-loaded after shk, not from the old address. For
            // example, begin 0x1000 and _Val 0x1008 give index 2, and the source becomes begin +
            // 8.
            int index = (int)(address - begin) >> 2;
            if ((int)end == *(int*)((nint)rThis + 8))
            {
                shk(rThis, 1u);
            }
            MagicGlassDlgContainer** source = (MagicGlassDlgContainer**)(index * 4 + *(int*)rThis);
            MagicGlassDlgContainer** target = (MagicGlassDlgContainer**)(*(int*)((nint)rThis + 4));
            if (target != null)
            {
                *(int*)target = *(int*)source;
            }
        }
        else
        {
            if ((int)end == *(int*)((nint)rThis + 8))
            {
                shk(rThis, 1u);
            }
            MagicGlassDlgContainer** target = (MagicGlassDlgContainer**)(*(int*)((nint)rThis + 4));
            if (target != null)
            {
                *(int*)target = *(int*)_Val;
            }
        }
        *(int*)((nint)rThis + 4) += 4;
    }

    /// <summary>
    /// Moves end back to begin after vjd. The dialogs that were pointed to are not released here,
    /// and the storage is kept.
    /// </summary>
    internal static unsafe void ClearPointerVector(std.pm* rThis)
    {
        vjd((std._Container_base0*)rThis);
        *(int*)((nint)rThis + 4) = *(int*)rThis;
    }

    internal static unsafe void DestroyPointerVector(std.asr* rThis)
    {
        shm(rThis);
    }

    internal static unsafe void ClearPointerVector(std.asr* rThis)
    {
        vjd((std._Container_base0*)rThis);
        *(int*)((nint)rThis + 4) = *(int*)rThis;
    }

    /// <summary>
    /// Both handler sinks pass their base view to a base routine: sgv through ph and sgw through
    /// pj.
    /// </summary>
    internal static unsafe void DestroyEventSink(SequenceViewportEventsHandler.CSequenceViewportEvents* sink)
    {
        sgv((ph*)sink);
    }

    internal static unsafe void DestroyEventSink(SequenceViewportEventsHandler.CAnchorImageIndexEvents* sink)
    {
        sgw((pj*)sink);
    }

    internal static unsafe void DestroySinkBase(pi* sink)
    {
    }
}
