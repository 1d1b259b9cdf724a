using System;
using System.Collections.Generic;
using ATL;
using std;

unsafe partial class Module1
{
    internal static bool ComPtrIsNull(abn* e, int @null)
    {
        if (@null != 0)
        {
            _com_issue_error(-2147467261);
        }
        return *(int*)e == 0;
    }

    internal static ATL.ff* InitNull(ATL.ff* e)
    {
        *(int*)e = 0;
        return e;
    }

    internal static ATL.acb* InitNull(ATL.acb* e)
    {
        *(int*)e = 0;
        return e;
    }

    internal static ATL.ey* InitNull(ATL.ey* e)
    {
        *(int*)e = 0;
        return e;
    }

    internal static ATL.abz* InitNull(ATL.abz* e)
    {
        *(int*)e = 0;
        return e;
    }

    internal static ATL.ace* InitNull(ATL.ace* e)
    {
        *(int*)e = 0;
        return e;
    }

    /// <summary>
    /// Moves ownership rather than copying: the old string in e is freed, e takes src's pointer and
    /// src is zeroed, so only one holder frees it. When both already hold the same pointer nothing
    /// changes, which avoids freeing a string that is still in use.
    /// </summary>
    internal static BstrHolder* CopyBstrFromString(BstrHolder* e, BstrHolder* src)
    {
        uint str = (uint)*(int*)e;
        if ((int)str != *(int*)src)
        {
            SysFreeString(str);
            *(int*)e = *(int*)src;
            *(int*)src = 0;
        }
        return e;
    }

    internal static char* CopyBstr(BstrHolder* e)
    {
        uint str = (uint)*(int*)e;
        if (str == 0)
        {
            return null;
        }
        // The length comes from SysStringByteLen and the copy is made with SysAllocStringByteLen,
        // so embedded nulls and odd byte counts survive; a null source gives null, not an empty
        // string.
        return SysAllocStringByteLen(*(int*)e, SysStringByteLen(str));
    }

    /// <summary>
    /// Unlike CopyBstrFromString, src keeps its string and e receives a fresh copy; self-assignment
    /// is skipped by the pointer comparison.
    /// </summary>
    internal static BstrHolder* AssignBstrCopy(BstrHolder* e, BstrHolder* src)
    {
        char* str;
        uint str2 = (uint)*(int*)e;
        if ((int)str2 != *(int*)src)
        {
            SysFreeString(str2);
            str = CopyBstr(src);
            *(int*)e = (int)str;
            // A null copy from a non-null source means allocation failed, and imh is called with
            // the fixed code; copying a null source is not an error.
            if (*(int*)src != 0 && str == null)
            {
                imh(-2147024882);
            }
        }
        return e;
    }

    /// <summary>
    /// The resource image is read as a 16-bit character count followed by the characters
    /// themselves, so the text starts 2 bytes in. Returns false with *bstrText zeroed when no
    /// resource is found, and false when the allocation fails.
    /// </summary>
    internal static bool LoadStringResourceBstr(uint uID, char** bstrText)
    {
        ushort* ptr = (ushort*)FindStringResourceImage(uID);
        char* ptr2;
        if (ptr != null)
        {
            ptr2 = SysAllocStringLen((char*)((ulong)((long)ptr + 2L)), *ptr);
            *(int*)bstrText = (int)ptr2;
        }
        else
        {
            *(int*)bstrText = 0;
            return false;
        }
        return ptr2 != null;
    }

    internal static void Destroy(util.ll* e)
    {
        kac(e);
    }

    /// <summary>
    /// Zeroes the four consecutive 32-bit coordinates at offsets 0, 4, 8 and 12.
    /// </summary>
    internal static CRect* InitEmptyRect(CRect* e)
    {
        *(int*)e = 0;
        *(int*)((ulong)((long)e + 4L)) = 0;
        *(int*)((ulong)((long)e + 8L)) = 0;
        *(int*)((ulong)((long)e + 12L)) = 0;
        return e;
    }

    internal static ATL.adc* GetRawPointer(ViewportPositionHandle* e)
    {
        return (ATL.adc*)*(int*)e;
    }

    internal static IMcKDPSequenceIdentifierExplicit* GetRawPointer(HandleWrapper* e)
    {
        return (IMcKDPSequenceIdentifierExplicit*)*(int*)e;
    }

    internal static ATL.adg* InitNull(ATL.adg* e)
    {
        *(int*)e = 0;
        return e;
    }

    internal static void InitFloatWndToolIid()
    {
        dgp = IID_IValvaRenFloatWndTool;
    }

    internal static void Destroy(adi* e)
    {
        kfl((ATL.acj*)e);
    }

    /// <summary>
    /// Reports an empty mapping by writing only the count; oppMapEntry is left unwritten, so
    /// callers must check the count first.
    /// </summary>
    internal static int GetMappingEntries(
        CValvaRenFloatWndTool* e,
        uint* opnMappingSize,
        tagSValvaRenMappingEntry** oppMapEntry
    )
    {
        *opnMappingSize = 0u;
        return 0;
    }

    internal static int NoOp(CValvaRenFloatWndTool* e)
    {
        return 0;
    }

    /// <summary>
    /// This tool always reports itself permanently active, unlike the layout tool further down.
    /// </summary>
    internal static int IsPermanentActive(CValvaRenFloatWndTool* e, byte* opbIsPermanentActive)
    {
        *(sbyte*)opbIsPermanentActive = 1;
        return 0;
    }

    internal static int GetToolMenuInfo(
        CValvaRenFloatWndTool* e,
        IUnknown* ipInterfaceCommand,
        SValvaRenMenuInfo** ppstToolMenuInfo
    )
    {
        *(int*)ppstToolMenuInfo = 0;
        return 0;
    }

    internal static int GetToolMenuEntry(
        CValvaRenFloatWndTool* e,
        tagEValvaRenInvokedBy eInvokedBy,
        tagSValvaRenToolMenuEntry** ppstToolMenuEntry
    )
    {
        *(int*)ppstToolMenuEntry = 0;
        return 0;
    }

    /// <summary>
    /// Nulls the output and returns 1 rather than 0, as GetPropertyPages also does when it has
    /// nothing to give.
    /// </summary>
    internal static int GetMenuItemInfo(
        CValvaRenFloatWndTool* e,
        tagEValvaRenInvokedBy eInvokedBy,
        IUnknown* ipInterfaceCommand,
        _GUID* iMenuEntryGuid,
        tag_SValvaRenMenuItemInfo** ppstMenuItemInfo
    )
    {
        *(int*)ppstMenuItemInfo = 0;
        return 1;
    }

    internal static int GetPropertyPages(
        CValvaRenFloatWndTool* e,
        int* opnCount,
        _GUID** oppstPropertyPagesGUIDArray
    )
    {
        *opnCount = 0;
        *(int*)oppstPropertyPagesGUIDArray = 0;
        return 1;
    }

    /// <summary>
    /// Releases the members at offsets 48, 44 and 52, then the cursor handle at 60; the word at
    /// offset 40 is passed both as a value to iaz and as an address to izh.
    /// </summary>
    internal static void Destroy(ack* e)
    {
        ier((ATL.nq*)((ulong)((long)e + 48L)), 0);
        ack* ptr = (ack*)((ulong)((long)e + 40L));
        iaz((ATL.hz*)((ulong)((long)e + 44L)), *(int*)ptr);
        izh((ATL.hy*)((ulong)((long)e + 52L)), (LxHandle*)ptr);
        DestroyCursor(*(int*)((ulong)((long)e + 60L)));
    }

    internal static void Destroy(acl* e)
    {
    }

    /// <summary>
    /// The same host pointer is stored in two slots, at offsets 8 and 12.
    /// </summary>
    internal static void SetHost(acm* e, void* ipHost)
    {
        *(int*)((ulong)((long)e + 8L)) = (int)ipHost;
        *(int*)((ulong)((long)e + 12L)) = (int)ipHost;
    }

    internal static void Destroy(std.adn* e)
    {
        FreeStorage(e);
    }

    internal static ATL.adj* InitNull(ATL.adj* e)
    {
        *(int*)e = 0;
        return e;
    }

    internal static void Destroy(util.adq* e)
    {
        kfj(e);
    }

    internal static void Destroy(CValvaRenFloatWndTool.CDPRootEvents* e)
    {
        kfe((acl*)e);
    }

    internal static void Destroy(CValvaRenFloatWndTool.CActiveStudyContextEvents* e)
    {
        kfe((acl*)e);
    }

    internal static void Destroy(CValvaRenFloatWndTool.CActiveDPEvents* e)
    {
        kfe((acl*)e);
    }

    internal static void Destroy(CValvaRenFloatWndTool.CActiveStageEvents* e)
    {
        kfe((acl*)e);
    }

    internal static void Destroy(acm* e)
    {
    }

    /// <summary>
    /// The three words hold the storage pointers; they are zeroed after delete so a second call, or
    /// a later Destroy, finds zero and does nothing.
    /// </summary>
    internal static void FreeStorage(std.adn* e)
    {
        if (*(int*)e != 0)
        {
            nrz((std._Container_base0*)e);
            delete(*(int*)e);
            *(int*)e = 0;
            *(int*)((ulong)((long)e + 4L)) = 0;
            *(int*)((ulong)((long)e + 8L)) = 0;
        }
    }

    internal static ATL.ht* CopyConstructString(ATL.ht* e, ATL.ht* strSrc)
    {
        // The character pointer sits 16 bytes past its CStringData header, so the header is found
        // by stepping back 16 and the new pointer is set 16 bytes past what kfy returns.
        ATL.CStringData* data = (ATL.CStringData*)(*(int*)strSrc - 16);
        *(int*)e = (int)((nint)kfy(data) + 16);
        return e;
    }

    internal static ATL.qy* GetRawPointer(ATL.gg* e)
    {
        return (ATL.qy*)*(int*)e;
    }

    /// <summary>
    /// The string pointer lives at offset 4 and is zeroed after freeing, so a repeated call frees
    /// null, which SysFreeString ignores.
    /// </summary>
    internal static void FreeString(StringEntry* e)
    {
        char** str = (char**)((ulong)((long)e + 4L));
        SysFreeString(*(int*)str);
        *(int*)str = 0;
    }

    /// <summary>
    /// Destroys the six cursor handles held at offsets 32 to 52 and returns 0 whatever
    /// DestroyCursor reports.
    /// </summary>
    internal static int DestroyCursors(CRenterixLayoutAndDDropBase* e)
    {
        DestroyCursor(*(int*)((ulong)((long)e + 32L)));
        DestroyCursor(*(int*)((ulong)((long)e + 36L)));
        DestroyCursor(*(int*)((ulong)((long)e + 40L)));
        DestroyCursor(*(int*)((ulong)((long)e + 44L)));
        DestroyCursor(*(int*)((ulong)((long)e + 48L)));
        DestroyCursor(*(int*)((ulong)((long)e + 52L)));
        return 0;
    }

    internal static void FreeString(CValvaRenLayoutAndDDropTool.CAutoFreeSValvaRenStudyIdentifier* e)
    {
        // Unlike the overload above, e holds a pointer to the structure, and the string is at
        // offset 4 of that structure.
        char** str = (char**)(*(int*)e + 4);
        SysFreeString(*(int*)str);
        *(int*)str = 0;
    }

    internal static void ProcessSequenceViewport(ATL.fa* spDp, ValueRecord* spSeqV)
    {
        kkm(spDp, spSeqV, true);
    }

    internal static bool HasStudyIdentifier(ValueRecord* spSeqV)
    {
        // The && short-circuits, so StudyIdFromSeqViewport is only called when kij returns false.
        return !kij(spSeqV) && StudyIdFromSeqViewport(spSeqV) != 0;
    }

    internal static void RegisterExitHandler()
    {
        _atexit_m((delegate*<void>)(&kiz));
    }

    internal static void Destroy(afv* e)
    {
        lao((ATL.hj*)e);
    }

    /// <summary>
    /// The dynamic array begins at offset 4; both of its words, at offsets 4 and 8 of e, start at
    /// zero.
    /// </summary>
    internal static ATL.hj* InitUnkArray(ATL.hj* e)
    {
        ATL.CComDynamicUnkArray* array = (ATL.CComDynamicUnkArray*)((ulong)((long)e + 4L));
        *(int*)((ulong)((long)array + 4L)) = 0;
        *(int*)array = 0;
        return e;
    }

    internal static int NotifyChildWindow(HWND__* hWnd, int lParam)
    {
        // Only windows whose value at index -12 equals 666 receive the message; the return is 1
        // for every window.
        if (GetWindowLongW(hWnd, -12) == 666)
        {
            SendMessageW(hWnd, 33180u, (uint)lParam, 0);
        }
        return 1;
    }

    /// <summary>
    /// Turns a cursor position between two bounds into a new index near lAnchorIndex, carrying
    /// fractional steps between calls in the static eot. The result is clamped to [0, ulMaxCount -
    /// 1]; with ulMaxCount 0 the maximum wraps to -1 and the lower clamp then gives 0.
    /// </summary>
    internal static int ComputeScrollIndex(
        CValvaRenLayoutAndDDropTool* e,
        uint ulMaxCount,
        int lAnchorIndex,
        int cursorPos,
        int infValue,
        int supValue,
        int* oplNewValue
    )
    {
        float speed = 0f;
        // At or beyond either bound the step is a full -1 or +1 and the carried fraction is
        // dropped.
        if (cursorPos <= infValue || cursorPos >= supValue)
        {
            eot = 0f;
            speed = cursorPos <= infValue ? -1f : 1f;
        }
        if (cursorPos > infValue && cursorPos < supValue)
        {
            // Example: infValue 0, supValue 100 and cursorPos 80 give ratio 0.8.
            float ratio = (float)((double)(float)(cursorPos - infValue) / (double)(float)(supValue - infValue));
            // The middle band from 0.45 to 0.55 is a dead zone with no movement.
            if (ratio > 0.44999999925494194 && ratio < 0.5500000007450581)
            {
                speed = 0f;
            }
            else if (ratio > 0.05000000074505806 && ratio < 0.9499999992549419)
            {
                if (ratio < 0.5f)
                {
                    // Speed rises linearly from -1 near ratio 0.05 to 0 at 0.45; ratio 0.2 gives
                    // -(1 - 0.15 / 0.4) = -0.625.
                    speed = (float)((1d - (ratio - 0.05000000074505806) / 0.4000000059604645) * -1d);
                }
                else
                {
                    // Speed rises from 0 at 0.55 to 1 near 0.95; ratio 0.8 gives (0.8 - 0.55) /
                    // 0.4 = 0.625.
                    speed = (float)((ratio - 0.5500000081956387) / 0.4000000059604645);
                }
            }
            else if (ratio < 0.05000000074505806 || ratio > 0.9499999992549419)
            {
                // The outer 5 percent at each end behaves like a position past the bound: full
                // speed, carry cleared.
                eot = 0f;
                speed = ratio < 0.05000000074505806 ? -1f : 1f;
            }
        }

        // The whole part of speed moves the index at once, truncating toward zero, so 0.625 and
        // -0.625 both add 0 here.
        if (speed > 0f)
        {
            *oplNewValue = (int)(double)(float)Math.Floor((double)speed) + lAnchorIndex;
        }
        else
        {
            *oplNewValue = (int)(double)(float)Math.Ceiling((double)speed) + lAnchorIndex;
        }

        if (speed >= 0f)
        {
            // The fractional part of speed builds up in eot until it reaches a whole step.
            // Starting from 0 with speed 0.625, eot becomes 0.625, then 1.25 on the next call;
            // then 1 is added to the index and 0.25 is kept.
            eot = (float)((double)(float)Math.Abs((double)speed) - (double)(float)Math.Abs((int)(double)speed) + eot);
            if (Math.Abs((int)(double)eot) >= 1)
            {
                float whole = (float)Math.Floor((double)eot);
                *oplNewValue = *oplNewValue + (int)(double)whole;
                eot = (float)((double)eot - (double)whole);
            }
        }
        else
        {
            // Negative speeds drive eot downward: -0.625 twice gives -1.25, Ceiling yields -1 for
            // the index and -0.25 stays in the carry.
            eot = (float)(eot - ((double)(float)Math.Abs((double)speed) - (double)(float)Math.Abs((int)(double)speed)));
            if (Math.Abs((int)(double)eot) >= 1)
            {
                float whole = (float)Math.Ceiling((double)eot);
                *oplNewValue = *oplNewValue + (int)(double)whole;
                eot = (float)((double)eot - (double)whole);
            }
        }

        // The clamp runs after the carry is applied, so a carried step past either end is lost,
        // not deferred.
        int maxIndex = (int)(ulMaxCount - 1u);
        if (*oplNewValue > maxIndex)
        {
            *oplNewValue = maxIndex;
        }
        if (*oplNewValue < 0)
        {
            *oplNewValue = 0;
        }
        return 0;
    }

    internal static int OnNotifications(
        CValvaRenLayoutAndDDropTool* e,
        uint inCount,
        _SRenterixPBNotification* ipNotification,
        IUnknown* ipTrigger
    )
    {
        _SRenterixPBNotification* notification = ipNotification;
        // Walks inCount records 32 bytes apart; a zero count reads nothing.
        for (uint remaining = inCount; remaining > 0u; remaining--)
        {
            // A record whose leading 64-bit value is 1 signals the event handle stored at offset
            // 464; several such records signal it again.
            if (*(long*)notification == 1L)
            {
                SetEvent(*(int*)((ulong)((long)e + 464L)));
            }
            notification = (_SRenterixPBNotification*)((ulong)((long)notification + 32L));
        }
        return 0;
    }

    internal static int NoOp(CValvaRenLayoutAndDDropTool* e)
    {
        return 0;
    }

    /// <summary>
    /// The layout tool reports itself as not permanently active.
    /// </summary>
    internal static int IsPermanentActive(CValvaRenLayoutAndDDropTool* e, byte* opbIsPermanentActive)
    {
        *(sbyte*)opbIsPermanentActive = 0;
        return 0;
    }

    internal static int CycleStudy(
        CValvaRenLayoutAndDDropTool* e,
        tag_EValvarenCycleCommand eCycleCommand,
        SValvaRenStudyIdentifierTAG iFromStudyIdentifier,
        bool* obExists,
        SValvaRenStudyIdentifierTAG* oToStudyIdentifier
    )
    {
        int result = 0;
        // Only Next and Previous are forwarded to kmq; any other command returns 0 and leaves
        // every output untouched.
        if (eCycleCommand != tag_EValvarenCycleCommand.eValvarenCycleNext)
        {
            if (eCycleCommand == tag_EValvarenCycleCommand.eValvarenCyclePrevious)
            {
                result = kmq(
                    e,
                    tag_EValvarenCycleCommand.eValvarenCyclePrevious,
                    iFromStudyIdentifier,
                    obExists,
                    oToStudyIdentifier
                );
            }
        }
        else
        {
            result = kmq(e, tag_EValvarenCycleCommand.eValvarenCycleNext, iFromStudyIdentifier, obExists, oToStudyIdentifier);
        }
        return result;
    }

    internal static bool AreStudyIdentifiersEqual(
        CValvaRenLayoutAndDDropTool* e,
        SValvaRenStudyIdentifierTAG* stStudyIdentifier1,
        SValvaRenStudyIdentifierTAG* stStudyIdentifier2
    )
    {
        int type1 = *(int*)stStudyIdentifier1;
        // Two identifiers of type 1 count as equal whatever their other fields hold.
        if (type1 == 1 && *(int*)stStudyIdentifier2 == 1)
        {
            return true;
        }
        // Type 0 on either side never matches, not even another type 0.
        if (type1 == 0)
        {
            return false;
        }
        int type2 = *(int*)stStudyIdentifier2;
        if (type2 == 0)
        {
            return false;
        }
        // The value at offset 8 and the types must both agree before the strings at offset 4 are
        // compared.
        if (*(int*)((ulong)((long)stStudyIdentifier1 + 8L)) != *(int*)((ulong)((long)stStudyIdentifier2 + 8L))
            || type1 != type2)
        {
            return false;
        }
        uint id1 = (uint)*(int*)((ulong)((long)stStudyIdentifier1 + 4L));
        if (id1 == 0u)
        {
            return false;
        }
        uint id2 = (uint)*(int*)((ulong)((long)stStudyIdentifier2 + 4L));
        if (id2 == 0u)
        {
            return false;
        }
        // The strings are compared without regard to case, so "Abc" and "abc" match; a null string
        // on either side has already returned false.
        return _wcsicmp(id1, id2) == 0;
    }

    internal static int GetPreviousStudy(
        CValvaRenLayoutAndDDropTool* e,
        SValvaRenStudyIdentifierTAG iStudyIdentifier,
        bool* bExists,
        SValvaRenStudyIdentifierTAG* oStudyIdentifier
    )
    {
        return kmq(e, tag_EValvarenCycleCommand.eValvarenCyclePrevious, iStudyIdentifier, bExists, oStudyIdentifier);
    }

    internal static int GetNextStudy(
        CValvaRenLayoutAndDDropTool* e,
        SValvaRenStudyIdentifierTAG iStudyIdentifier,
        bool* bExists,
        SValvaRenStudyIdentifierTAG* oStudyIdentifier
    )
    {
        return kmq(e, tag_EValvarenCycleCommand.eValvarenCycleNext, iStudyIdentifier, bExists, oStudyIdentifier);
    }

    internal static ATL.fj* AssignString(ATL.fj* e, char* pszSrc)
    {
        int num;
        // A null source is passed on with length 0; otherwise the length is the number of
        // characters before the terminator.
        if (pszSrc == null)
        {
            num = 0;
        }
        else
        {
            char* ptr = pszSrc;
            if (*ptr != '\0')
            {
                do
                {
                    ptr++;
                }
                while (*ptr != '\0');
            }
            num = (int)(ptr - pszSrc);
        }
        izb((ATL.ht*)e, pszSrc, num);
        return e;
    }

    internal static ATL.hw* InitNull(ATL.hw* e)
    {
        *(int*)e = 0;
        return e;
    }

    internal static ATL.sj* InitNull(ATL.sj* e)
    {
        *(int*)e = 0;
        return e;
    }

    /// <summary>
    /// Both words are zeroed before laa is called, and its result then becomes the first word.
    /// </summary>
    internal static std.afw* InitTree(std.afw* e)
    {
        *(int*)e = 0;
        *(int*)((ulong)((long)e + 4L)) = 0;
        *(int*)e = (int)laa((AiaNode*)e);
        return e;
    }

    internal static std.agy* CopyIterator(NodeTreeAllocator* e, std.agy* o)
    {
        *(int*)o = *(int*)e;
        return o;
    }

    internal static ATL.eo* InitNull(ATL.eo* e)
    {
        *(int*)e = 0;
        return e;
    }

    internal static ShortStringResult* InsertValue(
        std.eq* e,
        ShortStringResult* o,
        short* _Val
    )
    {
        // Forwards the value to lba with false and enj and returns o, which lba fills in.
        lba((TreeAllocator*)e, o, false, _Val, enj);
        return o;
    }
}
