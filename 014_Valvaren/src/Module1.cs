/*
 * Low-level helpers that work on raw pointers into native object layouts. They cover GUID
 * comparison, overflow-checked COM task-memory allocation, wide-string copying and measuring,
 * registry key and value writes, mapping Win32 errors to failure codes, critical-section locking,
 * and small array and buffer containers. Each method reads or writes fields at fixed byte offsets
 * from a self pointer, with pointers stored as 32-bit ints, so those offsets must match the native
 * layouts the types describe. Many members return constants or do nothing; others forward to other
 * methods of this class after shifting self by a fixed offset. Several pairs must run in order:
 * enter before leave, allocate before release, and an initializer such as cyj or czj before any
 * other use.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

internal partial class Module1
{
    /// <summary>
    /// Two-argument delete that does nothing, so memory passed here stays with whoever placed the
    /// object there.
    /// </summary>
    internal static unsafe void delete(void* memory, void* place) { }
    /// <summary>
    /// Compares the two 16-byte GUIDs as four 32-bit words at offsets 0, 4, 8 and 12, stopping at
    /// the first mismatch; returns 1 when all four match, else 0.
    /// </summary>
    internal static unsafe int InlineIsEqualGUID(_GUID* rguid1, _GUID* rguid2) { return *(int*)rguid1 == *(int*)rguid2 && *(int*)((long)rguid1 + (long)4) == *(int*)((long)rguid2 + (long)4) && *(int*)((long)rguid1 + (long)8) == *(int*)((long)rguid2 + (long)8) && *(int*)((long)rguid1 + (long)12) == *(int*)((long)rguid2 + (long)12) ? 1 : default; }
    /// <summary>
    /// Gives the same result as InlineIsEqualGUID but compares the 16 bytes one at a time,
    /// returning 0 at the first byte that differs.
    /// </summary>
    internal static unsafe int IsEqualGUID(_GUID* rguid1, _GUID* rguid2)
    {
        var left = (byte*)rguid1;
        var right = (byte*)rguid2;
        for (uint remaining = 16u; remaining > 0u; remaining--, left++, right++)
        {
            if (*left != *right) return 0;
        }
        return 1;
    }
    /// <summary>
    /// Allocates nCount*nSize bytes with CoTaskMemAlloc. The product is formed in 64 bits so it
    /// cannot wrap: 65536*65536 = 4294967296 exceeds 4294967295, so null is returned instead of a
    /// tiny block.
    /// </summary>
    internal static unsafe void* cxa(uint nCount, uint nSize)
    {
        var size = nCount * (ulong)nSize;
        if (size > 4294967295ul) return null;
        return CoTaskMemAlloc((uint)size);
    }
    /// <summary>
    /// Reallocation counterpart of cxa with the same 64-bit overflow check; on overflow it returns
    /// null and does not pass pvMemory to CoTaskMemRealloc.
    /// </summary>
    internal static unsafe void* cxb(void* pvMemory, uint nCount, uint nSize)
    {
        var size = nCount * (ulong)nSize;
        if (size > 4294967295ul) return null;
        return CoTaskMemRealloc(pvMemory, (uint)size);
    }
    /// <summary>
    /// Copies the null-terminated src into dest, whose capacity maxSize is counted in characters.
    /// Both sizes are turned into bytes before memcpy_s: maxSize&lt;&lt;1, and length*2+2, where
    /// the +2 covers the terminator. True means memcpy_s returned 0.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ocscpy_s(char* dest, uint maxSize, char* src)
    {
        int length = 0;
        if (src != null)
        {
            var end = src;
            while (*end != '\0') end++;
            length = (int)(end - src);
        }
        return 0 == memcpy_s((void*)dest, maxSize << 1, (void*)src, (uint)(length * 2 + 2));
    }
    /// <summary>
    /// Returns 0 and 80 unchanged. Every other value goes through cxc calls in order, ending with
    /// -2147024882. For 12 that is the only call. For 22 and 34, -2147024809 comes first. Any other
    /// value first passes -2147467259 and then -2147024809. If cxc returns, nError comes back
    /// unchanged, so 34 yields 34.
    /// </summary>
    internal static int cxd(int nError)
    {
        switch (nError)
        {
            case 0:
            case 80:
                return nError;
            case 12:
                break;
            case 22:
            case 34:
                cxc(-2147024809);
                break;
            default:
                cxc(-2147467259);
                cxc(-2147024809);
                break;
        }
        cxc(-2147024882);
        return nError;
    }
    internal static unsafe void cxe(ATL.CComCriticalSection* self) { }
    /// <summary>
    /// Enters the critical section that starts at self; cxg leaves it. Both always return 0.
    /// </summary>
    internal static unsafe int cxf(ATL.CComCriticalSection* self) { EnterCriticalSection((_RTL_CRITICAL_SECTION*)self); return 0; }
    internal static unsafe int cxg(ATL.CComCriticalSection* self) { LeaveCriticalSection((_RTL_CRITICAL_SECTION*)self); return 0; }
    /// <summary>
    /// Initializes the section through gba with both extra arguments 0. A zero result from gba
    /// becomes a failure code from GetLastError, using the same mapping as cxm; success gives 0.
    /// </summary>
    internal static unsafe int cxh(ATL.CComCriticalSection* self)
    {
        int result = 0;
        if (gba((_RTL_CRITICAL_SECTION*)self, 0u, 0u) == 0)
        {
            uint error = GetLastError();
            result = (int)((int)error <= 0 ? error : (error & 65535u | 2147942400u));
        }
        return result;
    }
    /// <summary>
    /// Applies the cxm mapping to the value of GetLastError().
    /// </summary>
    internal static int cxl() { uint error = GetLastError(); return (int)((int)error <= 0 ? error : (error & 65535u | 2147942400u)); }
    /// <summary>
    /// Values that are zero or negative as an int pass through unchanged. A positive error keeps
    /// its low 16 bits, OR-ed with 2147942400: 5 becomes 2147942405, which is returned as the int
    /// -2147024891.
    /// </summary>
    internal static int cxm(uint nError) { return (int)((int)nError <= 0 ? nError : (nError & 65535u | 2147942400u)); }
    /// <summary>
    /// Copy-assignment. Stores a fresh duplicate of src's string (offset 0) in self. If src held a
    /// string but the copy came back null, cxc(-2147024882) is called. A null src simply leaves
    /// self null.
    /// </summary>
    [SpecialName]
    internal static unsafe ATL.CComBSTR* cxn(ATL.CComBSTR* self, ATL.CComBSTR* src)
    {
        char* copy = cxo(src);
        *(int*)self = (int)copy;
        if (*(int*)src != 0 && copy == null) cxc(-2147024882);
        return self;
    }
    /// <summary>
    /// Duplicates the string at offset 0 with SysAllocStringByteLen and SysStringByteLen, so the
    /// copy keeps the exact byte length, embedded nulls included. Null in gives null out.
    /// </summary>
    internal static unsafe char* cxo(ATL.CComBSTR* self)
    {
        var source = (char*)*(int*)self;
        if (source == null) return null;
        return (char*)SysAllocStringByteLen((sbyte*)source, SysStringByteLen(source));
    }
    /// <summary>
    /// Frees the string at offset 0 but leaves the field set, so it must not run again on the same
    /// object before the field is reassigned.
    /// </summary>
    internal static unsafe void cxp(ATL.CComBSTR* self) { SysFreeString((char*)*(int*)self); }
    /// <summary>
    /// Returns 1 only when the GUID's four 32-bit words equal 0, 0, 192 and 1174405120 in that
    /// order; otherwise 0.
    /// </summary>
    internal static unsafe int cxt(_GUID* rguid1)
    {
        return *(int*)rguid1 == 0 && *(int*)((long)rguid1 + (long)4) == 0 && *(int*)((long)rguid1 + (long)8) == 192 && *(int*)((long)rguid1 + (long)12) == 1174405120 ? 1 : 0;
    }
    /// <summary>
    /// Registers cxv with _atexit_m so it runs at shutdown; dic, dig, dik and dio do the same for
    /// did, dih, dil and dip.
    /// </summary>
    internal static unsafe void cxu() { var __v0 = (delegate*<void>)&cxv; _atexit_m(__v0); }
    /// <summary>
    /// Copies lp into lpDest, doubling each apostrophe. At most destSizeInChars-1 characters are
    /// written, both apostrophes of a pair counted; when only one fits, a single apostrophe is
    /// written. Example with size 4 and "a'b": 'a' and then the apostrophe pair reach the limit of
    /// 3, so the result is "a''" and 'b' is dropped.
    /// </summary>
    internal static unsafe void cxw(char* lpDest, uint destSizeInChars, char* lp)
    {
        // A size of zero leaves no room even for the terminator, so nothing at all is written.
        if (destSizeInChars == 0u) return;
        uint limit = destSizeInChars - 1u;
        uint written = 0u;
        while (written < limit)
        {
            char current = *lp;
            if (current == '\0') break;
            *lpDest++ = current;
            if (current == '\'')
            {
                written++;
                if (written < limit) *lpDest++ = '\'';
            }
            lp++;
            written++;
        }
        *lpDest = '\0';
    }
    /// <summary>
    /// Closes the key at offset 0 if one is open and clears it, ignoring RegCloseKey's result, and
    /// always zeroes the field at offset 4. cxz does the same but returns the close result, which
    /// is 0 when no key was open.
    /// </summary>
    internal static unsafe void cxx(ATL.CRegKey* self)
    {
        uint key = (uint)*(int*)self;
        if (key != 0u) { RegCloseKey((HKEY__*)key); *(int*)self = 0; }
        *(int*)((long)self + (long)4) = 0;
    }
    /// <summary>
    /// When the field at offset 8 is nonzero, the delete goes through cxs with that value and the
    /// key at offset 0. Otherwise RegDeleteKeyW deletes lpszSubKey directly under the key.
    /// </summary>
    internal static unsafe int cxy(ATL.CRegKey* self, char* lpszSubKey)
    {
        uint transaction = (uint)*(int*)((long)self + (long)8);
        if (transaction != 0u) return cxs(transaction, *(int*)self, lpszSubKey);
        return RegDeleteKeyW((HKEY__*)*(int*)self, lpszSubKey);
    }
    internal static unsafe int cxz(ATL.CRegKey* self)
    {
        int result = 0;
        uint key = (uint)*(int*)self;
        if (key != 0u) { result = RegCloseKey((HKEY__*)key); *(int*)self = 0; }
        *(int*)((long)self + (long)4) = 0;
        return result;
    }
    /// <summary>
    /// Writes one null-terminated string as pszValueName with the caller's dwType. The byte count
    /// covers every character plus the terminator, so "abc" gives 8. A null pszValue returns 13
    /// without touching the registry.
    /// </summary>
    internal static unsafe int cyc(ATL.CRegKey* self, char* pszValueName, char* pszValue, uint dwType)
    {
        if (pszValue == null) return 13;
        var end = pszValue;
        while (*end != '\0') end++;
        var byteCount = (uint)((end - pszValue) * 2 + 2);
        return RegSetValueExW((HKEY__*)*(int*)self, pszValueName, 0u, dwType, (byte*)pszValue, byteCount);
    }
    /// <summary>
    /// Writes strings stored back to back, each null-terminated, with an empty string ending the
    /// list, as type 7. The loop adds each string's characters plus its terminator and stops after
    /// the empty one: "a\0bc\0\0" gives 2+3+1 = 6 chars, 12 bytes. A null pszValue returns 13.
    /// </summary>
    internal static unsafe int cyd(ATL.CRegKey* self, char* pszValueName, char* pszValue)
    {
        if (pszValue == null) return 13;
        uint totalBytes = 0u;
        var current = pszValue;
        uint chars;
        do
        {
            var end = current;
            while (*end != '\0') end++;
            chars = (uint)(end - current) + 1u;
            current += chars;
            totalBytes += chars * 2u;
        } while (chars != 1u);
        return RegSetValueExW((HKEY__*)*(int*)self, pszValueName, 0u, 7u, (byte*)pszValue, totalBytes);
    }
    /// <summary>
    /// Offset 0 is zeroed, offset 4 holds the capacity in characters and offset 8 the buffer. A
    /// capacity under 100 becomes 1000, so 50 yields 1000 chars (2000 bytes). If allocation fails,
    /// offset 8 stays null and no terminator is written, so users must check it; cyk releases it
    /// with CoTaskMemFree.
    /// </summary>
    internal static unsafe ATL.CRegParser.CParseBuffer* cyj(ATL.CRegParser.CParseBuffer* self, int nInitial)
    {
        nInitial = nInitial >= 100 ? nInitial : 1000;
        *(int*)self = 0;
        *(int*)((long)self + (long)4) = nInitial;
        var buffer = cxa((uint)nInitial, 2u);
        *(int*)((long)self + (long)8) = (int)buffer;
        if (buffer != null) *(short*)buffer = 0;
        return self;
    }
    internal static unsafe void cyk(ATL.CRegParser.CParseBuffer* self) { CoTaskMemFree((void*)*(int*)((long)self + (long)8)); }
    /// <summary>
    /// The query always fails with -2147467263 and never writes ppvObject; cyo and cyp return the
    /// constants 1 and 0 and keep no count.
    /// </summary>
    internal static unsafe int cyn(ATL.CRegObject* self, _GUID* riid, void** ppvObject) { return -2147467263; }
    internal static unsafe uint cyo(ATL.CRegObject* self) { return 1u; }
    internal static unsafe uint cyp(ATL.CRegObject* self) { return 0u; }
    /// <summary>
    /// Forwards to cyh on the expansion vector embedded at offset 4.
    /// </summary>
    internal static unsafe int cyw(ATL.CRegObject* self) { return cyh((ATL.CExpansionVector*)((long)self + (long)4)); }
    /// <summary>
    /// Turns one hex digit into its value: '0'-'9' give 0-9, and 'A'-'F' and 'a'-'f' give 10-15
    /// ('C' is 67-55 = 12). Any other character gives 0, the same as '0'. The lowercase test
    /// subtracts as unsigned, so characters below 'a' wrap to large values and fail.
    /// </summary>
    internal static byte cyz([MarshalAs(UnmanagedType.U2)] char ch)
    {
        int code = ch;
        if (code >= 48 && code <= 57) return (byte)(ch - 48);
        if (code >= 65 && code <= 70) return (byte)(ch - 55);
        if ((uint)(code - 97) <= 5u) return (byte)(ch - 87);
        return 0;
    }
    /// <summary>
    /// Zeroes all three fields so the vector starts empty.
    /// </summary>
    internal static unsafe ATL.CExpansionVector* czj(ATL.CExpansionVector* self) { *(int*)self = 0; *(int*)((long)self + (long)4) = 0; *(int*)((long)self + (long)8) = 0; return self; }
    /// <summary>
    /// Returns a pointer to the last '.' not followed by a later backslash, or to the terminator
    /// when there is none, since a backslash forgets any earlier dot. For "C:\a.b\c" the dot comes
    /// before '\', so the terminator is returned. CharNextW steps by whole characters.
    /// </summary>
    internal static unsafe char* czl(char* psz)
    {
        if (psz == null) return null;
        char* lastDot = null;
        while (*psz != '\0')
        {
            if (*psz == '.') lastDot = psz;
            else if (*psz == '\\') lastDot = null;
            psz = (char*)CharNextW(psz);
        }
        return lastDot != null ? lastDot : psz;
    }
    /// <summary>
    /// Returns the character offset where the file name starts, just past the last '\', '/' or ':'.
    /// For "C:\dir\f.txt" the marks at 1, 2 and 6 move the start to 2, 3 and then 7. Null, or a
    /// path with none of these marks, gives 0.
    /// </summary>
    internal static unsafe uint czp(char* lpszPathName)
    {
        if (lpszPathName == null) return 0u;
        var fileName = lpszPathName;
        var current = lpszPathName;
        while (*current != '\0')
        {
            var next = (char*)CharNextW(current);
            var c = *current;
            if (c == '\\' || c == '/' || c == ':') fileName = next;
            current = next;
        }
        return (uint)(fileName - lpszPathName);
    }
    internal static unsafe void czx(ATL.CComObjectRootBase* self) { }
    internal static unsafe ATL._ATL_CATMAP_ENTRY* czy() { return default(ATL._ATL_CATMAP_ENTRY*); }
    /// <summary>
    /// Each of these tears down its exception through gbq on the base exception.
    /// </summary>
    internal static unsafe void dai(std.logic_error* self) { gbq((std.exception*)self); }
    internal static unsafe void dak(std.invalid_argument* self) { gbq((std.exception*)self); }
    internal static unsafe void dam(std.runtime_error* self) { gbq((std.exception*)self); }
    /// <summary>
    /// Enters the section at offset 4, ignoring timeout, and always returns true, so the call
    /// blocks until the section is held. dar leaves the same section.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool daq(util.CCritSection* self, uint timeout) { EnterCriticalSection((_RTL_CRITICAL_SECTION*)((long)self + (long)4)); return true; }
    internal static unsafe void dar(util.CCritSection* self) { LeaveCriticalSection((_RTL_CRITICAL_SECTION*)((long)self + (long)4)); }
    /// <summary>
    /// dau and dbd return the integer at offset 4; dav and dbe return gbr's text from the base
    /// exception.
    /// </summary>
    internal static unsafe int dau(util.invalid_argumenth* self) { return *(int*)((long)self + (long)4); }
    internal static unsafe sbyte* dav(util.invalid_argumenth* self) { return gbr((std.exception*)self); }
    internal static unsafe int dbd(util.runtime_errorh* self) { return *(int*)((long)self + (long)4); }
    internal static unsafe sbyte* dbe(util.runtime_errorh* self) { return gbr((std.exception*)self); }
    /// <summary>
    /// Members that do nothing; dbp returns 0, and dbq and dbr return 1 without keeping a count.
    /// </summary>
    internal static unsafe void dbm(CEventSourceBase* self) { }
    internal static unsafe void dbn(CEventSourceBase* self) { }
    internal static unsafe void dbo(CEventSourceBase* self) { }
    internal static unsafe int dbp(CEventSourceBase* self) { return 0; }
    internal static unsafe uint dbq(CEventSourceBase* self) { return 1u; }
    internal static unsafe uint dbr(CEventSourceBase* self) { return 1u; }
    /// <summary>
    /// Enters the section at offset 4 and sets the byte at offset 44 to 1 while holding it; timeout
    /// is ignored and the result is always true. dby clears the byte before leaving, so it reads 1
    /// only while the section is held through this pair.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool dbx(CEnumXHostBase* self, uint timeout) { EnterCriticalSection((_RTL_CRITICAL_SECTION*)((long)self + (long)4)); *((sbyte*)self + (long)44) = (sbyte)1; return true; }
    internal static unsafe void dby(CEnumXHostBase* self, uint timeout) { *((sbyte*)self + (long)44) = 0; LeaveCriticalSection((_RTL_CRITICAL_SECTION*)((long)self + (long)4)); }
    /// <summary>
    /// dbz reads the count at offset 36. dca and dcb change it by one with a plain read and write
    /// and return the new value, so 3 becomes 4 or 2.
    /// </summary>
    internal static unsafe uint dbz(CEnumXHostBase* self) { return (uint)*(int*)((long)self + (long)36); }
    internal static unsafe uint dca(CEnumXHostBase* self) { var count = (uint)(*(int*)((long)self + (long)36) + 1); *(int*)((long)self + (long)36) = (int)count; return count; }
    internal static unsafe uint dcb(CEnumXHostBase* self) { var count = (uint)(*(int*)((long)self + (long)36) - 1); *(int*)((long)self + (long)36) = (int)count; return count; }
    /// <summary>
    /// Every member of this host does nothing and returns 0 where it returns a value.
    /// </summary>
    internal static unsafe int dcr(CEnumXHostFake* self, CEnumXBase* ipEnum) { return 0; }
    internal static unsafe int dcs(CEnumXHostFake* self, CEnumXBase* ipEnum) { return 0; }
    internal static unsafe void dct(CEnumXHostFake* self) { }
    internal static unsafe uint dcu(CEnumXHostFake* self) { return 0u; }
    internal static unsafe void dcv(CEnumXHostFake* self) { }
    internal static unsafe void dcw(CEnumXHostFake* self) { }
    internal static unsafe uint dcx(CEnumXHostFake* self) { return 0u; }
    internal static unsafe void dcy(CEnumXHostFake* self) { }
    internal static unsafe void dcz(CEnumXHostFake* self) { }
    internal static unsafe void dda(CEnumXHostFake* self) { }
    internal static unsafe void ddb(CEnumXHostFake* self) { }
    /// <summary>
    /// Sends the event to the gf members at offsets 352 and then 412; the first result is dropped
    /// and the second is returned.
    /// </summary>
    internal static unsafe int ddm(CPresentationElementImplNOENUM* self, long inCode, _GUID* iRiid, IUnknown* ipParam) { dvu((gf*)((long)self + (long)352), inCode, iRiid, ipParam); return dvu((gf*)((long)self + (long)412), inCode, iRiid, ipParam); }
    /// <summary>
    /// Sends it like ddm, then also to the gc member at offset 172, and returns only that last
    /// result.
    /// </summary>
    internal static unsafe int ddn(CPresentationElementImplNOENUM* self, long inCode, _GUID* iRiid, IUnknown* ipParam) { dvu((gf*)((long)self + (long)352), inCode, iRiid, ipParam); dvu((gf*)((long)self + (long)412), inCode, iRiid, ipParam); return dvt((gc*)((long)self + (long)172), inCode, iRiid, ipParam); }
    /// <summary>
    /// These event and persistence hooks read none of their arguments and return 0 or true.
    /// </summary>
    internal static unsafe int ddo(CPresentationElementImplNOENUM* self, CRenterixPEAddonEventInfo* eventInfo) { return 0; }
    internal static unsafe int ddp(CPresentationElementImplNOENUM* self, CRenterixPEAddonEventInfo* eventInfo) { return 0; }
    internal static unsafe int ddq(CPresentationElementImplNOENUM* self, CRenterixPEAddonEventInfo* eventInfo) { return 0; }
    internal static unsafe int ddr(CPresentationElementImplNOENUM* self, CRenterixPEChildEventInfo* eventInfo) { return 0; }
    internal static unsafe int dds(CPresentationElementImplNOENUM* self, CRenterixPEChildEventInfo* eventInfo) { return 0; }
    internal static unsafe int ddt(CPresentationElementImplNOENUM* self, CRenterixPEChildEventInfo* eventInfo) { return 0; }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ddy(CPresentationElementImplNOENUM* self, IValvaRenPersistEngine* persistEngine, tagEPersistMode persistMode) { return true; }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ddz(CPresentationElementImplNOENUM* self, IValvaRenPersistEngine* persistEngine, short version, tagEPersistMode persistMode) { return true; }
    internal static unsafe void deb(CPresentationElementImplNOENUM* self) { }
    internal static unsafe void dec(CPresentationElementImplNOENUM* self) { }
    /// <summary>
    /// Forwards to dcd on the base part of the host.
    /// </summary>
    internal static unsafe void deh(CEnumXHostFake* self) { dcd((CEnumXHostBase*)self); }
    /// <summary>
    /// Equal only when both the category pointer at offset 4 and the value at offset 0 match.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool dek(std.error_condition* self, std.error_condition* _Right)
    {
        return *(int*)((long)self + (long)4) == *(int*)((long)_Right + (long)4) && *(int*)self == *(int*)_Right;
    }
    /// <summary>
    /// Writes _Errval at offset 0 and this category, as a 32-bit pointer, at offset 4, then returns
    /// condition.
    /// </summary>
    internal static unsafe std.error_condition* dem(std.error_category* self, std.error_condition* condition, int _Errval) { *(int*)condition = _Errval; *(int*)((long)condition + (long)4) = (int)self; return condition; }
    /// <summary>
    /// True when the code's category at offset 4 is this category and its value at offset 0 equals
    /// _Errval.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool den(std.error_category* self, std.error_code* _Code, int _Errval)
    {
        return (int)self == *(int*)((long)_Code + (long)4) && *(int*)_Code == _Errval;
    }
    /// <summary>
    /// Copies the leading int, then assigns the std.fr string at offset 4 through dkr.
    /// </summary>
    [SpecialName]
    internal static unsafe SValvaRenEmMathLibExceptions* dfd(SValvaRenEmMathLibExceptions* self, SValvaRenEmMathLibExceptions* source)
    {
        *(int*)self = *(int*)source;
        dkr((std.fr*)((long)self + (long)4), (std.fr*)((long)source + (long)4));
        return self;
    }
    /// <summary>
    /// Stores ipHost at offset 4; the other members of this object return constants or do nothing.
    /// </summary>
    internal static unsafe void dfg(CMcKDPLinkerExplicit.CPEIDummyEmbObj* self, void* ipHost) { *(int*)((long)self + (long)4) = (int)ipHost; }
    internal static unsafe void dfh(CMcKDPLinkerExplicit.CPEIDummyEmbObj* self) { }
    internal static unsafe void dfj(CMcKDPLinkerExplicit.CPEIDummyEmbObj* self) { }
    internal static unsafe void dfk(CMcKDPLinkerExplicit.CPEIDummyEmbObj* self) { }
    internal static unsafe int dfl(CMcKDPLinkerExplicit.CPEIDummyEmbObj* self) { return 0; }
    internal static unsafe uint dfm(CMcKDPLinkerExplicit.CPEIDummyEmbObj* self) { return 1u; }
    internal static unsafe uint dfn(CMcKDPLinkerExplicit.CPEIDummyEmbObj* self) { return 1u; }
    /// <summary>
    /// These forward to the element implementation that sits 8 bytes into the linker.
    /// </summary>
    internal static unsafe int dfo(CMcKDPLinkerExplicit* self, _GUID* opGUID) { return frf((CPresentationElementImplNOENUM*)((long)self + (long)8), opGUID); }
    internal static unsafe int dfp(CMcKDPLinkerExplicit* self, _GUID* iRole, _GUID* iRiid, IUnknown** oppResult) { return frk((CPresentationElementImplNOENUM*)((long)self + (long)8), iRole, iRiid, oppResult); }
    internal static unsafe int dfq(CMcKDPLinkerExplicit* self, _GUID* iRole, _GUID* iRiid, IUnknown** oppAddon, uint* opFlags) { return frg((CPresentationElementImplNOENUM*)((long)self + (long)8), iRole, iRiid, oppAddon, opFlags); }
    internal static unsafe int dft(CMcKDPLinkerExplicit* self, _GUID* iRiid, IUnknown** oppParent) { return frl((CPresentationElementImplNOENUM*)((long)self + (long)8), iRiid, oppParent); }
    internal static unsafe int dfu(CMcKDPLinkerExplicit* self, IRenterixPEPresentationElement* ipReplacement) { return frp((CPresentationElementImplNOENUM*)((long)self + (long)8), ipReplacement); }
    internal static unsafe int dfv(CMcKDPLinkerExplicit* self, _FILETIME* opCreationTime) { return fsq((CPresentationElementImplNOENUM*)((long)self + (long)8), opCreationTime); }
    internal static unsafe int dfy(CMcKDPLinkerExplicit* self, _GUID* iRiid, IUnknown** oppEnum) { return def((CPresentationElementImpl*)((long)self + (long)8), iRiid, oppEnum); }
    internal static unsafe int dfz(CMcKDPLinkerExplicit* self, IRenterixPEPresentationElement* ipTarget, byte* opbIsEqual) { return frd((CPresentationElementImplNOENUM*)((long)self + (long)8), ipTarget, opbIsEqual); }
    /// <summary>
    /// These three move self back 580 bytes instead of forward 8, so self must point 580 bytes into
    /// the element implementation. Passing the pointer used by the +8 forwarders would reach a
    /// different address.
    /// </summary>
    internal static unsafe int dga(CMcKDPLinkerExplicit* self, _GUID* opObjectID) { return frf((CPresentationElementImplNOENUM*)((long)self + (long)-580), opObjectID); }
    internal static unsafe int dgb(CMcKDPLinkerExplicit* self, _GUID* irObjectID) { return fsd((CPresentationElementImplNOENUM*)((long)self + (long)-580), irObjectID); }
    internal static unsafe int dgd(CMcKDPLinkerExplicit* self, short* opnVersion) { return fsc((CPresentationElementImplNOENUM*)((long)self + (long)-580), opnVersion); }
    /// <summary>
    /// These cast self directly, so the element implementation must begin at self.
    /// </summary>
    internal static unsafe int dge(CMcKDPLinkerExplicit* self, IValvaRenPersistEngine* ipPersistEngine, short inVersion, tagEPersistMode iePersistMode) { return fsf((CPresentationElementImplNOENUM*)self, ipPersistEngine, inVersion, iePersistMode); }
    internal static unsafe int dgf(CMcKDPLinkerExplicit* self, IValvaRenPersistEngine* ipPersistEngine, tagEPersistMode iePersistMode) { return fsg((CPresentationElementImplNOENUM*)self, ipPersistEngine, iePersistMode); }
    internal static unsafe int dgg(CMcKDPLinkerExplicit* self, _GUID* riid, IUnknown** oppPersistObject, tagEPersistMode iePersistMode) { return fse((CPresentationElementImplNOENUM*)self, riid, oppPersistObject, iePersistMode); }
    /// <summary>
    /// Each forwards teardown to the base-typed method.
    /// </summary>
    internal static unsafe void dgo(CPresentationElementImpl* self) { dgu((CPresentationElementImplNOENUM*)self); }
    internal static unsafe void dhb(gd* self) { dhn((gp*)self); }
    internal static unsafe void dhc(ge* self) { dhk((gm*)self); }
    internal static unsafe void dhj(gl* self) { dhn((gp*)self); }
    /// <summary>
    /// Frees the strings at offsets 4, 8 and 12 when nonzero. The fields are not cleared, so this
    /// must run only once per object.
    /// </summary>
    internal static unsafe void dhx(CConfigSupportHelperBase.CLangTypeImpl* self)
    {
        var first = (uint)*(int*)((long)self + (long)4);
        if (first != 0u) SysFreeString((char*)first);
        var second = (uint)*(int*)((long)self + (long)8);
        if (second != 0u) SysFreeString((char*)second);
        var third = (uint)*(int*)((long)self + (long)12);
        if (third != 0u) SysFreeString((char*)third);
    }
    internal static unsafe void dic() { var __v0 = (delegate*<void>)&did; _atexit_m(__v0); }
    internal static unsafe void dig() { var __v0 = (delegate*<void>)&dih; _atexit_m(__v0); }
    internal static unsafe void dik() { var __v0 = (delegate*<void>)&dil; _atexit_m(__v0); }
    internal static unsafe void dio() { var __v0 = (delegate*<void>)&dip; _atexit_m(__v0); }
    internal static unsafe void dit(ATL.he* self) { div(self); }
    /// <summary>
    /// Keys sit at offset 0, values at 4 and the count at 8. Each array grows by one 4-byte slot
    /// with _recalloc, then dmy fills slot count and the count goes up. With count 2, both arrays
    /// grow to 3 slots and the pair lands at index 2. Returns 0 on allocation failure, with the
    /// count unchanged even if the keys array already grew.
    /// </summary>
    internal static unsafe int diu(ATL.he* self, char** key, char** val)
    {
        var keys = (char**)_recalloc((void*)*(int*)self, (uint)(*(int*)((long)self + (long)8) + 1), 4u);
        if (keys == null) return 0;
        *(int*)self = (int)keys;
        var values = (char**)_recalloc((void*)*(int*)((long)self + (long)4), (uint)(*(int*)((long)self + (long)8) + 1), 4u);
        if (values == null) return 0;
        *(int*)((long)self + (long)4) = (int)values;
        dmy(self, *(int*)((long)self + (long)8), key, val);
        *(int*)((long)self + (long)8) = *(int*)((long)self + (long)8) + 1;
        return 1;
    }
    /// <summary>
    /// Frees both arrays, nulls them and resets the count to 0, so a second call finds nothing to
    /// free.
    /// </summary>
    internal static unsafe void div(ATL.he* self)
    {
        var keys = (uint)*(int*)self;
        if (keys != 0u) { free((void*)keys); *(int*)self = 0; }
        var values = (uint)*(int*)((long)self + (long)4);
        if (values != 0u) { free((void*)values); *(int*)((long)self + (long)4) = 0; }
        *(int*)((long)self + (long)8) = 0;
    }
    /// <summary>
    /// Hands the value at offset 0 to gbl and then clears the field.
    /// </summary>
    internal static unsafe void dix(ATL.hg* self) { gbl(*(int*)self); *(int*)self = 0; }
    /// <summary>
    /// The pointer at offset 0 equals self+4 while the inline storage is in use; only a different
    /// pointer is released, through dmz. dja and djc follow the same rule with dna and dnb.
    /// </summary>
    internal static unsafe void diy(ATL.hh* self) { if (!(*(int*)self == (int)((long)self + (long)4))) dmz(self); }
    /// <summary>
    /// Chooses storage by the byte size from dwr(nElements, 2). Above 1024 bytes, dpe supplies the
    /// block; otherwise the inline area at offset 4 is used. djb and djd use a 256-byte limit with
    /// dpf and dpg.
    /// </summary>
    internal static unsafe char* diz(ATL.hh* self, uint nElements)
    {
        var bytes = dwr(nElements, 2u);
        if (bytes > 1024u) dpe(self, bytes);
        else *(int*)self = (int)((long)self + (long)4);
        return (char*)*(int*)self;
    }
    internal static unsafe void dja(ATL.hi* self) { if (!(*(int*)self == (int)((long)self + (long)4))) dna(self); }
    internal static unsafe char* djb(ATL.hi* self, uint nElements)
    {
        var bytes = dwr(nElements, 2u);
        if (bytes > 256u) dpf(self, bytes);
        else *(int*)self = (int)((long)self + (long)4);
        return (char*)*(int*)self;
    }
    internal static unsafe void djc(ATL.hj* self) { if (!(*(int*)self == (int)((long)self + (long)4))) dnb(self); }
    internal static unsafe byte* djd(ATL.hj* self, uint nElements)
    {
        var bytes = dwr(nElements, 1u);
        if (bytes > 256u) dpg(self, bytes);
        else *(int*)self = (int)((long)self + (long)4);
        return (byte*)*(int*)self;
    }
    /// <summary>
    /// Zeroes the ints at indices 4 and 5 (bytes 16 and 20), resets through dnd(false, 0) and then
    /// copies all of _Right through dnc with count uint.MaxValue. The overload below copies from a
    /// C string instead.
    /// </summary>
    [SpecialName]
    internal static unsafe std.fj* djh(std.fj* self, std.fj* _Right) { *((int*)self + (long)4) = 0; *((int*)self + (long)5) = 0; dnd(self, false, 0u); dnc(self, _Right, 0u, uint.MaxValue); return self; }
    internal static unsafe std.fj* djh(std.fj* self, sbyte* _Ptr) { *((int*)self + (long)4) = 0; *((int*)self + (long)5) = 0; dnd(self, false, 0u); dnc(self, _Ptr); return self; }
    /// <summary>
    /// Releases the string through dnd with true.
    /// </summary>
    internal static unsafe void dji(std.fj* self) { dnd(self, true, 0u); }
    /// <summary>
    /// Accepts only 0; any other value calls _com_issue_error(-2147467261). Otherwise a null
    /// pointer is assigned through djm. dlj and dls do the same through dli and dor.
    /// </summary>
    internal static unsafe hp* djn(hp* self, int @null) { if (@null != 0) _com_issue_error(-2147467261); return djm(self, default); }
    /// <summary>
    /// Returns the stored pointer, calling _com_issue_error(-2147467261) when it is null.
    /// </summary>
    internal static unsafe IRenterixPEPresentationElement* djp(hp* self) { var pointer = (uint)*(int*)self; if (pointer == 0u) _com_issue_error(-2147467261); return (IRenterixPEPresentationElement*)pointer; }
    /// <summary>
    /// True when the stored pointer is null; a nonzero argument is handled as in djn.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool djq(hp* self, int @null) { if (@null != 0) _com_issue_error(-2147467261); return *(int*)self == 0; }
    /// <summary>
    /// Stores ipHost in both int slots 2 and 3 (bytes 8 and 12); dkx does the same for ir.
    /// </summary>
    internal static unsafe void dkb(hw* self, void* ipHost) { *((int*)self + (long)2) = (int)ipHost; *((int*)self + (long)3) = (int)ipHost; }
    internal static unsafe void dkd(hw* self) { }
    /// <summary>
    /// Same steps as djh, for std.fr, using dof and doe.
    /// </summary>
    [SpecialName]
    internal static unsafe std.fr* dkr(std.fr* self, std.fr* _Right)
    {
        *((int*)self + (long)4) = 0;
        *((int*)self + (long)5) = 0;
        dof(self, false, 0u);
        doe(self, _Right, 0u, uint.MaxValue);
        return self;
    }
    /// <summary>
    /// Releases the string through dof with true.
    /// </summary>
    internal static unsafe void dks(std.fr* self) { dof(self, true, 0u); }
    /// <summary>
    /// dkt, dlr and dlv always return null.
    /// </summary>
    internal static unsafe char* dkt() { return null; }
    /// <summary>
    /// Holding the section at offset 4, this destroys and deletes the object at offset 52 if
    /// present, clears that slot, then resets the members at 36 and 44 through dog and doi. Code
    /// that enters the same section never sees the slot after the object is deleted but before the
    /// slot is cleared.
    /// </summary>
    internal static unsafe void dkv(fs* self)
    {
        var section = (_RTL_CRITICAL_SECTION*)((long)self + (long)4);
        EnterCriticalSection(section);
        var owned = (std.je*)*(int*)((long)self + (long)52);
        if (owned != null) { dqz(owned); delete((void*)owned); }
        *(int*)((long)self + (long)52) = 0;
        dog((std.io*)((long)self + (long)36));
        doi((std.ip*)((long)self + (long)44));
        LeaveCriticalSection(section);
    }
    internal static unsafe void dkx(ir* self, void* ipHost) { *((int*)self + (long)2) = (int)ipHost; *((int*)self + (long)3) = (int)ipHost; }
    internal static unsafe void dkz(ir* self) { }
    internal static unsafe iu* dlj(iu* self, int @null) { if (@null != 0) _com_issue_error(-2147467261); return dli(self, default); }
    /// <summary>
    /// A null pv sends the request to dpa. A non-null pv is refused: a null ppv returns
    /// -2147467261; otherwise *ppv is set to 0 and -2147221232 is returned. dlu and dlw do the same
    /// with dpb and dpc.
    /// </summary>
    internal static unsafe int dlq(void* pv, _GUID* riid, void** ppv)
    {
        if (pv == null) return dpa(default, riid, ppv);
        if (ppv == null) return -2147467261;
        *(int*)ppv = 0;
        return -2147221232;
    }
    internal static unsafe char* dlr() { return null; }
    internal static unsafe ja* dls(ja* self, int @null) { if (@null != 0) _com_issue_error(-2147467261); return dor(self, default); }
    internal static unsafe int dlu(void* pv, _GUID* riid, void** ppv)
    {
        if (pv == null) return dpb(default, riid, ppv);
        if (ppv == null) return -2147467261;
        *(int*)ppv = 0;
        return -2147221232;
    }
    internal static unsafe char* dlv() { return null; }
    internal static unsafe int dlw(void* pv, _GUID* riid, void** ppv)
    {
        if (pv == null) return dpc(default, riid, ppv);
        if (ppv == null) return -2147467261;
        *(int*)ppv = 0;
        return -2147221232;
    }
}
