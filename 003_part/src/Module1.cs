/*
 * Static helpers that work on native objects by reading and writing their fields at fixed byte
 * offsets. They cover GUID comparison, overflow-checked COM task memory allocation,
 * Win32-error-to-HRESULT conversion, critical sections, registry key handles and string value
 * writes, a parse buffer, a small parallel-array key/value map, and thin forwarders for
 * presentation-element and enumerator-host objects. Pointers and handles are kept in 32-bit int
 * fields, so every layout here assumes 4-byte pointers. State is shared only through the object
 * passed in: dfg allocates the buffer that dfh frees, dni grows the arrays that dnk indexes and
 * dnj frees, and dil and dim bracket both a lock and a flag.
 */
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
    internal static unsafe void delete(void* A_0, void* A_1)
    {
    }

    /// <summary>
    /// Compares two 16-byte GUIDs as four 32-bit words at offsets 0, 4, 8 and 12. It returns 1 only
    /// when all four words match and 0 otherwise, and it tests equality only, not order.
    /// </summary>
    internal static unsafe int InlineIsEqualGUID(_GUID* rguid1, _GUID* rguid2)
    {
        int result;

        if (*(int*)rguid1 == *(int*)rguid2 && *(int*)((nint)rguid1 + 4) == *(int*)((nint)rguid2 + 4) &&
            *(int*)((nint)rguid1 + 8) == *(int*)((nint)rguid2 + 8) && *(int*)((nint)rguid1 + 12) == *(int*)((nint)rguid2 + 12))
        {
            result = 1;
        }
        else
        {
            result = 0;
        }

        return result;
    }

    /// <summary>
    /// Byte-wise equality test over the 16 bytes of two GUIDs that returns 1 only if every byte
    /// matches. It walks rguid2 with ch2 and reaches the matching byte of rguid1 through the fixed
    /// distance diff between the two pointers, so both must point at full 16-byte values.
    /// </summary>
    internal static unsafe int IsEqualGUID(_GUID* rguid1, _GUID* rguid2)
    {
        byte bChar, aChar;
        _GUID* ch2;
        uint remain = 16;

        ch2 = rguid2;
        bChar = *(byte*)rguid1;
        aChar = *(byte*)rguid2;
        // The loop continues only while the bytes are equal. A smaller byte in rguid1 fails this
        // test or the loop condition, and a larger one returns 0 inside, so any difference ends in
        // 0.
        if (bChar >= aChar)
        {
            nint diff = (nint)rguid1 - (nint)rguid2;
            do
            {
                if (bChar > aChar)
                {
                    return 0;
                }

                // remain counts the bytes still to compare, including the current one. Reaching 1
                // with the current bytes equal means all 16 matched, which happens after 15
                // advances.
                if (remain == 1)
                {
                    return 1;
                }

                remain--;
                ch2 = (_GUID*)((byte*)ch2 + 1);
                bChar = *((byte*)ch2 + diff);
                aChar = *(byte*)ch2;
            }
            while (bChar >= aChar);
        }

        return 0;
    }

    /// <summary>
    /// Allocates nCount * nSize bytes with CoTaskMemAlloc. The product is formed in 64 bits, so a
    /// count and size whose product does not fit in 32 bits yield null instead of a wrapped,
    /// too-small size; for example 0x10000 * 0x10000 = 0x100000000 is rejected.
    /// </summary>
    internal static unsafe void* dcs(uint nCount, uint nSize)
    {
        uint bytes;
        ulong n64Bytes = (ulong)(nCount) * (ulong)(nSize);

        if (n64Bytes > 0xFFFFFFFF)
        {
            return null;
        }

        bytes = unchecked((uint)n64Bytes);
        return CoTaskMemAlloc(bytes);
    }

    /// <summary>
    /// Uses the same overflow-checked size as dcs but resizes pvMemory with CoTaskMemRealloc. On
    /// the overflow path null is returned and pvMemory is left as it was, so the caller still owns
    /// it.
    /// </summary>
    internal static unsafe void* dct(void* pvMemory, uint nCount, uint nSize)
    {
        uint bytes;
        ulong n64Bytes = (ulong)(nCount) * (ulong)(nSize);

        if (n64Bytes > 0xFFFFFFFF)
        {
            return null;
        }

        bytes = unchecked((uint)n64Bytes);
        return CoTaskMemRealloc(pvMemory, bytes);
    }

    /// <summary>
    /// Copies a null-terminated UTF-16 string into dest, where maxSize is a capacity in characters
    /// that is doubled into bytes for memcpy_s. The copy covers the source characters plus the
    /// terminator, so "abc" copies 8 bytes and needs maxSize of at least 4. The result is true only
    /// when memcpy_s reports 0.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ocscpy_s(char* dest, uint maxSize, char* src)
    {
        char* sz;
        int length;

        if (src == null)
        {
            length = 0;
        }
        else
        {
            sz = src;
            if (*(short*)src != 0)
            {
                do
                {
                    sz++;
                }
                while (*(short*)sz != 0);
            }

            // The pointer difference is in bytes, so it is halved to get a character count.
            length = (int)(unchecked((long)sz) - unchecked((long)src)) / 2;
        }

        return (0 == memcpy_s(dest, maxSize * 2, src, unchecked((uint)(length * 2 + 2))) ? 1 : 0) != 0;
    }

    /// <summary>
    /// Maps a small error number onto a return value and calls dcu with a fixed code for each case
    /// other than 0 and 80. 0 and 80 come back unchanged with no call. 12 calls dcu with two codes
    /// in turn, while 22 and 34 call it with one. Every other value calls dcu with a third code and
    /// returns 0 rather than the input.
    /// </summary>
    internal static int dcv(int nError)
    {
        switch (nError)
        {
            case 0:
            case 80:
                return nError;
            case 12:
                dcu(unchecked((int)0x8007000E));
                dcu(unchecked((int)0x80070057));
                return nError;
            case 22:
            case 34:
                dcu(unchecked((int)0x80070057));
                return nError;
            default:
                dcu(unchecked((int)0x80004005));
                return 0;
        }
    }

    internal static unsafe void dcw(ATL.CComCriticalSection* a)
    {
    }

    /// <summary>
    /// Enters the critical section that starts at the address of a and always reports 0. dcy is the
    /// matching leave, and each dcx must be paired with a dcy on the same thread.
    /// </summary>
    internal static unsafe int dcx(ATL.CComCriticalSection* a)
    {
        EnterCriticalSection((_RTL_CRITICAL_SECTION*)a);
        return 0;
    }

    internal static unsafe int dcy(ATL.CComCriticalSection* a)
    {
        LeaveCriticalSection((_RTL_CRITICAL_SECTION*)a);

        return 0;
    }

    /// <summary>
    /// Calls hfq on the critical section with two zero arguments. A zero result is treated as
    /// failure and GetLastError is turned into an HRESULT; otherwise 0 is returned.
    /// </summary>
    internal static unsafe int dcz(ATL.CComCriticalSection* a)
    {
        uint dwErr;
        int hr = 0;

        if (hfq((_RTL_CRITICAL_SECTION*)a, 0, 0) == 0)
        {
            dwErr = GetLastError();
            if (unchecked((int)dwErr) > 0)
            {
                // A positive Win32 error keeps its low 16 bits and gets 0x80070000 set, so error 5
                // becomes 0x80070005. Zero and values that are already negative as int pass
                // through unchanged.
                dwErr = (dwErr & unchecked((uint)0xFFFF)) | unchecked((uint)0x80070000);
            }

            hr = unchecked((int)dwErr);
        }

        return hr;
    }

    /// <summary>
    /// Reads the calling thread's last Win32 error and converts it the same way as dcz. It must run
    /// right after the failing call, before anything else resets the last error; an error of 0
    /// returns 0.
    /// </summary>
    internal static int ddc()
    {
        uint dwErr = GetLastError();
        if (unchecked((int)dwErr) > 0)
        {
            dwErr = (dwErr & unchecked((uint)0xFFFF)) | unchecked((uint)0x80070000);
        }

        return unchecked((int)dwErr);
    }

    /// <summary>
    /// Converts an explicit error code with the same rule as ddc: 2 gives 0x80070002, while 0 or a
    /// value whose top bit is already set is returned as is.
    /// </summary>
    internal static int ddd(uint nError)
    {
        uint dwErr;

        if (unchecked((int)nError) > 0)
        {
            dwErr = (nError & unchecked((uint)0xFFFF)) | unchecked((uint)0x80070000);
        }
        else
        {
            dwErr = nError;
        }

        return unchecked((int)dwErr);
    }

    /// <summary>
    /// Frees the BSTR whose pointer is stored in the first field of a; the field itself is not
    /// cleared.
    /// </summary>
    internal static unsafe void dde(ATL.CComBSTR* a)
    {
        SysFreeString(unchecked((int)*(int*)a));
    }

    /// <summary>
    /// Tests whether the GUID equals one fixed value by comparing its four 32-bit words to
    /// constants. It returns 1 on a match and 0 otherwise.
    /// </summary>
    internal static unsafe int den(_GUID* rguid1)
    {
        int result;

        if (*(int*)rguid1 == 0 && *(int*)((nint)rguid1 + 4) == 0 && *(int*)((nint)rguid1 + 8) == 192 &&
            *(int*)((nint)rguid1 + 12) == 1174405120)
        {
            result = 1;
        }
        else
        {
            result = 0;
        }

        return result;
    }

    /// <summary>
    /// Registers der with _atexit_m so that der runs during exit processing.
    /// </summary>
    internal static unsafe void deq()
    {
        _atexit_m(&der);
    }

    /// <summary>
    /// Copies lp into lpDest, writing every single quote (code 39) twice, and ends lpDest with a
    /// terminator whenever destSizeInChars is not 0. At most destSizeInChars - 1 characters are
    /// written, so "it's" with a size of 10 becomes "it''s". If room runs out after the first of a
    /// doubled quote, the second is dropped.
    /// </summary>
    internal static unsafe void des(char* lpDest, uint destSizeInChars, char* lp)
    {
        ushort chHitSurragate;

        if (destSizeInChars != 0)
        {
            uint iCurPos = 0;
            // With a size of 1 only the terminator fits, so the copy loop is skipped.
            if (iCurPos < destSizeInChars - 1)
            {
                for (; ; )
                {
                    chHitSurragate = *(ushort*)lp;

                    if (chHitSurragate == 0)
                    {
                        break;
                    }

                    *(ushort*)lpDest = chHitSurragate;
                    lpDest++;

                    if (*(ushort*)lp == 39)
                    {
                        // The extra quote counts toward the position even when it cannot be
                        // written, so iCurPos stays an upper bound on the characters used.
                        iCurPos += 1;
                        if (iCurPos < destSizeInChars - 1)
                        {
                            *(short*)lpDest = 39;
                            lpDest++;
                        }
                    }

                    lp++;
                    iCurPos += 1;

                    if (iCurPos >= destSizeInChars - 1)
                    {
                        break;
                    }
                }
            }

            *(short*)lpDest = 0;
        }
    }

    /// <summary>
    /// Closes the registry key held in the first field if there is one, clears that field, and
    /// resets the field at offset 4. Calling it twice is harmless because the handle is zeroed
    /// after the first close.
    /// </summary>
    internal static unsafe void det(ATL.CRegKey* a)
    {
        uint hKey = *(uint*)a;
        if (hKey != 0)
        {
            RegCloseKey(hKey);
            *(int*)a = 0;
        }
        *(int*)((nint)a + 4) = 0;
    }

    /// <summary>
    /// Detaches the key handle: it returns the handle to the caller, who then owns closing it, and
    /// zeroes all three fields without closing anything.
    /// </summary>
    internal static unsafe HKEY__* deu(ATL.CRegKey* a)
    {
        HKEY__* hKey = (HKEY__*)*(int*)a;
        *(int*)a = 0;
        *(int*)((nint)a + 4) = 0;
        *(int*)((nint)a + 8) = 0;

        return hKey;
    }

    /// <summary>
    /// Attaches hKey by storing it and zeroing the other two fields. Any handle already in the
    /// object is overwritten, not closed.
    /// </summary>
    internal static unsafe void dev(ATL.CRegKey* a, HKEY__* hKey)
    {
        *(int*)a = (int)hKey;
        *(int*)((nint)a + 4) = 0;
        *(int*)((nint)a + 8) = 0;
    }

    /// <summary>
    /// Works like det but returns the result of RegCloseKey, or 0 when no key was open.
    /// </summary>
    internal static unsafe int dex(ATL.CRegKey* a)
    {
        int result = 0;

        uint hKey = *(uint*)a;
        if (hKey != 0)
        {
            result = RegCloseKey(hKey);
            *(int*)a = 0;
        }
        *(int*)((nint)a + 4) = 0;
        return result;
    }

    /// <summary>
    /// Writes a string value under the key stored in a, passing dwType through. A null pszValue
    /// returns 13 without touching the registry. The byte size counts the terminator: "abc" is 3
    /// characters, so 3 * 2 + 2 = 8 bytes.
    /// </summary>
    internal static unsafe int dfa(ATL.CRegKey* a, char* pszValueName, char* pszValue, uint dwType)
    {
        if (pszValue == null)
        {
            return 13;
        }

        char* sz = pszValue;
        if (*(short*)pszValue != 0)
        {
            do
            {
                sz++;
            }
            while (*(short*)sz != 0);
        }

        return RegSetValueExW(*(int*)a, pszValueName, 0, dwType, (byte*)pszValue, unchecked((uint)((int)((long)sz - (long)pszValue >> 1)) * 2 + 2));
    }

    /// <summary>
    /// Writes a value of type 7 from pszValue, which is a run of null-terminated strings ended by
    /// an empty one; the byte total covers the whole run. A null pszValue returns 13.
    /// </summary>
    internal static unsafe int dfb(ATL.CRegKey* a, char* pszValueName, char* pszValue)
    {
        if (pszValue == null)
        {
            return 13;
        }

        char* str;
        uint bytes;
        uint totalBytes = 0;

        str = pszValue;
        do
        {
            char* szEnd = str;
            if (*(short*)str != 0)
            {
                do
                {
                    szEnd++;
                }
                while (*(short*)szEnd != 0);
            }

            // bytes here is the length of the current string in characters, terminator included.
            // An empty string gives 1, which ends the loop after its terminator has been counted.
            bytes = unchecked((uint)unchecked((int)((((long)szEnd - (long)str) >> 1) + 1)));
            str += bytes;
            // For "ab\0c\0\0" the steps add 6, 4 and 2 bytes, giving 12, which includes the final
            // empty string.
            totalBytes += bytes * 2;
        }
        while (bytes != 1);

        return RegSetValueExW(*(int*)a, pszValueName, 0, 7, (byte*)pszValue, totalBytes);
    }

    /// <summary>
    /// Initializes a parse buffer with a position of 0 at offset 0, a capacity in characters at
    /// offset 4 and a CoTaskMem buffer at offset 8. Requests under 100 characters are raised to
    /// 1000, so 50 gives 1000 while 200 stays 200. A non-null buffer starts as an empty string, and
    /// a failed allocation leaves offset 8 null.
    /// </summary>
    internal static unsafe ATL.CRegParser.CParseBuffer* dfg(ATL.CRegParser.CParseBuffer* a, int nInitial)
    {
        int size;

        if (nInitial >= 100)
        {
            size = nInitial;
        }
        else
        {
            size = 1000;
        }

        nInitial = size;

        *(int*)a = 0;
        *(int*)((nint)a + 4) = nInitial;
        void* pv = dcs((uint)nInitial, 2);
        *(int*)((nint)a + 8) = (int)pv;
        if (pv != null)
        {
            *(short*)pv = 0;
        }

        return a;
    }

    /// <summary>
    /// Frees the buffer that dfg stored at offset 8; the pointer stays in the field afterwards.
    /// </summary>
    internal static unsafe void dfh(ATL.CRegParser.CParseBuffer* a)
    {
        CoTaskMemFree(*(int*)((nint)a + 8));
    }

    /// <summary>
    /// Always returns a fixed failure HRESULT and never writes A_1. dfl and dfm just return the
    /// constants 1 and 0, so no count is kept.
    /// </summary>
    internal static unsafe int dfk(ATL.CRegObject* a, _GUID* A_0, void** A_1)
    {
        return unchecked((int)0x80004001);
    }

    internal static unsafe uint dfl(ATL.CRegObject* a)
    {
        return 1;
    }

    internal static unsafe uint dfm(ATL.CRegObject* a)
    {
        return 0;
    }

    /// <summary>
    /// Forwards to dff with the expansion vector embedded 4 bytes into the object.
    /// </summary>
    internal static unsafe int dft(ATL.CRegObject* a)
    {
        return dff((ATL.CExpansionVector*)((nint)a + 4));
    }

    /// <summary>
    /// Converts one hexadecimal digit to its value. '0' to '9' give 0 to 9; 'A' to 'F' (offsets 17
    /// to 22 from '0') give 10 to 15 by subtracting 55; 'a' to 'f' (offsets 49 to 54) also give 10
    /// to 15 by subtracting 87. Any other character yields 0, which cannot be told apart from '0'.
    /// </summary>
    internal static byte dfv([MarshalAs(UnmanagedType.U2)] char ch)
    {
        int offset = ch - 48;

        switch (offset)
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
                return unchecked((byte)offset);
            case 17:
            case 18:
            case 19:
            case 20:
            case 21:
            case 22:
                return unchecked((byte)((int)ch - 55));
            case 49:
            case 50:
            case 51:
            case 52:
            case 53:
            case 54:
                return unchecked((byte)((int)ch - 87));
        }

        return 0;
    }

    /// <summary>
    /// Returns a pointer to the first occurrence of ch in lpsz, or null if lpsz is null or ch is
    /// absent. It steps with CharNextW, so it moves by characters as Windows defines them rather
    /// than by single UTF-16 units. Searching for 0 returns null because the loop stops at the
    /// terminator.
    /// </summary>
    internal static unsafe char* dfx(char* lpsz, [MarshalAs(UnmanagedType.U2)] char ch)
    {
        ushort c;
        char* lpchReturn = null;

        if (lpsz == null)
        {
            return null;
        }

        c = *(ushort*)lpsz;
        while (c != 0)
        {
            if (c == ch)
            {
                lpchReturn = lpsz;
                break;
            }
            lpsz = CharNextW(lpsz);
            c = *(ushort*)lpsz;
        }

        return lpchReturn;
    }

    /// <summary>
    /// Returns 1 when ch is tab, line feed, carriage return or space (9, 10, 13 and 32, hence the
    /// offsets 0, 1, 4 and 23 after subtracting 9) and 0 otherwise; a is not used.
    /// </summary>
    internal static unsafe int dfy(ATL.CRegParser* a, [MarshalAs(UnmanagedType.U2)] char ch)
    {
        switch (unchecked((ushort)((int)ch - 9)))
        {
            case 0:
            case 1:
            case 4:
            case 23:
                return 1;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Sets the vector's three fields to zero and returns it, so it starts empty with no storage.
    /// </summary>
    internal static unsafe ATL.CExpansionVector* dgh(ATL.CExpansionVector* a)
    {
        *(int*)a = 0;
        *(int*)((nint)a + 4) = 0;
        *(int*)((nint)a + 8) = 0;
        return a;
    }

    internal static unsafe void dgk(ATL.CComObjectRootBase* a)
    {
    }

    internal static unsafe ATL._ATL_CATMAP_ENTRY* dgl()
    {
        return null;
    }

    /// <summary>
    /// dgu, dgw and dgy each pass their object to hgb recast as its std.exception base at the same
    /// address.
    /// </summary>
    internal static unsafe void dgu(std.logic_error* a)
    {
        hgb((std.exception*)a);
    }

    internal static unsafe void dgw(std.invalid_argument* a)
    {
        hgb((std.exception*)a);
    }

    internal static unsafe void dgy(std.runtime_error* a)
    {
        hgb((std.exception*)a);
    }

    /// <summary>
    /// Enters the critical section stored 4 bytes into the object. A_0 is ignored and the result is
    /// always true, so no wait limit applies. dhe leaves the same section.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool dhd(util.CCritSection* a, uint A_0)
    {
        EnterCriticalSection((_RTL_CRITICAL_SECTION*)((nint)a + 4));
        return true;
    }

    internal static unsafe void dhe(util.CCritSection* a)
    {
        LeaveCriticalSection((_RTL_CRITICAL_SECTION*)((nint)a + 4));
    }

    /// <summary>
    /// dhh and dhq return the int stored at offset 4 of the exception object, while dhi and dhr
    /// return hgc's result for its exception base.
    /// </summary>
    internal static unsafe int dhh(util.invalid_argumenth* a)
    {
        return *(int*)((nint)a + 4);
    }

    internal static unsafe sbyte* dhi(util.invalid_argumenth* a)
    {
        return hgc((std.exception*)a);
    }

    internal static unsafe int dhq(util.runtime_errorh* a)
    {
        return *(int*)((nint)a + 4);
    }

    internal static unsafe sbyte* dhr(util.runtime_errorh* a)
    {
        return hgc((std.exception*)a);
    }

    internal static unsafe void dhz(CEventSourceBase* a)
    {
    }

    internal static unsafe void dia(CEventSourceBase* a)
    {
    }

    internal static unsafe void dib(CEventSourceBase* a)
    {
    }

    internal static unsafe int dic(CEventSourceBase* a)
    {
        return 0;
    }

    internal static unsafe uint did(CEventSourceBase* a)
    {
        return 1;
    }

    internal static unsafe uint die(CEventSourceBase* a)
    {
        return 1;
    }

    /// <summary>
    /// Enters the host's critical section at offset 4 and then sets the byte at offset 44 to 1
    /// while holding it. dim clears that byte before leaving, so the flag is set only while a
    /// thread holds the section through these two methods.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool dil(CEnumXHostBase* a, uint A_0)
    {
        EnterCriticalSection((_RTL_CRITICAL_SECTION*)((nint)a + 4));
        *(sbyte*)((nint)a + 44) = 1;
        return true;
    }

    internal static unsafe void dim(CEnumXHostBase* a, uint A_0)
    {
        *(sbyte*)((nint)a + 44) = 0;
        LeaveCriticalSection((_RTL_CRITICAL_SECTION*)((nint)a + 4));
    }

    /// <summary>
    /// Reads the counter at offset 36 without changing it.
    /// </summary>
    internal static unsafe uint din(CEnumXHostBase* a)
    {
        return unchecked((uint)(*(int*)((nint)a + 36)));
    }

    /// <summary>
    /// Increments the counter at offset 36 and returns the new value, so 3 becomes 4 and 4 is
    /// returned. The read and the write are separate, not interlocked.
    /// </summary>
    internal static unsafe uint dio(CEnumXHostBase* a)
    {
        uint cValue = unchecked((uint)(*(int*)((nint)a + 36) + 1));
        uint result = cValue;
        *(int*)((nint)a + 36) = unchecked((int)cValue);

        return result;
    }

    /// <summary>
    /// Decrements the counter and returns the new value; from 0 the uint result wraps to
    /// 0xFFFFFFFF.
    /// </summary>
    internal static unsafe uint dip(CEnumXHostBase* a)
    {
        uint cValue = unchecked((uint)(*(int*)((nint)a + 36) - 1));
        uint result = cValue;
        *(int*)((nint)a + 36) = unchecked((int)cValue);

        return result;
    }

    /// <summary>
    /// The CEnumXHostFake methods from here on ignore their arguments and either return 0 or do
    /// nothing, so they keep no enumerator state.
    /// </summary>
    internal static unsafe int djf(CEnumXHostFake* a, CEnumXBase* ipEnum)
    {
        return 0;
    }

    internal static unsafe int djg(CEnumXHostFake* a, CEnumXBase* ipEnum)
    {
        return 0;
    }

    internal static unsafe void djh(CEnumXHostFake* a)
    {
    }

    internal static unsafe uint dji(CEnumXHostFake* a)
    {
        return 0;
    }

    internal static unsafe void djj(CEnumXHostFake* a)
    {
    }

    internal static unsafe void djk(CEnumXHostFake* a)
    {
    }

    internal static unsafe uint djl(CEnumXHostFake* a)
    {
        return 0;
    }

    internal static unsafe void djm(CEnumXHostFake* a)
    {
    }

    internal static unsafe void djn(CEnumXHostFake* a)
    {
    }

    internal static unsafe void djo(CEnumXHostFake* a)
    {
    }

    internal static unsafe void djp(CEnumXHostFake* a)
    {
    }

    /// <summary>
    /// Sends the same notification through dvu to the two sinks at offsets 352 and 412. The first
    /// call's result is dropped and only the second one's is returned.
    /// </summary>
    internal static unsafe int djz(CPresentationElementImplNOENUM* a, long inCode, _GUID* iRiid, IUnknown* ipParam)
    {
        dvu((et*)((nint)a + 352), inCode, iRiid, ipParam);
        return dvu((et*)((nint)a + 412), inCode, iRiid, ipParam);
    }

    /// <summary>
    /// Notifies the same two sinks as djz and ignores both results, then returns what dvt reports
    /// for the object at offset 172.
    /// </summary>
    internal static unsafe int dka(CPresentationElementImplNOENUM* a, long inCode, _GUID* iRiid, IUnknown* ipParam)
    {
        dvu((et*)((nint)a + 352), inCode, iRiid, ipParam);
        dvu((et*)((nint)a + 412), inCode, iRiid, ipParam);

        return dvt((eq*)((nint)a + 172), inCode, iRiid, ipParam);
    }

    /// <summary>
    /// These six handlers ignore their event info and return 0.
    /// </summary>
    internal static unsafe int dkb(CPresentationElementImplNOENUM* a, CRenterixPEAddonEventInfo* A_0)
    {
        return 0;
    }

    internal static unsafe int dkc(CPresentationElementImplNOENUM* a, CRenterixPEAddonEventInfo* A_0)
    {
        return 0;
    }

    internal static unsafe int dkd(CPresentationElementImplNOENUM* a, CRenterixPEAddonEventInfo* A_0)
    {
        return 0;
    }

    internal static unsafe int dke(CPresentationElementImplNOENUM* a, CRenterixPEChildEventInfo* A_0)
    {
        return 0;
    }

    internal static unsafe int dkf(CPresentationElementImplNOENUM* a, CRenterixPEChildEventInfo* A_0)
    {
        return 0;
    }

    internal static unsafe int dkg(CPresentationElementImplNOENUM* a, CRenterixPEChildEventInfo* A_0)
    {
        return 0;
    }

    /// <summary>
    /// dkl and dkm report true without using the persist engine, version or mode.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool dkl(CPresentationElementImplNOENUM* a, IValvaRenPersistEngine* A_0, tagEPersistMode A_1)
    {
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool dkm(CPresentationElementImplNOENUM* a, IValvaRenPersistEngine* A_0, short A_1, tagEPersistMode A_2)
    {
        return true;
    }

    internal static unsafe void dko(CPresentationElementImplNOENUM* a)
    {
    }

    internal static unsafe void dkp(CPresentationElementImplNOENUM* a)
    {
    }

    internal static unsafe void dkv(CEnumXHostFake* a)
    {
        dir((CEnumXHostBase*)a);
    }

    /// <summary>
    /// Runs dmi on the presentation element implementation embedded 12 bytes into the display area.
    /// </summary>
    internal static unsafe void dla(CRenterixDPDisplayArea* a)
    {
        CPresentationElementImpl* pThis = (CPresentationElementImpl*)((nint)a + 12);

        dmi((CPresentationElementImplNOENUM*)pThis);
    }

    /// <summary>
    /// Stores ipHost at offset 4 as a 32-bit value; nothing here adds a reference to it.
    /// </summary>
    internal static unsafe void dlb(CRenterixDPDisplayArea.CPEIDummyEmbObj* a, void* ipHost)
    {
        *(int*)((nint)a + 4) = (int)ipHost;
    }

    internal static unsafe void dlc(CRenterixDPDisplayArea.CPEIDummyEmbObj* a)
    {
    }

    internal static unsafe void dle(CRenterixDPDisplayArea.CPEIDummyEmbObj* a)
    {
    }

    internal static unsafe void dlf(CRenterixDPDisplayArea.CPEIDummyEmbObj* a)
    {
    }

    internal static unsafe int dlg(CRenterixDPDisplayArea.CPEIDummyEmbObj* a)
    {
        return 0;
    }

    internal static unsafe uint dlh(CRenterixDPDisplayArea.CPEIDummyEmbObj* a)
    {
        return 1;
    }

    internal static unsafe uint dli(CRenterixDPDisplayArea.CPEIDummyEmbObj* a)
    {
        return 1;
    }

    /// <summary>
    /// dlj through dly forward to the implementation embedded 8 bytes into the display area,
    /// passing their arguments on and returning its result unchanged.
    /// </summary>
    internal static unsafe int dlj(CRenterixDPDisplayArea* a, _GUID* opGUID)
    {
        return gxh((CPresentationElementImplNOENUM*)((nint)a + 8), opGUID);
    }

    internal static unsafe int dlk(CRenterixDPDisplayArea* a, _GUID* iRole, _GUID* iRiid, IUnknown** oppResult)
    {
        return gxl((CPresentationElementImplNOENUM*)((nint)a + 8), iRole, iRiid, oppResult);
    }

    internal static unsafe int dll(CRenterixDPDisplayArea* a, _GUID* iRole, _GUID* iRiid, IUnknown** oppAddon, uint* opFlags)
    {
        return gxi((CPresentationElementImplNOENUM*)((nint)a + 8), iRole, iRiid, oppAddon, opFlags);
    }

    internal static unsafe int dlo(CRenterixDPDisplayArea* a, _GUID* iRiid, IUnknown** oppParent)
    {
        return gxm((CPresentationElementImplNOENUM*)((nint)a + 8), iRiid, oppParent);
    }

    internal static unsafe int dlp(CRenterixDPDisplayArea* a, IRenterixPEPresentationElement* ipReplacement)
    {
        return gxq((CPresentationElementImplNOENUM*)((nint)a + 8), ipReplacement);
    }

    internal static unsafe int dlq(CRenterixDPDisplayArea* a, _FILETIME* opCreationTime)
    {
        return gyq((CPresentationElementImplNOENUM*)((nint)a + 8), opCreationTime);
    }

    internal static unsafe int dlt(CRenterixDPDisplayArea* a, _GUID* iRiid, IUnknown** oppEnum)
    {
        return dkt((CPresentationElementImpl*)((nint)a + 8), iRiid, oppEnum);
    }

    internal static unsafe int dlu(CRenterixDPDisplayArea* a, _GUID* iRiid, IUnknown** oppClone, IRenterixPEPresentationElement* ipResourceRepository)
    {
        return gya((CPresentationElementImplNOENUM*)((nint)a + 8), iRiid, oppClone, ipResourceRepository);
    }

    internal static unsafe int dlv(CRenterixDPDisplayArea* a, IRenterixPEPresentationElement* ipClone, IRenterixPEPresentationElement* ipResourceRepository)
    {
        return gxw((CPresentationElementImplNOENUM*)((nint)a + 8), ipClone, ipResourceRepository);
    }

    internal static unsafe int dlw(CRenterixDPDisplayArea* a, IRenterixPEPresentationElement* ipClone, IRenterixPEPresentationElement* ipResourceRepository)
    {
        return gxz((CPresentationElementImplNOENUM*)((nint)a + 8), ipClone, ipResourceRepository);
    }

    internal static unsafe int dlx(CRenterixDPDisplayArea* a, IRenterixPEPresentationElement* ipContext, _GUID* iRiid, IUnknown** oppResult)
    {
        return gxe((CPresentationElementImplNOENUM*)((nint)a + 8), ipContext, iRiid, oppResult);
    }

    internal static unsafe int dly(CRenterixDPDisplayArea* a, IRenterixPEPresentationElement* ipTarget, byte* opbIsEqual)
    {
        return gxf((CPresentationElementImplNOENUM*)((nint)a + 8), ipTarget, opbIsEqual);
    }

    /// <summary>
    /// dlz, dma and dmc step back 580 bytes instead, so a must point 580 bytes past the
    /// implementation's start. dmd, dme and dmf pass a itself.
    /// </summary>
    internal static unsafe int dlz(CRenterixDPDisplayArea* a, _GUID* opObjectID)
    {
        return gxh((CPresentationElementImplNOENUM*)((nint)a - 580), opObjectID);
    }

    internal static unsafe int dma(CRenterixDPDisplayArea* a, _GUID* irObjectID)
    {
        return gye((CPresentationElementImplNOENUM*)((nint)a - 580), irObjectID);
    }

    internal static unsafe int dmc(CRenterixDPDisplayArea* a, short* opnVersion)
    {
        return gyd((CPresentationElementImplNOENUM*)((nint)a - 580), opnVersion);
    }

    internal static unsafe int dmd(CRenterixDPDisplayArea* a, IValvaRenPersistEngine* ipPersistEngine, short inVersion, tagEPersistMode iePersistMode)
    {
        return gyg((CPresentationElementImplNOENUM*)a, ipPersistEngine, inVersion, iePersistMode);
    }

    internal static unsafe int dme(CRenterixDPDisplayArea* a, IValvaRenPersistEngine* ipPersistEngine, tagEPersistMode iePersistMode)
    {
        return gyh((CPresentationElementImplNOENUM*)a, ipPersistEngine, iePersistMode);
    }

    internal static unsafe int dmf(CRenterixDPDisplayArea* a, _GUID* riid, IUnknown** oppPersistObject, tagEPersistMode iePersistMode)
    {
        return gyf((CPresentationElementImplNOENUM*)a, riid, oppPersistObject, iePersistMode);
    }

    /// <summary>
    /// dmh, dmn, dmo and dmv each forward to a single routine with the pointer recast to that
    /// routine's type.
    /// </summary>
    internal static unsafe void dmh(CPresentationElementImpl* a)
    {
        dmi((CPresentationElementImplNOENUM*)a);
    }

    internal static unsafe void dmn(er* a)
    {
        dmz((fd*)a);
    }

    internal static unsafe void dmo(es* a)
    {
        dmw((fa*)a);
    }

    internal static unsafe void dmv(ez* a)
    {
        dmz((fd*)a);
    }

    internal static unsafe void dnh(ATL.fj* a)
    {
        dnj(a);
    }

    /// <summary>
    /// Appends one key and value pair. Keys live in an array at offset 0, values in a parallel
    /// array at offset 4, and the count sits at offset 8; each array is regrown by _recalloc to
    /// count + 1 four-byte entries. It returns 1 on success and 0 if either allocation fails. If
    /// only the second fails, the key array is already larger but the count is unchanged, so the
    /// map still holds only the old pairs.
    /// </summary>
    internal static unsafe int dni(ATL.fj* a, char** key, char** val)
    {
        ATL.fj* pList = (ATL.fj*)((nint)a + 8);
        ATL.fj.fk* pNewKeys, pNewValues;
        int cCount;
        ATL.fj* pMaps;
        int KeysSize;
        char** pNewKeys2 = (char**)_recalloc(*(int*)a, unchecked((uint)(*(int*)pList + 1)), 4);
        if (pNewKeys2 == null)
        {
            return 0;
        }

        *(int*)a = (int)pNewKeys2;
        pMaps = (ATL.fj*)((nint)a + 4);
        char** pNewValues2 = (char**)_recalloc(*(int*)pMaps, unchecked((uint)(*(int*)pList + 1)), 4);
        if (pNewValues2 == null)
        {
            return 0;
        }

        *(int*)pMaps = (int)pNewValues2;
        cCount = *(int*)pList;
        KeysSize = cCount * 4;
        // The new entry goes at index count, so with 3 pairs it lands at byte offset 12 in each
        // array.
        pNewKeys = (ATL.fj.fk*)(KeysSize + *(int*)a);

        bool keyStored = false;
        try
        {
            if (pNewKeys != null)
            {
                *(int*)pNewKeys = *(int*)key;
            }

            keyStored = true;
        }
        finally
        {
            // This branch runs only if storing the key threw; dwn is then given the new slot and
            // its address.
            if (!keyStored)
            {
                dwn((void*)pNewKeys, *(int*)a + cCount * 4);
            }
        }

        pNewValues = (ATL.fj.fk*)(*(int*)pMaps + KeysSize);

        bool valueStored = false;
        try
        {
            if (pNewValues != null)
            {
                *(int*)pNewValues = *(int*)val;
            }

            valueStored = true;
        }
        finally
        {
            if (!valueStored)
            {
                dwn((void*)pNewValues, *(int*)((nint)a + 4) + cCount * 4);
            }
        }

        *(int*)pList = *(int*)pList + 1;
        return 1;
    }

    /// <summary>
    /// Frees both arrays if present, clears their pointers and resets the count, leaving an empty
    /// map that dni can refill.
    /// </summary>
    internal static unsafe void dnj(ATL.fj* a)
    {
        uint pKeyValue = (uint)(*(int*)a);
        if (pKeyValue != 0)
        {
            free(pKeyValue);
            *(int*)a = 0;
        }

        uint pValueValue = (uint)(*(int*)((nint)a + 4));
        if (pValueValue != 0)
        {
            free(pValueValue);
            *(int*)((nint)a + 4) = 0;
        }

        *(int*)((nint)a + 8) = 0;
    }

    /// <summary>
    /// Returns the address of the value at nIndex, so index 2 gives the value array plus 8 bytes.
    /// An index below 0 or not below the count raises a structured exception with a fixed code
    /// through RaiseException; null is returned only if that call comes back.
    /// </summary>
    internal static unsafe char** dnk(ATL.fj* a, int nIndex)
    {
        if (nIndex >= 0 && nIndex < *(int*)((nint)a + 8))
        {
            return (char**)(nIndex * 4 + *(int*)((nint)a + 4));
        }

        RaiseException(0xC000008Cu, 1, 0, 0);
        return null;
    }

    /// <summary>
    /// Passes the handle in the first field to hfx and then clears the field.
    /// </summary>
    internal static unsafe void dnl(ATL.fl* a)
    {
        hfx(*(int*)a);
        *(int*)a = 0;
    }

    /// <summary>
    /// The first field points either at inline storage 4 bytes into the object or somewhere else.
    /// dpz is called only in the second case, so inline storage is never passed on. dno and dnp
    /// follow the same rule with dqb and dqd.
    /// </summary>
    internal static unsafe void dnm(ATL.fm* a)
    {
        if (*(int*)a != (nint)a + 4)
        {
            dpz(a);
        }
    }

    /// <summary>
    /// Picks a character buffer for nElements. When dwm(nElements, 2) exceeds 1024, drk provides
    /// the buffer; otherwise the inline storage at offset 4 is used. The chosen pointer is stored
    /// in the first field and returned, and dnm later checks it to decide whether to call dpz.
    /// </summary>
    internal static unsafe char* dnn(ATL.fm* a, uint nElements)
    {
        uint cUnSafeElements = dwm(nElements, 2);

        if (cUnSafeElements > 1024)
        {
            drk(a, cUnSafeElements);
        }
        else
        {
            *(int*)a = (int)((nint)a + 4);
        }

        return (char*)*(int*)a;
    }

    internal static unsafe void dno(ATL.fn* a)
    {
        if (*(int*)a != (nint)a + 4)
        {
            dqb(a);
        }
    }

    internal static unsafe void dnp(ATL.fo* a)
    {
        if (*(int*)a != (nint)a + 4)
        {
            dqd(a);
        }
    }

    /// <summary>
    /// Returns the interface pointer held in the first field. If that field is zero,
    /// _com_issue_error is called with a fixed HRESULT, which raises a _com_error, so no null is
    /// returned on that path.
    /// </summary>
    internal static unsafe IRenterixPEPresentationElement* dnu(ft* a)
    {
        uint t = (uint)(*(int*)a);
        if (t == 0)
        {
            _com_issue_error(unchecked((int)0x80004003));
        }

        return (IRenterixPEPresentationElement*)t;
    }

    /// <summary>
    /// Stores the same host pointer in both the field at offset 8 and the field at offset 12.
    /// </summary>
    internal static unsafe void dof(fz* a, void* ipHost)
    {
        *(int*)((nint)a + 8) = (int)ipHost;
        *(int*)((nint)a + 12) = (int)ipHost;
    }

    internal static unsafe void doh(fz* a)
    {
    }

    internal static unsafe char* dow()
    {
        return null;
    }

    /// <summary>
    /// With a null pv, the call is handed to dri with a null first argument. Otherwise a null ppv
    /// returns one fixed error code, and a valid ppv has *ppv cleared before a different fixed
    /// failure code is returned.
    /// </summary>
    internal static unsafe int dpf(void* pv, _GUID* riid, void** ppv)
    {
        int result;

        if (pv == null)
        {
            result = dri(0, riid, ppv);
        }
        else if (ppv == null)
        {
            result = unchecked((int)0x80004003);
        }
        else
        {
            *(int*)ppv = 0;
            result = unchecked((int)0x80040110);
        }

        return result;
    }

    /// <summary>
    /// dpg through dpv each pass the pointer stored in the first field to delete; the field is not
    /// cleared.
    /// </summary>
    internal static unsafe void dpg(std.gp* a)
    {
        delete(*(int*)a);
    }

    internal static unsafe void dph(std.gr* a)
    {
        delete(*(int*)a);
    }

    internal static unsafe void dpj(CPresentationElementImplNOENUM.CAddonEventsSink* a)
    {
    }

    internal static unsafe void dpk(CPresentationElementImplNOENUM.CChildHookSink* a)
    {
    }

    internal static unsafe void dpl(std.gt* a)
    {
        delete(*(int*)a);
    }

    internal static unsafe void dpm(std.gu* a)
    {
        delete(*(int*)a);
    }

    internal static unsafe void dpn(std.gv* a)
    {
        delete(*(int*)a);
    }

    internal static unsafe void dpo(std.gw* a)
    {
        delete(*(int*)a);
    }

    internal static unsafe void dpp(std.gx* a)
    {
        delete(*(int*)a);
    }

    internal static unsafe void dpq(std.gy* a)
    {
        delete(*(int*)a);
    }

    internal static unsafe void dpr(std.gz* a)
    {
        delete(*(int*)a);
    }

    internal static unsafe void dps(std.ha* a)
    {
        delete(*(int*)a);
    }

    internal static unsafe void dpt(std.hb* a)
    {
        delete(*(int*)a);
    }

    internal static unsafe void dpu(std.hc* a)
    {
        delete(*(int*)a);
    }

    internal static unsafe void dpv(std.hd* a)
    {
        delete(*(int*)a);
    }
}
