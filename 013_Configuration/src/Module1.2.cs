/*
 * Low-level helpers that work on native structures through raw pointers at fixed 4-byte offsets.
 * They cover registry value writes, parse and key/value buffers, inline-or-heap scratch buffers,
 * string resource loading, reference-counted string growth, small-string moves, tree node cleanup,
 * timing and date spans. Most structures are handled by a constructor that zeroes or fills fields,
 * users that read them, and a release method that frees what was allocated, so those calls must
 * come in that order. Several allocators check a 64-bit product against 32 bits first and either
 * return null or pass a negative code to kty. Pointers are stored and read back as 32-bit ints, so
 * every layout here assumes 4-byte pointers.
 */
using System.Runtime.InteropServices;
using int32 = System.Int32;
using uint32 = System.UInt32;

internal partial class Module1
{
    /// <summary>
    /// Compares the GUID as four 32-bit words against fixed values and returns 1 only when all four
    /// match, 0 otherwise; the &amp;&amp; chain stops at the first differing word.
    /// </summary>
    internal static unsafe int32 nfc(_GUID* rguid1)
    {
        int32 isMatch;
        if (*(int*)rguid1 == 0 && *(int*)((nint)rguid1 + 4) == 0 && *(int*)((nint)rguid1 + 8) == 192 && *(int*)((nint)rguid1 + 12) == 1174405120)
        {
            isMatch = 1;
        }
        else
        {
            isMatch = 0;
        }

        return isMatch;
    }

    /// <summary>
    /// Zeroes the three 32-bit fields and returns the same pointer so the call can be chained.
    /// </summary>
    internal static unsafe ATL.CExpansionVector* nfe(ATL.CExpansionVector* self)
    {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        return self;
    }

    /// <summary>
    /// Returns a fixed negative result code without writing to ppvObject, so a caller gets a
    /// failure and no interface.
    /// </summary>
    internal static unsafe int32 nff(ATL.CRegObject* self, _GUID* riid, void** ppvObject)
    {
        return -2147467263;
    }

    /// <summary>
    /// Always reports a count of 1; no counter is kept.
    /// </summary>
    internal static unsafe uint32 nfg(ATL.CRegObject* self)
    {
        return 1u;
    }

    /// <summary>
    /// Always reports 0; no counter is kept.
    /// </summary>
    internal static unsafe uint32 nfh(ATL.CRegObject* self)
    {
        return 0u;
    }

    /// <summary>
    /// Forwards to nfl.
    /// </summary>
    internal static unsafe void nfj(ATL.ahd* self)
    {
        nfl(self);
    }

    /// <summary>
    /// The structure holds a keys array at offset 0, a values array at offset 4 and an entry count
    /// at offset 8, as nfs and ngf use them. Each array is freed only when non-zero and its field
    /// is then cleared, so a second call frees nothing. The strings the arrays point to are not
    /// freed here.
    /// </summary>
    internal static unsafe void nfl(ATL.ahd* self)
    {
        uint32 values;
        uint32 keys = (uint)(*(int*)self);
        if (keys != 0u)
        {
            free(keys);
            *(int*)self = 0;
        }

        values = (uint)(*(int*)((nint)self + 4));
        if (values != 0u)
        {
            free(values);
            *(int*)((nint)self + 4) = 0;
        }

        *(int*)((nint)self + 8) = 0;
    }

    /// <summary>
    /// Passes the vector embedded 4 bytes into the object to nfm and returns its result.
    /// </summary>
    internal static unsafe int nfn(ATL.CRegObject* self)
    {
        return nfm((ATL.CExpansionVector*)((nint)self + 4));
    }

    /// <summary>
    /// Copies the null-terminated lp into lpDest, writing every apostrophe (code 39) twice, and
    /// terminates the output whenever destSizeInChars is non-zero. count tracks characters written,
    /// so at most destSizeInChars - 1 characters precede the terminator, and a doubled apostrophe
    /// that would not fit stays single. Example: size 4 and source a'b give a, ', ' and the
    /// terminator; b is dropped. Size 0 writes nothing; size 1 writes only the terminator.
    /// </summary>
    internal static unsafe void nfp(char* lpDest, uint destSizeInChars, char* lp)
    {
        if (destSizeInChars != 0u)
        {
            uint count = 0u;
            if (0u < destSizeInChars - 1u)
            {
                do
                {
                    ushort current = *(ushort*)lp;
                    if (current == 0)
                    {
                        break;
                    }

                    *(ushort*)lpDest = current;
                    lpDest = (char*)((nint)lpDest + 2);
                    // lp still points at the character just copied, because it advances only after
                    // this block.
                    if (*(ushort*)lp == 39)
                    {
                        count = count + 1u;
                        if (count < destSizeInChars - 1u)
                        {
                            *(short*)lpDest = 39;
                            lpDest = (char*)((nint)lpDest + 2);
                        }
                    }

                    lp = (char*)((nint)lp + 2);
                    count = count + 1u;
                } while (count < destSizeInChars - 1u);
            }

            *(short*)lpDest = 0;
        }
    }

    /// <summary>
    /// Measures src in characters, then copies length + 1 characters, the terminator included, with
    /// memcpy_s; the shift turns maxSize characters into a byte limit. Returns true only when
    /// memcpy_s reports 0. Example: src abc gives length 3 and memLen 8 bytes; maxSize 4 allows 8
    /// bytes.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ocscpy_s(char* dest, uint maxSize, char* src)
    {
        char* end;
        int32 length;
        uint32 memLen;
        if (src == null)
        {
            length = 0;
        }
        else
        {
            end = src;
            if (*(short*)src != 0)
            {
                do
                {
                    end = (char*)((nint)end + 2);
                } while (*(short*)end != 0);
            }

            // Halving the byte distance gives the character count.
            length = (int)((nint)end - (nint)src >> 1);
        }

        memLen = (uint)(length * 2 + 2);
        return (byte)(0 == memcpy_s((void*)dest, maxSize << 1, (void*)src, memLen) ? 1 : 0) != 0;
    }

    /// <summary>
    /// Passes the stored value to sec and then clears the field, so a second call passes 0.
    /// </summary>
    internal static unsafe void nfq(ATL.ahg* self)
    {
        sec(*(int*)self);
        *(int*)self = 0;
    }

    /// <summary>
    /// Does nothing; nfs calls it only from a finally block when a slot store did not complete.
    /// </summary>
    internal static unsafe void nfr(void* placement, char** source)
    {
    }

    /// <summary>
    /// Appends one key/value pair: both arrays are regrown by one 4-byte slot with _recalloc, the
    /// two pointers are stored at index count, and only then is the count raised. Returns 1 on
    /// success and 0 when either reallocation fails. If the values array fails, the keys array
    /// keeps its larger size but the count is unchanged, so ngf never reaches the extra slot.
    /// Example: count 2 grows both arrays to 3 slots, stores at byte offset 8 and sets count to 3.
    /// </summary>
    internal static unsafe int nfs(ATL.ahd* self, char** key, char** val)
    {
        ATL.ahd* count;
        ATL.ahd.ahe* valueSlot;
        int32 index;
        ATL.ahd* values;
        int32 offset;
        char** newValues;
        ATL.ahd.ahe* keySlot;
        char** newKeys;
        count = (ATL.ahd*)((nint)self + 8);
        newKeys = (char**)_recalloc(*(int*)self, (uint)(*(int*)count + 1), 4u);
        if (newKeys == null)
        {
            return 0;
        }

        *(int*)self = (int)newKeys;
        values = (ATL.ahd*)((nint)self + 4);
        newValues = (char**)_recalloc(*(int*)values, (uint)(*(int*)count + 1), 4u);
        if (newValues == null)
        {
            return 0;
        }

        *(int*)values = (int)newValues;
        index = *(int*)count;
        offset = index * 4;
        keySlot = (ATL.ahd.ahe*)(offset + *(int*)self);
        bool keyStored = false;
        try
        {
            if (keySlot != null)
            {
                *(int*)keySlot = *(int*)key;
            }

            keyStored = true;
        }
        finally
        {
            if (!keyStored)
            {
                nfr((void*)keySlot, (char**)(*(int*)self + index * 4));
            }
        }

        valueSlot = (ATL.ahd.ahe*)(*(int*)values + offset);
        bool valueStored = false;
        try
        {
            if (valueSlot != null)
            {
                *(int*)valueSlot = *(int*)val;
            }

            valueStored = true;
        }
        finally
        {
            if (!valueStored)
            {
                nfr((void*)valueSlot, (char**)(*(int*)((nint)self + 4) + index * 4));
            }
        }

        *(int*)count = *(int*)count + 1;
        return 1;
    }

    /// <summary>
    /// Frees the pointer in field 0 unconditionally; nfx is the variant that skips the inline
    /// storage.
    /// </summary>
    internal static unsafe void nfw(ATL.ahh* self)
    {
        free(*(int*)self);
    }

    /// <summary>
    /// Field 0 points either at the inline storage starting at offset 4 or at a block from nfy;
    /// only the latter is freed.
    /// </summary>
    internal static unsafe void nfx(ATL.ahh* self)
    {
        if (!(*(int*)self == (nint)self + 4))
        {
            nfw(self);
        }
    }

    /// <summary>
    /// On a failed malloc the negative code goes to kty before the pointer is stored.
    /// </summary>
    internal static unsafe void nfy(ATL.ahh* self, uint nBytes)
    {
        char* buffer;
        buffer = (char*)malloc(nBytes);
        if (buffer == null)
        {
            kty(-2147024882);
        }

        *(int*)self = (int)buffer;
    }

    /// <summary>
    /// Sizes the request as nElements * 2 bytes through ngy, which rejects 32-bit overflow. Up to
    /// 1024 bytes uses the inline storage at offset 4, more a malloc block. Example: 400 characters
    /// is 800 bytes and stays inline; 600 is 1200 bytes and goes to the heap. nfx must be used to
    /// release, so only a heap block is freed.
    /// </summary>
    internal static unsafe char* nfz(ATL.ahh* self, uint nElements)
    {
        uint bytes = ngy(nElements, 2u);
        if (bytes > 1024u)
        {
            nfy(self, bytes);
        }
        else
        {
            *(int*)self = (int)((nint)self + 4);
        }

        return (char*)(*(int*)self);
    }

    /// <summary>
    /// Turns the thread's last error into a 32-bit result: zero or values with the sign bit already
    /// set pass through, positive ones keep their low 16 bits and get the high bits 0x8007.
    /// Example: 2 becomes 2147942402, read back as -2147024894.
    /// </summary>
    internal static int nga()
    {
        uint error = GetLastError();
        uint result;
        if ((int)error <= 0)
        {
            result = error;
        }
        else
        {
            result = (error & 65535u) | 2147942400u;
        }

        return (int)result;
    }

    /// <summary>
    /// Multiplies in 64 bits so a product above 32 bits returns null instead of a wrapped,
    /// too-small block. Example: 65536 * 65536 is 4294967296, one past the limit, so null.
    /// </summary>
    internal static unsafe void* ngb(uint nCount, uint nSize)
    {
        ulong total;
        uint bytes;
        total = (ulong)nCount * (ulong)nSize;
        if (total <= 4294967295ul)
        {
            bytes = (uint)total;
        }
        else
        {
            return null;
        }

        return CoTaskMemAlloc(bytes);
    }

    /// <summary>
    /// Field 0 is zeroed, field 4 holds the capacity in characters and field 8 a CoTaskMem block of
    /// capacity * 2 bytes. Capacities below 100 become 1000, so 50 gives 1000 and 150 stays 150. A
    /// failed allocation leaves field 8 null and skips the terminator write, so users must check
    /// it; ngd releases the block.
    /// </summary>
    internal static unsafe ATL.CRegParser.CParseBuffer* ngc(ATL.CRegParser.CParseBuffer* self, int nInitial)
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
        *(int*)self = 0;
        *(int*)((nint)self + 4) = nInitial;
        void* buffer = ngb((uint)nInitial, 2u);
        *(int*)((nint)self + 8) = (int)buffer;
        if (buffer != null)
        {
            *(short*)buffer = 0;
        }

        return self;
    }

    internal static unsafe void ngd(ATL.CRegParser.CParseBuffer* self)
    {
        CoTaskMemFree(*(int*)((nint)self + 8));
    }

    /// <summary>
    /// Returns the address of values slot nIndex after checking it against the count at offset 8. A
    /// negative index or one at or past the count calls RaiseException with flag 1; null is
    /// returned only if execution comes back.
    /// </summary>
    internal static unsafe char** ngf(ATL.ahd* self, int nIndex)
    {
        if (nIndex >= 0 && nIndex < *(int*)((nint)self + 8))
        {
            return (char**)(nIndex * 4 + *(int*)((nint)self + 4));
        }

        RaiseException(3221225612u, 1u, 0u, null);
        return null;
    }

    /// <summary>
    /// Same overflow guard as ngb; on overflow pvMemory is left unchanged and null is returned.
    /// </summary>
    internal static unsafe void* ngh(void* pvMemory, uint nCount, uint nSize)
    {
        ulong total;
        uint bytes;
        total = (ulong)nCount * (ulong)nSize;
        if (total <= 4294967295ul)
        {
            bytes = (uint)total;
        }
        else
        {
            return null;
        }

        return CoTaskMemRealloc(pvMemory, bytes);
    }

    /// <summary>
    /// Steps with CharNextW and returns the position of the first code unit equal to ch. Null
    /// input, no match, or ch 0 give null, since the terminator ends the loop before it is
    /// compared.
    /// </summary>
    internal static unsafe char* ngl(char* lpsz, [MarshalAs(UnmanagedType.U2)] char ch)
    {
        ushort current;
        char* found = null;
        if (lpsz == null)
        {
            return null;
        }

        current = *(ushort*)lpsz;
        while (current != 0)
        {
            if (current == ch)
            {
                found = lpsz;
                break;
            }

            lpsz = CharNextW(lpsz);
            current = *(ushort*)lpsz;
        }

        return found;
    }

    /// <summary>
    /// Writes one string value using the key handle in field 0; the byte count includes the
    /// terminator, so abc is stored as 8 bytes. A null pszValue returns 13 without a registry call.
    /// </summary>
    internal static unsafe int ngo(ATL.CRegKey* self, char* pszValueName, char* pszValue, uint dwType)
    {
        char* end;
        if (pszValue == null)
        {
            return 13;
        }

        end = pszValue;
        if (*(short*)pszValue != 0)
        {
            do
            {
                end = (char*)((nint)end + 2);
            } while (*(short*)end != 0);
        }

        return RegSetValueExW(*(int*)self, pszValueName, 0u, dwType, (byte*)pszValue, (uint)(int)(((nint)end - (nint)pszValue >> 1) * 2 + 2));
    }

    /// <summary>
    /// Frees the pointer in field 0 unconditionally; ngq skips the inline storage.
    /// </summary>
    internal static unsafe void ngp(ATL.ahk* self)
    {
        free(*(int*)self);
    }

    /// <summary>
    /// Only a block from ngr is freed; the inline storage at offset 4 is left alone.
    /// </summary>
    internal static unsafe void ngq(ATL.ahk* self)
    {
        if (!(*(int*)self == (nint)self + 4))
        {
            ngp(self);
        }
    }

    internal static unsafe void ngr(ATL.ahk* self, uint nBytes)
    {
        char* buffer;
        buffer = (char*)malloc(nBytes);
        if (buffer == null)
        {
            kty(-2147024882);
        }

        *(int*)self = (int)buffer;
    }

    /// <summary>
    /// Same inline-or-heap choice as nfz, but nBytes is already a byte count and the inline limit
    /// is 256 bytes; ngq must be used to release.
    /// </summary>
    internal static unsafe char* ngs(ATL.ahk* self, uint nBytes)
    {
        if (nBytes > 256u)
        {
            ngr(self, nBytes);
        }
        else
        {
            *(int*)self = (int)((nint)self + 4);
        }

        return (char*)(*(int*)self);
    }

    /// <summary>
    /// Writes a multi-string value: it walks consecutive null-terminated strings, adds (length + 1)
    /// * 2 bytes for each and stops after the first empty string, whose 2 bytes are included.
    /// Example: a, bc, then empty give 4 + 6 + 2 = 12 bytes. The data must end in two terminators,
    /// or the walk runs past it.
    /// </summary>
    internal static unsafe int ngt(ATL.CRegKey* self, char* pszValueName, char* pszValue)
    {
        char* end;
        uint32 memDataLen;
        uint32 totalLenBytes;
        char* current;
        if (pszValue == null)
        {
            return 13;
        }

        totalLenBytes = 0u;
        current = pszValue;
        do
        {
            end = current;
            if (*(short*)current != 0)
            {
                do
                {
                    end = (char*)((nint)end + 2);
                } while (*(short*)end != 0);
            }

            memDataLen = (uint)(int)(((nint)end - (nint)current >> 1) + 1);
            current = (char*)((int)(memDataLen * 2u) + (nint)current);
            // memDataLen 1 means an empty string was just counted, which ends the loop.
            totalLenBytes = (memDataLen * 2u) + totalLenBytes;
        } while (memDataLen != 1u);

        return RegSetValueExW(*(int*)self, pszValueName, 0u, 7u, (byte*)pszValue, totalLenBytes);
    }

    /// <summary>
    /// Frees the pointer in field 0 unconditionally; ngv skips the inline storage.
    /// </summary>
    internal static unsafe void ngu(ATL.ahl* self)
    {
        free(*(int*)self);
    }

    /// <summary>
    /// Only a block from ngw is freed; the inline storage at offset 4 is left alone.
    /// </summary>
    internal static unsafe void ngv(ATL.ahl* self)
    {
        if (!(*(int*)self == (nint)self + 4))
        {
            ngu(self);
        }
    }

    internal static unsafe void ngw(ATL.ahl* self, uint nBytes)
    {
        byte* buffer;
        buffer = (byte*)malloc(nBytes);
        if (buffer == null)
        {
            kty(-2147024882);
        }

        *(int*)self = (int)buffer;
    }

    /// <summary>
    /// Byte-buffer form of the same scheme with a 256-byte inline limit; ngv must be used to
    /// release.
    /// </summary>
    internal static unsafe byte* ngx(ATL.ahl* self, uint nBytes)
    {
        if (nBytes > 256u)
        {
            ngw(self, nBytes);
        }
        else
        {
            *(int*)self = (int)((nint)self + 4);
        }

        return (byte*)(*(int*)self);
    }

    /// <summary>
    /// Multiplies in 64 bits and returns the 32-bit product; on overflow it passes a negative code
    /// to kty and returns 0.
    /// </summary>
    internal static uint32 ngy(uint tLeft, uint tRight)
    {
        ulong product;
        uint32 result = default;
        product = (ulong)tLeft * (ulong)tRight;
        if (product <= 4294967295ul)
        {
            result = (uint)product;
        }
        else
        {
            kty(-2147024362);
        }

        return result;
    }

    /// <summary>
    /// Converts a hexadecimal digit character: 48..57 map to 0..9, 65..70 (ch - 55) and 97..102 (ch
    /// - 87) to 10..15. Example: ch 66 gives case 18 and returns 11. Every other character returns
    /// 0, the same as the digit 0.
    /// </summary>
    internal static byte ngz([MarshalAs(UnmanagedType.U2)] char ch)
    {
        int32 digit;
        digit = ch - 48;
        switch (digit)
        {
            case 0:
                return 0;
            case 1:
                return 1;
            case 2:
                return 2;
            case 3:
                return 3;
            case 4:
                return 4;
            case 5:
                return 5;
            case 6:
                return 6;
            case 7:
                return 7;
            case 8:
                return 8;
            case 9:
                return 9;
            case 10:
                break;
            case 11:
                break;
            case 12:
                break;
            case 13:
                break;
            case 14:
                break;
            case 15:
                break;
            case 16:
                break;
            case 17:
                return (byte)(ch - 55);
            case 18:
                return (byte)(ch - 55);
            case 19:
                return (byte)(ch - 55);
            case 20:
                return (byte)(ch - 55);
            case 21:
                return (byte)(ch - 55);
            case 22:
                return (byte)(ch - 55);
            case 23:
                break;
            case 24:
                break;
            case 25:
                break;
            case 26:
                break;
            case 27:
                break;
            case 28:
                break;
            case 29:
                break;
            case 30:
                break;
            case 31:
                break;
            case 32:
                break;
            case 33:
                break;
            case 34:
                break;
            case 35:
                break;
            case 36:
                break;
            case 37:
                break;
            case 38:
                break;
            case 39:
                break;
            case 40:
                break;
            case 41:
                break;
            case 42:
                break;
            case 43:
                break;
            case 44:
                break;
            case 45:
                break;
            case 46:
                break;
            case 47:
                break;
            case 48:
                break;
            case 49:
                return (byte)(ch - 87);
            case 50:
                return (byte)(ch - 87);
            case 51:
                return (byte)(ch - 87);
            case 52:
                return (byte)(ch - 87);
            case 53:
                return (byte)(ch - 87);
            case 54:
                return (byte)(ch - 87);
        }

        return 0;
    }

    /// <summary>
    /// Attaches hKey and clears the other two fields; a handle already held is overwritten without
    /// being closed.
    /// </summary>
    internal static unsafe void nhf(ATL.CRegKey* self, HKEY__* hKey)
    {
        *(int*)self = (int)hKey;
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
    }

    /// <summary>
    /// Returns the held handle and clears all three fields without closing it, so the caller takes
    /// ownership.
    /// </summary>
    internal static unsafe HKEY__* nhi(ATL.CRegKey* self)
    {
        HKEY__* key;
        key = (HKEY__*)(*(int*)self);
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        return key;
    }

    /// <summary>
    /// Same conversion as nga for a given value. Example: 5 becomes 2147942405, or -2147024891 as
    /// an int.
    /// </summary>
    internal static int nhj(uint nError)
    {
        uint result;
        if ((int)nError <= 0)
        {
            result = nError;
        }
        else
        {
            result = (nError & 65535u) | 2147942400u;
        }

        return (int)result;
    }

    /// <summary>
    /// Returns 1 for codes 9, 10, 13 and 32 (tab, line feed, carriage return, space) and 0 for all
    /// others; self is unused.
    /// </summary>
    internal static unsafe int nhm(ATL.CRegParser* self, [MarshalAs(UnmanagedType.U2)] char ch)
    {
        switch (ch - 9)
        {
            case 0:
                return 1;
            case 1:
                return 1;
            case 2:
                break;
            case 3:
                break;
            case 4:
                return 1;
            case 5:
                break;
            case 6:
                break;
            case 7:
                break;
            case 8:
                break;
            case 9:
                break;
            case 10:
                break;
            case 11:
                break;
            case 12:
                break;
            case 13:
                break;
            case 14:
                break;
            case 15:
                break;
            case 16:
                break;
            case 17:
                break;
            case 18:
                break;
            case 19:
                break;
            case 20:
                break;
            case 21:
                break;
            case 22:
                break;
            case 23:
                return 1;
        }

        return 0;
    }

    /// <summary>
    /// Records the counter into field 16 only when the constructor stored a non-zero frequency
    /// result in field 0; otherwise returns false without querying.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool nhr(CValvaRenEmElapsedTime* self)
    {
        int32 succeeded;
        nint* startCounter;
        if (*(int*)self == 0)
        {
            return false;
        }

        startCounter = (nint*)((nint)self + 16);
        succeeded = QueryPerformanceCounter((_LARGE_INTEGER*)startCounter);
        if (succeeded == 0)
        {
            succeeded = 0;
        }
        else
        {
            succeeded = 1;
        }

        return (byte)succeeded != 0;
    }

    /// <summary>
    /// Queries the frequency into field 8 and stores the success flag in field 0, which nhr checks
    /// on each later call. The start counter is read only when ibBeginTiming is true and the query
    /// succeeded.
    /// </summary>
    internal static unsafe CValvaRenEmElapsedTime* nhs(CValvaRenEmElapsedTime* self, [MarshalAs(UnmanagedType.U1)] bool ibBeginTiming)
    {
        char* startCounter;
        char* frequency;
        int32 hasFrequency;
        frequency = (char*)((nint)self + 8);
        hasFrequency = QueryPerformanceFrequency((_LARGE_INTEGER*)frequency);
        *(int*)self = hasFrequency;
        startCounter = (char*)((nint)self + 16);
        if (ibBeginTiming == true && hasFrequency != 0)
        {
            QueryPerformanceCounter((_LARGE_INTEGER*)startCounter);
        }

        return self;
    }

    /// <summary>
    /// Closes and clears a held key, then clears field 4; field 8 is untouched. Returns the close
    /// result, or 0 when no key was held.
    /// </summary>
    internal static unsafe int nhv(ATL.CRegKey* self)
    {
        int32 result;
        uint32 key;
        char* accessField;
        result = 0;
        key = (uint32)(*(int*)self);
        if (key != 0u)
        {
            result = RegCloseKey(key);
            *(int*)self = 0;
        }

        accessField = (char*)((nint)self + 4);
        *(int*)accessField = 0;
        return result;
    }

    /// <summary>
    /// Same as nhv without returning the close result.
    /// </summary>
    internal static unsafe void nhw(ATL.CRegKey* self)
    {
        uint32 key;
        char* accessField;
        key = (uint32)(*(int*)self);
        if (key != 0u)
        {
            RegCloseKey(key);
            *(int*)self = 0;
        }

        accessField = (char*)((nint)self + 4);
        *(int*)accessField = 0;
    }

    /// <summary>
    /// Returns the character pointer held in field 0.
    /// </summary>
    internal static unsafe char* nhy(ATL.su* self)
    {
        return (char*)(*(int*)self);
    }

    /// <summary>
    /// Passes the same address to nis as the type it expects.
    /// </summary>
    internal static unsafe void nhz(ATL.hy* self)
    {
        nis((ATL.su*)self);
    }

    /// <summary>
    /// Allocates from the heap handle at offset 4 with no flags.
    /// </summary>
    internal static unsafe void* nia(ATL.CWin32Heap* self, uint nBytes)
    {
        return HeapAlloc(*(int*)((nint)self + 4), 0u, nBytes);
    }

    /// <summary>
    /// Null pointers are ignored; others go back to the heap at offset 4.
    /// </summary>
    internal static unsafe void nib(ATL.CWin32Heap* self, void* p)
    {
        if (p != null)
        {
            HeapFree(*(int*)((nint)self + 4), 0u, p);
        }
    }

    /// <summary>
    /// Asks the heap at offset 4 for the block's size.
    /// </summary>
    internal static unsafe uint nid(ATL.CWin32Heap* self, void* p)
    {
        return HeapSize(*(int*)((nint)self + 4), 0u, p);
    }

    /// <summary>
    /// Field 12 is set to 2, which njc and njb read as more than one reference, so a buffer request
    /// on this data takes the reallocation path instead of writing into it. Lengths at 4 and 8 are
    /// 0, and the slots at 16 and 18 hold zero terminators.
    /// </summary>
    internal static unsafe ATL.CNilStringData* nih(ATL.CNilStringData* self)
    {
        *(int*)self = 0;
        *(int*)((nint)self + 12) = 2;
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        *(short*)((nint)self + 16) = 0;
        *(short*)((nint)self + 18) = 0;
        return self;
    }

    /// <summary>
    /// Returns the same address as the interface type.
    /// </summary>
    internal static unsafe ATL.IAtlStringMgr* nim(ATL.CAtlStringMgr* self)
    {
        return (ATL.IAtlStringMgr*)self;
    }

    /// <summary>
    /// Runs nir first, so dyd becomes true only after nir returns.
    /// </summary>
    internal static unsafe void nio()
    {
        nir();
        dyd = true;
    }

    /// <summary>
    /// An nSrcLength of -1 means the length is measured here with the terminator included, so ab
    /// copies 3 characters. Results 0 and 80 return quietly; other results pass negative codes to
    /// kty, grouped by the returned value.
    /// </summary>
    internal static unsafe void niu(char* pszDest, int32 nDestLength, char* pszSrc, int32 nSrcLength)
    {
        int32 length;
        int32 error;
        if (nSrcLength == -1)
        {
            char* end;
            if (pszSrc == null)
            {
                length = 0;
            }
            else
            {
                end = pszSrc;
                if (*(short*)pszSrc != 0)
                {
                    do
                    {
                        end = (char*)((nint)end + 2);
                    } while (*(short*)end != 0);
                }

                length = (int)((nint)end - (nint)pszSrc >> 1);
            }

            nSrcLength = length + 1;
        }

        error = wmemcpy_s(pszDest, (uint)nDestLength, (void*)pszSrc, (uint)nSrcLength);
        switch (error)
        {
            case 0:
            case 80:
                return;
            case 12:
                kty(-2147024882);
                kty(-2147024809);
                kty(-2147467259);
                return;
            case 22:
            case 34:
                kty(-2147024809);
                kty(-2147467259);
                return;
            default:
                kty(-2147467259);
                return;
        }
    }

    /// <summary>
    /// Finds the instance holding nID through nit; returns 0 when none is found, otherwise forwards
    /// to the overload taking the instance.
    /// </summary>
    internal static unsafe int niv(ATL.hy* self, uint nID)
    {
        HINSTANCE__* instance;
        instance = nit(nID, 0);
        if (instance == null)
        {
            return 0;
        }

        return niv(self, instance, nID);
    }

    /// <summary>
    /// Passes a fixed negative code to kty.
    /// </summary>
    internal static void niz()
    {
        kty(-2147024882);
    }

    /// <summary>
    /// The header sits 16 bytes before the characters; the request never falls below the current
    /// length at offset 4. Data whose field 12 exceeds 1 goes to niy. Otherwise, when the allocated
    /// length at offset 8 is too small, it grows by half, or by 1048576 beyond 1073741824, and at
    /// least to the request. Example: allocated 100 and request 120 give 150; request 200 gives
    /// 200.
    /// </summary>
    internal static unsafe void njb(ATL.su* self, int32 nLength)
    {
        int32 newLength;
        ATL.CStringData* data;
        data = (ATL.CStringData*)(*(int*)self - 16);
        int32 allocLength;
        int32 currentLength;
        currentLength = *(int*)((nint)data + 4);
        int32 requested;
        if (currentLength <= nLength)
        {
            requested = nLength;
        }
        else
        {
            requested = currentLength;
        }

        nLength = requested;
        if ((byte)(*(int*)((nint)data + 12) > 1 ? 1 : 0) != 0)
        {
            niy(self, nLength);
        }
        else
        {
            allocLength = *(int*)((nint)data + 8);
            if (allocLength < nLength)
            {
                newLength = allocLength;
                if (newLength > 1073741824)
                {
                    newLength = newLength + 1048576;
                }
                else
                {
                    newLength = newLength / 2 + newLength;
                }

                int32 grown;
                if (newLength >= nLength)
                {
                    grown = newLength;
                }
                else
                {
                    grown = nLength;
                }

                newLength = grown;
                nja(self, newLength);
            }
        }
    }

    /// <summary>
    /// Negative lengths go to kty. The test ORs two ints, negative when field 12 exceeds 1 or when
    /// the allocation is shorter than nLength; an OR of ints is negative if either is. Example: one
    /// reference, allocated 50, request 60 give 0 | -10, so njb grows it.
    /// </summary>
    internal static unsafe char* njc(ATL.su* self, int32 nLength)
    {
        ATL.CStringData* data;
        if (nLength < 0)
        {
            kty(-2147024809);
        }

        data = (ATL.CStringData*)(*(int*)self - 16);
        if ((1 - *(int*)((nint)data + 12) | *(int*)((nint)data + 8) - nLength) < 0)
        {
            njb(self, nLength);
        }

        return (char*)(*(int*)self);
    }

    /// <summary>
    /// A capacity below 16 at offset 20 means the text is held inside the object, so size + 1
    /// bytes, terminator included, are copied; otherwise only the pointer at offset 0 is taken and
    /// cleared in _Right. Size and capacity are then copied and _Right is passed to nos.
    /// </summary>
    internal static unsafe void nje(std.kk* self, std.kk* _Right)
    {
        uint32 size;
        sbyte** pointerSlot;
        if ((uint)(*(int*)((nint)_Right + 20)) < 16u)
        {
            size = (uint)(*(int*)((nint)_Right + 16) + 1);
            if (size != 0u)
            {
                memmove((void*)self, (void*)_Right, size);
            }
        }
        else
        {
            pointerSlot = (sbyte**)self;
            bool stored = false;
            try
            {
                if (self != null)
                {
                    *(int*)self = *(int*)_Right;
                }

                stored = true;
            }
            finally
            {
                if (!stored)
                {
                    delete((void*)pointerSlot, (void*)self);
                }
            }

            *(int*)_Right = 0;
        }

        *(int*)((nint)self + 16) = *(int*)((nint)_Right + 16);
        *(int*)((nint)self + 20) = *(int*)((nint)_Right + 20);
        nos(_Right, false, 0u);
    }

    /// <summary>
    /// Starts self at zero size and capacity, calls nos on it, then passes _Right to nop with
    /// position 0 and uint.MaxValue as the count.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std.kk* njf(std.kk* self, std.kk* _Right)
    {
        *(int*)((nint)self + 16) = 0;
        *(int*)((nint)self + 20) = 0;
        nos(self, false, 0u);
        nop(self, _Right, 0u, uint.MaxValue);
        return self;
    }

    /// <summary>
    /// True only when the code's category at offset 4 is this category and its value at offset 0
    /// equals _Errval.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool njn(std.error_category* self, std.error_code* _Code, int32 _Errval)
    {
        int32 isEqual;
        if ((byte)((nint)self == *(int*)((nint)_Code + 4) ? 1 : 0) != 0 && *(int*)_Code == _Errval)
        {
            isEqual = 1;
        }
        else
        {
            isEqual = 0;
        }

        return (byte)isEqual != 0;
    }

    /// <summary>
    /// Equal only when both the category at offset 4 and the value at offset 0 match.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool njo(std.error_condition* self, std.error_condition* _Right)
    {
        int32 isEqual;
        if ((byte)(*(int*)((nint)self + 4) == *(int*)((nint)_Right + 4) ? 1 : 0) != 0 && *(int*)self == *(int*)_Right)
        {
            isEqual = 1;
        }
        else
        {
            isEqual = 0;
        }

        return (byte)isEqual != 0;
    }

    /// <summary>
    /// Fills condition with the value and this category's address, then returns it.
    /// </summary>
    internal static unsafe std.error_condition* njp(std.error_category* self, std.error_condition* condition, int32 _Errval)
    {
        *(int*)condition = _Errval;
        *(int*)((nint)condition + 4) = (int)self;
        return condition;
    }

    internal static unsafe ATL.ATLSTRINGRESOURCEIMAGE* njw(HINSTANCE__* hInstance, uint id)
    {
        HRSRC__* resource;
        // The block id is (id >> 4) + 1, so ids come 16 to a block: id 35 falls in block 3.
        resource = FindResourceW(hInstance, (ushort)((id >> 4) + 1u), 6);
        if (resource == null)
        {
            return null;
        }

        // njv locates the entry for id within the found block.
        return njv(hInstance, resource, id);
    }

    /// <summary>
    /// The image holds a 16-bit length followed by the characters, from which a BSTR is allocated.
    /// A missing resource or a failed allocation stores null and returns false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool njx(HINSTANCE__* hInstance, uint uID, char** bstrText)
    {
        ATL.ATLSTRINGRESOURCEIMAGE* image;
        char* text;
        image = njw(hInstance, uID);
        if (image == null)
        {
            *(int*)bstrText = 0;
            return false;
        }

        text = SysAllocStringLen((char*)((nint)image + 2), *(ushort*)image);
        *(int*)bstrText = (int)text;
        return text != null;
    }

    /// <summary>
    /// Same as njx but into a CComBSTR whose old string is freed first, so on failure it is left
    /// empty.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool njy(ATL.CComBSTR* self, HINSTANCE__* hInst, uint nID)
    {
        SysFreeString(*(int*)self);
        *(int*)self = 0;
        ATL.ATLSTRINGRESOURCEIMAGE* image;
        image = njw(hInst, nID);
        char* text;
        if (image == null)
        {
            *(int*)self = 0;
            return false;
        }

        text = SysAllocStringLen((char*)((nint)image + 2), *(ushort*)image);
        *(int*)self = (int)text;
        return text != null;
    }

    /// <summary>
    /// Returns the instance handle stored at offset 8.
    /// </summary>
    internal static unsafe HINSTANCE__* njz(ATL.CAtlBaseModule* self)
    {
        return (HINSTANCE__*)(*(int*)((nint)self + 8));
    }

    internal static unsafe void nka(std.ng* self, int32* _First, int32* _Last)
    {
    }

    /// <summary>
    /// Does nothing when the first pointer is null; otherwise calls sfa, deletes the block and
    /// clears all three pointers, so a repeat call does nothing.
    /// </summary>
    internal static unsafe void nkb(std.ng* self)
    {
        if (*(int*)self != 0)
        {
            sfa((std._Container_base0*)self);
            delete((void*)(*(int*)self));
            *(int*)self = 0;
            *(int*)((nint)self + 4) = 0;
            *(int*)((nint)self + 8) = 0;
        }
    }

    internal static unsafe void nkc(std.ng* self)
    {
        nkb(self);
    }

    internal static unsafe ATL.ke* lnr(ATL.ke* self)
    {
        *(int*)self = 0;
        return self;
    }

    /// <summary>
    /// Room for _Count nodes of 20 bytes; 214748364 is the largest count whose size fits 32 bits
    /// (214748364 * 20 = 4294967280). Above it, or on failed allocation, seb is called and null
    /// returned. A count of 0 returns null without allocating.
    /// </summary>
    internal static unsafe std.vw* nkh(uint _Count, std.vw* hint)
    {
        void* buffer;
        buffer = null;
        if (_Count != 0u)
        {
            if (214748364u < _Count)
            {
                seb();
                return null;
            }

            buffer = @new(_Count * 20u);
            if (buffer == null)
            {
                seb();
                return null;
            }
        }

        return (std.vw*)buffer;
    }

    /// <summary>
    /// Clears both fields before nki runs, then stores its result as the head pointer.
    /// </summary>
    internal static unsafe std.abw* nkj(std.abw* self, std.tn* tag, std.ti* _Al)
    {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)self = (int)nki((std.vx*)self);
        return self;
    }

    /// <summary>
    /// Clears both fields before nki runs, then stores its result as the head pointer.
    /// </summary>
    internal static unsafe std.pi* mat(std.pi* self, std.tn* _Parg, std.ti* _Al)
    {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)self = (int)nki((std.vx*)self);
        return self;
    }

    internal static unsafe void nkk(std.vx* self, std.vw* _Pnode)
    {
        delete((void*)_Pnode);
    }

    internal static unsafe void nkl(std.abw* self)
    {
        delete((void*)(*(int*)self));
    }

    /// <summary>
    /// While a node's byte at offset 13 is zero, it recurses into the link at offset 8, follows the
    /// link at offset 0 and deletes the node it left. Recursion depth follows only offset-8 links;
    /// the offset-0 chain is walked in the loop. A node with a non-zero byte ends the walk and is
    /// not deleted.
    /// </summary>
    internal static unsafe void nkm(std.pi* self, std.vw* _Rootnode)
    {
        std.vw* node;
        node = _Rootnode;
        if (*(sbyte*)((nint)_Rootnode + 13) == 0)
        {
            do
            {
                nkm(self, (std.vw*)(*(int*)((nint)node + 8)));
                node = (std.vw*)(*(int*)node);
                delete((void*)_Rootnode);
                _Rootnode = node;
            } while (*(sbyte*)((nint)node + 13) == 0);
        }
    }

    /// <summary>
    /// Stores only the node pointer; _Plist is ignored.
    /// </summary>
    internal static unsafe std.age* nks(std.age* self, std.vw* _Pnode, std.ahu* _Plist)
    {
        *(int*)self = (int)_Pnode;
        return self;
    }

    /// <summary>
    /// Sets status field 8 to 1 when the value lies outside ±3615897; an in-range span keeps
    /// whatever status it had.
    /// </summary>
    internal static unsafe void nkv(ATL.COleDateTimeSpan* self)
    {
        double span;
        span = *(double*)self;
        if (span < -3.615897e+06 || span > 3.615897e+06)
        {
            *(int*)((nint)self + 8) = 1;
        }
    }

    /// <summary>
    /// At or below the threshold the fraction is reflected about the ceiling. Example: -1.25 has
    /// ceiling -1 and becomes -1 - (-0.25) = -0.75. Larger values return unchanged.
    /// </summary>
    internal static double nkw(double date)
    {
        double ceiling;
        if (date > -5.787037037037037e-06)
        {
            return date;
        }

        ceiling = System.Math.Ceiling(date);
        return ceiling - (date - ceiling);
    }

    /// <summary>
    /// Converts both values as nkw does, writes the difference with status 0, then status 1 when it
    /// lies outside ±3615897. Example: 2.5 minus -1.25 becomes 2.5 - (-0.75) = 3.25.
    /// </summary>
    internal static unsafe ATL.COleDateTimeSpan* nkx(ATL.COleDateTime* self, ATL.COleDateTimeSpan* result, ATL.COleDateTime* date)
    {
        double otherValue;
        double thisValue = *(double*)self;
        double span;
        double otherCeiling, otherLinear, thisCeiling, thisLinear;
        if (thisValue > -5.787037037037037e-06)
        {
            thisLinear = thisValue;
        }
        else
        {
            thisCeiling = System.Math.Ceiling(thisValue);
            thisLinear = thisCeiling - (thisValue - thisCeiling);
        }

        otherValue = *(double*)date;
        if (otherValue > -5.787037037037037e-06)
        {
            otherLinear = otherValue;
        }
        else
        {
            otherCeiling = System.Math.Ceiling(otherValue);
            otherLinear = otherCeiling - (otherValue - otherCeiling);
        }

        span = thisLinear - otherLinear;
        *(double*)result = span;
        *(int*)((nint)result + 8) = 0;
        if (span < -3.615897e+06 || span > 3.615897e+06)
        {
            *(int*)((nint)result + 8) = 1;
        }

        return result;
    }

    /// <summary>
    /// A null source leaves the field null; otherwise a copy is allocated, and if it fails, null is
    /// already stored when the negative code goes to kty.
    /// </summary>
    internal static unsafe ATL.CComBSTR* ndc(ATL.CComBSTR* self, char* pSrc)
    {
        char* text;
        if (pSrc == null)
        {
            *(int*)self = 0;
        }
        else
        {
            text = SysAllocString(pSrc);
            *(int*)self = (int)text;
            if ((byte)((nint)text == 0 ? 1 : 0) != 0)
            {
                kty(-2147024882);
            }
        }

        return self;
    }

    /// <summary>
    /// Returns the length SysStringLen reports for the held string.
    /// </summary>
    internal static unsafe uint32 nlf(ATL.CComBSTR* self)
    {
        return SysStringLen(*(int*)self);
    }
}
