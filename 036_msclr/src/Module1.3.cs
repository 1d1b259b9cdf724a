/*
 * Native helpers that work on C++ and COM objects through raw pointers and fixed byte offsets.
 * Holders keep a single interface pointer in their first word. The checked getters raise a COM
 * error through _com_issue_error when that word is null, the Raw getters return it unchecked, and
 * the Empty, Present and Has tests read the same word. Vector-style ranges keep begin at +12 and
 * end at +16, so counts, indexed access and iterator construction all come from that span, and bad
 * positions go to _invalid_parameter_noinfo. The _bstr_t builders allocate a 12-byte block, free
 * it in a finally if setup throws, then store it or null into the target. The two flag updaters
 * and the client-count pair make their field accesses while holding a critical section stored 4
 * bytes into their host object.
 */
using System.Runtime.InteropServices;

internal partial class Module1
{
    /// <summary>
    /// Recomputes the flag bytes at +125 and +126 under the lock. Mode 0 clears both.
    /// InvalidationModeAllIterators sets +125 to fgj's result for the iterator stored at +116 and
    /// the one passed in. Any other mode clears only +125.
    /// </summary>
    internal static unsafe void UpdateInvalidationFlags(InvalidationHost* host, EInvalidationMode mode, void* iterator)
    {
        // The critical section starts 4 bytes into the host, and the same address goes to both
        // EnterCriticalSection and LeaveCriticalSection, so every byte write below happens while
        // it is held.
        InvalidationHost* lockSection = (InvalidationHost*)((byte*)host + 4);
        EnterCriticalSection((_RTL_CRITICAL_SECTION*)lockSection);
        if (mode == 0)
        {
            *((byte*)host + 126) = 0;
            *((byte*)host + 125) = 0;
        }
        else if (mode == EInvalidationMode.InvalidationModeAllIterators)
        {
            *(bool*)((byte*)host + 125) = fgj((std.dz.const_iterator*)((byte*)host + 116), (std.dz.const_iterator*)iterator);
        }
        else
        {
            *((byte*)host + 125) = 0;
        }
        LeaveCriticalSection((_RTL_CRITICAL_SECTION*)lockSection);
    }

    internal static unsafe void SwapBytes(sbyte* left, sbyte* right)
    {
        // Swapping a byte with itself would change nothing, so this check only skips redundant
        // writes.
        if ((long)left != (long)right)
        {
            sbyte b = *left;
            *left = *right;
            *right = b;
        }
    }

    /// <summary>
    /// Builds a two-word iterator in result. The first word is copied from range's first word and
    /// the second is the begin pointer at +12.
    /// </summary>
    internal static unsafe std.ur* CopyRangeFront(std.qq* range, std.ur* result)
    {
        SNotificationImpl* first = *(SNotificationImpl**)((byte*)range + 12);
        *(int*)result = 0;
        // The addresses are compared as unsigned values; a begin above the end pointer at +16 is
        // reported, and if _invalid_parameter_noinfo returns, the copy still goes ahead.
        if ((uint)first > *(uint*)((byte*)range + 16))
        {
            _invalid_parameter_noinfo();
        }
        *(int*)result = *(int*)range;
        *(SNotificationImpl**)((byte*)result + 4) = first;
        return result;
    }

    /// <summary>
    /// Mirror of CopyRangeFront that positions the iterator at the end pointer at +16, with the
    /// same begin-not-above-end check.
    /// </summary>
    internal static unsafe std.ur* CopyRangeBack(std.qq* range, std.ur* result)
    {
        SNotificationImpl* last = *(SNotificationImpl**)((byte*)range + 16);
        *(int*)result = 0;
        if (*(uint*)((byte*)range + 12) > (uint)last)
        {
            _invalid_parameter_noinfo();
        }
        *(int*)result = *(int*)range;
        *(SNotificationImpl**)((byte*)result + 4) = last;
        return result;
    }

    internal static unsafe uint GetRangeElementCount(std.qq* range)
    {
        // Elements are 32 bytes, so the byte span from begin (+12) to end (+16) is shifted right
        // by 5. For example, begin 0x1000 and end 0x1060 give 96 bytes, which is 3 elements.
        return (uint)((*(int*)((byte*)range + 16) - *(int*)((byte*)range + 12)) >> 5);
    }

    /// <summary>
    /// Zeroing the first word makes the handle read as empty; the same pointer is returned for
    /// chaining.
    /// </summary>
    internal static unsafe NativeHandle* ResetResult(NativeHandle* handle)
    {
        *(int*)handle = 0;
        return handle;
    }

    /// <summary>
    /// Builds the block behind a _bstr_t from a narrow string: the +4 field starts null, the +8
    /// reference count starts at 1, and the +0 field takes jqr's result for source.
    /// </summary>
    internal static unsafe _bstr_t* InitBstrFromNarrow(_bstr_t* target, sbyte* source)
    {
        _bstr_t.Data_t* data = (_bstr_t.Data_t*)@new(12u);
        bool constructed = false;
        _bstr_t.Data_t* result;
        try
        {
            // A null block from @new is not reported here; it reaches the null-result check after
            // the finally.
            if (data != null)
            {
                *(int*)((byte*)data + 4) = 0;
                *(int*)((byte*)data + 8) = 1;
                *(int*)data = jqr(source);
                result = data;
            }
            else
            {
                result = null;
            }
            // constructed becomes true only after every step in the try has finished. If anything
            // throws first, the finally deletes the block and the exception keeps propagating.
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete(data);
            }
        }
        *(_bstr_t.Data_t**)target = result;
        // A null block raises a fixed COM error, but target has already been written with null by
        // then.
        if (result == null)
        {
            _com_issue_error(-2147024882);
        }
        return target;
    }

    /// <summary>
    /// Same construction as InitBstrFromNarrow, except that the +0 field gets a new system string
    /// copied from the wide source.
    /// </summary>
    internal static unsafe _bstr_t* InitBstrFromWide(_bstr_t* target, char* source)
    {
        _bstr_t.Data_t* data = (_bstr_t.Data_t*)@new(12u);
        bool constructed = false;
        _bstr_t.Data_t* result;
        try
        {
            if (data != null)
            {
                *(int*)((byte*)data + 4) = 0;
                *(int*)((byte*)data + 8) = 1;
                char* ptr = SysAllocString(source);
                *(char**)data = ptr;
                // A null copy is an error only when source was non-null, because copying a null
                // source yields null. The error is raised inside the try, so the finally frees the
                // block.
                if (ptr == null && source != null)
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
                delete(data);
            }
        }
        *(_bstr_t.Data_t**)target = result;
        if (result == null)
        {
            _com_issue_error(-2147024882);
        }
        return target;
    }

    /// <summary>
    /// Wraps an existing wide string in a new _bstr_t block, either copying it or storing the given
    /// pointer itself.
    /// </summary>
    internal static unsafe _bstr_t* InitBstrFromWideCopy(_bstr_t* target, char* bstr, [MarshalAs(UnmanagedType.U1)] bool fCopy)
    {
        _bstr_t.Data_t* data = (_bstr_t.Data_t*)@new(12u);
        bool constructed = false;
        _bstr_t.Data_t* result;
        try
        {
            if (data != null)
            {
                *(int*)((byte*)data + 4) = 0;
                *(int*)((byte*)data + 8) = 1;
                // With fCopy set, the copy uses the stored byte length of bstr instead of scanning
                // for a terminator, so embedded nulls and odd byte lengths are kept. Without
                // fCopy, or when bstr is null, the block holds bstr as given, so a null bstr
                // yields a block holding null with no error.
                if (fCopy && bstr != null)
                {
                    char* ptr = SysAllocStringByteLen((sbyte*)bstr, SysStringByteLen(bstr));
                    *(char**)data = ptr;
                    if (ptr == null)
                    {
                        _com_issue_error(-2147024882);
                    }
                }
                else
                {
                    *(char**)data = bstr;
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
                delete(data);
            }
        }
        *(_bstr_t.Data_t**)target = result;
        if (result == null)
        {
            _com_issue_error(-2147024882);
        }
        return target;
    }

    /// <summary>
    /// Each ReleaseSlot wrapper only reinterprets its slot as the type its callee takes. The pairs
    /// Gz/Ha, Hj/Hl, Hk/Iz, Hm/Ho, Hq/Ht, Jj/Jk, Jo/Jp, Jv/Jw, Jy/Jz and Ka/Kb share a callee, so
    /// those slot types go through identical release code.
    /// </summary>
    internal static unsafe void ReleaseSlotGk(ATL.gk* slot)
    {
        jjn((ElementBase*)slot);
    }

    internal static unsafe void ReleaseSlotGn(ATL.gn* slot)
    {
        jln((ATL.lx*)slot);
    }

    internal static unsafe void ReleaseSlotGo(ATL.go* slot)
    {
        jlt((ATL.lz*)slot);
    }

    internal static unsafe void ReleaseSlotGp(ATL.gp* slot)
    {
        jlw((ATL.ma*)slot);
    }

    internal static unsafe void ReleaseSlotGq(ATL.gq* slot)
    {
        jmf((ATL.mc*)slot);
    }

    internal static unsafe void ReleaseSlotGr(ATL.gr* slot)
    {
        jmk((ATL.md*)slot);
    }

    internal static unsafe void ReleaseSlotGs(ATL.gs* slot)
    {
        jmp((ATL.mf*)slot);
    }

    internal static unsafe void ReleaseSlotGt(ATL.gt* slot)
    {
        jmu((ATL.mh*)slot);
    }

    internal static unsafe void ReleaseSlotGu(ATL.gu* slot)
    {
        jmz((ATL.mj*)slot);
    }

    internal static unsafe void ReleaseSlotGz(ATL.gz* slot)
    {
        jnq((ATL.mv*)slot);
    }

    internal static unsafe void ReleaseSlotHa(ATL.ha* slot)
    {
        jnq((ATL.mv*)slot);
    }

    internal static unsafe void ReleaseSlotHh(ATL.hh* slot)
    {
        jny((ATL.na*)slot);
    }

    internal static unsafe void ReleaseSlotHj(ATL.hj* slot)
    {
        joj((ATL.ne*)slot);
    }

    internal static unsafe void ReleaseSlotHk(ATL.hk* slot)
    {
        joo((ATL.ni*)slot);
    }

    internal static unsafe void ReleaseSlotHl(ATL.hl* slot)
    {
        joj((ATL.ne*)slot);
    }

    internal static unsafe void ReleaseSlotHm(ATL.hm* slot)
    {
        jov((ATL.nk*)slot);
    }

    internal static unsafe void ReleaseSlotHn(ATL.hn* slot)
    {
        jjo((ATL.mn*)slot);
    }

    internal static unsafe void ReleaseSlotHo(ATL.ho* slot)
    {
        jov((ATL.nk*)slot);
    }

    internal static unsafe void ReleaseSlotHq(ATL.hq* slot)
    {
        jpa((ATL.nm*)slot);
    }

    internal static unsafe void ReleaseSlotHt(ATL.ht* slot)
    {
        jpa((ATL.nm*)slot);
    }

    internal static unsafe void ReleaseSlotIb(ATL.ib* slot)
    {
        jka((ATL.nw*)slot);
    }

    internal static unsafe void ReleaseSlotIz(ATL.iz* slot)
    {
        joo((ATL.ni*)slot);
    }

    internal static unsafe void ReleaseSlotJi(ATL.ji* slot)
    {
        jkc((ATL.of*)slot);
    }

    internal static unsafe void ReleaseSlotJj(ATL.jj* slot)
    {
        jph((ATL.ob*)slot);
    }

    internal static unsafe void ReleaseSlotJk(ATL.jk* slot)
    {
        jph((ATL.ob*)slot);
    }

    internal static unsafe void ReleaseSlotJo(ATL.jo* slot)
    {
        jpp((ATL.pn*)slot);
    }

    internal static unsafe void ReleaseSlotJp(ATL.jp* slot)
    {
        jpp((ATL.pn*)slot);
    }

    internal static unsafe void ReleaseSlotJu(ATL.ju* slot)
    {
        jkh((ATL.pt*)slot);
    }

    internal static unsafe void ReleaseSlotJv(ATL.jv* slot)
    {
        jpw((ATL.pw*)slot);
    }

    internal static unsafe void ReleaseSlotJw(ATL.jw* slot)
    {
        jpw((ATL.pw*)slot);
    }

    internal static unsafe void ReleaseSlotJx(ATL.jx* slot)
    {
        jqa((ATL.px*)slot);
    }

    internal static unsafe void ReleaseSlotJy(ATL.jy* slot)
    {
        jqe((ATL.py*)slot);
    }

    internal static unsafe void ReleaseSlotJz(ATL.jz* slot)
    {
        jqe((ATL.py*)slot);
    }

    internal static unsafe void ReleaseSlotKa(ATL.ka* slot)
    {
        jqj((ATL.qa*)slot);
    }

    internal static unsafe void ReleaseSlotKb(ATL.kb* slot)
    {
        jqj((ATL.qa*)slot);
    }

    internal static unsafe void ReleaseSurveyOptionsSlot(DP_BUILDER.DETAIL.DpPPSurveyOptions* options)
    {
        // The slot sits 12 bytes into the options object and is released through the same call as
        // ReleaseSlotIb.
        ATL.ib* slot = (ATL.ib*)((byte*)options + 12);
        jka((ATL.nw*)slot);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsSurveyShownOnOpen(DP_BUILDER.DETAIL.ShowSurveyOnOpenStudy_Config* config)
    {
        // Any nonzero first byte counts as true, not only 1.
        return *(byte*)config != 0;
    }

    /// <summary>
    /// Stores ipHost in the word at +4; nothing here calls into it.
    /// </summary>
    internal static unsafe void SetDummyHost(CRenterixSCStudyContext.CPEIDummyEmbObj* dummy, void* ipHost)
    {
        *(void**)((byte*)dummy + 4) = ipHost;
    }

    /// <summary>
    /// This method, NoOpRelease and NoOpLock have empty bodies, and the getters below return
    /// constants, so none of these calls change the dummy object's state.
    /// </summary>
    internal static unsafe void NoOpAddRef(CRenterixSCStudyContext.CPEIDummyEmbObj* dummy)
    {
    }

    internal static unsafe void NoOpRelease(CRenterixSCStudyContext.CPEIDummyEmbObj* dummy)
    {
    }

    internal static unsafe void NoOpLock(CRenterixSCStudyContext.CPEIDummyEmbObj* dummy)
    {
    }

    /// <summary>
    /// Always 0 whatever dummy holds; GetDummyOne and GetDummyOneAlt likewise always return 1.
    /// </summary>
    internal static unsafe int GetDummyZero(CRenterixSCStudyContext.CPEIDummyEmbObj* dummy)
    {
        return 0;
    }

    internal static unsafe uint GetDummyOne(CRenterixSCStudyContext.CPEIDummyEmbObj* dummy)
    {
        return 1u;
    }

    internal static unsafe uint GetDummyOneAlt(CRenterixSCStudyContext.CPEIDummyEmbObj* dummy)
    {
        return 1u;
    }

    internal static unsafe void RegisterExitHandlerA()
    {
        // Queues fwc for the runtime's exit-time callbacks through _atexit_m; RegisterExitHandlerB
        // does the same for fwg.
        _atexit_m((delegate*<void>)(&fwc));
    }

    internal static unsafe void RegisterExitHandlerB()
    {
        _atexit_m((delegate*<void>)(&fwg));
    }

    /// <summary>
    /// Ordinal comparison of two null-terminated wide strings. It returns 1 when A's first
    /// differing unit is larger, -1 when it is smaller, and 0 when both end together. For example,
    /// "ab" vs "ac" gives -1 at index 1, and "ab" vs "a" gives 1 because B's terminator 0 is
    /// smaller.
    /// </summary>
    internal static unsafe int CompareWideStrings(char* pszA, char* pszB)
    {
        // Units are read as signed 16-bit values, so code units from 0x8000 upward compare below
        // plain ASCII.
        short charA = *(short*)pszA;
        short charB = *(short*)pszB;
        int index = 0;
        if (charA >= charB)
        {
            do
            {
                if (charA > charB)
                {
                    return 1;
                }
                // Reaching here means the two units are equal, so a zero in A is also a zero in B
                // and both strings ended at the same place.
                if (charA == 0)
                {
                    return 0;
                }
                index++;
                charA = ((short*)pszA)[index];
                charB = ((short*)pszB)[index];
            }
            while (charA >= charB);
        }
        // Reached when the loop condition fails, which means A's current unit is smaller.
        return -1;
    }

    /// <summary>
    /// Orders two GUIDs byte by byte as unsigned bytes. It returns true only when left's first
    /// differing byte is smaller, and false when that byte is larger or all 16 bytes match. For
    /// example, a left starting 01 against a right starting 02 gives true, and identical GUIDs give
    /// false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AreGuidsEqual(_GUID* left, _GUID* right)
    {
        byte leftByte = *(byte*)left;
        byte rightByte = *(byte*)right;
        uint remaining = 16u;
        int index = 0;
        if (leftByte >= rightByte)
        {
            do
            {
                // remaining counts the bytes not yet checked. Once the 16th byte has matched,
                // remaining is 1, so full equality yields false.
                if (leftByte > rightByte || remaining == 1u)
                {
                    return false;
                }
                remaining -= 1u;
                index++;
                leftByte = ((byte*)left)[index];
                rightByte = ((byte*)right)[index];
            }
            while (leftByte >= rightByte);
        }
        return true;
    }

    internal static unsafe int GetFailureHResult(CRenterixSCStudyContext* context)
    {
        // Always reports failure with a fixed negative HRESULT, whatever the context holds;
        // GetFailureHResultAlt returns the same value.
        return -2147467259;
    }

    internal static unsafe int SetPriority(CRenterixSCStudyContext* context, uint inPriority)
    {
        // Ignores inPriority and reports success with 0; AttachDisplayProtocol likewise ignores
        // its argument.
        return 0;
    }

    internal static unsafe int GetFailureHResultAlt(CRenterixSCStudyContext* context)
    {
        return -2147467259;
    }

    internal static unsafe int AttachDisplayProtocol(CRenterixSCStudyContext* context, IRenterixDPDisplayProtocol* ipDisplayProtocol)
    {
        return 0;
    }

    internal static unsafe int FindDisplayProtocolFromManager(CRenterixSCStudyContext* context, tagValvaRenDisplayProtocolFamilyId iDPFId, IRenterixDPDisplayProtocol** oppDP)
    {
        // The manager pointer is read 1052 bytes past context as passed, but fyk receives the
        // address 4 bytes below context. FindDisplayProtocolFromOtherManager makes the same -4
        // adjustment but supplies the caller's manager.
        IMcKDPFManager* manager = *(IMcKDPFManager**)((byte*)context + 1052);
        return fyk((CRenterixSCStudyContext*)((byte*)context - 4), iDPFId, oppDP, manager);
    }

    internal static unsafe int FindDisplayProtocolFromOtherManager(CRenterixSCStudyContext* context, IMcKDPFManager* piOtherUserDPFManager, tagValvaRenDisplayProtocolFamilyId iDPFId, IRenterixDPDisplayProtocol** oppDP)
    {
        return fyk((CRenterixSCStudyContext*)((byte*)context - 4), iDPFId, oppDP, piOtherUserDPFManager);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsResultEmpty(NativeHandle* handle, int nil)
    {
        // Only a nil of 0 is accepted; any other value raises a COM error. The result is true when
        // the first word is nonzero, and IsHandleEmpty behaves the same way for OwnedPointer.
        if (nil != 0)
        {
            _com_issue_error(-2147467261);
        }
        return *(int*)handle != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsHandleEmpty(OwnedPointer* pointer, int nil)
    {
        if (nil != 0)
        {
            _com_issue_error(-2147467261);
        }
        return *(int*)pointer != 0;
    }

    internal static unsafe void ReleaseStageArrayOwner(StageArrayOwner* owner)
    {
        gcz(owner);
    }

    /// <summary>
    /// Fills a count/pointer pair, nSize at +0 and the array pointer at +4. Neither value is
    /// validated and the array itself is not copied.
    /// </summary>
    internal static unsafe StageArray* InitStageArray(StageArray* array, uint nSize, IRenterixDPStage** pArray)
    {
        *(int*)array = (int)nSize;
        *(IRenterixDPStage***)((byte*)array + 4) = pArray;
        return array;
    }

    internal static unsafe void ReleaseStageArray(StageArray* array)
    {
        gda(array);
    }

    internal static unsafe IRenterixDPStage** GetStageAt(StageArray* array, uint i)
    {
        // The arithmetic steps in pointer-sized units, so i selects the i-th entry. i is not
        // compared with the count at +0, so callers must keep it below nSize.
        return *(IRenterixDPStage***)((byte*)array + 4) + i;
    }

    internal static unsafe void ReleaseOwnedStudyArray(OwnedStudyArray* array)
    {
        gdb(array);
    }

    internal static unsafe IMcKDPFManager* GetOwnerManager(OwnerHandle* handle)
    {
        // Null-checked accessor that raises a COM error instead of returning null. GetStudyHandle,
        // GetSalUser, GetProtocolFamily, GetDisplayProtocol, GetExplicitObject, GetEnumX,
        // GetObjectRef, GetServer, GetSalStudy and GetBookmark follow the same pattern.
        IMcKDPFManager* manager = *(IMcKDPFManager**)handle;
        if (manager == null)
        {
            _com_issue_error(-2147467261);
        }
        return manager;
    }

    internal static unsafe IMcKDOStudy* GetStudyHandleRaw(StudyHandle* handle)
    {
        return *(IMcKDOStudy**)handle;
    }

    internal static unsafe IMcKDOStudy* GetStudyHandle(StudyHandle* handle)
    {
        IMcKDOStudy* study = *(IMcKDOStudy**)handle;
        if (study == null)
        {
            _com_issue_error(-2147467261);
        }
        return study;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsStudyHandleEmpty(StudyHandle* handle, int nil)
    {
        if (nil != 0)
        {
            _com_issue_error(-2147467261);
        }
        // The Empty and Present pairs accept only nil 0. Empty tests the stored word for zero and
        // Present tests it for nonzero, so exactly one of them is true for any handle.
        return *(int*)handle == 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsStudyHandlePresent(StudyHandle* handle, int nil)
    {
        if (nil != 0)
        {
            _com_issue_error(-2147467261);
        }
        return *(int*)handle != 0;
    }

    internal static unsafe IMcKEXDOStudyByID* GetServerLinkByIdRaw(ServerLinkHolder* holder)
    {
        return *(IMcKEXDOStudyByID**)holder;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsWideStringMatch(ATL.aaw* str1, char* psz2)
    {
        // psz2 first goes to jks with the bound 2147483647, and a zero result passes a fixed code
        // to jkq. After that, the match is an exact, case-sensitive comparison of the string
        // pointer stored at +0 of str1 against psz2.
        if (jks(psz2, 2147483647u) == 0)
        {
            jkq(-2147467259);
        }
        return CompareWideStrings(*(char**)str1, psz2) == 0;
    }

    internal static unsafe IValvaRenSalSingleUserProxy* GetSalUser(SalUserHolder* holder)
    {
        IValvaRenSalSingleUserProxy* user = *(IValvaRenSalSingleUserProxy**)holder;
        if (user == null)
        {
            _com_issue_error(-2147467261);
        }
        return user;
    }

    internal static unsafe IMcKDPFDisplayProtocolFamily* GetProtocolFamilyRaw(ProtocolFamilyHolder* holder)
    {
        return *(IMcKDPFDisplayProtocolFamily**)holder;
    }

    internal static unsafe IMcKDPFDisplayProtocolFamily* GetProtocolFamily(ProtocolFamilyHolder* holder)
    {
        IMcKDPFDisplayProtocolFamily* family = *(IMcKDPFDisplayProtocolFamily**)holder;
        if (family == null)
        {
            _com_issue_error(-2147467261);
        }
        return family;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasProtocolFamily(ProtocolFamilyHolder* holder)
    {
        // Unlike IsProtocolFamilyEmpty, this takes no nil argument, and true means a pointer is
        // stored.
        return *(int*)holder != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsProtocolFamilyEmpty(ProtocolFamilyHolder* holder, int nil)
    {
        if (nil != 0)
        {
            _com_issue_error(-2147467261);
        }
        return *(int*)holder == 0;
    }

    internal static unsafe ATL.su* AssignSafeCriticalSection(ATL.su* target, ATL.gi* p)
    {
        // When p is non-null, jiy receives the address 4 bytes into p before p is stored at +0 of
        // target. A null p is stored directly.
        if (p != null)
        {
            jiy((ATL.CComSafeDeleteCriticalSection*)((byte*)p + 4));
        }
        *(ATL.gi**)target = p;
        return target;
    }

    /// <summary>
    /// Same count/pointer layout as InitStageArray, used for study pointers.
    /// </summary>
    internal static unsafe StudyArray* InitStudyArray(StudyArray* array, uint nSize, IMcKDOStudy** pArray)
    {
        *(int*)array = (int)nSize;
        *(IMcKDOStudy***)((byte*)array + 4) = pArray;
        return array;
    }

    internal static unsafe void ReleaseStudyArray(StudyArray* array)
    {
        gdk(array);
    }

    internal static unsafe IMcKDPFAnchorApplicability* GetAnchorApplicabilityRaw(AnchorApplicabilityHolder* holder)
    {
        return *(IMcKDPFAnchorApplicability**)holder;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasAnchorApplicability(AnchorApplicabilityHolder* holder)
    {
        return *(int*)holder != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsAnchorApplicabilityEmpty(AnchorApplicabilityHolder* holder, int nil)
    {
        if (nil != 0)
        {
            _com_issue_error(-2147467261);
        }
        return *(int*)holder == 0;
    }

    internal static unsafe DisplayProtocolHolder* ClearDisplayProtocolHolder(DisplayProtocolHolder* holder)
    {
        *(int*)holder = 0;
        return holder;
    }

    internal static unsafe IRenterixDPDisplayProtocol* GetDisplayProtocolRaw(DisplayProtocolHolder* holder)
    {
        return *(IRenterixDPDisplayProtocol**)holder;
    }

    internal static unsafe IRenterixDPDisplayProtocol* GetDisplayProtocol(DisplayProtocolHolder* holder)
    {
        IRenterixDPDisplayProtocol* protocol = *(IRenterixDPDisplayProtocol**)holder;
        if (protocol == null)
        {
            _com_issue_error(-2147467261);
        }
        return protocol;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsDisplayProtocolEmpty(DisplayProtocolHolder* holder, int nil)
    {
        if (nil != 0)
        {
            _com_issue_error(-2147467261);
        }
        return *(int*)holder == 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsDisplayProtocolPresent(DisplayProtocolHolder* holder, int nil)
    {
        if (nil != 0)
        {
            _com_issue_error(-2147467261);
        }
        return *(int*)holder != 0;
    }

    internal static unsafe uint GetElementCount(std.abi* vector)
    {
        // Elements are 4 bytes between begin (+12) and end (+16), so a span of 0x20 bytes gives 8.
        return (uint)((*(int*)((byte*)vector + 16) - *(int*)((byte*)vector + 12)) >> 2);
    }

    internal static unsafe ATL.abh* GetElementAt(std.abi* vector, uint _Pos)
    {
        // A _Pos equal to the count is already out of range. A valid element is at begin plus
        // _Pos*4, so _Pos 3 lands 12 bytes past begin.
        if (_Pos >= (uint)((*(int*)((byte*)vector + 16) - *(int*)((byte*)vector + 12)) >> 2))
        {
            _invalid_parameter_noinfo();
        }
        return (ATL.abh*)(*(byte**)((byte*)vector + 12) + _Pos * 4u);
    }

    internal static unsafe FamilyInfoHolder* SetFamilyInfo(FamilyInfoHolder* holder, tagValvaRenDisplayProtocolFamilyInfo* iItem)
    {
        *(tagValvaRenDisplayProtocolFamilyInfo**)holder = iItem;
        return holder;
    }

    internal static unsafe void ReleaseFamilyInfo(FamilyInfoHolder* holder)
    {
        tagValvaRenDisplayProtocolFamilyInfo* info = *(tagValvaRenDisplayProtocolFamilyInfo**)holder;
        // A non-null pointer goes to izb and the slot is then zeroed, so a second call finds null
        // and skips izb.
        if (info != null)
        {
            izb(info);
        }
        *(int*)holder = 0;
    }

    /// <summary>
    /// Zeroes the holder word so it reads as empty until a pointer is stored.
    /// </summary>
    internal static unsafe ExplicitObjectHolder* ClearExplicitObjectHolder(ExplicitObjectHolder* holder)
    {
        *(int*)holder = 0;
        return holder;
    }

    internal static unsafe IRenterixEXObjectExplicit* GetExplicitObjectRaw(ExplicitObjectHolder* holder)
    {
        return *(IRenterixEXObjectExplicit**)holder;
    }

    internal static unsafe IRenterixEXObjectExplicit* GetExplicitObject(ExplicitObjectHolder* holder)
    {
        IRenterixEXObjectExplicit* explicitObject = *(IRenterixEXObjectExplicit**)holder;
        if (explicitObject == null)
        {
            _com_issue_error(-2147467261);
        }
        return explicitObject;
    }

    internal static unsafe IRenterixGEEnumX* GetEnumX(EnumXHolder* holder)
    {
        IRenterixGEEnumX* enumerator = *(IRenterixGEEnumX**)holder;
        if (enumerator == null)
        {
            _com_issue_error(-2147467261);
        }
        return enumerator;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsEnumXEmpty(EnumXHolder* holder, int nil)
    {
        if (nil != 0)
        {
            _com_issue_error(-2147467261);
        }
        return *(int*)holder == 0;
    }

    internal static unsafe void ReleaseDisplayAreaBuffer(DisplayAreaBuffer* buffer)
    {
        gdo(buffer);
    }

    internal static unsafe IMcKDPObjectRef* GetObjectRef(ObjectRefHolder* holder)
    {
        IMcKDPObjectRef* objectRef = *(IMcKDPObjectRef**)holder;
        if (objectRef == null)
        {
            _com_issue_error(-2147467261);
        }
        return objectRef;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsObjectRefEmpty(ObjectRefHolder* holder, int nil)
    {
        if (nil != 0)
        {
            _com_issue_error(-2147467261);
        }
        return *(int*)holder == 0;
    }

    internal static unsafe IValvaRenSalServer* GetServer(ServerHolder* holder)
    {
        IValvaRenSalServer* server = *(IValvaRenSalServer**)holder;
        if (server == null)
        {
            _com_issue_error(-2147467261);
        }
        return server;
    }

    internal static unsafe IValvaRenSalStudy* GetSalStudy(SalStudyHolder* holder)
    {
        IValvaRenSalStudy* study = *(IValvaRenSalStudy**)holder;
        if (study == null)
        {
            _com_issue_error(-2147467261);
        }
        return study;
    }

    internal static unsafe IValvaRenBookmark* GetBookmark(BookmarkHolder* holder)
    {
        IValvaRenBookmark* bookmark = *(IValvaRenBookmark**)holder;
        if (bookmark == null)
        {
            _com_issue_error(-2147467261);
        }
        return bookmark;
    }

    internal static unsafe void ReleaseRdBuffer(std.rd* buffer)
    {
        // Deletes the block whose pointer is the first field; the field itself is left holding the
        // old address.
        delete(*(void**)buffer);
    }

    internal static unsafe void ReleaseRfBuffer(std.rf* buffer)
    {
        delete(*(void**)buffer);
    }

    internal static unsafe void ReleaseAceBuffer(std.ace* buffer)
    {
        delete(*(void**)buffer);
    }

    /// <summary>
    /// Resets a container that keeps an allocator at +8 and three pointer words at +12, +16 and
    /// +20. If begin is set, gib runs over [begin, end) and the block at begin is deleted. All
    /// three words are zeroed either way, leaving an empty container.
    /// </summary>
    internal static unsafe void ResetHpContainer(std.hp* container)
    {
        uint first = *(uint*)((byte*)container + 12);
        if (first != 0u)
        {
            // The tag is an empty value that only selects the gib overload.
            std._Nonscalar_ptr_iterator_tag tag = default(std._Nonscalar_ptr_iterator_tag);
            gib((DisplayAreaPack*)first, *(DisplayAreaPack**)((byte*)container + 16), (std.re*)((byte*)container + 8), tag);
            delete(*(void**)((byte*)container + 12));
        }
        *(int*)((byte*)container + 12) = 0;
        *(int*)((byte*)container + 16) = 0;
        *(int*)((byte*)container + 20) = 0;
    }

    internal static unsafe std.ro* InitAuxContainer(std.ro* container, std.acc* _Al)
    {
        void* memory = @new(4u);
        std._Aux_cont* auxiliary = (std._Aux_cont*)memory;
        std._Aux_cont* result;
        bool constructed = false;
        try
        {
            if (memory != null)
            {
                *(std.ro**)memory = container;
                result = auxiliary;
            }
            else
            {
                result = null;
            }
            constructed = true;
        }
        finally
        {
            // If anything in the try throws before constructed is set, the memory is handed back
            // to delete.
            if (!constructed)
            {
                delete(auxiliary, memory);
            }
        }
        *(std._Aux_cont**)container = result;
        return container;
    }

    internal static unsafe _GUID* GetNodeKey(std.so._Node* _Pnode)
    {
        // The GUID key starts 12 bytes into the node.
        return (_GUID*)((byte*)_Pnode + 12);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CompareGuidKeys(std.abb* comparer, _GUID* _Left, _GUID* _Right)
    {
        // Serves as the key ordering through AreGuidsEqual, which is true only when _Left sorts
        // before _Right. Equal keys therefore compare false in both directions, as an ordered set
        // needs.
        return AreGuidsEqual(_Left, _Right);
    }

    internal static unsafe void RemoveDisplayAreaRange(std.hp* container, DisplayAreaPack* _First, DisplayAreaPack* _Last)
    {
        std._Nonscalar_ptr_iterator_tag tag = default(std._Nonscalar_ptr_iterator_tag);
        // Runs gib over [_First, _Last) with the allocator at +8; the container's pointer words
        // are not changed here.
        gib(_First, _Last, (std.re*)((byte*)container + 8), tag);
    }

    internal static unsafe void FreeDisplayAreaPack(std.re* allocator, DisplayAreaPack* _Ptr, uint count)
    {
        // count is ignored and the whole block goes to a single delete; FreeElementBlock does the
        // same for ATL.abh blocks.
        delete(_Ptr);
    }

    internal static unsafe _GUID* GetGuidFromValue(std.uf* _Val)
    {
        // The value is its own key, so the pointer is only reinterpreted, with no offset.
        return (_GUID*)_Val;
    }

    internal static unsafe void FreeElementBlock(std.acd* allocator, ATL.abh* _Ptr, uint count)
    {
        delete(_Ptr);
    }

    internal static unsafe std.ep.const_iterator* AdvanceEpIterator(std.ep.const_iterator* iterator)
    {
        // Advances in place through gfa and returns the same iterator, like a prefix increment.
        gfa(iterator);
        return iterator;
    }

    internal static unsafe uint GetAchCount(ATL.ach* owner)
    {
        // The count comes from jjc applied to the int field 132 bytes into owner.
        return jjc((int*)((byte*)owner + 132));
    }

    internal static unsafe void ConstructElementAt(std.acc* allocator, ATL.ud* _Ptr, ATL.ud* _Val)
    {
        void* memory = _Ptr;
        bool constructed = false;
        try
        {
            // jlj constructs in place only when _Ptr is non-null. If it throws, the finally passes
            // the storage to delete and the exception keeps propagating.
            if (_Ptr != null)
            {
                jlj(_Ptr, _Val);
            }
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete(_Ptr, memory);
            }
        }
    }

    internal static void ThrowInvalidArgument()
    {
        // Hands jkq the same fixed code that the _bstr_t builders raise when allocation yields
        // null.
        jkq(-2147024882);
    }

    internal static unsafe void EnsureStringCapacity(ATL.abn* str, int nLength)
    {
        // The ATL string header sits 16 bytes before the character pointer, with the length at +4,
        // the allocated size at +8 and a share count at +12.
        ATL.CStringData* data = (ATL.CStringData*)(*(byte**)str - 16);
        int length = *(int*)((byte*)data + 4);
        // nLength is raised to at least the current length, so a smaller request never drops
        // existing characters.
        if (length > nLength)
        {
            nLength = length;
        }
        // A share count above 1 sends the request to gfh instead of the in-place growth below.
        if (*(int*)((byte*)data + 12) > 1)
        {
            gfh(str, nLength);
        }
        else
        {
            int allocated = *(int*)((byte*)data + 8);
            if (allocated < nLength)
            {
                // The size grows by 1024 when above 1024 and doubles otherwise, then takes nLength
                // if still short. For example, allocated 100 needing 150 gives 200, allocated 2000
                // needing 2100 gives 3024, and allocated 10 needing 50 gives 50.
                int nNewLength = allocated;
                if (nNewLength > 1024)
                {
                    nNewLength += 1024;
                }
                else
                {
                    nNewLength <<= 1;
                }
                if (nNewLength < nLength)
                {
                    nNewLength = nLength;
                }
                gfi(str, nNewLength);
            }
        }
    }

    /// <summary>
    /// Same locking and flag scheme as UpdateInvalidationFlags, except that in
    /// InvalidationModeAllIterators byte +125 becomes true when the iterator stored at +116 differs
    /// from the one passed in.
    /// </summary>
    internal static unsafe void UpdateSyncFlags(SyncHost* host, EInvalidationMode mode, void* iterator)
    {
        SyncHost* lockSection = (SyncHost*)((byte*)host + 4);
        EnterCriticalSection((_RTL_CRITICAL_SECTION*)lockSection);
        if (mode == 0)
        {
            *((byte*)host + 126) = 0;
            *((byte*)host + 125) = 0;
        }
        else if (mode == EInvalidationMode.InvalidationModeAllIterators)
        {
            *(bool*)((byte*)host + 125) = !AreFpIteratorsEqual((std.fp.fq*)((byte*)host + 116), (std.fp.fq*)iterator);
        }
        else
        {
            *((byte*)host + 125) = 0;
        }
        LeaveCriticalSection((_RTL_CRITICAL_SECTION*)lockSection);
    }

    /// <summary>
    /// Adds one to the 32-bit field at +28 between jis and jit calls on the CComCriticalSection at
    /// +4, and always returns 0.
    /// </summary>
    internal static unsafe int IncrementClientCount(ClientCounterHost* host)
    {
        ClientCounterHost* lockSection = (ClientCounterHost*)((byte*)host + 4);
        jis((ATL.CComCriticalSection*)lockSection);
        *(int*)((byte*)host + 28) = *(int*)((byte*)host + 28) + 1;
        jit((ATL.CComCriticalSection*)lockSection);
        return 0;
    }

    /// <summary>
    /// Copies the 32-bit field at +64 into *opnClients between the same jis and jit calls, and
    /// always returns 0.
    /// </summary>
    internal static unsafe int GetClientCount(ClientCounterHost* host, uint* opnClients)
    {
        ClientCounterHost* lockSection = (ClientCounterHost*)((byte*)host + 4);
        jis((ATL.CComCriticalSection*)lockSection);
        *(int*)opnClients = *(int*)((byte*)host + 64);
        jit((ATL.CComCriticalSection*)lockSection);
        return 0;
    }

    /// <summary>
    /// Zeroes handle before ghw stores p into it. A negative result raises a COM error carrying
    /// that code, except for one specific code that is let through with no error.
    /// </summary>
    internal static unsafe NativeHandle* AssignBookmarkResult(NativeHandle* handle, IValvaRenBookmark* p)
    {
        *(int*)handle = 0;
        int num = ghw(handle, p);
        if (num < 0 && num != -2147467262)
        {
            _com_issue_error(num);
        }
        return handle;
    }

    /// <summary>
    /// Copies 8-byte elements from [_First, _Last) to the range that ends at _Dest, last element
    /// first. A destination that overlaps the source at higher addresses is therefore read before
    /// it is overwritten. The return value is the new start: _Dest minus the span rounded down to 8
    /// bytes.
    /// </summary>
    internal static unsafe DisplayAreaPack* MoveDisplayAreaPacksBackward(DisplayAreaPack* _First, DisplayAreaPack* _Last, DisplayAreaPack* _Dest)
    {
        DisplayAreaPack* result = (DisplayAreaPack*)((byte*)_Dest - ((((byte*)_Last - (byte*)_First) >> 3) << 3));
        byte* source = (byte*)_Last;
        if (_First != _Last)
        {
            // For example, with _First 0x100, _Last 0x118 (three elements) and _Dest 0x140, offset
            // is 0x28, the first copy moves 0x110 to 0x138, and the result is 0x128.
            long offset = (byte*)_Dest - (byte*)_Last;
            do
            {
                source -= 8;
                *(int*)(source + offset) = *(int*)source;
                // Each element is an int at +0, copied directly, followed by an ATL.gv at +4 that
                // is assigned through jqq.
                byte* tail = source + 4;
                jqq((ATL.gv*)(tail + offset), (ATL.gv*)tail);
            }
            while (source != (byte*)_First);
        }
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AreFpIteratorsEqual(std.fp.fq* iterator, std.fp.fq* _Right)
    {
        uint container = *(uint*)iterator;
        // Both iterators must name the same nonzero container in their first word, otherwise
        // _invalid_parameter_noinfo is called. If that call returns, the positions at +4 are
        // compared anyway.
        if (container == 0u || container != *(uint*)_Right)
        {
            _invalid_parameter_noinfo();
        }
        return *(int*)((byte*)iterator + 4) == *(int*)((byte*)_Right + 4);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AreFpIteratorsNotEqual(std.fp.fq* iterator, std.fp.fq* _Right)
    {
        uint container = *(uint*)iterator;
        if (container == 0u || container != *(uint*)_Right)
        {
            _invalid_parameter_noinfo();
        }
        return *(int*)((byte*)iterator + 4) != *(int*)((byte*)_Right + 4);
    }

    internal static unsafe SNotificationImpl* GetRangeItemAt(std.qq* range, uint _Pos)
    {
        // Same 32-byte elements and span arithmetic as GetRangeElementCount, so _Pos 2 yields
        // begin + 64.
        if (_Pos >= (uint)((*(int*)((byte*)range + 16) - *(int*)((byte*)range + 12)) >> 5))
        {
            _invalid_parameter_noinfo();
        }
        return (SNotificationImpl*)(*(byte**)((byte*)range + 12) + _Pos * 32u);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AreGaIteratorsNotEqual(std.ga* iterator, std.ga* _Right)
    {
        uint container = *(uint*)iterator;
        // Same container check as AreFpIteratorsNotEqual, applied to the other iterator type.
        if (container == 0u || container != *(uint*)_Right)
        {
            _invalid_parameter_noinfo();
        }
        return *(int*)((byte*)iterator + 4) != *(int*)((byte*)_Right + 4);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsLessThanUint(std.ut* comparer, uint* _Left, uint* _Right)
    {
        // comparer is not used; values compare as unsigned, so 0xFFFFFFFF is the largest.
        return *_Left < *_Right;
    }

    internal static unsafe uint* GetSmNodeValue(std.sm._Node* _Pnode)
    {
        // The node's value starts 16 bytes in, compared with 12 for the GUID-keyed node in
        // GetNodeKey.
        return (uint*)((byte*)_Pnode + 16);
    }

    internal static unsafe uint* GetUeValue(std.ue* _Val)
    {
        return (uint*)_Val;
    }

    internal static unsafe std.en.const_iterator* AdvanceEnIterator(std.en.const_iterator* iterator)
    {
        // Advances in place through ghr and returns the same iterator for chaining.
        ghr(iterator);
        return iterator;
    }
}
