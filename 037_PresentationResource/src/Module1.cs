/*
 * Low-level helpers that work on raw 32-bit struct layouts through fixed byte offsets. They
 * include stub COM tool callbacks that report fixed results, and smart-pointer constructors and
 * accessors that keep one interface pointer in the first field. They also cover enumerator Reset
 * and Skip routines over 4- and 8-byte element arrays, BSTR data holders, registry key wrappers
 * around RegSetValueExW and RegCloseKey, and buffers that use an inline area for small sizes and
 * malloc for larger ones. Checked add and multiply helpers hand overflow to ffi, and several
 * helpers turn Win32 error codes into HRESULTs by one shared formula.
 */
using System;
using System.Runtime.InteropServices;

#pragma warning disable

internal partial class Module1
{
    /// <summary>
    /// The tool callbacks here report success (0) without doing any work; erl and erm leave the
    /// tool untouched.
    /// </summary>
    internal static unsafe int erk(CValvaRenLoadBookmarkTool* self) => 0;

    internal static unsafe void erl(CValvaRenLoadBookmarkTool* self)
    {
    }

    internal static unsafe void erm(CValvaRenLoadBookmarkTool* self)
    {
    }

    internal static unsafe void erp(co* self) => ewr((ATL.cr*)self);

    /// <summary>
    /// Reports an empty mapping by setting the size to 0; oppMapEntry is not written, so callers
    /// must go by the count.
    /// </summary>
    internal static unsafe int ery(CValvaRenLoadBookmarkTool* self, uint* opnMappingSize, tagSValvaRenMappingEntry** oppMapEntry)
    {
        *(int*)opnMappingSize = 0;

        return 0;
    }

    internal static unsafe int esa(CValvaRenLoadBookmarkTool* self) => 0;

    /// <summary>
    /// Writes 1 into the caller's byte flag, so the tool always reports itself as permanently
    /// active, and returns 0.
    /// </summary>
    internal static unsafe int esb(CValvaRenLoadBookmarkTool* self, byte* opbIsPermanentActive)
    {
        *(sbyte*)opbIsPermanentActive = 1;

        return 0;
    }

    /// <summary>
    /// Returns 0 without filling ppstToolMenuInfo.
    /// </summary>
    internal static unsafe int esj(CValvaRenLoadBookmarkTool* self, IUnknown* ipInterfaceCommand, SValvaRenMenuInfo** ppstToolMenuInfo) => 0;

    /// <summary>
    /// Clears both outputs and returns 1, a non-negative value other than 0; the array pointer is
    /// cleared through a 32-bit write, which matches the 32-bit pointer layout used throughout.
    /// </summary>
    internal static unsafe int esn(CValvaRenLoadBookmarkTool* self, int* opnCount, _GUID** oppstPropertyPagesGUIDArray)
    {
        *opnCount = 0;
        *(int*)oppstPropertyPagesGUIDArray = 0;

        return 1;
    }

    /// <summary>
    /// Constructors of this shape zero the first 32-bit field, which holds the interface pointer,
    /// and return self for chaining.
    /// </summary>
    internal static unsafe ATL.cv* esy(ATL.cv* self)
    {
        *(int*)self = 0;
        return self;
    }

    /// <summary>
    /// Starts empty, then lets euy create the instance; a failing HRESULT is raised via
    /// _com_issue_error, except 0x80004002, which leaves the pointer empty and returns normally.
    /// </summary>
    internal static unsafe da* etc(da* self, _GUID* clsid, IUnknown* pOuter, uint dwClsContext)
    {
        *(int*)self = 0;
        int hr = euy(self, clsid, pOuter, dwClsContext);
        if (hr < 0 && (unchecked((int)0x80004002) != hr))
            _com_issue_error(hr);


        return self;
    }

    internal static unsafe char* ete() => (char*)0;

    internal static unsafe void eth(cm* self)
    {
    }

    internal static unsafe int etj(cm* self) => 0;

    /// <summary>
    /// Tears members down in a fixed order: ezh on offset 48, euv on offset 44 with the value
    /// currently at offset 40, ewy on offset 52 with the address of offset 40, then DestroyCursor
    /// on the handle at offset 60. euv receives the offset-40 value as it is before ewy is given
    /// that field.
    /// </summary>
    internal static unsafe void etk(cm* self)
    {
        ezh((ATL.dy*)((nint)self + 48), 0);
        var member = (cm*)((nint)self + 40);
        euv((ATL.cq*) ((nint)self + 44), *(int*)member);
        ewy((ATL.ea*) ((nint)self + 52), (ATL.ej*) member);
        DestroyCursor(*(int*)((nint)self + 60));
    }

    /// <summary>
    /// Arrow-style accessor: a zero stored pointer is reported through _com_issue_error with
    /// 0x80004003; if that call returns, the zero pointer is returned anyway. etz, eub, eud, euh,
    /// euj, eul, eun, eup, eur and fcb follow the same pattern for other interfaces.
    /// </summary>
    internal static unsafe IValvaRenLoadBkOptions* etu(dm* self)
    {
        var pointer = (IValvaRenLoadBkOptions*)(*(int*)self);
        if ((uint)pointer == 0)
            _com_issue_error(unchecked((int)0x80004003));

        return pointer;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool etv(dm* self, int @null)
    {
        // Only comparison with a literal null is allowed: any non-zero argument is raised as
        // 0x80004003. The result is true when the stored pointer is 0.
        if (@null != 0)
            _com_issue_error(unchecked((int)0x80004003));

        var isEmpty = (*(int*)self) == 0;
        return isEmpty;
    }

    /// <summary>
    /// With pv null the request goes on to ewa. With pv set and ppv non-null, the output is cleared
    /// and 0x80040110 is returned. With ppv null, 0x80004003 is returned.
    /// </summary>
    internal static unsafe int etx(void* pv, _GUID* riid, void** ppv)
    {
        int hr;
        if (pv == null)
            hr = ewa((cu*)null, riid, ppv);
        else if ((void*)ppv != null)
        {
            int* pInt32 = (int*)ppv;
            *pInt32 = 0;
            hr = unchecked((int)0x80040110);
        }
        else
            hr = unchecked((int)0x80004003);

        return hr;
    }

    internal static unsafe IValvarenCommand* etz(cu* self)
    {
        var pointer = (IValvarenCommand*)(*(int*)self);
        if ((uint)pointer == 0)
            _com_issue_error(unchecked((int)0x80004003));

        return pointer;
    }

    internal static unsafe IRenterixSCStudyContext* eub(dn* self)
    {
        var pointer = (IRenterixSCStudyContext*)(*(int*)self);
        if ((uint)pointer == 0)
            _com_issue_error(unchecked((int)0x80004003));

        return pointer;
    }

    internal static unsafe IValvarenSystemCommand* eud(dp* self)
    {
        var pointer = (IValvarenSystemCommand*)(*(int*)self);
        if ((uint)pointer == 0)
            _com_issue_error(unchecked((int)0x80004003));

        return pointer;
    }

    internal static unsafe ATL.cx* eue(ATL.cx* self)
    {
        *(int*)self = 0;
        return self;
    }

    internal static unsafe IValvaRenBookmark* euh(cy* self)
    {
        var pointer = (IValvaRenBookmark*)(*(int*)self);
        if ((uint)pointer == 0)
            _com_issue_error(unchecked((int)0x80004003));

        return pointer;
    }

    internal static unsafe IRenterixDPDisplayProtocol* euj(dr* self)
    {
        var pointer = (IRenterixDPDisplayProtocol*)(*(int*)self);
        if ((uint)pointer == 0)
            _com_issue_error(unchecked((int)0x80004003));

        return pointer;
    }

    internal static unsafe IRenterixPEPresentationElement* eul(ds* self)
    {
        var pointer = (IRenterixPEPresentationElement*)(*(int*)self);
        if ((uint)pointer == 0)
            _com_issue_error(unchecked((int)0x80004003));

        return pointer;
    }

    internal static unsafe IRenterixDPStage* eun(dt* self)
    {
        var pointer = (IRenterixDPStage*)(*(int*)self);
        if ((uint)pointer == 0)
            _com_issue_error(unchecked((int)0x80004003));

        return pointer;
    }

    internal static unsafe IRenterixDPDisplayArea* eup(du* self)
    {
        var pointer = (IRenterixDPDisplayArea*)(*(int*)self);
        if ((uint)pointer == 0)
            _com_issue_error(unchecked((int)0x80004003));

        return pointer;
    }

    internal static unsafe IRenterixDPSequenceViewport* eur(dv* self)
    {
        var pointer = (IRenterixDPSequenceViewport*)(*(int*)self);
        if ((uint)pointer == 0)
            _com_issue_error(unchecked((int)0x80004003));

        return pointer;
    }

    /// <summary>
    /// Same null comparison as etv, for the dk pointer type.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool euw(dk* self, int @null)
    {
        if (@null != 0)
            _com_issue_error(unchecked((int)0x80004003));

        var isEmpty = (*(int*)self) == 0;
        return isEmpty;
    }

    internal static unsafe ATL.cw* eux(ATL.cw* self)
    {
        *(int*)self = 0;
        return self;
    }

    /// <summary>
    /// Pre-increments the 32-bit counter at offset 24 and returns the new value, so a count of 0
    /// becomes 1; exi does the same.
    /// </summary>
    internal static unsafe uint evs(ATL.eb* self) => (uint)++(*(int*)((nint)self + 24));

    /// <summary>
    /// Resets the enumerator by copying the begin pointer at offset 8 into the current position at
    /// offset 16; exl does the same for the 8-byte variant.
    /// </summary>
    internal static unsafe int evv(ATL.ec* self)
    {
        *(int*)((nint)self + 16) = *(int*)((nint)self + 8);
        return 0;
    }

    internal static unsafe void ewc(ATL.ee* self) => ewz((ATL.ec*)self);

    internal static unsafe ATL.ct* ewe(ATL.ct* self)
    {
        *(int*)self = 0;
        return self;
    }

    /// <summary>
    /// Starts empty, then queries p through exv; as in etc, only 0x80004002 is tolerated and leaves
    /// the pointer empty. eww and ewx repeat this through exw and exx.
    /// </summary>
    internal static unsafe cu* ewv(cu* self, IUnknown* p)
    {
        *(int*)self = 0;

        int hr = exv(self, p);
        if (hr < 0 && (unchecked((int)0x80004002) != hr))
            _com_issue_error(hr);


        return self;
    }

    internal static unsafe dp* eww(dp* self, IUnknown* p)
    {
        *(int*)self = 0;

        int hr = exw(self, p);
        if (hr < 0 && (unchecked((int)0x80004002) != hr))
            _com_issue_error(hr);


        return self;
    }

    internal static unsafe dp* ewx(dp* self, IValvarenCommand* p)
    {
        *(int*)self = 0;

        int hr = exx(self, p);
        if (hr < 0 && (unchecked((int)0x80004002) != hr))
            _com_issue_error(hr);


        return self;
    }

    /// <summary>
    /// Skips at most celt 4-byte elements, clamped to those left before the end at offset 12.
    /// Example: position 12 bytes in and end 20 bytes in gives remaining (20 - 12) &gt;&gt; 2 = 2;
    /// with celt 4 the position moves 8 bytes to the end. The result is 1 because fewer than celt
    /// were skipped; it is 0 when all were skipped.
    /// </summary>
    internal static unsafe int exb(ATL.ec* self, uint celt)
    {
        int position = *(int*)((nint)self + 16);
        uint remaining = (uint)((*(int*)((nint)self + 12) - position) >> 2);
        uint smaller;
        if (celt <= remaining)
            smaller = celt;
        else
            smaller = remaining;
        uint skipped = smaller;
        *(int*)((nint)self + 16) = (int)skipped * 4 + position;
        int result = celt != skipped ? 1 : 0;
        return result;
    }

    internal static unsafe uint exi(ATL.ek* self) => (uint)++(*(int*)((nint)self + 24));

    internal static unsafe int exl(ATL.em* self)
    {
        *(int*)((nint)self + 16) = *(int*)((nint)self + 8);
        return 0;
    }

    internal static unsafe void exo(ATL.el* self) => exq((ATL.em*)self);

    /// <summary>
    /// Same as exb for 8-byte elements: with 24 bytes left, remaining is 24 &gt;&gt; 3 = 3, so celt
    /// 2 advances 16 bytes and returns 0.
    /// </summary>
    internal static unsafe int exs(ATL.em* self, uint celt)
    {
        int position = *(int*)((nint)self + 16);
        uint remaining = (uint)((*(int*)((nint)self + 12) - position) >> 3);
        uint smaller;
        if (celt <= remaining)
            smaller = celt;
        else
            smaller = remaining;
        uint skipped = smaller;
        *(int*)((nint)self + 16) = (int)skipped * 8 + position;
        int result = celt != skipped ? 1 : 0;
        return result;
    }

    /// <summary>
    /// Enters the critical section stored 4 bytes into the object. The timeout argument is ignored
    /// and true is returned, because EnterCriticalSection blocks until it owns the section; each
    /// entry is paired with eyp.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool eyo(util.CCritSection* self, uint ignored)
    {
        EnterCriticalSection((_RTL_CRITICAL_SECTION*)((nint)self + 4));

        return true;
    }

    internal static unsafe void eyp(util.CCritSection* self) => LeaveCriticalSection((_RTL_CRITICAL_SECTION*)((nint)self + 4));

    internal static unsafe void eyu(ATL.hb* self)
    {
    }

    internal static unsafe ATL.hb* eyv(ATL.hb* self)
    {
        *(int*)self = 0;
        return self;
    }

    /// <summary>
    /// Initializes the critical section through ijm; a zero return means failure. GetLastError is
    /// then mapped: positive codes keep their low 16 bits ORed with 0x80070000 (code 8 becomes
    /// 0x80070008), and zero or negative values pass unchanged.
    /// </summary>
    internal static unsafe int ezb(ATL.CComCriticalSection* self)
    {
        int result = 0;
        if (ijm((_RTL_CRITICAL_SECTION*)self, 0u, 0u) == 0)
        {
            uint lastError = GetLastError();
            uint hresult;
            if ((int)lastError <= 0)
                hresult = lastError;
            else
                hresult = (lastError & 65535U) | 2147942400U;
            result = (int)hresult;
        }
        return result;
    }

    /// <summary>
    /// -1 - tLeft is the headroom 0xFFFFFFFF - tLeft, so the sum is formed only when it fits. For
    /// tLeft 0xFFFFFFF0 and tRight 0x20 the test fails, ffi gets 0x80070216, and 0 is returned if
    /// ffi comes back.
    /// </summary>
    internal static uint eze(uint tLeft, uint tRight)
    {
        uint sum = 0u;
        if ((uint)(-1 - (int)tLeft) >= tRight)
            sum = tLeft + tRight;
        else
            ffi(unchecked((int)0x80070216));
        return sum;
    }

    internal static unsafe void ezk(std.hp* self) => ezo(self, true, 0U);

    internal static unsafe void delete(void* pointer, void* place)
    {
    }

    /// <summary>
    /// Clears the fields at 16 and 20, resets through ezo, counts bytes up to the terminator, then
    /// copies that many with ezm. "abc" gives length 3; an empty string gives 0 without entering
    /// the loop. _Ptr's first byte is read directly, so it must not be null.
    /// </summary>
    internal static unsafe std.hp* ezq(std.hp* self, sbyte* _Ptr)
    {
        *(int*)((nint)self + 16) = 0;
        *(int*)((nint)self + 20) = 0;

        uint length;
        ezo(self, false, 0u);
        sbyte* ptr;
        if (*_Ptr == 0)
            length = 0u;
        else
        {
            ptr = _Ptr;
            do
            {
                ptr = (sbyte*)(((nint)ptr) + 1);
            } while ((int)(*ptr) != 0);
            length = (uint)((int)((nint)ptr - (nint)_Ptr));
        }
        ezm(self, _Ptr, length);

        return self;
    }

    internal static unsafe void ezv(std.runtime_error* self) => ijr((std.exception*)self);

    internal static unsafe int ezz(util.runtime_errorh* self) => *(int*)((nint)self + 4);

    internal static unsafe sbyte* faa(util.runtime_errorh* self) => ijs((std.exception*)self);

    /// <summary>
    /// Releases the member at offset 4 through fai only when it is non-zero.
    /// </summary>
    internal static unsafe void faj(CConfigSupportHelperBase* self)
    {
        var helper = (CConfigSupportHelperBase*)((nint)self + 4);
        if (((*(int*)helper == 0) ? 1 : 0) == 0)
            fai((ATL.hx*)helper, 0);
    }

    internal static unsafe ATL.ie* fax(ATL.ie* self)
    {
        *(int*)self = 0;
        return self;
    }

    internal static unsafe ATL.ip* fbj(ATL.ip* self)
    {
        *(int*)self = 0;
        return self;
    }

    internal static unsafe ATL.ik* fbo(ATL.ik* self)
    {
        *(int*)self = 0;
        return self;
    }

    internal static unsafe ATL.im* fbr(ATL.im* self)
    {
        *(int*)self = 0;
        return self;
    }

    internal static unsafe ATL.ij* fbu(ATL.ij* self)
    {
        *(int*)self = 0;
        return self;
    }

    internal static unsafe void fby(util.it* self) => fbx(self);

    internal static unsafe void fca(util.iu* self) => fbz(self);
    internal static unsafe IRenterixGEEnumX* fcb(dk* self)
    {
        var pointer = (IRenterixGEEnumX*)(*(int*)self);
        if ((uint)pointer == 0)
            _com_issue_error(unchecked((int)0x80004003));

        return pointer;
    }

    internal static unsafe void fcf(util.iv* self) => fce(self);

    internal static unsafe ATL.iy* fch(ATL.iy* self)
    {
        *(int*)self = 0;
        return self;
    }

    internal static unsafe ATL.io* fcl(ATL.io* self)
    {
        *(int*)self = 0;
        return self;
    }

    /// <summary>
    /// The narrow copy at offset 4 starts null and the count at offset 8 starts at 1. With fCopy
    /// and a non-null bstr, a fresh BSTR of the same byte length is made, so embedded nulls
    /// survive; a failed allocation raises 0x8007000E. Otherwise the pointer is stored as given,
    /// and fcs later frees it.
    /// </summary>
    internal static unsafe _bstr_t.Data_t* fcr(_bstr_t.Data_t* self, char* bstr, [MarshalAs(UnmanagedType.U1)] bool fCopy)
    {
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 1;
        if (fCopy && bstr != null)
        {
            char* copy = SysAllocStringByteLen((sbyte*)bstr, SysStringByteLen(bstr));
            *(int*)self = (int)copy;
            if (copy == null)
                _com_issue_error(unchecked((int)0x8007000E));

        }
        else
            *(int*)self = (int)bstr;

        return self;
    }

    /// <summary>
    /// Frees the wide BSTR with SysFreeString and the narrow copy with ijw, zeroing each field so a
    /// repeated call does nothing.
    /// </summary>
    internal static unsafe void fcs(_bstr_t.Data_t* self)
    {
        uint wide = (uint)(*(int*)self);
        if (wide != 0)
        {
            SysFreeString(wide);
            *(int*)self = 0;
        }

        uint narrow = (uint)(*(int*)((nint)self + 4));
        if (narrow != 0)
        {
            ijw(narrow);
            *(int*)((nint)self + 4) = 0;
        }
    }

    /// <summary>
    /// Releases the data block through fct and clears the pointer; an empty _bstr_t is skipped. fcv
    /// is identical.
    /// </summary>
    internal static unsafe void fcu(_bstr_t* self)
    {
        uint data = (uint)(*(int*)self);
        if (data != 0)
        {
            fct((_bstr_t.Data_t*)data);
            *(int*)self = 0;
        }
    }

    internal static unsafe void fcv(_bstr_t* self)
    {
        uint data = (uint)(*(int*)self);
        if (data != 0)
        {
            fct((_bstr_t.Data_t*)data);
            *(int*)self = 0;
        }
    }

    /// <summary>
    /// Compares byte by byte: ptr walks rguid2 and offset maps each position back into rguid1.
    /// Returns 1 only after the sixteenth byte matches, and 0 at the first difference.
    /// </summary>
    internal static unsafe int IsEqualGUID(_GUID* rguid1, _GUID* rguid2)
    {
        uint remaining = 16;
        byte* ptr = (byte*)rguid2;
        nint offset = (nint)rguid1 - (nint)rguid2;
        byte b = (*(byte*)rguid1);
        byte b2 = (*(byte*)rguid2);
        while (b == b2)
        {
            if (remaining == 1U)
                return 1;
            remaining -= 1;
            ptr = ptr + 1;
            b = (*(byte*)(offset + (nint)ptr));
            b2 = *ptr;
        }
        return 0;
    }

    internal static unsafe ATL._ATL_CATMAP_ENTRY* fcx() => null;

    internal static unsafe void fcy(ATL.CComDynamicUnkArray* self)
    {
        // The array is freed only when the size at offset 4 is positive.
        if (*(int*)((nint)self + 4) > 0)
            free(*(int*)self);
    }

    internal static unsafe void fde(ATL.CComObjectRootBase* self)
    {
    }

    internal static unsafe void fdf(ATL.CComCriticalSection* self)
    {
    }

    /// <summary>
    /// Compares rguid1 with one fixed GUID as four 32-bit words, returning 1 only when all four
    /// match.
    /// </summary>
    internal static unsafe int fdi(_GUID* rguid1)
    {
        var isEqual = *(int*)rguid1 == 0 &&
            *(int*)((nint)rguid1 + 4) == 0 &&
            *(int*)((nint)rguid1 + 8) == 192 &&
            *(int*)((nint)rguid1 + 12) == 1174405120 ? 1 : 0;

        return isEqual;
    }

    /// <summary>
    /// Word-wise GUID equality that stops at the first differing 32-bit word.
    /// </summary>
    internal static unsafe int InlineIsEqualGUID(_GUID* rguid1, _GUID* rguid2)
    {
        var isEqual = *(int*)rguid1 == *(int*)rguid2 &&
            *(int*)((nint)rguid1 + 4) == *(int*)((nint)rguid2 + 4) &&
            *(int*)((nint)rguid1 + 8) == *(int*)((nint)rguid2 + 8) &&
            *(int*)((nint)rguid1 + 12) == *(int*)((nint)rguid2 + 12) ? 1 : 0;

        return isEqual;
    }

    internal static unsafe ATL.CExpansionVector* fdk(ATL.CExpansionVector* self)
    {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        return self;
    }

    /// <summary>
    /// Every interface request gets 0x80004001 and ppv is left untouched; fdm and fdn return the
    /// fixed counts 1 and 0.
    /// </summary>
    internal static unsafe int fdl(ATL.CRegObject* self, _GUID* riid, void** ppv)
    {
        return unchecked((int)0x80004001);
    }

    internal static unsafe uint fdm(ATL.CRegObject* self) => 1U;

    internal static unsafe uint fdn(ATL.CRegObject* self) => 0U;

    internal static unsafe void fdp(ATL.jf* self) => fdr(self);

    /// <summary>
    /// Frees the key array at offset 0 and the value array at offset 4, nulling each, then zeroes
    /// the count at offset 8; the strings the arrays point to are not freed here.
    /// </summary>
    internal static unsafe void fdr(ATL.jf* self)
    {
        uint keys = (uint)(*(int*)self);
        if (keys != 0)
        {
            free(keys);
            *(int*)self = 0;
        }

        uint values = (uint)(*(int*)((nint)self + 4));
        if (values != 0)
        {
            free(values);
            *(int*)((nint)self + 4) = 0;
        }
        *(int*)((nint)self + 8) = 0;
    }

    internal static unsafe int fdt(ATL.CRegObject* self) => fds((ATL.CExpansionVector*)((nint)self + 4));

    /// <summary>
    /// Copies a wide string and doubles each apostrophe (code 39). count tracks characters written
    /// against the limit destSizeInChars - 1, and a terminator is always added when the size is
    /// non-zero. Example: "it's" with size 5 yields "it''", because the doubled apostrophe brings
    /// count to 4 and the s no longer fits. Size 1 writes only the terminator.
    /// </summary>
    internal static unsafe void fdv(char* lpDest, uint destSizeInChars, char* lp)
    {
        if (destSizeInChars != 0U)
        {
            uint count = 0U;
            if (0U < destSizeInChars - 1U)
            {
                do
                {
                    ushort current = (*(ushort*)lp);
                    if (current == 0)
                        break;
                    (*(ushort*)lpDest) = current;
                    lpDest = (char*)((nint)lpDest + 2);
                    if ((*(ushort*)lp) == 39)
                    {
                        count += 1U;
                        if (count < destSizeInChars - 1U)
                        {
                            (*(short*)lpDest) = 39;
                            lpDest = (char*)((nint)lpDest + 2);
                        }
                    }
                    lp = (char*)((nint)lp + 2);
                    count += 1U;
                } while (count < destSizeInChars - 1U);
            }
            (*(short*)lpDest) = 0;
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
#pragma warning disable CA1707 // Remove the underscores from member name
    internal static unsafe bool ocscpy_s(char* dest, uint maxSize, char* src)
#pragma warning restore CA1707 // Remove the underscores from member name
    {
        char* ptr;
        int length;
        if (src == null)
            length = 0;
        else
        {
            ptr = src;
            if ((int)(*(short*)ptr) != 0)
            {
                do
                {
                    ptr = (char*)(((nint)ptr) + 2);
                } while ((int)(*(short*)ptr) != 0);
            }
            length = (int)((nint)ptr - (nint)src >> 1);
        }
        var copied = memcpy_s((void*)dest, maxSize << 1, (void*)src, (uint)(length * 2 + 2)) == 0;
        return copied;
    }

    internal static unsafe void fdw(ATL.jj* self)
    {
        ijw(*(int*)self);
        *(int*)self = 0;
    }

    internal static unsafe void fdx(void* pointer, char** place)
    {
    }

    /// <summary>
    /// Appends a key/value pair by growing both arrays to count + 1 four-byte slots with _recalloc.
    /// If either resize fails, 0 is returned with the count unchanged, even when the key array has
    /// already grown. The new slots get the pointers read from *key and *val, and the count rises
    /// only after both are written.
    /// </summary>
    internal static unsafe int fdy(ATL.jf* self, char** key, char** val)
    {
        var size = (ATL.jf*)((nint)self + 8);

        char** keys = (char**)_recalloc(*(int*)self, (uint)(*(int*)size + 1), 4U);
        if (keys == null)
            return 0;
        *(int*)self = (int)keys;
        var valuesField = (ATL.jf*)((nint)self + 4);
        char** values = (char**)_recalloc(*(int*)valuesField, (uint)(*(int*)size + 1), 4U);
        if (values == null)
            return 0;
        *(int*)valuesField = (int)values;
        var index = *(int*)size;
        var offset = index * 4;
        var keySlot = (ATL.jf.jg*)(offset + *(int*)self);
        var flag = false;
        try
        {
            if (keySlot != null)
                *(int*)keySlot = *(int*)key;
            flag = true;
        }
        finally
        {
            if (!flag)
                fdx((void*)keySlot, (char**)(*(int*)self + index * 4));
        }
        var valueSlot = (ATL.jf.jg*)(*(int*)valuesField + offset);
        var flag2 = false;
        try
        {
            if (valueSlot != null)
                *(int*)valueSlot = *(int*)val;
            flag2 = true;
        }
        finally
        {
            if (!flag2)
                fdx((void*)valueSlot, (char**)(*(int*)((nint)self + 4) + index * 4));
        }
        *(int*)size = *(int*)size + 1;
        return 1;
    }

    internal static unsafe void fec(ATL.jk* self) => free(*(int*)self);

    /// <summary>
    /// Frees only when the buffer is not the inline area 4 bytes into the object, matching the
    /// choice made in fef.
    /// </summary>
    internal static unsafe void fed(ATL.jk* self)
    {
        if (*(int*)self != (nint)self + 4) fec(self);
    }

    /// <summary>
    /// malloc failure is reported to ffi with 0x8007000E; the result is stored in the first field
    /// either way.
    /// </summary>
    internal static unsafe void fee(ATL.jk* self, uint nBytes)
    {
        char* ptr = (char*)malloc(nBytes);
        if (ptr == null)
            ffi(unchecked((int)0x8007000E));
        *(int*)self = (int)ptr;
    }

    /// <summary>
    /// Sizes the request as nElements * 2 bytes through the checked fff. Up to 1024 bytes uses the
    /// inline area: 512 characters gives exactly 1024 and stays inline, while 600 gives 1200 and
    /// goes to malloc through fee.
    /// </summary>
    internal static unsafe char* fef(ATL.jk* self, uint nElements)
    {
        var bytes = fff(nElements, 2U);
        if (bytes > 1024U)
            fee(self, bytes);
        else
            *(int*)self = (int)((nint)self + 4);
        return *(char**)self;
    }

    /// <summary>
    /// Same Win32-to-HRESULT mapping as ezb: last error 2 becomes 0x80070002.
    /// </summary>
    internal static int feg()
    {
        var lastError = GetLastError();
        uint hresult;
        if ((int)lastError <= 0)
            hresult = lastError;
        else
            hresult = (lastError & 65535U) | 2147942400U;
        return (int)hresult;
    }

    /// <summary>
    /// The product is formed in 64 bits; when it exceeds 32 bits (for example 0x80000000 * 2), null
    /// is returned and nothing is allocated.
    /// </summary>
    internal static unsafe void* feh(uint nCount, uint nSize)
    {
        ulong total = (ulong)nCount * (ulong)nSize;
        uint cb;
        if (total <= 4294967295UL)
            cb = (uint)total;
        else
            return null;
        return CoTaskMemAlloc(cb);
    }

    /// <summary>
    /// Requests under 100 characters become 1000, so 50 gives a 2000-byte buffer. Offset 0 starts
    /// at 0, offset 4 holds the capacity, and the CoTaskMem buffer at offset 8 gets a leading
    /// terminator when allocated. A failed allocation leaves a null buffer with the capacity still
    /// set.
    /// </summary>
    internal static unsafe ATL.CRegParser.CParseBuffer* fei(ATL.CRegParser.CParseBuffer* self, int nInitial)
    {
        int initialSize;
        if (nInitial >= 100)
            initialSize = nInitial;
        else
            initialSize = 1000;
        nInitial = initialSize;
        *(int*)self = 0;
        *(int*)((nint)self + 4) = nInitial;
        void* ptr = feh((uint)nInitial, 2U);
        *(int*)((nint)self + 8) = (int)ptr;
        if (ptr != null)
            *(short*)ptr = 0;
        return self;
    }

    internal static unsafe void fej(ATL.CRegParser.CParseBuffer* self) => CoTaskMemFree(*(int*)((nint)self + 8));

    /// <summary>
    /// Returns the address of the value slot at nIndex when 0 &lt;= nIndex &lt; the count at offset
    /// 8; other indexes go to RaiseException, and null is returned only if that call comes back.
    /// </summary>
    internal static unsafe char** fel(ATL.jf* self, int nIndex)
    {
        if (nIndex >= 0 && nIndex < *(int*)((nint)self + 8))
            return (char**)(nIndex * 4 + *(int*)((nint)self + 4));
        RaiseException(3221225612U, 1U, 0U, 0);
        return null;
    }

    /// <summary>
    /// Same overflow check as feh, but resizes pvMemory with CoTaskMemRealloc.
    /// </summary>
    internal static unsafe void* fen(void* pvMemory, uint nCount, uint nSize)
    {
        ulong total = (ulong)nCount * (ulong)nSize;
        uint cb;
        if (total <= 4294967295UL)
            cb = (uint)total;
        else
            return null;
        return CoTaskMemRealloc(pvMemory, cb);
    }

    /// <summary>
    /// Steps with CharNextW so characters made of more than one unit are skipped whole. Returns
    /// null for a null or empty string, or when the terminator comes first; searching for ch 0
    /// therefore returns null.
    /// </summary>
    internal static unsafe char* fer(char* lpsz, [MarshalAs(UnmanagedType.U2)] char ch)
    {
        if (lpsz == null) return null;

        ushort current = (*(ushort*)lpsz);
        if ((int)current == 0) return null;

        while (((int)current) != ((int)ch))
        {
            lpsz = CharNextW(lpsz);
            current = (*(ushort*)lpsz);
            if ((int)current == 0) return null;
        }
        return lpsz;
    }

    /// <summary>
    /// The byte count is the length plus the terminator times 2, so "ab" gives (2 + 1) * 2 = 6. A
    /// null pszValue returns 13 without calling the registry.
    /// </summary>
    internal static unsafe int feu(ATL.CRegKey* self, char* pszValueName, char* pszValue, uint dwType)
    {
        if (pszValue == null)
            return 13;

        char* ptr = pszValue;
        if ((int)(*(short*)ptr) != 0)
        {
            do
            {
                ptr = (char*)(((nint)ptr) + 2);
            } while ((int)(*(short*)ptr) != 0);
        }
        return RegSetValueExW(*(int*)self, pszValueName, 0U, dwType, (byte*)pszValue, (uint)(((int)((nint)ptr - (nint)pszValue >> 1)) * 2 + 2));
    }

    internal static unsafe void fev(ATL.jo* self) => free(*(int*)self);

    internal static unsafe void few(ATL.jo* self)
    {
        if (*(int*)self != (nint)self + 4)
        {
            fev(self);
        }
    }

    internal static unsafe void fex(ATL.jo* self, uint nBytes)
    {
        char* ptr = (char*)malloc(nBytes);
        if (ptr == null)
            ffi(unchecked((int)0x8007000E));
        *(int*)self = (int)ptr;
    }

    /// <summary>
    /// Up to 256 bytes uses the inline area 4 bytes into the object; larger requests are malloc'd
    /// through fex and freed by few.
    /// </summary>
    internal static unsafe char* fey(ATL.jo* self, uint nBytes)
    {
        if (nBytes > 256U)
            fex(self, nBytes);
        else
            *(int*)self = (int)((nint)self + 4);
        return *(char**)self;
    }

    /// <summary>
    /// Writes consecutive null-terminated strings ending in an empty string, as type code 7. Each
    /// pass measures one string with its terminator and moves past it; the final empty string's
    /// terminator is counted too. "a\0bc\0\0" gives 2 + 3 + 1 = 6 units, or 12 bytes.
    /// </summary>
    internal static unsafe int fez(ATL.CRegKey* self, char* pszValueName, char* pszValue)
    {
        if (pszValue == null)
            return 13;
        char* ptr = pszValue;
        char* end;
        uint length;
        uint totalBytes = 0;
        do
        {
            end = ptr;
            if ((int)(*(short*)end) != 0)
            {
                do
                {
                    end = (char*)(((nint)end) + 2);
                } while ((int)(*(short*)end) != 0);
            }
            length = (uint)(((int)((nint)end - (nint)ptr >> 1)) + 1);
            ptr = (char*)((nint)ptr + (int)(length * 2U));
            totalBytes += (length * 2U);
        } while (length != 1U);

        return RegSetValueExW(*(int*)self, pszValueName, 0U, 7U, (byte*)pszValue, totalBytes);
    }

    internal static unsafe void ffb(ATL.jp* self) => free(*(int*)self);

    internal static unsafe void ffc(ATL.jp* self)
    {
        if (*(int*)self != (nint)self + 4)
        {
            ffb(self);
        }
    }

    internal static unsafe void ffd(ATL.jp* self, uint nBytes)
    {
        byte* ptr = (byte*)malloc(nBytes);
        if (ptr == null)
            ffi(unchecked((int)0x8007000E));
        *(int*)self = (int)ptr;
    }

    /// <summary>
    /// Byte-buffer twin of fey: inline up to 256 bytes, malloc through ffd beyond that, freed
    /// through ffc.
    /// </summary>
    internal static unsafe byte* ffe(ATL.jp* self, uint nBytes)
    {
        if (nBytes > 256U)
            ffd(self, nBytes);
        else
            *(int*)self = (int)((nint)self + 4);
        return *(byte**)self;
    }

    /// <summary>
    /// 64-bit product check: 0x10000 * 0x10000 exceeds 32 bits, so ffi gets 0x80070216 and 0 is
    /// returned if ffi comes back.
    /// </summary>
    internal static uint fff(uint tLeft, uint tRight)
    {
        var product = (ulong)tLeft * (ulong)tRight;
        uint result = 0u;
        if (product <= 4294967295UL)
            result = (uint)product;
        else
            ffi(unchecked((int)0x80070216));
        return result;
    }

    /// <summary>
    /// Converts one hexadecimal digit. ch - 48 maps '0' to '9' onto 0 to 9; offsets 17 to 22 are
    /// 'A' to 'F', giving ch - 55 ('C' gives 12); offsets 49 to 54 are 'a' to 'f', giving ch - 87.
    /// Any other character yields 0, the same as '0'.
    /// </summary>
    internal static byte ffg([MarshalAs(UnmanagedType.U2)] char ch)
    {
        int digit = (char)((char)ch - 48);
        switch (digit)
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
                return (byte)digit;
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
        }
        return 0;
    }

    /// <summary>
    /// 0 and 80 are returned unchanged. 12 reaches ffi with 0x8007000E and then 0x80070057, while
    /// 22 and 34 reach ffi with 0x80070057 and return the input. Any other value reaches ffi with
    /// 0x80004005 and returns 0 if ffi comes back.
    /// </summary>
    internal static int ffj(int nError)
    {
        switch (nError)
        {
            case 0:
            case 80:
                return nError;
            case 12:
                ffi(unchecked((int)0x8007000E));
                ffi(unchecked((int)0x80070057));
                return nError;
            case 22:
            case 34:
                ffi(unchecked((int)0x80070057));
                return nError;
            default:
                ffi(unchecked((int)0x80004005));
                return 0;
        }
    }

    /// <summary>
    /// Returns RegCloseKey's result, or 0 when no key is held; the field at offset 4 is cleared
    /// either way. ffr does the same without a result.
    /// </summary>
    internal static unsafe int ffq(ATL.CRegKey* self)
    {
        var result = 0;
        uint key = (uint)(*(int*)self);
        if (key != 0)
        {
            result = RegCloseKey(key);
            *(int*)self = 0;
        }
        *(int*)((nint)self + 4) = 0;
        return result;
    }

    internal static unsafe void ffr(ATL.CRegKey* self)
    {
        uint key = (uint)(*(int*)self);
        if (key != 0)
        {
            RegCloseKey(key);
            *(int*)self = 0;
        }
        *(int*)((nint)self + 4) = 0;
    }

    /// <summary>
    /// Takes hKey as the held handle and clears the fields at offsets 4 and 8; any handle already
    /// held is overwritten without being closed.
    /// </summary>
    internal static unsafe void ffs(ATL.CRegKey* self, HKEY__* hKey)
    {
        *(int*)self = (int)hKey;
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
    }

    /// <summary>
    /// Detaches the handle: it is returned and all three fields are cleared without closing, so the
    /// caller now owns the key.
    /// </summary>
    internal static unsafe HKEY__* ffv(ATL.CRegKey* self)
    {
        var key = (uint)(*(int*)self);
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        return (HKEY__*)key;
    }

    /// <summary>
    /// Same mapping as feg for a given code: 0 stays 0, and 5 becomes 0x80070005.
    /// </summary>
    internal static int ffw(uint nError)
    {
        uint hresult;
        if ((int)nError <= 0)
            hresult = nError;
        else
            hresult = (nError & 65535U) | 2147942400U;
        return (int)hresult;
    }
}
