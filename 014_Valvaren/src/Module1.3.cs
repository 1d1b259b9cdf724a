/*
 * Low-level helpers that work on native object layouts through raw pointer offsets. They cover
 * appending to and lowercasing a BSTR, building and releasing `_bstr_t` data blocks, dot product
 * and length of a three-double vector, thin interface-pointer wrappers, and growth, allocation,
 * swap and teardown for contiguous arrays and linked node trees. Most wrappers keep their
 * interface pointer in the first 32-bit word: accessors call `_com_issue_error` when it is zero,
 * and comparisons reject any non-zero value passed in the `@null` parameter. Allocators check the
 * element count against a per-size limit before multiplying, and they route failure to `gbs`.
 */
using System;
using System.Runtime.InteropServices;

internal partial class Module1
{
    /// <summary>
    /// Appends `nLen` characters from `lpsz` to the BSTR held in `a`. It allocates a new string of
    /// old length plus `nLen`, copies the old text and then the new text, writes a terminator, and
    /// only then frees the old string and stores the new one. For example, old "ab" with `nLen` 3
    /// gives `num3` 5: 4 bytes are copied to offset 0, 6 bytes to offset 4, and the zero goes at
    /// byte 10. Every failure returns a negative code and leaves `a` unchanged.
    /// </summary>
    internal unsafe static int edc(ATL.CComBSTR* a, char* lpsz, int nLen)
    {
        int num;
        void* ptr;
        ulong num7;
        ulong num6;
        uint cb;
        uint cb_2;
        uint num2;
        uint num3;
        // A null source returns 0 without touching `a`.
        if (lpsz != null)
        {
            uint num4 = (uint)(*(int*)a);
            // When the BSTR is already non-null and `nLen` is 0 there is nothing to append. A null
            // BSTR with `nLen` 0 still goes on and gets an empty allocated string.
            if (num4 == 0U || nLen != 0)
            {
                if (nLen < 0)
                {
                    // A negative length is rejected before it is used in any unsigned arithmetic.
                    return -2147024809;
                }
                num2 = SysStringLen(num4);
                // The new character count must fit in 32 bits. Otherwise the allocation below
                // would be too small for the two copies.
                if (uint.MaxValue - num2 >= (uint)nLen)
                {
                    num3 = num2 + (uint)nLen;
                }
                else
                {
                    return -2147024362;
                }
                // Byte sizes are computed in 64 bits and checked against `uint.MaxValue`. This
                // catches lengths whose doubling would wrap.
                num6 = num2 * 2UL;
                if (num6 <= uint.MaxValue)
                {
                    num = (int)num6;
                }
                else
                {
                    return -2147024362;
                }
                num7 = num3 * 2UL;
                if (num7 <= uint.MaxValue)
                {
                    cb = (uint)num7;
                }
                else
                {
                    return -2147024362;
                }
                // Passing null asks `SysAllocStringLen` for an uninitialized buffer of `num3`
                // characters, which the two copies below then fill.
                char* ptr2 = SysAllocStringLen(null, num3);
                if (ptr2 == null)
                {
                    // On allocation failure the old string is still owned by `a`.
                    return -2147024882;
                }
                // An empty or null old string has nothing to copy, so the copy is skipped and the
                // new text starts at offset 0.
                if (SysStringLen(*(int*)a) > 0)
                {
                    ptr = *(void**)a;
                    Module1.cxd(memcpy_s((void*)ptr2, cb, ptr, (uint)num));
                }
                cb_2 = (uint)(nLen * 2);
                // The appended text goes right after the old characters, at byte offset `num2 *
                // 2`. The destination size equals the source size, so exactly `nLen` characters
                // are written.
                Module1.cxd(memcpy_s((void*)((int)(num2 * 2) + (nint)ptr2), cb_2, (void*)lpsz, cb_2));
                *(short*)((int)(num3 * 2) + (nint)ptr2) = 0;
                // The old string is freed only after its contents have been copied, because `ptr`
                // still points into it until then.
                SysFreeString(*(int*)a);
                *(int*)a = (int)ptr2;
            }
        }
        return 0;
    }

    /// <summary>
    /// Lowercases the BSTR in `a` in place with `CharLowerBuffW`, over its stored length rather
    /// than up to a terminator. Empty or null strings are skipped, and the method always returns 0.
    /// </summary>
    internal unsafe static int edd(ATL.CComBSTR* a)
    {
        if (SysStringLen(*(int*)a) > 0)
        {
            uint char_count = SysStringLen(*(int*)a);
            CharLowerBuffW(*(int*)a, char_count);
        }
        return 0;
    }

    internal unsafe static _bstr_t* ede(_bstr_t* a, char* s)
    {
        _bstr_t.Data_t* ptr;
        _bstr_t.Data_t* mem = (_bstr_t.Data_t*)@new(12u);
        bool constructed = false;
        try
        {
            if (mem != null)
            {
                ptr = Module1.edh(mem, s);
            }
            else
            {
                ptr = (_bstr_t.Data_t*)0;
            }
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)mem);
            }
        }
        *(int*)a = (int)ptr;
        if (ptr == null)
        {
            _com_issue_error(-2147024882);
        }
        return a;
    }

    /// <summary>
    /// Releases the data block referenced by `a` through `edi` and clears the pointer. An empty
    /// `_bstr_t` is left as is.
    /// </summary>
    internal unsafe static void edf(_bstr_t* a)
    {
        uint num = (uint)(*(int*)a);
        if (num != 0U)
        {
            Module1.edi(num);
            *(int*)a = 0;
        }
    }

    /// <summary>
    /// Initializes a `_bstr_t` data block: the word at +4 is set to 0, the word at +8 to 1, and the
    /// word at +0 to a fresh BSTR copy of `s`.
    /// </summary>
    internal unsafe static _bstr_t.Data_t* edh(_bstr_t.Data_t* a, char* s)
    {
        *(int*)((nint)a + 4) = 0;
        *(int*)((nint)a + 8) = 1;
        char* ptr = SysAllocString(s);
        *(int*)a = (int)ptr;
        // A null `s` yields a null BSTR without error. Only a failed copy of a non-null string
        // raises.
        if (ptr == null && s != null)
        {
            _com_issue_error(-2147024882);
        }
        return a;
    }

    /// <summary>
    /// Tears down a data block by freeing the BSTR at +0 and handing the word at +4 to `gbl`. Each
    /// field is zeroed after release, so a second call does nothing.
    /// </summary>
    internal unsafe static void edj(_bstr_t.Data_t* a)
    {
        uint num = (uint)(*(int*)a);
        if (num != 0U)
        {
            SysFreeString(num);
            *(int*)a = 0;
        }
        uint num2 = (uint)(*(int*)((nint)a + 4));
        if (num2 != 0U)
        {
            Module1.gbl(num2);
            *(int*)((nint)a + 4) = 0;
        }
    }

    /// <summary>
    /// Counts the wide characters before the terminating zero. `_First` must not be null.
    /// </summary>
    internal unsafe static uint edk(char* _First)
    {
        uint result;
        if (*(short*)_First == 0)
        {
            result = 0U;
        }
        else
        {
            // The first character is already known to be non-zero, so the scan pre-increments. For
            // "abc" it stops at index 3 and returns 3.
            char* ptr = _First;
            while (*(++ptr) != '\0')
            {
            }
            result = (uint)(ptr - _First);
        }
        return result;
    }

    /// <summary>
    /// Dot product of the three doubles stored from offset 8 in each vector. For example, (1,2,3)
    /// and (4,5,6) give 4+10+18 = 32.
    /// </summary>
    internal unsafe static double edm(CValvaRenEmVector* a, CValvaRenEmVector* other)
    {
        CValvaRenEmVector* ptr = (CValvaRenEmVector*)((nint)a + 8);
        // `num` is the byte distance between the two objects. Adding it to the walking pointer
        // reads the same component in `other`.
        int num = (int)((nint)other - (nint)a);
        uint num2 = 3U;
        double num3 = 0.0;
        do
        {
            num3 = *(double*)((nint)num + (nint)ptr) * *(double*)ptr + num3;
            ptr = (CValvaRenEmVector*)((nint)ptr + 8);
            num2--;
        }
        while (num2 > 0U);
        return num3;
    }

    /// <summary>
    /// Euclidean length of the three doubles at offset 8. For example, (3,4,0) gives sqrt(25) = 5.
    /// </summary>
    internal unsafe static double edo(CValvaRenEmVector* a)
    {
        CValvaRenEmVector* ptr = (CValvaRenEmVector*)((nint)a + 8);
        uint num = 3U;
        double num2 = 0.0;
        do
        {
            double num3 = *(double*)ptr;
            num2 = num3 * num3 + num2;
            ptr = (CValvaRenEmVector*)((nint)ptr + 8);
            num--;
        }
        while (num > 0U);
        return Math.Sqrt(num2);
    }

    /// <summary>
    /// Passes the string object embedded at offset 4 to `dof` with `true` and 0.
    /// </summary>
    internal unsafe static void edp(SValvaRenEmMathLibExceptions* a)
    {
        std.fr* _This = (std.fr*)((nint)a + 4);
        Module1.dof(_This, true, 0U);
    }

    /// <summary>
    /// Stores `pFor` into the wrapper field at offset 44 through `dli`, and always returns 0.
    /// </summary>
    internal unsafe static int edv(CMcKMPRTargetEventInfo* a, IMcKDOFrameOfReference* pFor)
    {
        Module1.dli((iu*)((nint)a + 44), pFor);
        return 0;
    }

    /// <summary>
    /// Sets the `_bstr_t` at offset 36 from `forID`, then stores x, y and z as consecutive doubles
    /// at offsets 40, 48 and 56. It always returns 0.
    /// </summary>
    internal unsafe static int edx(CMcKDPScrollToPointTarget* a, char* forID, double x, double y, double z)
    {
        Module1.edg((_bstr_t*)((nint)a + 36), forID);
        *(double*)((nint)a + 40) = x;
        *(double*)((nint)a + 48) = y;
        *(double*)((nint)a + 56) = z;
        return 0;
    }

    /// <summary>
    /// Calls `eix` on the wrapper at offset 4 only when that wrapper holds a non-zero pointer.
    /// </summary>
    internal unsafe static void eee(CConfigSupportHelperBase* a)
    {
        CConfigSupportHelperBase* ptr = (CConfigSupportHelperBase*)((nint)a + 4);
        if (*(int*)ptr != 0)
        {
            Module1.eix((ATL.gu*)ptr, 0);
        }
    }

    /// <summary>
    /// Returns a fixed negative code regardless of its arguments. It is the same code that `eno`
    /// and its siblings accept without raising.
    /// </summary>
    internal unsafe static int eff(CMcKDPLinkerExplicit* a, IRenterixPEPresentationElement* ipContext, _GUID* iRiid, IUnknown** oppResult)
    {
        return -2147467262;
    }

    /// <summary>
    /// Frees the BSTR held in the first word of `a`.
    /// </summary>
    internal unsafe static void efo(std.xo* a)
    {
        SysFreeString(*(int*)a);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool ehq(hl* a, hl* p)
    {
        // Equal when both wrappers hold the same raw pointer. Otherwise `dzg` decides, and a
        // result of 0 counts as equal. `ens` is the exact negation.
        return (IUnknown*)(*(int*)a) == *(IUnknown**)p || Module1.dzg(a, *(IUnknown**)p) == 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool ehr(hl* a, int @null)
    {
        // Only a literal null may be compared. Any non-zero value raises an error before the
        // comparison runs.
        if (@null != 0)
        {
            _com_issue_error(-2147467261);
        }
        return *(int*)a == 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool ehs(hl* a, int @null)
    {
        if (@null != 0)
        {
            _com_issue_error(-2147467261);
        }
        return *(int*)a != 0;
    }

    internal unsafe static hp* eht(hp* a, int @null)
    {
        *(int*)a = 0;
        if (@null != 0)
        {
            _com_issue_error(-2147467261);
        }
        return a;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool ehu(hp* a, int @null)
    {
        if (@null != 0)
        {
            _com_issue_error(-2147467261);
        }
        return *(int*)a != 0;
    }

    /// <summary>
    /// Constructs a string from `_Ptr`. The size at +16 and the capacity word at +20 are zeroed
    /// before `dof` and `doe` run, and the character count comes from `edk`.
    /// </summary>
    internal unsafe static std.fr* dkr(std.fr* a, char* _Ptr)
    {
        *(int*)((nint)a + 16) = 0;
        *(int*)((nint)a + 20) = 0;
        Module1.dof(a, false, 0U);
        Module1.doe(a, _Ptr, Module1.edk(_Ptr));
        return a;
    }

    internal unsafe static std.fr* ehw(std.fr* a, std.fr* _Right)
    {
        // Self-assignment is skipped. Otherwise `doe` is given offset 0 and the largest count to
        // copy from `_Right`.
        if ((nint)a != (nint)_Right)
        {
            Module1.doe(a, _Right, 0U, uint.MaxValue);
        }
        return a;
    }

    internal unsafe static yd* ehx(yd* a, int @null)
    {
        if (@null != 0)
        {
            _com_issue_error(-2147467261);
        }
        // Assigning null clears the wrapper through `elx`.
        return Module1.elx(a, 0);
    }

    /// <summary>
    /// Returns the stored interface pointer, raising an error if it is zero. It does not check the
    /// pointer's type. The accessors below follow the same pattern for their own interfaces.
    /// </summary>
    internal unsafe static IMcKDPIndex32* ehz(yd* a)
    {
        uint num = (uint)(*(int*)a);
        if (num == 0U)
        {
            _com_issue_error(-2147467261);
        }
        return (IMcKDPIndex32*)num;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool eia(yd* a, int @null)
    {
        if (@null != 0)
        {
            _com_issue_error(-2147467261);
        }
        return *(int*)a == 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool eib(yd* a, int @null)
    {
        if (@null != 0)
        {
            _com_issue_error(-2147467261);
        }
        return *(int*)a != 0;
    }

    internal unsafe static iu* dlj(iu* a, iu* cp)
    {
        // Copy-assignment: the raw pointer held by `cp` is passed to `dli`.
        return Module1.dli(a, (IMcKDOFrameOfReference*)(*(int*)cp));
    }

    internal unsafe static IMcKDOFrameOfReference* eic(iu* a)
    {
        uint num = (uint)(*(int*)a);
        if (num == 0U)
        {
            _com_issue_error(-2147467261);
        }
        return (IMcKDOFrameOfReference*)num;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool eid(iu* a, int @null)
    {
        if (@null != 0)
        {
            _com_issue_error(-2147467261);
        }
        return *(int*)a == 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool eie(iu* a, int @null)
    {
        if (@null != 0)
        {
            _com_issue_error(-2147467261);
        }
        return *(int*)a != 0;
    }

    internal unsafe static ye* eif(ye* a, int @null)
    {
        if (@null != 0)
        {
            _com_issue_error(-2147467261);
        }
        // Assigning null clears the wrapper through `ely`.
        return Module1.ely(a, 0);
    }

    internal unsafe static IMcKDPLinkOffset* eih(ye* a)
    {
        uint num = (uint)(*(int*)a);
        if (num == 0U)
        {
            _com_issue_error(-2147467261);
        }
        return (IMcKDPLinkOffset*)num;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool eii(ye* a, int @null)
    {
        if (@null != 0)
        {
            _com_issue_error(-2147467261);
        }
        return *(int*)a != 0;
    }

    internal unsafe static IRenterixDPSequenceViewportStyle* eik(yf* a)
    {
        uint num = (uint)(*(int*)a);
        if (num == 0U)
        {
            _com_issue_error(-2147467261);
        }
        return (IRenterixDPSequenceViewportStyle*)num;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool eil(yf* a, int @null)
    {
        if (@null != 0)
        {
            _com_issue_error(-2147467261);
        }
        return *(int*)a == 0;
    }

    internal unsafe static IMcKDPScrollStrategy* eio(ix* a)
    {
        uint num = (uint)(*(int*)a);
        if (num == 0U)
        {
            _com_issue_error(-2147467261);
        }
        return (IMcKDPScrollStrategy*)num;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool eip(ix* a, int @null)
    {
        if (@null != 0)
        {
            _com_issue_error(-2147467261);
        }
        return *(int*)a != 0;
    }

    internal unsafe static iy* eis(iy* a, int @null)
    {
        if (@null != 0)
        {
            _com_issue_error(-2147467261);
        }
        // Assigning null clears the wrapper through `eir`.
        return Module1.eir(a, 0);
    }

    internal unsafe static IRenterixDPImageViewport* eit(iy* a)
    {
        uint num = (uint)(*(int*)a);
        if (num == 0U)
        {
            _com_issue_error(-2147467261);
        }
        return (IRenterixDPImageViewport*)num;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool eiu(iy* a, int @null)
    {
        if (@null != 0)
        {
            _com_issue_error(-2147467261);
        }
        return *(int*)a == 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool eiv(iy* a, int @null)
    {
        if (@null != 0)
        {
            _com_issue_error(-2147467261);
        }
        return *(int*)a != 0;
    }

    /// <summary>
    /// Hands the first word of `a` to `gbl`.
    /// </summary>
    internal unsafe static void eiz(msclr.interop.details.yh* a)
    {
        Module1.gbl(*(int*)a);
    }

    internal unsafe static IRenterixAnnotationConfig* ejb(yi* a)
    {
        uint num = (uint)(*(int*)a);
        if (num == 0U)
        {
            _com_issue_error(-2147467261);
        }
        return (IRenterixAnnotationConfig*)num;
    }

    internal unsafe static IMcKDOImage* ejg(ja* a)
    {
        uint num = (uint)(*(int*)a);
        if (num == 0U)
        {
            _com_issue_error(-2147467261);
        }
        return (IMcKDOImage*)num;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool ejh(ja* a, int @null)
    {
        if (@null != 0)
        {
            _com_issue_error(-2147467261);
        }
        return *(int*)a == 0;
    }

    internal unsafe static void ejn(std.xn* a)
    {
        Module1.emh(a);
    }

    /// <summary>
    /// Appends a copy of `*_Val` to a vector of 8-byte elements, whose first, last and end pointers
    /// sit at offsets 0, 4 and 8. When the array is full, `emi` grows it by one before the write.
    /// </summary>
    internal unsafe static void ejo(std.xm* a, std.xk* _Val)
    {
        uint last = (uint)(*(int*)((nint)a + 4));
        // A `_Val` outside the current elements can be copied directly, because growing the array
        // cannot move it.
        if ((nuint)_Val >= last || (uint)(*(int*)a) > (nuint)_Val)
        {
            if ((int)last == *(int*)((nint)a + 8))
            {
                Module1.emi(a, 1U);
            }
            std.xk* ptr = (std.xk*)(*(int*)((nint)a + 4));
            // The slot at `last` is written only if the pointer is non-null. `last` then advances
            // by one element.
            if (ptr != null)
            {
                *(int*)ptr = *(int*)_Val;
                *(int*)((nint)ptr + 4) = *(int*)((nint)_Val + 4);
            }
            *(int*)((nint)a + 4) = *(int*)((nint)a + 4) + 8;
            return;
        }
        // When `_Val` lies inside the array, its index is saved first, because growth may move the
        // storage. For example, `_Val` at first+16 is index 2 and is re-read from the new
        // first+16.
        nint num = ((nint)_Val - *(int*)a) >> 3;
        if ((int)last == *(int*)((nint)a + 8))
        {
            Module1.emi(a, 1U);
        }
        std.xk* ptr3 = (std.xk*)(num * 8 + *(int*)a);
        std.xk* ptr4 = (std.xk*)(*(int*)((nint)a + 4));
        if (ptr4 != null)
        {
            *(int*)ptr4 = *(int*)ptr3;
            *(int*)((nint)ptr4 + 4) = *(int*)((nint)ptr3 + 4);
        }
        *(int*)((nint)a + 4) = *(int*)((nint)a + 4) + 8;
    }

    internal unsafe static void ejp(std.xm* a)
    {
        Module1.emj(a);
    }

    /// <summary>
    /// Clears the vector by calling `gbf` and resetting `last` to `first`. The allocated storage is
    /// kept.
    /// </summary>
    internal unsafe static void ejq(std.xm* a)
    {
        Module1.gbf((std._Container_base0*)a);
        *(int*)((nint)a + 4) = *(int*)a;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool ejs(yo* a, int @null)
    {
        if (@null != 0)
        {
            _com_issue_error(-2147467261);
        }
        return *(int*)a != 0;
    }

    internal unsafe static IRenterixDPSequenceViewport* eju(yb* a)
    {
        uint num = (uint)(*(int*)a);
        if (num == 0U)
        {
            _com_issue_error(-2147467261);
        }
        return (IRenterixDPSequenceViewport*)num;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool ejv(yb* a, int @null)
    {
        if (@null != 0)
        {
            _com_issue_error(-2147467261);
        }
        return *(int*)a == 0;
    }

    internal unsafe static yr* ejy(yr* a, int @null)
    {
        if (@null != 0)
        {
            _com_issue_error(-2147467261);
        }
        // Assigning null clears the wrapper through `emo`.
        return Module1.emo(a, 0);
    }

    internal unsafe static IMcKEXDPIndex32Explicit* eka(yr* a)
    {
        uint num = (uint)(*(int*)a);
        if (num == 0U)
        {
            _com_issue_error(-2147467261);
        }
        return (IMcKEXDPIndex32Explicit*)num;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool ekb(yr* a, int @null)
    {
        if (@null != 0)
        {
            _com_issue_error(-2147467261);
        }
        return *(int*)a == 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool ekc(yr* a, int @null)
    {
        if (@null != 0)
        {
            _com_issue_error(-2147467261);
        }
        return *(int*)a != 0;
    }

    internal unsafe static IMcKDPObjectRef* ekf(ys* a)
    {
        uint num = (uint)(*(int*)a);
        if (num == 0U)
        {
            _com_issue_error(-2147467261);
        }
        return (IMcKDPObjectRef*)num;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool ekg(ys* a, int @null)
    {
        if (@null != 0)
        {
            _com_issue_error(-2147467261);
        }
        return *(int*)a == 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool ekh(ys* a, int @null)
    {
        if (@null != 0)
        {
            _com_issue_error(-2147467261);
        }
        return *(int*)a != 0;
    }

    internal unsafe static IMcKDOSequence* ekj(yt* a)
    {
        uint num = (uint)(*(int*)a);
        if (num == 0U)
        {
            _com_issue_error(-2147467261);
        }
        return (IMcKDOSequence*)num;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool ekk(yt* a, int @null)
    {
        if (@null != 0)
        {
            _com_issue_error(-2147467261);
        }
        return *(int*)a == 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool ekl(yt* a, int @null)
    {
        if (@null != 0)
        {
            _com_issue_error(-2147467261);
        }
        return *(int*)a != 0;
    }

    /// <summary>
    /// Delegates release to `emp`.
    /// </summary>
    internal unsafe static void ekm(util.yu* a)
    {
        Module1.emp(a);
    }

    internal unsafe static IRenterixDPStage* eko(yv* a)
    {
        uint num = (uint)(*(int*)a);
        if (num == 0U)
        {
            _com_issue_error(-2147467261);
        }
        return (IRenterixDPStage*)num;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool ekp(yv* a, int @null)
    {
        if (@null != 0)
        {
            _com_issue_error(-2147467261);
        }
        return *(int*)a == 0;
    }

    internal unsafe static IRenterixGEEnumX* ekr(yw* a)
    {
        uint num = (uint)(*(int*)a);
        if (num == 0U)
        {
            _com_issue_error(-2147467261);
        }
        return (IRenterixGEEnumX*)num;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool eks(yw* a, int @null)
    {
        if (@null != 0)
        {
            _com_issue_error(-2147467261);
        }
        return *(int*)a == 0;
    }

    internal unsafe static IRenterixEXObjectExplicit* ekw(yz* a)
    {
        uint num = (uint)(*(int*)a);
        if (num == 0U)
        {
            _com_issue_error(-2147467261);
        }
        return (IRenterixEXObjectExplicit*)num;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool ekx(yz* a, int @null)
    {
        if (@null != 0)
        {
            _com_issue_error(-2147467261);
        }
        return *(int*)a != 0;
    }

    internal unsafe static IMcKDPIndex32Mapping* ela(za* a)
    {
        uint num = (uint)(*(int*)a);
        if (num == 0U)
        {
            _com_issue_error(-2147467261);
        }
        return (IMcKDPIndex32Mapping*)num;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool elb(za* a, int @null)
    {
        if (@null != 0)
        {
            _com_issue_error(-2147467261);
        }
        return *(int*)a == 0;
    }

    /// <summary>
    /// Delegates release to `emq`.
    /// </summary>
    internal unsafe static void elc(util.zb* a)
    {
        Module1.emq(a);
    }

    internal unsafe static IRenterixDPViewportPosition* elf(zd* a)
    {
        uint num = (uint)(*(int*)a);
        if (num == 0U)
        {
            _com_issue_error(-2147467261);
        }
        return (IRenterixDPViewportPosition*)num;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool elg(zd* a, int @null)
    {
        if (@null != 0)
        {
            _com_issue_error(-2147467261);
        }
        return *(int*)a == 0;
    }

    internal unsafe static IValvaRenObjectDescription* elp(zh* a)
    {
        uint num = (uint)(*(int*)a);
        if (num == 0U)
        {
            _com_issue_error(-2147467261);
        }
        return (IValvaRenObjectDescription*)num;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool elq(zh* a, int @null)
    {
        if (@null != 0)
        {
            _com_issue_error(-2147467261);
        }
        return *(int*)a == 0;
    }

    internal unsafe static void elr(std.zi* a)
    {
        // Deletes the object whose pointer is stored in the first word.
        delete(*(int*)a);
    }

    internal unsafe static void elu(std.zj* a)
    {
        delete(*(int*)a);
    }

    /// <summary>
    /// Swaps two containers. It calls `gbv` on their bases and `epo` on the embedded members at
    /// offset 8, then exchanges the words at offsets 0 and 4. Swapping an object with itself does
    /// nothing.
    /// </summary>
    internal unsafe static void emb(std.iz* a, std.iz* _Right)
    {
        if ((nint)a != (nint)_Right)
        {
            Module1.gbv((std._Container_base0*)a, (std._Container_base0*)_Right);
            Module1.epo((CMcKDPLinkerExplicit.CFiduciaryPointInfo*)((nint)a + 8), (CMcKDPLinkerExplicit.CFiduciaryPointInfo*)((nint)_Right + 8));
            std.mu* ptr = (std.mu*)(*(int*)a);
            *(int*)a = *(int*)_Right;
            *(int*)_Right = (int)ptr;
            uint num = (uint)(*(int*)((nint)a + 4));
            *(int*)((nint)a + 4) = *(int*)((nint)_Right + 4);
            *(int*)((nint)_Right + 4) = (int)num;
        }
    }

    /// <summary>
    /// Frees a subtree. A node whose byte at +13 is non-zero is not freed and ends the walk. For
    /// each other node, the child at +8 is freed recursively, then the walk moves to the child at
    /// +0 and the current node is deleted, so recursion depth follows only the +8 links.
    /// </summary>
    internal unsafe static void emc(std.yj* a, std.zm* _Rootnode)
    {
        std.zm* ptr = _Rootnode;
        if (*(sbyte*)((nint)_Rootnode + 13) == 0)
        {
            do
            {
                Module1.emc(a, (std.zm*)(*(int*)((nint)ptr + 8)));
                ptr = (std.zm*)(*(int*)ptr);
                delete(_Rootnode);
                _Rootnode = ptr;
            }
            while (*(sbyte*)((nint)ptr + 13) == 0);
        }
    }

    /// <summary>
    /// Frees the vector's storage after calling `gbf`, then zeroes all three pointers. A vector
    /// with no storage is left untouched.
    /// </summary>
    internal unsafe static void emj(std.xm* a)
    {
        if (*(int*)a != 0)
        {
            Module1.gbf((std._Container_base0*)a);
            delete(*(int*)a);
            *(int*)a = 0;
            *(int*)((nint)a + 4) = 0;
            *(int*)((nint)a + 8) = 0;
        }
    }

    /// <summary>
    /// Frees the buffer at offset 4 with `CoTaskMemFree` and zeroes the field, so repeated calls
    /// are harmless.
    /// </summary>
    internal unsafe static void emq(util.zb* a)
    {
        uint ptr = (uint)(*(int*)((nint)a + 4));
        if (ptr != 0U)
        {
            CoTaskMemFree(ptr);
            *(int*)((nint)a + 4) = 0;
        }
    }

    /// <summary>
    /// Zeroes both words before storing the node returned by `eni`, so nothing uninitialized is
    /// visible while `eni` runs.
    /// </summary>
    internal unsafe static std.zj* emr(std.zj* a, std.zt* _Al)
    {
        *(int*)a = 0;
        *(int*)((nint)a + 4) = 0;
        *(int*)a = (int)Module1.eni((std.zv*)a, 0, 0);
        return a;
    }

    /// <summary>
    /// Same pattern as `emr`, with the head node obtained from `enj`.
    /// </summary>
    internal unsafe static std.zi* emx(std.zi* a, std.ln* __unnamed000, std.zl* _Al)
    {
        *(int*)a = 0;
        *(int*)((nint)a + 4) = 0;
        *(int*)a = (int)Module1.enj((std.zn*)a);
        return (std.zi*)a;
    }

    internal unsafe static void emy(std.zn* a, std.zm* _Pnode)
    {
        delete(_Pnode);
    }

    /// <summary>
    /// Chooses a new capacity for 120-byte elements: the current capacity plus half, but at least
    /// `_Count`. For example, capacity 10 gives 15, and a request of 20 gives 20.
    /// </summary>
    internal unsafe static uint ena(std.xn* a, uint _Count)
    {
        uint val = (uint)((*(int*)((nint)a + 8) - *(int*)a) / 120);
        uint num = val >> 1;
        // Growing past 35791394 elements falls back to 0, so the result becomes `_Count`. That
        // limit times 120 still fits in 32 bits.
        uint val2 = (35791394u - num < val) ? 0u : (num + val);
        uint val3 = val2;
        uint num2 = (val2 >= _Count) ? val3 : _Count;
        val3 = num2;
        return val3;
    }

    /// <summary>
    /// The same growth rule for 8-byte elements, limited to 536870911. For example, capacity 4
    /// grows to 6.
    /// </summary>
    internal unsafe static uint enc(std.xm* a, uint _Count)
    {
        uint val = (uint)((*(int*)((nint)a + 8) - *(int*)a) >> 3);
        uint num = val >> 1;
        uint val2 = (536870911u - num < val) ? 0u : (num + val);
        uint val3 = val2;
        uint num2 = (val2 >= _Count) ? val3 : _Count;
        val3 = num2;
        return val3;
    }

    /// <summary>
    /// Tells whether `_Ptr` points into the string's current characters. A null `_Ptr` gives false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool ene(std.fr* a, char* _Ptr)
    {
        if (_Ptr != null)
        {
            uint num = (uint)(*(int*)((nint)a + 20));
            // When the word at +20 is 8 or more, the characters live in the buffer pointed to by
            // the first word. Otherwise they are stored inline in the object.
            char* ptr = (8u <= num) ? (char*)(*(int*)a) : (char*)a;
            if ((nuint)_Ptr >= (nuint)ptr)
            {
                // The valid range ends `size * 2` bytes past the start. A size of 5 accepts
                // pointers up to 10 bytes in.
                nint num2 = *(int*)((nint)a + 16) * 2 + (nint)ptr;
                if ((nuint)num2 > (nuint)_Ptr)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Builds an iterator that records only the node pointer.
    /// </summary>
    internal unsafe static std.zq* enf(std.zq* a, std.zm* _Pnode, std.zp* _Plist)
    {
        *(int*)a = (int)_Pnode;
        return a;
    }

    internal unsafe static std.xo* eng(std.zr* a, uint _Count)
    {
        void* result = (void*)0;
        if (_Count != 0U && (_Count > 35791394u || ((result = @new(_Count * 120u)) == null)))
        {
            Module1.gbs();
            result = null;
        }
        return (std.xo*)result;
    }

    /// <summary>
    /// The same allocation rule for 8-byte elements, capped at 536870911.
    /// </summary>
    internal unsafe static std.xk* enh(std.zs* a, uint _Count)
    {
        void* result = (void*)0;
        if (_Count != 0U && (_Count > 536870911u || ((result = @new(_Count * 8u)) == null)))
        {
            Module1.gbs();
            result = null;
        }
        return (std.xk*)result;
    }

    /// <summary>
    /// The same allocation rule for 12-byte elements, capped at 357913941.
    /// </summary>
    internal unsafe static std.zu* enk(std.zw* a, uint _Count)
    {
        void* result = (void*)0;
        if (_Count != 0U && (_Count > 357913941u || ((result = @new(_Count * 12u)) == null)))
        {
            Module1.gbs();
            result = null;
        }
        return (std.zu*)result;
    }

    /// <summary>
    /// The same allocation rule for 24-byte nodes, capped at 178956970.
    /// </summary>
    internal unsafe static std.zm* enl(std.zo* a, uint _Count)
    {
        void* result = (void*)0;
        if (_Count != 0U && (_Count > 178956970u || ((result = @new(_Count * 24u)) == null)))
        {
            Module1.gbs();
            result = null;
        }
        return (std.zm*)result;
    }

    /// <summary>
    /// Constructs a wrapper from `p`. The pointer is zeroed first, then `eop` fills it. Any failure
    /// other than the tolerated code raises an error. The tolerated code leaves the wrapper in
    /// whatever state `eop` set.
    /// </summary>
    internal unsafe static hl* eno(hl* a, IRenterixDPSequenceViewport* p)
    {
        *(int*)a = 0;
        int num = Module1.eop(a, p);
        if (num < 0 && num != -2147467262)
        {
            _com_issue_error(num);
        }
        return a;
    }

    internal unsafe static hp* enp(hp* a, IRenterixDPSequenceViewport* p)
    {
        *(int*)a = 0;
        int num = Module1.eoq(a, p);
        if (num < 0 && num != -2147467262)
        {
            _com_issue_error(num);
        }
        return a;
    }

    /// <summary>
    /// Unlike the constructors, this assigns onto an existing wrapper, so the pointer is not
    /// cleared first.
    /// </summary>
    internal unsafe static hp* enq(hp* a, IUnknown* p)
    {
        int num = Module1.eor(a, p);
        if (num < 0 && num != -2147467262)
        {
            _com_issue_error(num);
        }
        return a;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool ens(hl* a, hl* p)
    {
        // True only when the raw pointers differ and `dzg` reports a non-zero result.
        return (IUnknown*)(*(int*)a) != *(IUnknown**)p && Module1.dzg(a, *(IUnknown**)p) != 0;
    }

    internal unsafe static hl* env(hl* a, IRenterixPEPresentationElement* p)
    {
        *(int*)a = 0;
        int num = Module1.eoy(a, p);
        if (num < 0 && num != -2147467262)
        {
            _com_issue_error(num);
        }
        return a;
    }

    internal unsafe static hl* enx(hl* a, IRenterixDPImageViewport* p)
    {
        *(int*)a = 0;
        int num = Module1.epa(a, p);
        if (num < 0 && num != -2147467262)
        {
            _com_issue_error(num);
        }
        return a;
    }

    internal unsafe static hl* eny(hl* a, IRenterixDPStage* p)
    {
        *(int*)a = 0;
        int num = Module1.epb(a, p);
        if (num < 0 && num != -2147467262)
        {
            _com_issue_error(num);
        }
        return a;
    }

    internal unsafe static int eoa(c.zx* _Dest, sbyte* _Source)
    {
        // Copies into a fixed 101-byte buffer and returns the `strcpy_s` result.
        return strcpy_s((sbyte*)_Dest, 101u, _Source);
    }

    internal unsafe static hl* eob(hl* a, IRenterixANElementInfo* p)
    {
        *(int*)a = 0;
        int num = Module1.epd(a, p);
        if (num < 0 && num != -2147467262)
        {
            _com_issue_error(num);
        }
        return a;
    }

    /// <summary>
    /// Frees the BSTR held in the first word of each 120-byte element from `_First` up to, but not
    /// including, `_Last`. An empty range does nothing.
    /// </summary>
    internal unsafe static void eoj(std.xo* _First, std.xo* _Last, std.zr* _Al)
    {
        if ((nint)_First != (nint)_Last)
        {
            std.xo* ptr = (std.xo*)_First;
            do
            {
                SysFreeString(*(int*)ptr);
                ptr = (std.xo*)((nint)ptr + 120);
            }
            while ((nint)ptr != (nint)_Last);
        }
    }

    /// <summary>
    /// Allocates 24-byte nodes with the same limit and failure path as `enl`.
    /// </summary>
    internal unsafe static std.zm* eom(uint _Count, std.zm* __unnamed001)
    {
        void* result = (void*)0;
        if (_Count != 0U && (_Count > 178956970u || ((result = @new(_Count * 24u)) == null)))
        {
            Module1.gbs();
            result = null;
        }
        return (std.zm*)result;
    }
}
