/*
 * Provides low-level helpers that work directly on native structures by fixed byte offsets,
 * storing every address as a 32-bit int. The helpers cover COM-style reference counts and
 * enumerator cursors, critical sections, Win32 heap, CRT and COM task memory, small buffers that
 * switch to the heap above a size limit, registry key wrappers and value writers, BSTR holders,
 * overflow-checked arithmetic and Win32-to-HRESULT conversion. Most methods take the structure as
 * their first pointer and mutate it in place. A buffer's Ensure method must run before its
 * FreeIfHeap method. InitializeModuleState is the only method that touches the shared static flag
 * bgw.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
unsafe internal partial class Module1
{
    internal static void FreeBstrField(DP_NAVIGATION.CompareStudyIdentity* e)
    {
        // The BSTR pointer lives at offset 4. It is zeroed after freeing so that a second call
        // passes null to SysFreeString instead of a stale pointer.
        int* field = (int*)((nint)(e) + 4);
        SysFreeString((char*)(*field));
        *field = 0;
    }
    internal static char* GetNullString2()
    {
        return null;
    }
    internal static void DisposeHi(CursorState* e)
    {
        return;
    }
    internal static int GetZeroCount(CursorState* e)
    {
        return 0;
    }
    /// <summary>
    /// A null pv is delegated to ibj. Otherwise a null ppv yields one error code. Any other call
    /// clears *ppv and returns a second error code, so it never hands out an interface.
    /// </summary>
    internal static int QueryInterfaceStub(void* pv, _GUID* riid, void** ppv)
    {
        int num;
        if (pv == null)
        {
            num = ibj(null, riid, ppv);
        }
        else if (ppv == null)
        {
            num = -2147467261;
        }
        else
        {
            *(int*)(ppv) = 0;
            num = -2147221232;
        }
        return num;
    }
    internal static void ReleaseHandleValue(msclr.interop.details.hp* e)
    {
        nrv((void*)(*(int*)(e)));
    }
    internal static uint AddRefCount(ATL.RefCountedRecord* e)
    {
        *(int*)((nint)(e) + 24) = *(int*)((nint)(e) + 24) + 1;
        return (uint)(*(int*)((nint)(e) + 24));
    }
    internal static int ResetIteratorPosition(ATL.ForwardIterator* e)
    {
        *(int*)((nint)(e) + 16) = *(int*)((nint)(e) + 8);
        return 0;
    }
    internal static void ResetEnumerator(ATL.EnumeratorRecord* e)
    {
        ich((ATL.ForwardIterator*)(e));
    }
    internal static int SkipElements(ATL.ForwardIterator* e, uint celt)
    {
        // Offset 16 holds the current position and offset 12 the end address. The remaining count
        // is their byte distance divided by 4, because elements are 4 bytes wide.
        int num2 = *(int*)((nint)(e) + 16);
        uint num4 = (uint)(*(int*)((nint)(e) + 12) - num2 >> 2);
        uint num3;
        // Clamps the request to what remains. For example, with current 100 and end 112 there are
        // 3 left, so celt 5 moves current to 112 and returns 1. Skipping exactly the remaining
        // count returns 0.
        if (celt <= num4)
        {
            num3 = celt;
        }
        else
        {
            num3 = num4;
        }
        uint num = num3;
        *(int*)((nint)(e) + 16) = (int)num * 4 + num2;
        return celt != num ? 1 : 0;
    }
    internal static uint IncrementUseCount(ATL.UseCountedRecord* e)
    {
        *(int*)((nint)(e) + 24) = *(int*)((nint)(e) + 24) + 1;
        return (uint)(*(int*)((nint)(e) + 24));
    }
    internal static int RewindCursor(ATL.CursorRecord* e)
    {
        *(int*)((nint)(e) + 16) = *(int*)((nint)(e) + 8);
        return 0;
    }
    internal static void RewindAdapter(ATL.CursorAdapter* e)
    {
        icv((ATL.CursorRecord*)(e));
    }
    internal static int SkipEightByteElements(ATL.CursorRecord* e, uint celt)
    {
        int num2 = *(int*)((nint)(e) + 16);
        // This is the same cursor logic as SkipElements, but for 8-byte elements, hence the shift
        // by 3 and the multiply by 8. With current 200, end 224 and celt 2, the cursor moves to
        // 216 and the method returns 0.
        uint num4 = (uint)(*(int*)((nint)(e) + 12) - num2 >> 3);
        uint num3;
        if (celt <= num4)
        {
            num3 = celt;
        }
        else
        {
            num3 = num4;
        }
        uint num = num3;
        *(int*)((nint)(e) + 16) = (int)num * 8 + num2;
        return celt != num ? 1 : 0;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool EnterSection(util.CCritSection* e, uint A_0)
    {
        // The critical section is embedded at offset 4 of the wrapper. It always reports true,
        // whatever A_0 holds.
        EnterCriticalSection((_RTL_CRITICAL_SECTION*)((nint)(e) + 4));
        return true;
    }
    internal static void LeaveSection(util.CCritSection* e)
    {
        LeaveCriticalSection((_RTL_CRITICAL_SECTION*)((nint)(e) + 4));
    }
    internal static void ResetLock(ATL.LockRecord* P_0)
    {
        return;
    }
    internal static ATL.LockRecord* ClearLock(ATL.LockRecord* e)
    {
        *(int*)e = 0;
        return e;
    }
    internal static void FinalizeObjectRoot(ATL.CComObjectRootBase* P_0)
    {
        return;
    }
    internal static void FinalizeCriticalSection(ATL.CComCriticalSection* P_0)
    {
        return;
    }
    internal static int InitializeCriticalSectionChecked(ATL.CComCriticalSection* e)
    {
        uint num2;
        uint num3;
        int num = 0;
        // A zero result from nrp is treated as failure. The method then converts the thread's last
        // Win32 error in the same way as ToHResult. Success returns 0.
        if (nrp((_RTL_CRITICAL_SECTION*)(e), 0u, 0u) == 0)
        {
            num2 = (uint)(GetLastError());
            if ((int)num2 <= 0)
            {
                num3 = num2;
            }
            else
            {
                num3 = num2 & 65535u | 2147942400u;
            }
            num = (int)(num3);
        }
        return num;
    }
    internal static uint AddUnsignedChecked(uint tLeft, uint tRight)
    {
        uint result = default;
        // Tests for room before adding so that the sum cannot wrap. For example, tLeft 0xFFFFFFF0
        // leaves room for 15, so tRight 0x20 goes to imh and leaves result at 0.
        if (4294967295u - tLeft >= tRight)
        {
            result = tLeft + tRight;
        }
        else
        {
            imh(-2147024362);
        }
        return result;
    }
    internal static void* AllocateFromHeap(ATL.CWin32Heap* e, uint nBytes)
    {
        // The heap handle is stored at offset 4. AllocateFromHeap, FreeToHeap and GetHeapBlockSize
        // all pass flags 0.
        return HeapAlloc((void*)(*(int*)((nint)(e) + 4)), 0u, nBytes);
    }
    internal static void FreeToHeap(ATL.CWin32Heap* e, void* p)
    {
        // Freeing null is skipped, so callers may release an empty slot without checking it first.
        if (p != null)
        {
            HeapFree((void*)(*(int*)((nint)(e) + 4)), 0u, p);
        }
        return;
    }
    internal static uint GetHeapBlockSize(ATL.CWin32Heap* e, void* p)
    {
        return HeapSize((void*)(*(int*)((nint)(e) + 4)), 0u, p);
    }
    internal static ATL.CNilStringData* InitNilStringData(ATL.CNilStringData* e)
    {
        *(int*)e = 0;
        *(int*)((nint)(e) + 12) = 2;
        *(int*)((nint)(e) + 4) = 0;
        *(int*)((nint)(e) + 8) = 0;
        *(short*)((nint)(e) + 16) = 0;
        *(short*)((nint)(e) + 18) = 0;
        return e;
    }
    internal static ATL.IAtlStringMgr* AsStringMgrInterface(ATL.CAtlStringMgr* e)
    {
        return (ATL.IAtlStringMgr*)(e);
    }
    internal static void InitializeModuleState()
    {
        // Calls ifp first and only then sets bgw, so bgw becomes true only after ifp has returned.
        ifp();
        bgw = true;
    }
    internal static _bstr_t.Data_t* AttachBstrData(_bstr_t.Data_t* e, char* bstr, [MarshalAs(UnmanagedType.U1)] bool fCopy)
    {
        *(int*)((nint)(e) + 4) = 0;
        *(int*)((nint)(e) + 8) = 1;
        // With fCopy set and a non-null input, makes a byte-exact copy using SysStringByteLen, so
        // embedded nulls and odd byte lengths survive. Otherwise the caller's pointer is stored as
        // is.
        if (fCopy && bstr != null)
        {
            char* value = SysAllocStringByteLen((sbyte*)(bstr), SysStringByteLen(bstr));
            *(int*)(e) = (int)(value);
            // If the copy fails, _com_issue_error is called. Should that call return, the record
            // falls back to holding the caller's original pointer.
            if (value == null)
            {
                _com_issue_error(-2147024882);
                *(int*)(e) = (int)(bstr);
            }
        }
        else
        {
            *(int*)(e) = (int)(bstr);
        }
        return e;
    }
    internal static ATL._ATL_CATMAP_ENTRY* GetNullCatMapEntry()
    {
        return null;
    }
    internal static int IsUnknownIid(_GUID* rguid1)
    {
        // Compares the GUID's four 32-bit words against fixed constants and returns 1 only when
        // all four match.
        return (*(int*)(rguid1) == 0 && *(int*)((nint)(rguid1) + 4) == 0 && *(int*)((nint)(rguid1) + 8) == 192 && *(int*)((nint)(rguid1) + 12) == 1174405120) ? 1 : 0;
    }
    internal static ATL.CExpansionVector* InitExpansionVector(ATL.CExpansionVector* e)
    {
        *(int*)((nint)(e) + 8) = 0;
        *(int*)((nint)(e) + 4) = 0;
        *(int*)e = 0;
        return e;
    }
    internal static int QueryRegObjectInterface(ATL.CRegObject* P_0, _GUID* A_0, void** A_1)
    {
        return -2147467263;
    }
    internal static uint AddRefRegObject(ATL.CRegObject* P_0)
    {
        return 1;
    }
    internal static uint ReleaseRegObject(ATL.CRegObject* P_0)
    {
        return 0;
    }
    internal static void ClearBufferPair(ATL.BufferPair* e)
    {
        FreeBufferPair(e);
    }
    internal static void FreeBufferPair(ATL.BufferPair* e)
    {
        // Offset 0 and offset 4 each hold a separately allocated array, and offset 8 holds the
        // count. Each array is freed and zeroed only if present. The strings the arrays point to
        // are not freed here.
        uint num = (uint)(*(int*)(e));
        if (num != 0)
        {
            free((void*)(num));
            *(int*)(e) = 0;
        }
        num = (uint)(*(int*)((nint)(e) + 4));
        if (num != 0)
        {
            free((void*)(num));
            *(int*)((nint)(e) + 4) = 0;
        }
        *(int*)((nint)(e) + 8) = 0;
        return;
    }
    internal static int CountRegObjectEntries(ATL.CRegObject* e)
    {
        // The expansion vector is embedded at offset 4 of the registry object.
        return igc((ATL.CExpansionVector*)((nint)(e) + 4));
    }
    internal static void CopyEscapingQuotes(char* lpDest, uint destSizeInChars, char* lp)
    {
        if (destSizeInChars != 0)
        {
            uint num = 0;
            // One slot is reserved for the terminator, so content may use at most destSizeInChars
            // - 1 characters. A size of 1 writes only the terminator, and a size of 0 writes
            // nothing.
            if (0 < destSizeInChars - 1)
            {
                do
                {
                    ushort num2 = *(ushort*)(lp);
                    if (num2 == 0)
                    {
                        break;
                    }
                    *(ushort*)(lpDest) = num2;
                    lpDest = (char*)((nint)(lpDest) + 2);
                    // Each apostrophe (character 39) is written twice, and the extra copy counts
                    // against the space. For example, with a size of 6 and input a'b, num runs 1,
                    // 2, 3, 4, producing a''b followed by a terminator.
                    if (*(ushort*)(lp) == 39)
                    {
                        num++;
                        // If the doubled apostrophe would not fit, only one copy is kept, so the
                        // output never overruns its space.
                        if (num < destSizeInChars - 1)
                        {
                            *(short*)(lpDest) = 39;
                            lpDest = (char*)((nint)(lpDest) + 2);
                        }
                    }
                    lp = (char*)((nint)(lp) + 2);
                    num++;
                }
                while (num < destSizeInChars - 1);
            }
            *(short*)(lpDest) = 0;
        }
        return;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool CopyWideStringSafe(char* dest, uint maxSize, char* src)
    {
        char* ptr;
        int num;
        // A null source counts as length 0. Otherwise the loop counts characters up to the
        // terminator.
        if (src == null)
        {
            num = 0;
        }
        else
        {
            ptr = src;
            if (*(short*)(src) != 0)
            {
                do
                {
                    ptr = (char*)((nint)(ptr) + 2);
                }
                while (*(short*)(ptr) != 0);
            }
            num = (int)((nint)(ptr) - (nint)(src) >> 1);
        }
        // maxSize is given in characters and is doubled into bytes. The copy includes the
        // terminator, so "hi" copies 6 bytes and needs maxSize of at least 3. The method returns
        // true only when memcpy_s reports 0.
        return memcpy_s((void*)(dest), maxSize << 1, (void*)(src), (uint)(num * 2 + 2)) == 0;
    }
    internal static void ReleaseStringHandle(ATL.StringHandle* e)
    {
        // Passes the stored value to nrv, then zeroes it so the holder reads as empty.
        nrv((void*)(*(int*)(e)));
        *(int*)(e) = 0;
    }
    internal static void NoOpCleanup(void* P_0, char** P_1)
    {
        return;
    }
    internal static int AppendKeyValue(ATL.BufferPair* e, char** key, char** val)
    {
        int* ptr = (int*)((nint)(e) + 8);
        // Grows the key array at offset 0 to count+1 four-byte slots. On failure the method
        // returns 0 and leaves the count unchanged.
        void* ptr2 = _recalloc((void*)(*(int*)(e)), (uint)(*ptr + 1), 4u);
        if (ptr2 == null)
        {
            return 0;
        }
        *(int*)(e) = (int)(ptr2);
        int* ptr3 = (int*)((nint)(e) + 4);
        // Grows the value array at offset 4 in the same way. If this fails after the key array
        // grew, the count still stays unchanged, so the next call resizes to the same size again.
        void* value = _recalloc((void*)(*ptr3), (uint)(*ptr + 1), 4u);
        if (value == null)
        {
            return 0;
        }
        *ptr3 = (int)(value);
        int num = *ptr;
        int num2 = num * 4;
        // The new slot index is the old count. For example, with count 2 the key goes to byte
        // offset 8 of the key array.
        void* ptr4 = (void*)(num2 + *(int*)(e));
        bool flag = false;
        try
        {
            if (ptr4 != null)
            {
                *(int*)(ptr4) = *(int*)(key);
            }
            flag = true;
        }
        finally
        {
            // The cleanup runs only if the store did not complete. NoOpCleanup has an empty body.
            if (!flag)
            {
                NoOpCleanup(ptr4, (char**)(*(int*)(e) + num * 4));
            }
        }
        void* ptr5 = (void*)(*ptr3 + num2);
        bool flag2 = false;
        try
        {
            if (ptr5 != null)
            {
                *(int*)(ptr5) = *(int*)(val);
            }
            flag2 = true;
        }
        finally
        {
            if (!flag2)
            {
                NoOpCleanup(ptr5, (char**)(*(int*)((nint)(e) + 4) + num * 4));
            }
        }
        *ptr = *ptr + 1;
        return 1;
    }
    internal static void FreeHeapBuffer(ATL.CharBuffer* e)
    {
        free((void*)(*(int*)(e)));
    }
    internal static void FreeBufferIfHeap(ATL.CharBuffer* e)
    {
        // Inline storage begins at offset 4. A pointer equal to that address means no heap block
        // exists, so only heap pointers reach free.
        if (*(int*)(e) != (nint)(e) + 4)
        {
            FreeHeapBuffer(e);
        }
        return;
    }
    internal static void AllocateBuffer(ATL.CharBuffer* e, uint nBytes)
    {
        char* value = (char*)(malloc(nBytes));
        // On allocation failure imh is called before the pointer is stored, so a null pointer is
        // stored if imh returns.
        if (value == null)
        {
            imh(-2147024882);
        }
        *(int*)(e) = (int)(value);
        return;
    }
    internal static char* EnsureCharCapacity(ATL.CharBuffer* e, uint nElements)
    {
        // The element count is converted to bytes with an overflow check. Above 1024 bytes the
        // buffer goes to the heap, so 600 elements (1200 bytes) use malloc, while 500 elements
        // (1000 bytes) use the inline area.
        uint num = MultiplyUnsignedChecked(nElements, 2u);
        if (num > 1024)
        {
            AllocateBuffer(e, num);
        }
        else
        {
            *(int*)(e) = (int)((nint)(e) + 4);
        }
        return (char*)(*(int*)(e));
    }
    internal static int GetLastHResult()
    {
        uint num = (uint)(GetLastError());
        uint result;
        if ((int)num <= 0)
        {
            result = num;
        }
        else
        {
            // Keeps the low 16 bits of the error and ORs in 0x80070000, so error 5 becomes
            // 0x80070005. Values that are zero or negative as signed pass through unchanged.
            result = num & 65535u | 2147942400u;
        }
        return (int)(result);
    }
    internal static void* CoTaskAllocArray(uint nCount, uint nSize)
    {
        // Multiplies in 64 bits to detect overflow. For example, 0x10000 * 0x10000 equals 2^32,
        // which exceeds the range, so the method returns null without allocating.
        ulong num = (ulong)nCount * (ulong)nSize;
        uint nBytes;
        if (num <= 4294967295u)
        {
            nBytes = (uint)(num);
        }
        else
        {
            return null;
        }
        return CoTaskMemAlloc(nBytes);
    }
    internal static ATL.CRegParser.CParseBuffer* InitParseBuffer(ATL.CRegParser.CParseBuffer* e, int nInitial)
    {
        int nInitial2;
        // Requests below 100 are replaced by 1000, so 50 becomes 1000 and 150 stays 150.
        if (nInitial >= 100)
        {
            nInitial2 = nInitial;
        }
        else
        {
            nInitial2 = 1000;
        }
        nInitial = nInitial2;
        *(int*)(e) = 0;
        *(int*)((nint)(e) + 4) = nInitial;
        void* value = CoTaskAllocArray((uint)nInitial, 2u);
        *(int*)((nint)(e) + 8) = (int)(value);
        // If allocation fails the pointer stays null and no error is raised. Otherwise the buffer
        // starts as an empty string.
        if (value != null)
        {
            *(short*)(value) = 0;
        }
        return e;
    }
    internal static void FreeParseBuffer(ATL.CRegParser.CParseBuffer* e)
    {
        CoTaskMemFree((void*)(*(int*)((nint)(e) + 8)));
    }
    internal static char** GetElementAddress(ATL.BufferPair* e, int nIndex)
    {
        // The index is checked against the count at offset 8. The returned address is inside the
        // value array at offset 4, not the key array.
        if (nIndex >= 0 && nIndex < *(int*)((nint)(e) + 8))
        {
            return (char**)(nIndex * 4 + *(int*)((nint)(e) + 4));
        }
        // An out-of-range index raises a structured exception with a fixed code. The null return
        // is reached only if that exception is continued.
        RaiseException(3221225612u, 1u, 0u, null);
        return null;
    }
    internal static void* CoTaskReallocArray(void* pvMemory, uint nCount, uint nSize)
    {
        ulong num = (ulong)nCount * (ulong)nSize;
        uint nBytes;
        if (num <= 4294967295u)
        {
            nBytes = (uint)(num);
        }
        else
        {
            return null;
        }
        return CoTaskMemRealloc(pvMemory, nBytes);
    }
    internal static char* FindWideChar(char* lpsz, [MarshalAs(UnmanagedType.U2)] char ch)
    {
        char* result = null;
        if (lpsz == null)
        {
            return null;
        }
        ushort num = *(ushort*)(lpsz);
        if (num != 0)
        {
            do
            {
                // Matches single UTF-16 units but advances with CharNextW, so it steps by whole
                // characters as Windows defines them. It returns the first match, or null if the
                // terminator is reached.
                if (num == ch)
                {
                    result = lpsz;
                    break;
                }
                lpsz = CharNextW(lpsz);
                num = *(ushort*)(lpsz);
            }
            while (num != 0);
        }
        return result;
    }
    internal static int SetRegistryValue(ATL.CRegKey* e, char* pszValueName, char* pszValue, uint dwType)
    {
        // A null value returns 13 without touching the registry.
        if (pszValue == null)
        {
            return 13;
        }
        char* ptr = pszValue;
        if (*(short*)(ptr) != 0)
        {
            do
            {
                ptr = (char*)((nint)(ptr) + 2);
            }
            while (*(short*)(ptr) != 0);
        }
        // The byte count includes the terminator, so "abc" passes 8 bytes. The key handle is read
        // from offset 0.
        return RegSetValueExW((HKEY__*)(*(int*)(e)), pszValueName, 0u, dwType, (byte*)(pszValue), (uint)((int)((nint)(ptr) - (nint)(pszValue) >> 1) * 2 + 2));
    }
    internal static void FreeWideBuffer(ATL.WideBuffer* e)
    {
        free((void*)(*(int*)(e)));
    }
    internal static void FreeWideBufferIfHeap(ATL.WideBuffer* e)
    {
        if (*(int*)(e) != (nint)(e) + 4)
        {
            FreeWideBuffer(e);
        }
        return;
    }
    internal static void AllocateWideBuffer(ATL.WideBuffer* e, uint nBytes)
    {
        char* value = (char*)(malloc(nBytes));
        if (value == null)
        {
            imh(-2147024882);
        }
        *(int*)(e) = (int)(value);
        return;
    }
    internal static char* EnsureWideCapacity(ATL.WideBuffer* e, uint nBytes)
    {
        // Unlike EnsureCharCapacity, the limit is 256 bytes and nBytes is used directly without
        // any multiplication.
        if (nBytes > 256)
        {
            AllocateWideBuffer(e, nBytes);
        }
        else
        {
            *(int*)(e) = (int)((nint)(e) + 4);
        }
        return (char*)(*(int*)(e));
    }
    internal static int SetMultiStringValue(ATL.CRegKey* e, char* pszValueName, char* pszValue)
    {
        if (pszValue == null)
        {
            return 13;
        }
        uint num = 0;
        char* ptr2 = pszValue;
        uint num4;
        // Walks consecutive null-terminated strings and stops at the first empty one. For example,
        // a, bc, then an empty string gives lengths 2, 3 and 1, for 12 bytes in total including
        // the final empty terminator.
        do
        {
            char* ptr = ptr2;
            if (*(short*)(ptr) != 0)
            {
                do
                {
                    ptr = (char*)((nint)(ptr) + 2);
                }
                while (*(short*)(ptr) != 0);
            }
            num4 = (uint)((int)((nint)(ptr) - (nint)(ptr2) >> 1) + 1);
            ptr2 = (char*)((int)(num4 * 2) + (nint)(ptr2));
            num += num4 * 2;
        }
        while (num4 != 1);
        return RegSetValueExW((HKEY__*)(*(int*)(e)), pszValueName, 0u, 7u, (byte*)(pszValue), num);
    }
    internal static void FreeByteBuffer(ATL.ByteBuffer* e)
    {
        free((void*)(*(int*)(e)));
    }
    internal static void FreeByteBufferIfHeap(ATL.ByteBuffer* e)
    {
        if (*(int*)(e) != (nint)(e) + 4)
        {
            FreeByteBuffer(e);
        }
        return;
    }
    internal static void AllocateByteBuffer(ATL.ByteBuffer* e, uint nBytes)
    {
        byte* value = (byte*)(malloc(nBytes));
        if (value == null)
        {
            imh(-2147024882);
        }
        *(int*)(e) = (int)(value);
        return;
    }
    internal static byte* EnsureByteCapacity(ATL.ByteBuffer* e, uint nBytes)
    {
        // The same rule as EnsureWideCapacity applies: above 256 bytes the buffer uses malloc,
        // otherwise the inline area at offset 4.
        if (nBytes > 256)
        {
            AllocateByteBuffer(e, nBytes);
        }
        else
        {
            *(int*)(e) = (int)((nint)(e) + 4);
        }
        return (byte*)(*(int*)(e));
    }
    internal static uint MultiplyUnsignedChecked(uint tLeft, uint tRight)
    {
        // Multiplies in 64 bits. A product above 0xFFFFFFFF goes to imh and returns 0 if imh
        // returns. For example, 70000 * 70000 overflows, while 1000 * 2 returns 2000.
        ulong num = (ulong)tLeft * (ulong)tRight;
        uint result = default;
        if (num <= 4294967295u)
        {
            result = (uint)(num);
        }
        else
        {
            imh(-2147024362);
        }
        return result;
    }
    internal static byte HexDigitValue([MarshalAs(UnmanagedType.U2)] char ch)
    {
        int num = ch - 48;
        // Subtracting 48 maps '0' through '9' to 0 through 9. Cases 17 to 22 are 'A' through 'F',
        // so 'B' (66) gives 66 - 55 = 11. Cases 49 to 54 are 'a' through 'f', so 'f' (102) gives
        // 15. Any other character yields 0.
        switch (num)
        {
        case 0:
        case 1:
        case 2:
        case 3:
        case 4:
        case 5:
        case 6:
        case 7:
        case 8:
        case 9:
            return (byte)(num);
        case 17:
        case 18:
        case 19:
        case 20:
        case 21:
        case 22:
            return (byte)(ch - 55);
        case 49:
        case 50:
        case 51:
        case 52:
        case 53:
        case 54:
            return (byte)(ch - 87);
        default:
            return 0;
        }
    }
    internal static int CloseRegKey(ATL.CRegKey* e)
    {
        int result = 0;
        uint num = (uint)(*(int*)(e));
        if (num != 0)
        {
            // Closes only a non-zero handle and returns RegCloseKey's result, or 0 when there was
            // nothing to close. Offset 4 is cleared in both cases.
            result = RegCloseKey((HKEY__*)(num));
            *(int*)(e) = 0;
        }
        *(int*)((nint)(e) + 4) = 0;
        return result;
    }
    internal static void CloseRegKeyQuietly(ATL.CRegKey* e)
    {
        uint num = (uint)(*(int*)(e));
        if (num != 0)
        {
            RegCloseKey((HKEY__*)(num));
            *(int*)(e) = 0;
        }
        *(int*)((nint)(e) + 4) = 0;
        return;
    }
    internal static void AttachRegKey(ATL.CRegKey* e, HKEY__* hKey)
    {
        *(int*)(e) = (int)(hKey);
        *(int*)((nint)(e) + 4) = 0;
        *(int*)((nint)(e) + 8) = 0;
        return;
    }
    internal static HKEY__* DetachRegKey(ATL.CRegKey* e)
    {
        // Hands back the handle and clears all three fields, so after this the wrapper no longer
        // closes that key.
        int num = *(int*)(e);
        *(int*)(e) = 0;
        *(int*)((nint)(e) + 4) = 0;
        *(int*)((nint)(e) + 8) = 0;
        return (HKEY__*)(num);
    }
    internal static int ToHResult(uint nError)
    {
        uint result;
        // Uses the same mapping as GetLastHResult, but applied to a given code. For example, 2
        // becomes 0x80070002, and codes that are already negative pass through.
        if ((int)nError <= 0)
        {
            result = nError;
        }
        else
        {
            result = nError & 65535u | 2147942400u;
        }
        return (int)(result);
    }
    internal static int IsWhitespaceChar(ATL.CRegParser* e, [MarshalAs(UnmanagedType.U2)] char ch)
    {
        int result = 0;
        // Only tab, line feed, carriage return and space count as whitespace. The parser argument
        // is not read.
        switch (ch)
        {
        case '\t':
        case '\n':
        case '\r':
        case ' ':
            result = 1;
            break;
        }
        return result;
    }
    internal static ATL.LxHandle* InitLxHandle(ATL.LxHandle* e)
    {
        *(int*)e = 0;
        return e;
    }
    internal static int GetInvalidArgumentCode(util.invalid_argumenth* e)
    {
        // The code stored at offset 4 of the exception record is returned without change.
        return *(int*)((nint)(e) + 4);
    }
    internal static sbyte* GetInvalidArgumentMessage(util.invalid_argumenth* e)
    {
        return nrs((std.exception*)(e));
    }
    internal static void DisposeInvalidArgument(std.invalid_argument* e)
    {
        nrr((std.exception*)(e));
    }
    internal static void DisposeLogicError(std.logic_error* e)
    {
        nrr((std.exception*)(e));
    }
    internal static int GetRuntimeErrorCode(util.runtime_errorh* e)
    {
        return *(int*)((nint)(e) + 4);
    }
    internal static sbyte* GetRuntimeErrorMessage(util.runtime_errorh* e)
    {
        return nrs((std.exception*)(e));
    }
    internal static void DisposeRuntimeError(std.runtime_error* e)
    {
        nrr((std.exception*)(e));
    }
    internal static void FreeStudyIdentifierBstr(StudyIdentifier* e)
    {
        SysFreeString((char*)(*(int*)((nint)(e) + 4)));
        *(int*)((nint)(e) + 4) = 0;
    }
    [SpecialName]
    internal static StudyIdentifier* AssignStudyIdentifier(StudyIdentifier* e, StudyIdentifier* o)
    {
        *(int*)(e) = *(int*)(o);
        *(int*)((nint)(e) + 4) = (int)(SysAllocString((char*)(*(int*)((nint)(o) + 4))));
        *(int*)((nint)(e) + 8) = *(int*)((nint)(o) + 8);
        return e;
    }
    internal static int InlineIsEqualGUID(_GUID* rguid1, _GUID* rguid2)
    {
        // Returns 1 only when all four 32-bit words of the 16-byte GUIDs are equal.
        return *(int*)(rguid1) == *(int*)(rguid2) && *(int*)((nint)(rguid1) + 4) == *(int*)((nint)(rguid2) + 4) && *(int*)((nint)(rguid1) + 8) == *(int*)((nint)(rguid2) + 8) && *(int*)((nint)(rguid1) + 12) == *(int*)((nint)(rguid2) + 12) ? 1 : 0;
    }
    internal static _bstr_t* ClearBstrT(_bstr_t* e)
    {
        *(int*)e = 0;
        return e;
    }
    internal static void ReleaseBstrData(_bstr_t.Data_t* e)
    {
        // Offset 0 holds a BSTR freed with SysFreeString. Offset 4 holds a separate value released
        // through nrv. Each is zeroed after release.
        uint num = (uint)(*(int*)(e));
        if (num != 0)
        {
            SysFreeString((char*)(num));
            *(int*)(e) = 0;
        }
        num = (uint)(*(int*)((nint)(e) + 4));
        if (num != 0)
        {
            nrv((void*)(num));
            *(int*)((nint)(e) + 4) = 0;
        }
        return;
    }
    internal static void ReleaseBstrValue(_bstr_t* e)
    {
        uint num = (uint)(*(int*)(e));
        if (num != 0)
        {
            // Passes the data block to ikt and clears the pointer, so repeated calls do nothing.
            ikt((_bstr_t.Data_t*)(num));
            *(int*)(e) = 0;
        }
        return;
    }
    internal static void ReleaseBstrHandle(_bstr_t* e)
    {
        uint num = (uint)(*(int*)(e));
        if (num != 0)
        {
            ikt((_bstr_t.Data_t*)(num));
            *(int*)(e) = 0;
        }
        return;
    }
    internal static ATL.RiRecord* ClearRi(ATL.RiRecord* e)
    {
        *(int*)e = 0;
        return e;
    }
    internal static char* OLE2T(char* lp)
    {
        return lp;
    }
    internal static void ReleaseConfigHelper(CConfigSupportHelperBase* e)
    {
        void* ptr = (void*)((nint)(e) + 4);
        // ilt is called only when the word at offset 4 is non-zero, and the argument 0 is passed
        // along.
        if (*(int*)(ptr) != 0)
        {
            ilt((ATL.ConfigHelperRecord*)(ptr), 0);
        }
        return;
    }
    internal static ATL.BstrHolder* AssignBstrFromString(ATL.BstrHolder* e, char* pSrc)
    {
        // A null source leaves the holder empty instead of allocating. An allocation failure goes
        // to imh.
        if (pSrc == null)
        {
            *(int*)(e) = 0;
        }
        else
        {
            char* value = SysAllocString(pSrc);
            *(int*)(e) = (int)(value);
            if (value == null)
            {
                imh(-2147024882);
            }
        }
        return e;
    }
    internal static ATL.BstrHolder* InitEmptyBstr(ATL.BstrHolder* e)
    {
        *(int*)e = 0;
        return e;
    }
    internal static void ClearBstr(ATL.BstrHolder* e)
    {
        SysFreeString((char*)(*(int*)(e)));
    }
    internal static ATL.BstrHolder* CopyBstrFromString(ATL.BstrHolder* e, char* pSrc)
    {
        uint num = (uint)(*(int*)(e));
        // Assigning the pointer the holder already owns is skipped, so a self-assignment does not
        // free the string before copying it.
        if ((nint)(pSrc) != (int)(num))
        {
            SysFreeString((char*)(num));
            if (pSrc != null)
            {
                char* value = SysAllocString(pSrc);
                *(int*)(e) = (int)(value);
                // On success the method returns right away. If allocation fails, imh is called
                // and, should it return, the holder is set to null.
                if (value != null)
                {
                    return e;
                }
                imh(-2147024882);
            }
            *(int*)(e) = 0;
        }
        return e;
    }
    internal static uint GetBstrLength(ATL.BstrHolder* e)
    {
        return SysStringLen((char*)(*(int*)(e)));
    }
    internal static int MapHResultCode(int nError)
    {
        // Codes 0 and 80 return unchanged. Code 12 reaches imh twice, with two different codes.
        // Codes 22 and 34 reach imh once. Any other code reaches imh with a general code and
        // returns 0.
        switch (nError)
        {
        case 0:
        case 80:
            return nError;
        case 12:
            imh(-2147024882);
            imh(-2147024809);
            return nError;
        case 22:
        case 34:
            imh(-2147024809);
            return nError;
        default:
            imh(-2147467259);
            return 0;
        }
    }
}
