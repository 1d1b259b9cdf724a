/*
 * Low-level helpers behind the study-closing and status-changing workflow, working on native
 * structures through raw pointers and fixed byte offsets. Growable arrays of confirmation and
 * change-study records share one layout: the first element pointer is at offset 0, the end of the
 * used items at 4, and the end of the capacity at 8. The push, clear, tidy and swap helpers all
 * keep these three pointers consistent. Audit structures are byte flags that the Merge overloads
 * fold together, and the IsClean and HasMontageIssues checks read them afterwards. Policy checks
 * read a mode integer at offset 4, and the remaining helpers split paths, break up date spans, and
 * copy or validate bounded wide strings.
 */
using System.Runtime.InteropServices;

internal partial class Module1
{
    /// <summary>
    /// Returns the character offset where the file name starts: one past the last backslash, slash
    /// or colon. For example, "C:\dir\file.txt" gives 7. A null path or a path with no separator
    /// gives 0, and a path ending in a separator gives its full length.
    /// </summary>
    internal static unsafe uint FindFileNameIndex(char* lpszPathName)
    {
        if (lpszPathName == null)
        {
            return 0u;
        }
        char* fileName = lpszPathName;
        char* current = lpszPathName;
        while (*current != '\0')
        {
            // CharNextW advances over a whole character, so a surrogate pair or combining sequence
            // is not split when it is compared with a separator.
            char* next = CharNextW(current);
            char ch = *current;
            if (ch == '\\' || ch == '/' || ch == ':')
            {
                fileName = next;
            }
            current = next;
        }
        return (uint)(fileName - lpszPathName);
    }

    /// <summary>
    /// The lock object holds the critical section pointer at offset 0 and a held flag at byte 4.
    /// The flag is written as 0 first, so the unlock helper leaves only a section that this object
    /// actually entered.
    /// </summary>
    internal static unsafe ATL.alu* InitCriticalSectionLock(ATL.alu* lockObject, ATL.CComCriticalSection* cs, [MarshalAs(UnmanagedType.U1)] bool bInitialLock)
    {
        *(ATL.CComCriticalSection**)lockObject = cs;
        ((byte*)lockObject)[4] = 0;
        if (bInitialLock)
        {
            EnterCriticalSection((_RTL_CRITICAL_SECTION*)cs);
            ((byte*)lockObject)[4] = 1;
        }
        return lockObject;
    }

    internal static unsafe void UnlockCriticalSectionLock(ATL.alu* lockObject)
    {
        // A lock built without an initial lock, or already unlocked, has a zero flag here, so
        // calling this again does nothing.
        if (((byte*)lockObject)[4] != 0)
        {
            LeaveCriticalSection(*(_RTL_CRITICAL_SECTION**)lockObject);
            ((byte*)lockObject)[4] = 0;
        }
    }

    internal static unsafe void ReleaseMessageSupport(amh* support)
    {
        neb((CRenterixMessageSupport*)support);
    }

    internal static void InitAssignStudyPrefPageIid()
    {
        fsw = IID_IValvaRenAssignStudyPrefPage;
    }

    internal static unsafe void FreeAssignStudyInfo(tagSAssignStudyInfo* info)
    {
        // The BSTR pointer sits at offset 4 of the record. Only that string is freed, not the
        // record itself.
        SysFreeString(*(char**)((byte*)info + 4));
    }

    internal static unsafe char* GetNullString()
    {
        return null;
    }

    internal static unsafe void SetHost(amk* target, void* ipHost)
    {
        *(void**)((byte*)target + 8) = ipHost;
        *(void**)((byte*)target + 12) = ipHost;
    }

    internal static unsafe void FinalReleaseHost(amk* target)
    {
    }

    internal static unsafe int CreateInstance(void* pv, _GUID* riid, void** ppv)
    {
        const int E_POINTER = unchecked((int)0x80004003);
        const int CLASS_E_NOAGGREGATION = unchecked((int)0x80040110);
        int hr;
        // A null outer pointer means no aggregation, so creation goes to ogm. A non-null outer
        // pointer is refused: with a null ppv the result is E_POINTER, and otherwise *ppv is
        // cleared and CLASS_E_NOAGGREGATION is returned.
        if (pv == null)
        {
            hr = ogm(null, riid, ppv);
        }
        else if (ppv == null)
        {
            hr = E_POINTER;
        }
        else
        {
            *ppv = null;
            hr = CLASS_E_NOAGGREGATION;
        }
        return hr;
    }

    internal static unsafe void DestroyHost(amk* target)
    {
    }

    internal static unsafe void DestroyConfirmationPrefInfo(tagSConfirmationPrefInfo* info)
    {
        TidyConfirmationInfoVector((std.amv*)info);
    }

    internal static unsafe void FreeConfirmationInfo(tagSConfirmationInfo* info)
    {
        SysFreeString(*(char**)((byte*)info + 4));
    }

    internal static unsafe uint InitContextOfficerDialogController(void* pThis)
    {
        // grw marks that the one-time initialization has run, so later calls return 0 at once. A
        // null pThis returns 1 without setting grw, so a later call with a valid pointer can still
        // initialize.
        if (grw != 0)
        {
            return 0u;
        }
        if (pThis == null)
        {
            return 1u;
        }
        ojl((CValvaRenContextOfficerDialogController*)pThis);
        grw = 1;
        return 0u;
    }

    internal static unsafe void DestroyConfirmationInfoVector(std.amv* vector)
    {
        TidyConfirmationInfoVector(vector);
    }

    internal static unsafe std.amw* GetConfirmationInfoBegin(std.amv* vector, std.amw* result)
    {
        *(void**)result = *(void**)vector;
        return result;
    }

    internal static unsafe std.amw* GetConfirmationInfoEnd(std.amv* vector, std.amw* result)
    {
        *(void**)result = *(void**)((byte*)vector + 4);
        return result;
    }

    /// <summary>
    /// Appends a copy of a 24-byte record. _Val may point into this same vector, so its element
    /// index is worked out before any growth, because oke may move the buffer.
    /// </summary>
    internal static unsafe void PushBackConfirmationInfo(std.amv* vector, tagSConfirmationInfo* _Val)
    {
        byte* first = *(byte**)vector;
        byte* last = *(byte**)((byte*)vector + 4);
        bool insideVector = (byte*)_Val < last && first <= (byte*)_Val;
        // For example, _Val at first + 48 gives index 2, and source then becomes new first + 48
        // even if the buffer moved.
        long index = ((byte*)_Val - first) / 24;
        // The used end meeting the capacity end means the array is full, so it is grown by at
        // least one slot before the copy.
        if (last == *(byte**)((byte*)vector + 8))
        {
            oke(vector, 1u);
        }
        tagSConfirmationInfo* source = _Val;
        if (insideVector)
        {
            source = (tagSConfirmationInfo*)(*(byte**)vector + index * 24);
        }
        tagSConfirmationInfo* slot = *(tagSConfirmationInfo**)((byte*)vector + 4);
        bool constructed = false;
        try
        {
            // The copy goes into raw memory at the current used end. If oii throws, constructed
            // stays false, the finally block passes the slot to delete, and the used end is not
            // advanced.
            if (slot != null)
            {
                oii(slot, source);
            }
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)slot, (void*)slot);
            }
        }
        *(byte**)((byte*)vector + 4) += 24;
    }

    internal static unsafe void ClearConfirmationInfoVector(std.amv* vector)
    {
        // Frees each element's string, then sets the used end back to the start. The buffer and
        // its capacity are kept for reuse.
        sfa((std._Container_base0*)vector);
        DestroyConfirmationInfoRange(vector, *(tagSConfirmationInfo**)vector, *(tagSConfirmationInfo**)((byte*)vector + 4));
        *(void**)((byte*)vector + 4) = *(void**)vector;
    }

    internal static unsafe void SwapConfirmationInfoVector(std.amv* vector, std.amv* _Right)
    {
        // Swapping a vector with itself is skipped. Otherwise the three words for start, used end
        // and capacity end are exchanged, so no element is copied.
        if (vector != _Right)
        {
            sei((std._Container_base0*)vector, (std._Container_base0*)_Right);
            int* left = (int*)vector;
            int* right = (int*)_Right;
            for (int i = 0; i < 3; i++)
            {
                int temp = left[i];
                left[i] = right[i];
                right[i] = temp;
            }
        }
    }

    internal static unsafe void Release(util.pw* holder)
    {
        okg(holder);
    }

    /// <summary>
    /// Same aliasing-safe append as the confirmation version, but for 8-byte records: an int at
    /// offset 0 and a CComBSTR at offset 4, which ndc copies.
    /// </summary>
    internal static unsafe void PushBackChangeStudyInfo(std.ajn* vector, tagSChangeStudyInfo* _Val)
    {
        byte* first = *(byte**)vector;
        byte* last = *(byte**)((byte*)vector + 4);
        bool insideVector = (byte*)_Val < last && first <= (byte*)_Val;
        long index = ((byte*)_Val - first) / 8;
        if (last == *(byte**)((byte*)vector + 8))
        {
            okh(vector, 1u);
        }
        tagSChangeStudyInfo* source = _Val;
        if (insideVector)
        {
            source = (tagSChangeStudyInfo*)(*(byte**)vector + index * 8);
        }
        tagSChangeStudyInfo* slot = *(tagSChangeStudyInfo**)((byte*)vector + 4);
        bool constructed = false;
        try
        {
            if (slot != null)
            {
                *(int*)slot = *(int*)source;
                ndc((ATL.CComBSTR*)((byte*)slot + 4), (ATL.CComBSTR*)((byte*)source + 4));
            }
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)slot, (void*)slot);
            }
        }
        *(byte**)((byte*)vector + 4) += 8;
    }

    /// <summary>
    /// Destroys the used range with nub and resets the used end to the start, keeping the capacity.
    /// </summary>
    internal static unsafe void ClearChangeStudyInfoVector(std.ajn* vector)
    {
        sfa((std._Container_base0*)vector);
        nub(vector, *(tagSChangeStudyInfo**)vector, *(tagSChangeStudyInfo**)((byte*)vector + 4));
        *(void**)((byte*)vector + 4) = *(void**)vector;
    }

    internal static unsafe ATL.ams* InitNullPointer(ATL.ams* pointer)
    {
        *(void**)pointer = null;
        return pointer;
    }

    internal static unsafe void DestroyHolder(ATL.amq* holder)
    {
    }

    /// <summary>
    /// Walks the range in 24-byte steps and frees the BSTR at offset 4 of each record. It relies on
    /// _Last being reachable from _First in whole elements.
    /// </summary>
    internal static unsafe void DestroyConfirmationInfoRange(std.amv* vector, tagSConfirmationInfo* _First, tagSConfirmationInfo* _Last)
    {
        for (byte* item = (byte*)_First; item != (byte*)_Last; item += 24)
        {
            SysFreeString(*(char**)(item + 4));
        }
    }

    internal static unsafe void TidyConfirmationInfoVector(std.amv* vector)
    {
        // A null start pointer means no buffer, so tidying an empty or already tidied vector does
        // nothing. Otherwise the strings are freed, the buffer is deleted and all three pointers
        // are nulled, so a second call is harmless.
        if (*(void**)vector != null)
        {
            sfa((std._Container_base0*)vector);
            DestroyConfirmationInfoRange(vector, *(tagSConfirmationInfo**)vector, *(tagSConfirmationInfo**)((byte*)vector + 4));
            delete(*(void**)vector);
            *(void**)vector = null;
            *(void**)((byte*)vector + 4) = null;
            *(void**)((byte*)vector + 8) = null;
        }
    }

    internal static unsafe ATL.amu* InitNullPointer(ATL.amu* pointer)
    {
        *(void**)pointer = null;
        return pointer;
    }

    internal static unsafe std.amp* InitChangeStudyInfoIterator(std.amp* iterator, tagSChangeStudyInfo* _Parg, std._Container_base0* _Pvector)
    {
        *(tagSChangeStudyInfo**)iterator = _Parg;
        return iterator;
    }

    internal static unsafe void FreeLocalMemory(ATL.anc* holder)
    {
        // The handle is nulled after LocalFree so that a second call passes null.
        LocalFree(*(void**)holder);
        *(void**)holder = null;
    }

    /// <summary>
    /// Reads an OLE span stored as a double count of days. A small offset with the span's sign is
    /// added before truncation, so values just short of a whole unit still count as that unit. For
    /// example, 1.5 days gives 36 total hours minus 24 for the whole day, which is 12. For negative
    /// spans the truncation goes toward zero and the result is negative.
    /// </summary>
    internal static unsafe int GetHours(ATL.COleDateTimeSpan* span)
    {
        double days = *(double*)span;
        double rounding = days < 0d ? -5.787037037037037e-06 : 5.787037037037037e-06;
        double totalHours = (long)((days + rounding) * 24d);
        return (int)(totalHours - (long)(days + rounding) * 24d) % 24;
    }

    internal static unsafe int GetMinutes(ATL.COleDateTimeSpan* span)
    {
        double days = *(double*)span;
        double rounding = days < 0d ? -5.787037037037037e-06 : 5.787037037037037e-06;
        // Whole minutes minus whole hours times 60. For example, 0.3 days gives 432 minus 7 × 60,
        // which is 12.
        double totalMinutes = (long)((days + rounding) * 1440d);
        return (int)(totalMinutes - (long)((days + rounding) * 24d) * 60d) % 60;
    }

    internal static unsafe int GetSeconds(ATL.COleDateTimeSpan* span)
    {
        double days = *(double*)span;
        double rounding = days < 0d ? -5.787037037037037e-06 : 5.787037037037037e-06;
        // Whole seconds minus whole minutes times 60, with the same rounding offset as the hours
        // and minutes helpers.
        double totalSeconds = (long)((days + rounding) * 86400d);
        return (int)(totalSeconds - (long)((days + rounding) * 1440d) * 60d) % 60;
    }

    internal static unsafe ATL.su* ConstructString(ATL.su* target, char* pszSrc)
    {
        // A null source gives a length of 0, so okv receives the null pointer with zero length
        // rather than a scanned string.
        int length = 0;
        if (pszSrc != null)
        {
            char* end = pszSrc;
            while (*end != '\0')
            {
                end++;
            }
            length = (int)(end - pszSrc);
        }
        okv(target, pszSrc, length);
        return target;
    }

    internal static unsafe ATL.hy* ConstructString(ATL.hy* target, char* pszSrc)
    {
        int length = 0;
        if (pszSrc != null)
        {
            char* end = pszSrc;
            while (*end != '\0')
            {
                end++;
            }
            length = (int)(end - pszSrc);
        }
        okv((ATL.su*)target, pszSrc, length);
        return target;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsForced(COSupport.SaveSPOnStudyStatusChange_Policy* policy)
    {
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsDisabled(COSupport.SaveMontageOnStudyStatusChange_Policy* policy)
    {
        // A mode of 0 at offset 4 means disabled. This policy type never reports forced.
        return *(int*)((byte*)policy + 4) == 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsForced(COSupport.SaveMontageOnStudyStatusChange_Policy* policy)
    {
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsClean(COSupport.ChangeStudyStatusAudit* audit)
    {
        byte* flags = (byte*)audit;
        // Clean only when byte 0 is set and bytes 1 to 5 are all clear. Any flag set by the Merge
        // overloads makes the audit not clean.
        return flags[0] != 0 && flags[1] == 0 && flags[2] == 0 && flags[3] == 0 && flags[4] == 0 && flags[5] == 0;
    }

    internal static unsafe COSupport.ChangeStudyStatusAudit* Merge(COSupport.ChangeStudyStatusAudit* audit, COSupport.SaveSPAudit* sspa)
    {
        byte* flags = (byte*)audit;
        byte* saved = (byte*)sspa;
        // Each issue flag is sticky and is never cleared here. A flag is set when the other audit
        // has the first byte of a pair set and the second clear: bytes 0 and 1 feed flag 1, and
        // bytes 2 and 3 feed flag 2.
        flags[1] = (byte)(flags[1] != 0 || (saved[0] != 0 && saved[1] == 0) ? 1 : 0);
        flags[2] = (byte)(flags[2] != 0 || (saved[2] != 0 && saved[3] == 0) ? 1 : 0);
        return audit;
    }

    internal static unsafe COSupport.ChangeStudyStatusAudit* Merge(COSupport.ChangeStudyStatusAudit* audit, COSupport.SaveMontageAudit* sma)
    {
        byte* flags = (byte*)audit;
        byte* montage = (byte*)sma;
        // Each zero byte in the montage audit sets the matching issue flag, bytes 3 to 5, and the
        // flags stay set once raised.
        flags[3] = (byte)(flags[3] != 0 || montage[0] == 0 ? 1 : 0);
        flags[4] = (byte)(flags[4] != 0 || montage[1] == 0 ? 1 : 0);
        flags[5] = (byte)(flags[5] != 0 || montage[2] == 0 ? 1 : 0);
        return audit;
    }

    internal static unsafe int ChangeStudiesStatus(CValvaRenContextOfficerTool* tool, int studiesCnt, int* pStudiesId, StudyStateEnum eNewStudyStatus)
    {
        // Always returns 0. Empty input, a null id array or an Undefined status does nothing. oml
        // runs only when both omi and omk return true, and omk is not called if omi fails.
        if (studiesCnt != 0 && pStudiesId != null && eNewStudyStatus != StudyStateEnum.Undefined)
        {
            if (omi(tool) && omk(tool, studiesCnt, pStudiesId))
            {
                oml(tool);
            }
        }
        return 0;
    }

    internal static unsafe void Release(util.ani* holder)
    {
        omp(holder);
    }

    internal static unsafe void Release(util.anj* holder)
    {
        omq(holder);
    }

    internal static unsafe void FreeBuffer(std.anl* buffer)
    {
        delete(*(void**)buffer);
    }

    internal static unsafe std.ank* ConstructTree(std.ank* tree, std.tn* _Parg, std.ann* _Al)
    {
        *(void**)tree = null;
        *(int*)((byte*)tree + 4) = 0;
        *(std.anq**)tree = onb((std.ano*)tree);
        return tree;
    }

    internal static unsafe std.anp* GetHead(std.ank* tree, std.anp* result)
    {
        *(void**)result = *(void**)tree;
        return result;
    }

    internal static unsafe void FreeNode(std.ano* allocator, std.anq* _Pnode)
    {
        delete((void*)_Pnode);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IteratorsEqual(std.ang* left, std.ang* _Right)
    {
        return *(int*)left == *(int*)_Right;
    }

    internal static unsafe void EraseSubtree(std.ank* tree, std.anq* _Rootnode)
    {
        std.anq* node = _Rootnode;
        // Nodes whose byte at offset 13 is non-zero end the walk and are never freed here.
        // Recursion goes into the child at offset 8, while the pointer at offset 0 is followed in
        // a loop, so the recursion depth follows only one side.
        while (*((sbyte*)node + 13) == 0)
        {
            EraseSubtree(tree, *(std.anq**)((byte*)node + 8));
            std.anq* left = *(std.anq**)node;
            delete((void*)node);
            node = left;
        }
    }

    internal static unsafe std.anv* InitListIterator(std.anv* iterator, std.anq* _Pnode, std.ans* _Plist)
    {
        *(std.anq**)iterator = _Pnode;
        return iterator;
    }

    internal static unsafe std.anq* AllocateNodes(uint _Count, std.anq* __unnamed001)
    {
        // A count of 0 returns null without calling seb. The cap keeps _Count * 24 within uint
        // range: 178956970 × 24 is 4294967280.
        if (_Count == 0u)
        {
            return null;
        }
        void* memory = null;
        if (_Count <= 178956970u)
        {
            memory = @new(_Count * 24u);
        }
        // An oversize count or a failed allocation both reach seb, and the method then returns
        // null.
        if (memory == null)
        {
            seb();
            return null;
        }
        return (std.anq*)memory;
    }

    internal static unsafe int Compare(std.az* text, char* _Ptr)
    {
        char* end = _Ptr;
        while (*end != '\0')
        {
            end++;
        }
        uint length = (uint)(end - _Ptr);
        // The comparison length comes from scanning _Ptr for its terminator, and the text's own
        // length is read from offset 16.
        return mlg(text, 0u, *(uint*)((byte*)text + 16), _Ptr, length);
    }

    internal static unsafe void FreeMenu(util.ScopedMenu* scopedMenu, SValvaRenMenuInfo* menu)
    {
        // Frees the tree depth-first. The child count is at offset 0, and child pointers start at
        // offset 60 with a 4668-byte stride between entries. Children are freed before the
        // parent's CoTaskMemFree, and a null menu is ignored.
        if (menu != null)
        {
            uint count = *(uint*)menu;
            byte* child = (byte*)menu + 60;
            for (uint i = 0u; i < count; i++, child += 4668)
            {
                FreeMenu(scopedMenu, *(SValvaRenMenuInfo**)child);
            }
            CoTaskMemFree((void*)menu);
        }
    }

    internal static unsafe void Release(util.ScopedMenuItem* item)
    {
        ooc(item);
    }

    internal static unsafe void ReleaseMessageSupport(anw* support)
    {
        neb((CRenterixMessageSupport*)support);
    }

    internal static unsafe int InitCloseStudyToolbarController(CValvaRenCloseStudyToolbarController* controller)
    {
        return 0;
    }

    internal static unsafe void Assign(COSupport.CachedSaveSP_Policy* target, COSupport.CachedSaveSP_Policy* source)
    {
        // Copies the four members at offsets 4, 16, 28 and 36. The first four bytes of target are
        // left unchanged.
        osw((std.jy*)((byte*)target + 4), (std.jy*)((byte*)source + 4));
        osw((std.jy*)((byte*)target + 16), (std.jy*)((byte*)source + 16));
        otz((std.pi*)((byte*)target + 28), (std.pi*)((byte*)source + 28));
        otz((std.pi*)((byte*)target + 36), (std.pi*)((byte*)source + 36));
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsEnabled(COSupport.SaveSPOnStudyCloseASAndChangeStatus_Policy* policy)
    {
        return ((byte*)policy)[4] != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsDisabled(COSupport.SaveMontageOnStudyContextClose_Policy* policy)
    {
        return *(int*)((byte*)policy + 4) == 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsForced(COSupport.SaveMontageOnStudyContextClose_Policy* policy)
    {
        // A mode of 3 at offset 4 means forced, and 0 means disabled, as in the sibling policy
        // checks.
        return *(int*)((byte*)policy + 4) == 3;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsDisabled(COSupport.SaveMontageOnSweep_Policy* policy)
    {
        return *(int*)((byte*)policy + 4) == 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsForced(COSupport.SaveMontageOnSweep_Policy* policy)
    {
        return *(int*)((byte*)policy + 4) == 3;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsDisabled(COSupport.SaveMontageOnStudyContextCloseASAndChangeStatus_Policy* policy)
    {
        return *(int*)((byte*)policy + 4) == 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsForced(COSupport.SaveMontageOnStudyContextCloseASAndChangeStatus_Policy* policy)
    {
        return *(int*)((byte*)policy + 4) == 3;
    }

    internal static unsafe COSupport.SaveSPAudit* Merge(COSupport.SaveSPAudit* audit, COSupport.SaveSPAudit* other)
    {
        byte* flags = (byte*)audit;
        byte* otherFlags = (byte*)other;
        // Bytes 0 and 2 are OR-ed. Bytes 1 and 3 are AND-ed, but only when the other audit's
        // matching byte 0 or 2 is set. For example, {1,1} merged with {1,0} gives {1,0}, while
        // merging an other audit whose byte 0 is 0 leaves byte 1 unchanged.
        flags[0] = (byte)(flags[0] != 0 || otherFlags[0] != 0 ? 1 : 0);
        if (otherFlags[0] != 0)
        {
            flags[1] = (byte)(flags[1] != 0 && otherFlags[1] != 0 ? 1 : 0);
        }
        flags[2] = (byte)(flags[2] != 0 || otherFlags[2] != 0 ? 1 : 0);
        if (otherFlags[2] != 0)
        {
            flags[3] = (byte)(flags[3] != 0 && otherFlags[3] != 0 ? 1 : 0);
        }
        return audit;
    }

    internal static unsafe COSupport.BatchChangeStudyStatusAudit* Add(COSupport.BatchChangeStudyStatusAudit* batch, COSupport.ChangeStudyStatusFullAudit* audit)
    {
        // Only audits that are not clean are appended through ota, but the counter at offset 16
        // grows for every audit. It counts all added audits, while the list holds only those with
        // issues.
        if (!IsClean((COSupport.ChangeStudyStatusAudit*)audit))
        {
            ota((std.kj*)batch, audit);
        }
        *(int*)((byte*)batch + 16) += 1;
        return batch;
    }

    internal static unsafe COSupport.CloseStudyWorkflowAudit* InitCloseStudyWorkflowAudit(COSupport.CloseStudyWorkflowAudit* audit)
    {
        byte* flags = (byte*)audit;
        flags[0] = 0;
        flags[1] = 0;
        flags[2] = 0;
        // Bytes 3 and 5 start at 1 because they are narrowed by AND in later merges. The close
        // counter at offset 8 starts at 0, so the first close merge copies its result instead of
        // AND-ing it.
        flags[3] = 1;
        flags[4] = 0;
        flags[5] = 1;
        *(int*)(flags + 8) = 0;
        flags[12] = 0;
        flags[13] = 0;
        flags[14] = 0;
        return audit;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasMontageIssues(COSupport.CloseStudyWorkflowAudit* audit)
    {
        byte* flags = (byte*)audit;
        return flags[12] != 0 || flags[13] != 0 || flags[14] != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsClean(COSupport.CloseStudyWorkflowAudit* audit)
    {
        byte* flags = (byte*)audit;
        bool statusChangeFailed = flags[2] != 0 && flags[3] == 0;
        // A status change counts as failed only if one was merged, which sets byte 2, and some
        // merge cleared byte 3. Clean also needs byte 4, the combined close result, to be set.
        return flags[4] != 0 && flags[0] == 0 && flags[1] == 0 && !statusChangeFailed
            && flags[12] == 0 && flags[13] == 0 && flags[14] == 0;
    }

    internal static unsafe COSupport.CloseStudyWorkflowAudit* Merge(COSupport.CloseStudyWorkflowAudit* audit, COSupport.SaveSPAudit* sspa)
    {
        byte* flags = (byte*)audit;
        byte* saved = (byte*)sspa;
        flags[0] = (byte)(flags[0] != 0 || (saved[0] != 0 && saved[1] == 0) ? 1 : 0);
        flags[1] = (byte)(flags[1] != 0 || (saved[2] != 0 && saved[3] == 0) ? 1 : 0);
        return audit;
    }

    internal static unsafe COSupport.CloseStudyWorkflowAudit* Merge(COSupport.CloseStudyWorkflowAudit* audit, COSupport.ChangeStudyStatusAudit* cssa)
    {
        byte* flags = (byte*)audit;
        // Marks that a status change took place and narrows byte 3 by AND with the status audit's
        // byte 0. One failing change keeps byte 3 at 0.
        flags[2] = 1;
        flags[3] = (byte)(flags[3] != 0 && *(byte*)cssa != 0 ? 1 : 0);
        return audit;
    }

    internal static unsafe COSupport.CloseStudyWorkflowAudit* Merge(COSupport.CloseStudyWorkflowAudit* audit, COSupport.StudyCloseAudit* sca)
    {
        byte* flags = (byte*)audit;
        int* closeCount = (int*)(flags + 8);
        uint previousCount = (uint)*closeCount;
        *closeCount = (int)previousCount + 1;
        // The first close copies its result. Later closes AND with it, so the first close being 1
        // and the second 0 leaves flag 4 at 0. The counter rises in every case.
        if (previousCount != 0u)
        {
            flags[4] = (byte)(flags[4] != 0 && *(byte*)sca != 0 ? 1 : 0);
        }
        else
        {
            flags[4] = *(byte*)sca;
        }
        return audit;
    }

    internal static unsafe COSupport.CloseStudyWorkflowAudit* Merge(COSupport.CloseStudyWorkflowAudit* audit, COSupport.SaveMontageAudit* sma)
    {
        byte* flags = (byte*)audit;
        byte* montage = (byte*)sma;
        flags[12] = (byte)(flags[12] != 0 || montage[0] == 0 ? 1 : 0);
        flags[13] = (byte)(flags[13] != 0 || montage[1] == 0 ? 1 : 0);
        flags[14] = (byte)(flags[14] != 0 || montage[2] == 0 ? 1 : 0);
        return audit;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsSweepCanceled()
    {
        return Valvaren.Hrs.UILogic.DerivedSeriesDialogHandler.SweepCanceled();
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsCloseStudyCanceled(COSupport.StudyContextHelper* studyCtxHelper)
    {
        return Valvaren.Hrs.UILogic.DerivedSeriesDialogHandler.CloseStudyCanceled(osp(studyCtxHelper));
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsCloseStudyCanceled(ATL.ju* spRefStudy)
    {
        return Valvaren.Hrs.UILogic.DerivedSeriesDialogHandler.CloseStudyCanceled(osp(spRefStudy));
    }

    internal static unsafe int ValidateDestAndLength(char* pszDest, uint cchDest, uint* pcchDestLength, uint cchMax)
    {
        const int E_INVALIDARG = unchecked((int)0x80070057);
        // A zero size or one above cchMax fails at once, with the length output set to 0.
        if (cchDest == 0u || cchDest > cchMax)
        {
            *pcchDestLength = 0u;
            return E_INVALIDARG;
        }
        uint remaining = cchDest;
        char* current = pszDest;
        // Scans at most cchDest characters. If no terminator is found in that space, the result is
        // E_INVALIDARG. For example, a size of 10 holding "abc" leaves remaining at 7 and gives a
        // length of 3.
        while (remaining != 0u && *current != '\0')
        {
            current++;
            remaining--;
        }
        int hr = remaining == 0u ? E_INVALIDARG : 0;
        if (pcchDestLength != null)
        {
            *pcchDestLength = hr >= 0 ? cchDest - remaining : 0u;
        }
        return hr;
    }

    internal static unsafe int CopyWorker(char* pszDest, uint cchDest, uint* pcchNewDestLength, char* pszSrc, uint cchToCopy)
    {
        const int STRSAFE_E_INSUFFICIENT_BUFFER = unchecked((int)0x8007007A);
        int hr = 0;
        uint copied = 0u;
        // Copies until the destination fills, the count runs out or the source ends. Needs a
        // cchDest of at least one.
        while (cchDest != 0u && cchToCopy != 0u && *pszSrc != '\0')
        {
            *pszDest++ = *pszSrc++;
            cchDest--;
            cchToCopy--;
            copied++;
        }
        // A full destination backs up one character so the terminator fits, truncating the copy.
        // For example, size 4 with "hello" gives "hel", a new length of 3 and
        // STRSAFE_E_INSUFFICIENT_BUFFER.
        if (cchDest == 0u)
        {
            pszDest--;
            copied--;
            hr = STRSAFE_E_INSUFFICIENT_BUFFER;
        }
        *pszDest = '\0';
        if (pcchNewDestLength != null)
        {
            *pcchNewDestLength = copied;
        }
        return hr;
    }

    internal static unsafe void DestroyEmbeddedList(std.kl* owner)
    {
        // The embedded list sits at offset 120 of the owner. otc runs on it before sfz.
        std.kl* member = (std.kl*)((byte*)owner + 120);
        otc(member);
        sfz((std.xs*)member);
    }

    internal static unsafe void DestroyCrashHistory(logCrashHistory* history)
    {
        nos((std.kk*)history, true, 0u);
    }
}
