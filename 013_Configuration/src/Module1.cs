/*
 * Helpers for a program's native data structures, reached through raw pointers at fixed byte
 * offsets. These structures are a GUID-to-window map, wide strings, reference-counted BSTR
 * wrappers and vectors of BSTRs. Map removal and BSTR construction or appending route allocator
 * and CRT results through CheckCrtError and _com_issue_error, so failures are raised rather than
 * returned. Study-close and save-policy members mostly return fixed answers, and a few read one
 * policy field. Some members also reset or release state on the context-officer tool object.
 * IsCobSessionFlagged computes its answer once, then keeps it in the static fields due and dud.
 */
using Valvaren.Hrs.UILogic;
using System.Runtime.InteropServices;

unsafe internal partial class Module1
{
    internal static unsafe void ReleaseBrowsersArray(CBrowsersArray* browsers) => ktj(browsers, 1);

    internal static unsafe void DestroyGuidWindowMap(ATL.ba* map) => GuidWindowMapRemoveAll(map);

    /// <summary>
    /// Removes entry nIndex from a map of parallel arrays: GUID keys at offset 0 (16 bytes each),
    /// window values at offset 4 (4 bytes each), count at offset 8. An index below zero or not
    /// below the count returns 0 and changes nothing; success returns 1.
    /// </summary>
    internal static unsafe int GuidWindowMapRemoveAt(ATL.ba* map, int nIndex)
    {
        if (nIndex < 0)
        {
            return 0;
        }

        int count = *(int*)((nint)map + 8);
        if (nIndex >= count)
        {
            return 0;
        }

        // Removing the last entry needs no shifting. Otherwise later entries slide down one slot.
        // For example, with count 5 and nIndex 1, the keys take 64 bytes of room, 48 of which
        // move, and the values take 16 bytes, 12 of which move.
        if (nIndex != count - 1)
        {
            byte* keys = (byte*)*(int*)map + nIndex * 16;
            uint keyBytes = (uint)((count - nIndex) * 16);
            CheckCrtError(memmove_s(keys, keyBytes, keys + 16, keyBytes - 16u));

            byte* values = (byte*)*(int*)((nint)map + 4) + nIndex * 4;
            uint valueBytes = (uint)((*(int*)((nint)map + 8) - nIndex) * 4);
            CheckCrtError(memmove_s(values, valueBytes, values + 4, valueBytes - 4u));
        }

        // Shrinks each array to count - 1 elements. If _recalloc returns null, the old larger
        // block is kept. The one exception is when count was 1: the new size is zero, so null is
        // stored.
        _GUID* newKeys = (_GUID*)_recalloc((void*)*(int*)map, (uint)(*(int*)((nint)map + 8) - 1), 16u);
        if (newKeys != null || *(int*)((nint)map + 8) == 1)
        {
            *(int*)map = (int)newKeys;
        }

        HWND__** newValues = (HWND__**)_recalloc((void*)*(int*)((nint)map + 4), (uint)(*(int*)((nint)map + 8) - 1), 4u);
        if (newValues != null || *(int*)((nint)map + 8) == 1)
        {
            *(int*)((nint)map + 4) = (int)newValues;
        }

        *(int*)((nint)map + 8) = *(int*)((nint)map + 8) - 1;
        return 1;
    }

    /// <summary>
    /// Linear scan comparing each stored key byte by byte with key. Returns the first matching
    /// index, or -1 if no key matches or the map is empty.
    /// </summary>
    internal static unsafe int GuidWindowMapFindKey(ATL.ba* map, _GUID* key)
    {
        for (int index = 0; index < *(int*)((nint)map + 8); index++)
        {
            if (IsEqualGUID((_GUID*)(*(int*)map + index * 16), key) != 0)
            {
                return index;
            }
        }

        return -1;
    }

    /// <summary>
    /// Searches backward for the last occurrence of _Count characters from _Ptr that starts at or
    /// before _Off. The string size sits at offset 16. Returns uint.MaxValue when there is no
    /// match.
    /// </summary>
    internal static unsafe uint WStringRFind(std.az* str, char* _Ptr, uint _Off, uint _Count)
    {
        uint size = (uint)*(int*)((nint)str + 16);
        // An empty pattern matches at _Off, clamped to the size. With size 10 and _Off 20 the
        // result is 10.
        if (_Count == 0u)
        {
            return _Off >= size ? size : _Off;
        }

        if (_Count <= size)
        {
            // Example: size 10 and _Count 3 give lastStart 7. Any _Off of 7 or more starts at 7,
            // and the scan moves down to index 0.
            uint lastStart = size - _Count;
            uint start = _Off >= lastStart ? lastStart : _Off;
            // When the capacity at offset 20 is 8 or more, the characters live in a separate
            // buffer pointed to by offset 0. Below that, they are stored inside the object itself.
            char* data = 8u <= (uint)*(int*)((nint)str + 20) ? (char*)*(int*)str : (char*)str;
            char* cursor = data + start;
            // A cheap first-character test runs before the full WCharCompare of _Count characters.
            while (*cursor != *_Ptr || WCharCompare(cursor, _Ptr, _Count) != 0)
            {
                if (cursor == data)
                {
                    return uint.MaxValue;
                }

                cursor--;
            }

            return (uint)(cursor - data);
        }

        return uint.MaxValue;
    }

    /// <summary>
    /// Frees both arrays, nulls their pointers and zeroes the count, leaving an empty map that
    /// GuidWindowMapRemoveAt and GuidWindowMapFindKey treat as having no entries.
    /// </summary>
    internal static unsafe void GuidWindowMapRemoveAll(ATL.ba* map)
    {
        void* keys = (void*)*(int*)map;
        if (keys != null)
        {
            free(keys);
            *(int*)map = 0;
        }

        void* values = (void*)*(int*)((nint)map + 4);
        if (values != null)
        {
            free(values);
            *(int*)((nint)map + 4) = 0;
        }

        *(int*)((nint)map + 8) = 0;
    }

    /// <summary>
    /// Keys and values need no per-element cleanup, so these destroy hooks do nothing.
    /// </summary>
    internal static unsafe void DestroyGuidKey(void* place, _GUID* key)
    {
    }

    internal static unsafe void DestroyWindowValue(void* place, HWND__** value)
    {
    }

    /// <summary>
    /// Ordinal comparison of _Count characters by code unit. Returns -1 or 1 at the first
    /// difference and 0 if all match, including when _Count is 0.
    /// </summary>
    internal static unsafe int WCharCompare(char* _First1, char* _First2, uint _Count)
    {
        for (; _Count > 0u; _Count--, _First1++, _First2++)
        {
            if (*_First1 != *_First2)
            {
                return *_First1 < *_First2 ? -1 : 1;
            }
        }

        return 0;
    }

    /// <summary>
    /// Maps a CRT error code to kty calls. Codes 0 and 80 pass through unchanged. 12, 22 and 34
    /// call kty and return the code. Any other code calls kty with a third value and returns 0.
    /// </summary>
    internal static int CheckCrtError(int nError)
    {
        switch (nError)
        {
            case 0:
            case 80:
                return nError;
            case 12:
                kty(-2147024882);
                kty(-2147024809);
                return nError;
            case 22:
            case 34:
                kty(-2147024809);
                return nError;
            default:
                kty(-2147467259);
                return 0;
        }
    }

    /// <summary>
    /// Byte-by-byte comparison of all 16 GUID bytes. Returns 1 for equal and 0 otherwise.
    /// </summary>
    internal static unsafe int IsEqualGUID(_GUID* rguid1, _GUID* rguid2)
    {
        byte* left = (byte*)rguid1;
        byte* right = (byte*)rguid2;
        for (int index = 0; index < 16; index++)
        {
            if (left[index] != right[index])
            {
                return 0;
            }
        }

        return 1;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool GuidsAreEqual(_GUID* guidOne, _GUID* guidOther) => IsEqualGUID(guidOne, guidOther) != 0;

    /// <summary>
    /// Gives the same result as IsEqualGUID by comparing four 32-bit words instead of 16 bytes.
    /// </summary>
    internal static unsafe int InlineIsEqualGUID(_GUID* rguid1, _GUID* rguid2)
    {
        if (*(int*)rguid1 == *(int*)rguid2
            && *(int*)((nint)rguid1 + 4) == *(int*)((nint)rguid2 + 4)
            && *(int*)((nint)rguid1 + 8) == *(int*)((nint)rguid2 + 8)
            && *(int*)((nint)rguid1 + 12) == *(int*)((nint)rguid2 + 12))
        {
            return 1;
        }

        return 0;
    }

    /// <summary>
    /// Replaces target's data with a newly built block from kub, combining target and s, allocated
    /// with 12 bytes. The old data is released only after the new block exists, so target remains
    /// intact if construction throws.
    /// </summary>
    internal static unsafe _bstr_t* BstrAppend(_bstr_t* target, _bstr_t* s)
    {
        _bstr_t.Data_t* data = (_bstr_t.Data_t*)@new(12u);
        _bstr_t.Data_t* combined;
        bool constructed = false;
        // If kub throws, the finally block frees the raw allocation before the exception
        // continues.
        try
        {
            combined = data != null ? kub(data, target, s) : null;
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)data);
            }
        }

        // A null result, from a failed allocation or from kub, is raised through _com_issue_error
        // rather than stored.
        if (combined == null)
        {
            _com_issue_error(-2147024882);
        }

        uint previous = (uint)*(int*)target;
        if (previous != 0u)
        {
            kul(previous);
            *(int*)target = 0;
        }

        *(int*)target = (int)combined;
        return target;
    }

    internal static unsafe void DestroyWString(std.az* str) => kuh(str, true, 0u);

    internal static unsafe void delete(void* memory, void* place)
    {
    }

    internal static unsafe std.az* WStringAssignOperator(std.az* str, char* _Ptr)
    {
        uint length = 0u;
        while (_Ptr[length] != '\0')
        {
            length++;
        }

        return kuf(str, _Ptr, length);
    }

    /// <summary>
    /// Clears the size and capacity fields before calling kuh, then copies the null-terminated
    /// _Ptr. _Ptr must be non-null because its length is counted by direct reads.
    /// </summary>
    internal static unsafe std.az* ConstructWString(std.az* str, char* _Ptr)
    {
        *(int*)((nint)str + 16) = 0;
        *(int*)((nint)str + 20) = 0;
        kuh(str, false, 0u);

        uint length = 0u;
        while (_Ptr[length] != '\0')
        {
            length++;
        }

        kuf(str, _Ptr, length);
        return str;
    }

    /// <summary>
    /// Frees the wide string at offset 0 with SysFreeString and passes the value at offset 4 to
    /// sec, zeroing each field after use.
    /// </summary>
    internal static unsafe void FreeBstrData(_bstr_t.Data_t* data)
    {
        char* wide = (char*)*(int*)data;
        if (wide != null)
        {
            SysFreeString(wide);
            *(int*)data = 0;
        }

        uint narrow = (uint)*(int*)((nint)data + 4);
        if (narrow != 0u)
        {
            sec(narrow);
            *(int*)((nint)data + 4) = 0;
        }
    }

    /// <summary>
    /// ClearBstr and DestroyBstr have identical bodies. Both pass any non-zero data pointer to kul
    /// and null the field.
    /// </summary>
    internal static unsafe void ClearBstr(_bstr_t* bstr)
    {
        uint data = (uint)*(int*)bstr;
        if (data != 0u)
        {
            kul(data);
            *(int*)bstr = 0;
        }
    }

    internal static unsafe void DestroyBstr(_bstr_t* bstr)
    {
        uint data = (uint)*(int*)bstr;
        if (data != 0u)
        {
            kul(data);
            *(int*)bstr = 0;
        }
    }

    /// <summary>
    /// Builds the 12-byte data block for s: wide copy at offset 0, zero at offset 4, 1 at offset 8.
    /// A null s yields a null wide string without error. A failed SysAllocString for a non-null s
    /// is raised.
    /// </summary>
    internal static unsafe _bstr_t* ConstructBstr(_bstr_t* bstr, char* s)
    {
        _bstr_t.Data_t* data = (_bstr_t.Data_t*)@new(12u);
        _bstr_t.Data_t* result;
        bool constructed = false;
        // If anything inside throws, the finally block frees the block before it is attached to
        // bstr.
        try
        {
            if (data != null)
            {
                *(int*)((nint)data + 4) = 0;
                *(int*)((nint)data + 8) = 1;
                char* wide = SysAllocString(s);
                *(int*)data = (int)wide;
                if (wide == null && s != null)
                {
                    _com_issue_error(-2147024882);
                }

                result = data;
            }
            else
            {
                result = null;
            }

            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)data);
            }
        }

        *(int*)bstr = (int)result;
        // The pointer is stored before the null check, so bstr is left as null when the allocation
        // of the block fails.
        if (result == null)
        {
            _com_issue_error(-2147024882);
        }

        return bstr;
    }

    /// <summary>
    /// Every close and save hook from here answers without reading its arguments: no save prompt,
    /// close allowed, final save reported as done.
    /// </summary>
    internal static unsafe COSupport.ESaveOption DoUIPromptToSaveChanges(COSupport.StudyContextHelper.VoidUICloseControl* control) =>
        COSupport.ESaveOption.eDontSave;

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool RequestStudyClose(COSupport.StudyContextHelper.VoidUICloseControl* control, [MarshalAs(UnmanagedType.U1)] bool force, [MarshalAs(UnmanagedType.U1)] bool prompt) => true;

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CloseStudy(COSupport.StudyContextHelper.VoidUICloseControl* control) => true;

    internal static unsafe COSupport.ESaveOption QueryUIForChoiceToSaveModifiedStudy(COSupport.StudyContextHelper.VoidUICloseControl* control, [MarshalAs(UnmanagedType.U1)] bool allowCancel) =>
        COSupport.ESaveOption.eDontSave;

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool FinalSave(COSupport.SaveSP_Policy* policy, ATL.ju* sqlParams, StudyStateEnum newStudyStatus) => true;

    /// <summary>
    /// The policy applies only when the int at offset 4 equals 3.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SaveOnStudyCloseApplies(COSupport.SaveSPOnStudyClose_Policy* policy)
    {
        if (3 == *(int*)((nint)policy + 4)) return true;
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CachedSaveApplies(COSupport.CachedSaveSP_Policy* policy) => false;

    /// <summary>
    /// Zeroes the first three pointer-sized fields, giving an empty selection.
    /// </summary>
    internal static unsafe COSupport.SelectedLRStudies* ConstructSelectedLRStudies(COSupport.SelectedLRStudies* selection)
    {
        *(int*)selection = 0;
        *(int*)((nint)selection + 4) = 0;
        *(int*)((nint)selection + 8) = 0;
        return selection;
    }

    internal static unsafe COSupport.SelectedLRStudies* ConstructSelectedLRStudies(COSupport.SelectedLRStudies* selection, std.jy* studies)
    {
        lop((std.jy*)selection, studies);
        return selection;
    }

    internal static unsafe void DestroySelectedLRStudies(COSupport.SelectedLRStudies* selection) => mba((std.jy*)selection);

    internal static unsafe COSupport.SelectedLRStudies* AssignSelectedLRStudies(COSupport.SelectedLRStudies* selection, COSupport.SelectedLRStudies* other)
    {
        los((std.jy*)selection, (std.jy*)other);
        return selection;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool MontageForcedCloseSaves(COSupport.SaveMontageOnForcedClose_Policy* policy) => true;

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool MontageForcedCloseCancels(COSupport.SaveMontageOnForcedClose_Policy* policy) => false;

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsDerivedSeriesExitCanceled() => DerivedSeriesDialogHandler.ExitCanceled();

    internal static unsafe void DestroyUnkArrayOwner(kp* owner) => mjr((ATL.lg*)owner);

    /// <summary>
    /// The unknown-array member starts at offset 4. Both of its first two fields are zeroed, so it
    /// starts empty.
    /// </summary>
    internal static unsafe ATL.lg* InitUnkArrayOwner(ATL.lg* owner)
    {
        ATL.CComDynamicUnkArray* unkArray = (ATL.CComDynamicUnkArray*)((nint)owner + 4);
        *(int*)((nint)unkArray + 4) = 0;
        *(int*)unkArray = 0;
        return owner;
    }

    /// <summary>
    /// Only Prelim, Preview, Final and Finalized count. Every other state returns false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsSignificantStudyStatus(StudyStateEnum newStudyStatus)
    {
        bool rv = false;

        switch (newStudyStatus)
        {
            case StudyStateEnum.Prelim:
            case StudyStateEnum.Preview:
            case StudyStateEnum.Final:
            case StudyStateEnum.Finalized:
                rv = true;
                break;
        }

        return rv;
    }

    internal static unsafe void DestroyMessageSupport(lj* support) => neb((CRenterixMessageSupport*)support);

    /// <summary>
    /// Computed on the first call only. dud is OR-ed with kzz() when the session type is COB and
    /// kzy() is true. due is then set whatever the outcome, so later calls return the cached dud.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsCobSessionFlagged()
    {
        if (!due)
        {
            if (nmq() == tagEValvaRenSalSessionType.eSalSessionType_COB && kzy())
            {
                dud |= kzz();
            }

            due = true;
        }

        return dud;
    }

    /// <summary>
    /// Each of these three methods registers one cleanup function through _atexit_m.
    /// </summary>
    internal static unsafe void RegisterFirstExitCleanup() => _atexit_m((delegate*<void>)(&lax));

    internal static unsafe void RegisterSecondExitCleanup() => _atexit_m((delegate*<void>)(&lbb));

    internal static unsafe void RegisterThirdExitCleanup() => _atexit_m((delegate*<void>)(&lbk));

    /// <summary>
    /// Copies the options field by field. The plain int at 0 and the three bytes at 44 to 46 are
    /// copied directly. The sub-objects at 4, 8, 20, 32, 48 and 52 are copied with their own copy
    /// helpers, not bitwise.
    /// </summary>
    internal static unsafe COSupport.ChangeStudyStatusOptions* CopyChangeStudyStatusOptions(COSupport.ChangeStudyStatusOptions* target, COSupport.ChangeStudyStatusOptions* source)
    {
        *(int*)target = *(int*)source;
        lns((ATL.ke*)((nint)target + 4), (ATL.ke*)((nint)source + 4));
        lpb((std.kf*)((nint)target + 8), (std.kf*)((nint)source + 8));
        lpb((std.kf*)((nint)target + 20), (std.kf*)((nint)source + 20));
        lpb((std.kf*)((nint)target + 32), (std.kf*)((nint)source + 32));
        *(byte*)((nint)target + 44) = *(byte*)((nint)source + 44);
        *(byte*)((nint)target + 45) = *(byte*)((nint)source + 45);
        *(byte*)((nint)target + 46) = *(byte*)((nint)source + 46);
        lns((ATL.ke*)((nint)target + 48), (ATL.ke*)((nint)source + 48));
        los((std.jy*)((nint)target + 52), (std.jy*)((nint)source + 52));
        return target;
    }

    /// <summary>
    /// Reports an empty mapping: the size becomes 0, oppMapEntry is left unwritten, and 0 is
    /// returned.
    /// </summary>
    internal static unsafe int GetMappingEntries(CValvaRenContextOfficerTool* tool, uint* opnMappingSize, tagSValvaRenMappingEntry** oppMapEntry)
    {
        *opnMappingSize = 0u;
        return 0;
    }

    internal static unsafe int ActivateTool(CValvaRenContextOfficerTool* tool) => 0;

    /// <summary>
    /// Always reports the tool as permanently active.
    /// </summary>
    internal static unsafe int IsPermanentActive(CValvaRenContextOfficerTool* tool, byte* opbIsPermanentActive)
    {
        *opbIsPermanentActive = 1;
        return 0;
    }

    /// <summary>
    /// Reports no menu info by writing null, and returns 0.
    /// </summary>
    internal static unsafe int GetToolMenuInfo(CValvaRenContextOfficerTool* tool, IUnknown* ipInterfaceCommand, SValvaRenMenuInfo** ppstToolMenuInfo)
    {
        *ppstToolMenuInfo = null;
        return 0;
    }

    internal static unsafe void FreeMenuItemText(COSupport.SCOMenuItem* item) => SysFreeString((char*)*(int*)item);

    internal static unsafe void DestroyRootHelper(COSupport.RootHelper* helper) => mbg((util.py*)helper);

    internal static unsafe void FreeBstrHolder(ATL.nf* holder) => SysFreeString((char*)*(int*)holder);

    /// <summary>
    /// Clears the static dvh and drt along with nine consecutive ints in the tool, at offsets 824
    /// through 856.
    /// </summary>
    internal static unsafe void ResetContextOfficerTool(CValvaRenContextOfficerTool* tool)
    {
        dvh = false;
        drt = 0;
        *(int*)((nint)tool + 824) = 0;
        *(int*)((nint)tool + 828) = 0;
        *(int*)((nint)tool + 832) = 0;
        *(int*)((nint)tool + 836) = 0;
        *(int*)((nint)tool + 840) = 0;
        *(int*)((nint)tool + 844) = 0;
        *(int*)((nint)tool + 848) = 0;
        *(int*)((nint)tool + 852) = 0;
        *(int*)((nint)tool + 856) = 0;
    }

    internal static unsafe void DestroyShowFlaggedConfig(DP_BUILDER.DETAIL.ShowFlaggedOnOpenStudy_Config* config) => nlq((CConfigSupportHelper*)config);

    internal static unsafe void DestroyStringHolder(std.od* holder) => kuh((std.az*)holder, true, 0u);

    /// <summary>
    /// Passes the handle at offset 2056 to qxi only when it is non-zero, and returns 0 in both
    /// cases.
    /// </summary>
    internal static unsafe int ReleaseToolHandle(CValvaRenContextOfficerTool* tool)
    {
        uint handle = (uint)*(int*)((nint)tool + 2056);
        if (handle != 0u)
        {
            qxi(handle);
        }

        return 0;
    }

    internal static unsafe std.az* WStringAssign(std.az* str, char* _Ptr)
    {
        uint length = 0u;
        while (_Ptr[length] != '\0')
        {
            length++;
        }

        return kuf(str, _Ptr, length);
    }

    /// <summary>
    /// Counts the characters up to the terminator and appends them through mag. The assign variants
    /// above do the same through kuf.
    /// </summary>
    internal static unsafe std.az* WStringAppend(std.az* str, char* _Ptr)
    {
        uint length = 0u;
        while (_Ptr[length] != '\0')
        {
            length++;
        }

        return mag(str, _Ptr, length);
    }

    internal static unsafe ATL.lh* ClearPointer(ATL.lh* pointer)
    {
        *(int*)pointer = 0;
        return pointer;
    }

    internal static unsafe void DestroyBstrVector(std.ow* vector) => mas(vector);

    /// <summary>
    /// Vector layout: begin at offset 0, end at 4, capacity end at 8. The iterator helpers copy one
    /// of these pointers into result.
    /// </summary>
    internal static unsafe std.ox* VectorBegin(std.ow* vector, std.ox* result)
    {
        *(int*)result = *(int*)vector;
        return result;
    }

    internal static unsafe std.ox* VectorEnd(std.ow* vector, std.ox* result)
    {
        *(int*)result = *(int*)((nint)vector + 4);
        return result;
    }

    /// <summary>
    /// Elements are 4 bytes each, so the size is the byte span shifted right by 2. For example,
    /// begin 0x1000 and end 0x100C give 3.
    /// </summary>
    internal static unsafe uint BstrVectorSize(std.ow* vector) => (uint)((*(int*)((nint)vector + 4) - *(int*)vector) >> 2);

    /// <summary>
    /// Appends a copy of _Val. When _Val points into this vector's own storage, the growth step can
    /// move the buffer, so the element is located again afterwards.
    /// </summary>
    internal static unsafe void BstrVectorPushBack(std.ow* vector, ATL.CComBSTR* _Val)
    {
        uint end = (uint)*(int*)((nint)vector + 4);
        // Inside means begin <= _Val < end.
        bool insideVector = !((nuint)_Val >= end) && !((uint)*(int*)vector > (nuint)_Val);
        if (insideVector)
        {
            // Saves the element index, not the address, before mar may reallocate. For example,
            // begin 0x2000 and _Val 0x2008 give index 2, which is re-read as new begin + 8.
            nint offset = ((nint)_Val - *(int*)vector) >> 2;
            // Grows by one only when end has reached the capacity end at offset 8.
            if ((int)end == *(int*)((nint)vector + 8))
            {
                mar(vector, 1u);
            }

            ATL.CComBSTR* source = (ATL.CComBSTR*)(offset * 4 + *(int*)vector);
            ATL.CComBSTR* lastElement = (ATL.CComBSTR*)*(int*)((nint)vector + 4);
            bool constructed = false;
            try
            {
                if (lastElement != null)
                {
                    // Copy-constructs into the raw slot at the current end. The end moves forward
                    // only after the copy succeeds.
                    ndc(lastElement, source);
                }

                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    // This delete overload has an empty body, so a throwing copy leaves the slot
                    // unfilled and end unchanged.
                    delete((void*)lastElement, (void*)lastElement);
                }
            }

            *(int*)((nint)vector + 4) += 4;
        }
        else
        {
            // _Val lies outside the buffer, so it stays valid if mar reallocates.
            if ((int)end == *(int*)((nint)vector + 8))
            {
                mar(vector, 1u);
            }

            ATL.CComBSTR* lastElement = (ATL.CComBSTR*)*(int*)((nint)vector + 4);
            bool constructed = false;
            try
            {
                if (lastElement != null)
                {
                    ndc(lastElement, _Val);
                }

                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    delete((void*)lastElement, (void*)lastElement);
                }
            }

            *(int*)((nint)vector + 4) += 4;
        }
    }

    /// <summary>
    /// These overloads set the stored pointer to zero and return the object.
    /// </summary>
    internal static unsafe ATL.md* ClearPointer(ATL.md* pointer)
    {
        *(int*)pointer = 0;
        return pointer;
    }

    internal static unsafe ATL.lt* ClearPointer(ATL.lt* pointer)
    {
        *(int*)pointer = 0;
        return pointer;
    }

    internal static unsafe std.fq* VectorBegin(std.ng* vector, std.fq* result)
    {
        *(int*)result = *(int*)vector;
        return result;
    }

    internal static unsafe std.fq* VectorEnd(std.ng* vector, std.fq* result)
    {
        *(int*)result = *(int*)((nint)vector + 4);
        return result;
    }
}
