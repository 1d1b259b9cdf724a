/*
 * Helpers that work on raw native memory for wide strings, BSTRs, string-resource lookup, COM
 * interface-pointer wrappers and cleanup. Most members treat a wrapper pointer as a 4-byte slot:
 * they read it as an interface or struct pointer, compare it, zero it, or reinterpret the wrapper
 * itself as an array of pointers. BSTR assignment runs AssignBstr, then GetWideStringLength, then
 * AppendToBstr, and CRT copy errors are routed through CheckCopyResult to imh. Buffer growth runs
 * PrepareStringBuffer, then GrowStringBuffer, which read a 16-byte header stored just before the
 * character data. The other release helpers hand work to other routines or free task-allocator
 * memory.
 */
using System;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
    /// <summary>
    /// Counts UTF-16 code units up to the first terminator, like wcslen, and returns 0 for a null
    /// pointer. For "abc" the scan stops with end three chars past text, so it returns 3.
    /// </summary>
    private static int GetWideStringLength(char* text)
    {
        if (text == null)
        {
            return 0;
        }

        char* end = text;
        while (*end != '\0')
        {
            end++;
        }

        return (int)(end - text);
    }

    /// <summary>
    /// Maps a CRT errno result from memcpy_s, wmemcpy_s and similar calls to an HRESULT and passes
    /// it to imh. 0 (success) and 80 (truncation) return silently. 12 becomes the out-of-memory
    /// HRESULT, 22 and 34 become the invalid-argument HRESULT, and any other code becomes the
    /// generic failure HRESULT.
    /// </summary>
    private static void CheckCopyResult(int errorCode)
    {
        if (errorCode == 0 || errorCode == 80)
        {
            return;
        }

        if (errorCode == 12)
        {
            imh(-2147024882);
        }
        else if (errorCode == 22 || errorCode == 34)
        {
            imh(-2147024809);
        }
        else
        {
            imh(-2147467259);
        }
    }

    /// <summary>
    /// Replaces the BSTR held in self with a new BSTR containing the old text followed by nLen
    /// chars from lpsz, then frees the old one. The result is an HRESULT, with 0 meaning success.
    /// </summary>
    internal static int AppendToBstr(ATL.BstrHolder* self, char* lpsz, int nLen)
    {
        if (lpsz == null)
        {
            return 0;
        }

        char* current = *(char**)self;
        // When a string already exists, appending nothing keeps it. A null current string with
        // nLen 0 continues on, so the holder ends up with an allocated empty BSTR.
        if (current != null && nLen == 0)
        {
            return 0;
        }

        if (nLen < 0)
        {
            return -2147024809;
        }

        uint currentLength = SysStringLen(current);
        // The length sum and both byte counts are checked against uint range before allocating.
        // Each failure returns the same overflow HRESULT, and in that case the holder is left
        // unchanged.
        if (uint.MaxValue - currentLength < (uint)nLen)
        {
            return -2147024362;
        }

        uint newLength = currentLength + (uint)nLen;
        ulong newBytes = newLength * 2ul;
        if (newBytes > uint.MaxValue)
        {
            return -2147024362;
        }

        ulong currentBytes = currentLength * 2ul;
        if (currentBytes > uint.MaxValue)
        {
            return -2147024362;
        }

        // Example: current "abc" (3) plus nLen 2 gives newLength 5 and newBytes 10. The old 6
        // bytes are copied to the start, and 4 bytes from lpsz go to buffer+3.
        char* buffer = SysAllocStringLen(null, newLength);
        if (buffer == null)
        {
            return -2147024882;
        }

        if (SysStringLen(current) > 0u)
        {
            CheckCopyResult(memcpy_s(buffer, (uint)newBytes, current, (uint)currentBytes));
        }

        uint appendBytes = (uint)(nLen * 2);
        CheckCopyResult(memcpy_s(buffer + currentLength, appendBytes, lpsz, appendBytes));
        buffer[newLength] = '\0';
        // The old BSTR is freed only after both copies into the new buffer, so lpsz may point into
        // the current string.
        SysFreeString(current);
        *(char**)self = buffer;
        return 0;
    }

    /// <summary>
    /// Computes the length of pszSrc and appends it to the held BSTR. A negative HRESULT is passed
    /// to imh, and self is returned in every case, so calls can be chained.
    /// </summary>
    internal static ATL.BstrHolder* AssignBstr(ATL.BstrHolder* self, char* pszSrc)
    {
        int length = GetWideStringLength(pszSrc);
        int result = AppendToBstr(self, pszSrc, length);
        if (result < 0)
        {
            imh(result);
        }

        return self;
    }

    internal static char* GetBstrPointer(ATL.BstrHolder* self)
    {
        return *(char**)self;
    }

    internal static void DisposeTraceHelper(CValvaRenTraceHelper* self)
    {
    }

    internal static IUnknown* GetUnknownPointer(ATL.pm* self)
    {
        return *(IUnknown**)self;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsSameUnknown(ATL.pm* self, IUnknown* pT)
    {
        return *(IUnknown**)self == pT;
    }

    /// <summary>
    /// The destination is assumed to hold 1024 wide chars in total, terminator included. The
    /// wcscat_s errno result is returned as is, without going through CheckCopyResult.
    /// </summary>
    internal static int AppendWideString(a.rc* _Dest, char* _Source)
    {
        return wcscat_s((char*)_Dest, 1024u, _Source);
    }

    /// <summary>
    /// Rebuilds a System.Guid from the native GUID layout: a 4-byte Data1, two 2-byte fields at
    /// offsets 4 and 6, then 8 single bytes. Multi-byte fields are read in host byte order.
    /// </summary>
    internal static Guid ToSystemGuid(_GUID* guid)
    {
        byte* bytes = (byte*)guid;
        Guid result = new Guid(*(uint*)bytes, *(ushort*)(bytes + 4), *(ushort*)(bytes + 6), bytes[8], bytes[9], bytes[10], bytes[11], bytes[12], bytes[13], bytes[14], bytes[15]);
        return result;
    }

    internal static IRenterixEXDPViewportPositionExplicit** AsViewportPositionArray(ATL.sb* self)
    {
        return (IRenterixEXDPViewportPositionExplicit**)self;
    }

    /// <summary>
    /// Like every ZeroInit helper below, this clears only the first 4 bytes, the pointer slot, and
    /// returns self.
    /// </summary>
    internal static ATL.et* ZeroInitEt(ATL.et* self)
    {
        *(int*)self = 0;
        return self;
    }

    internal static ATL.go* GetGnPointer(ATL.gn* self)
    {
        return *(ATL.go**)self;
    }

    internal static ATL.eu* ZeroInitEu(ATL.eu* self)
    {
        *(int*)self = 0;
        return self;
    }

    internal static ATL.ev* ZeroInitEv(ATL.ev* self)
    {
        *(int*)self = 0;
        return self;
    }

    internal static ATL.sa* ZeroInitSa(ATL.sa* self)
    {
        *(int*)self = 0;
        return self;
    }

    internal static IRenterixEXDPViewportPositionExplicit* GetViewportPositionPointer(ATL.sb* self)
    {
        return *(IRenterixEXDPViewportPositionExplicit**)self;
    }

    internal static ATL.sh* ZeroInitSh(ATL.sh* self)
    {
        *(int*)self = 0;
        return self;
    }

    internal static ATL.sd* ZeroInitSd(ATL.sd* self)
    {
        *(int*)self = 0;
        return self;
    }

    internal static ATL.sl* GetMmPointer(ATL.mm* self)
    {
        return *(ATL.sl**)self;
    }

    internal static ATL.sn* ZeroInitSn(ATL.sn* self)
    {
        *(int*)self = 0;
        return self;
    }

    internal static void ReleaseSp(std.sp* self)
    {
        ipb(self);
    }

    internal static ATL.ls* GetLsPointer(ATL.lr* self)
    {
        return *(ATL.ls**)self;
    }

    internal static IRenterixDPViewportPosition** AsViewportPositionArrayLr(ATL.lr* self)
    {
        return (IRenterixDPViewportPosition**)self;
    }

    internal static ATL.lt* ZeroInitLt(ATL.lt* self)
    {
        *(int*)self = 0;
        return self;
    }

    internal static IRenterixEXDPBooleanExplicit* GetBooleanExplicitPointer(ATL.mm* self)
    {
        return *(IRenterixEXDPBooleanExplicit**)self;
    }

    internal static IRenterixEXDPBooleanExplicit** AsBooleanExplicitArray(ATL.mm* self)
    {
        return (IRenterixEXDPBooleanExplicit**)self;
    }

    internal static ATL.mp* ZeroInitMp(ATL.mp* self)
    {
        *(int*)self = 0;
        return self;
    }

    internal static ATL.ot* ZeroInitOt(ATL.ot* self)
    {
        *(int*)self = 0;
        return self;
    }

    internal static ATL.ox* ZeroInitOx(ATL.ox* self)
    {
        *(int*)self = 0;
        return self;
    }

    internal static void ReleasePj(util.pj* self)
    {
        ipz(self);
    }

    /// <summary>
    /// Writes a 32-bit layout: the element count at offset 0 and the array pointer at offset 4. No
    /// elements are copied or referenced.
    /// </summary>
    internal static util.pj* InitPjArray(util.pj* self, uint nSize, IUnknown** pArray)
    {
        *(int*)self = (int)nSize;
        *(IUnknown***)((byte*)self + 4) = pArray;
        return self;
    }

    internal static IUnknown** AsUnknownArray(ATL.pm* self)
    {
        return (IUnknown**)self;
    }

    internal static void ReleasePw(util.pw* self)
    {
        iqe(self);
    }

    internal static IRenterixDPDisplayArea* GetDisplayAreaPointer(ATL.fo* self)
    {
        return *(IRenterixDPDisplayArea**)self;
    }

    internal static void ReleasePy(util.py* self)
    {
        iqi(self);
    }

    internal static void delete(void* block, void* reserved)
    {
    }

    /// <summary>
    /// Clears the int fields at offsets 16 and 20 and calls iqq with false before copying. It then
    /// measures the narrow string up to its terminator and passes that length to iqm. An empty
    /// string gives length 0.
    /// </summary>
    internal static std.qg* AssignStdString(std.qg* self, sbyte* _Ptr)
    {
        *(int*)((byte*)self + 16) = 0;
        *(int*)((byte*)self + 20) = 0;
        iqq(self, false, 0u);
        uint length = 0u;
        // The do-while loop starts by stepping past the first char, so it only runs after that
        // char is checked to be non-zero.
        if (*_Ptr != 0)
        {
            sbyte* end = _Ptr;
            do
            {
                end++;
            }
            while (*end != 0);
            length = (uint)(end - _Ptr);
        }

        iqm(self, _Ptr, length);
        return self;
    }

    internal static void ReleaseStdString(std.qg* self)
    {
        iqq(self, true, 0u);
    }

    internal static ATL.fa* ZeroInitFa(ATL.fa* self)
    {
        *(int*)self = 0;
        return self;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsZeroFk(ATL.fk* self)
    {
        return *(int*)self == 0;
    }

    internal static ATL.PairValue* ZeroInitJd(ATL.PairValue* self)
    {
        *(int*)self = 0;
        return self;
    }

    internal static ATL.hu* ZeroInitHu(ATL.hu* self)
    {
        *(int*)self = 0;
        return self;
    }

    internal static ATL.qr* ZeroInitQr(ATL.qr* self)
    {
        *(int*)self = 0;
        return self;
    }

    internal static ATL.qx* ZeroInitQx(ATL.qx* self)
    {
        *(int*)self = 0;
        return self;
    }

    internal static ATL.qz* GetQzPointer(ATL.fo* self)
    {
        return *(ATL.qz**)self;
    }

    internal static IRenterixDPDisplayArea** AsDisplayAreaArray(ATL.fo* self)
    {
        return (IRenterixDPDisplayArea**)self;
    }

    internal static ATL.fn* ZeroInitFn(ATL.fn* self)
    {
        *(int*)self = 0;
        return self;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsSameSequenceViewport(ATL.fm* self, IRenterixDPSequenceViewport* pT)
    {
        return *(IRenterixDPSequenceViewport**)self == pT;
    }

    internal static ATL.ro* ZeroInitRo(ATL.ro* self)
    {
        *(int*)self = 0;
        return self;
    }

    internal static ATL.rq* GetRqPointer(ATL.fz* self)
    {
        return *(ATL.rq**)self;
    }

    internal static IRenterixDPSequenceViewportStyle** AsViewportStyleArray(ATL.fz* self)
    {
        return (IRenterixDPSequenceViewportStyle**)self;
    }

    internal static ATL.rp* ZeroInitRp(ATL.rp* self)
    {
        *(int*)self = 0;
        return self;
    }

    internal static IRenterixPEPresentationElement* GetPresentationElementPointer(ATL.fk* self)
    {
        return *(IRenterixPEPresentationElement**)self;
    }

    internal static IRenterixDPSequenceViewport* GetSequenceViewportPointer(ATL.fm* self)
    {
        return *(IRenterixDPSequenceViewport**)self;
    }

    internal static ATL.rs* GetRsPointer(ATL.fk* self)
    {
        return *(ATL.rs**)self;
    }

    internal static IRenterixPEPresentationElement** AsPresentationElementArray(ATL.fk* self)
    {
        return (IRenterixPEPresentationElement**)self;
    }

    internal static ATL.rr* ZeroInitRr(ATL.rr* self)
    {
        *(int*)self = 0;
        return self;
    }

    internal static ATL.rv* GetRvPointer(ATL.fm* self)
    {
        return *(ATL.rv**)self;
    }

    /// <summary>
    /// Frees a menu tree depth-first, releasing all children before the node that owns them. The
    /// child count is the uint at offset 0. Child pointers start at offset 60, one per 4668-byte
    /// item. A null node is ignored, which also ends the recursion at empty child slots.
    /// </summary>
    internal static void ReleaseMenuTree(util.ScopedMenu* self, SValvaRenMenuInfo* menu)
    {
        if (menu != null)
        {
            uint count = *(uint*)menu;
            byte* item = (byte*)menu + 60;
            for (uint index = 0u; index < count; index++)
            {
                ReleaseMenuTree(self, *(SValvaRenMenuInfo**)item);
                item += 4668;
            }

            CoTaskMemFree(menu);
        }
    }

    internal static void ReleaseMenuItem(util.ScopedMenuItem* self)
    {
        ish(self);
    }

    internal static void InitCineToolIid()
    {
        cbm = IID_IValvaRenCineTool;
    }

    internal static void ReleaseSx(sx* self)
    {
        izd((ATL.td*)self);
    }

    internal static int GetZeroResult(CValvaRenCineTool* self)
    {
        return 0;
    }

    internal static int GetZeroResultAlt(CValvaRenCineTool* self)
    {
        return 0;
    }

    /// <summary>
    /// Reports that there are no controllers: the count is zeroed, the array pointer is nulled, and
    /// the result is 1 (S_FALSE), not S_OK. GetPropertyPageGuids below does the same for property
    /// pages.
    /// </summary>
    internal static int GetControllerGuids(CValvaRenCineTool* self, int* opnCount, _GUID** oppstControllersGUIDArray)
    {
        *opnCount = 0;
        *oppstControllersGUIDArray = null;
        return 1;
    }

    internal static int GetPropertyPageGuids(CValvaRenCineTool* self, int* opnCount, _GUID** oppstPropertyPagesGUIDArray)
    {
        *opnCount = 0;
        *oppstPropertyPagesGUIDArray = null;
        return 1;
    }

    internal static ATL.fj* AssignStringFj(ATL.fj* self, char* pszSrc)
    {
        int length = GetWideStringLength(pszSrc);
        jau((ATL.ht*)self, pszSrc, length);
        return self;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsZeroFm(ATL.fm* self)
    {
        return *(int*)self == 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsSameSequenceRef(ATL.qb* self, IMcKDPSequenceRef* pT)
    {
        return *(IMcKDPSequenceRef**)self == pT;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsSameRandomEnum(ATL.po* self, IRenterixGERandomEnumX* pT)
    {
        return *(IRenterixGERandomEnumX**)self == pT;
    }

    internal static ATL.hy* ZeroInitHy(ATL.hy* self)
    {
        *(int*)self = 0;
        return self;
    }

    internal static char* GetNullString()
    {
        return null;
    }

    internal static void ReleaseSy(sy* self)
    {
    }

    internal static int GetZeroSy(sy* self)
    {
        return 0;
    }

    /// <summary>
    /// Releases members in a fixed order: the field at offset 48, then offset 44 together with the
    /// handle stored at offset 40, then offset 52 with the same offset-40 field, and last the
    /// cursor handle at offset 60.
    /// </summary>
    internal static void DestroySyResources(sy* self)
    {
        byte* bytes = (byte*)self;
        ier((ATL.nq*)(bytes + 48), 0);
        sy* handleField = (sy*)(bytes + 40);
        iaz((ATL.hz*)(bytes + 44), *(int*)handleField);
        izh((ATL.hy*)(bytes + 52), (ATL.lx*)handleField);
        DestroyCursor(*(int*)(bytes + 60));
    }

    internal static void ReleaseTo(to* self)
    {
    }

    /// <summary>
    /// Stores the same host pointer in both slots, at offsets 8 and 12.
    /// </summary>
    internal static void InitTpHost(tp* self, void* ipHost)
    {
        *(void**)((byte*)self + 8) = ipHost;
        *(void**)((byte*)self + 12) = ipHost;
    }

    /// <summary>
    /// The first field points to an owner whose critical section starts 4 bytes in. A null owner
    /// means nothing is left, so it is safe to call on an empty holder.
    /// </summary>
    internal static void LeaveHnCriticalSection(ATL.hn* self)
    {
        byte* owner = *(byte**)self;
        if (owner != null)
        {
            LeaveCriticalSection((_RTL_CRITICAL_SECTION*)(owner + 4));
        }
    }

    /// <summary>
    /// With no outer pointer, creation is delegated to iyq. A null ppv returns the null-pointer
    /// HRESULT. Any non-null outer pointer nulls *ppv and returns the HRESULT for a class that
    /// refuses aggregation.
    /// </summary>
    internal static int QueryInterfaceOrFail(void* pv, _GUID* riid, void** ppv)
    {
        int result;
        if (pv == null)
        {
            result = iyq(null, riid, ppv);
        }
        else if (ppv == null)
        {
            result = -2147467261;
        }
        else
        {
            *ppv = null;
            result = -2147221232;
        }

        return result;
    }

    internal static IValvarenCommand* GetCommandPointer(ATL.he* self)
    {
        return *(IValvarenCommand**)self;
    }

    /// <summary>
    /// Uses the same count-then-pointer layout as InitPjArray. FreeTqBuffer later frees the pointer
    /// at offset 4 with CoTaskMemFree, so pArray must come from the COM task allocator.
    /// </summary>
    internal static util.tq* InitTqArray(util.tq* self, uint nSize, uint* pArray)
    {
        *(int*)self = (int)nSize;
        *(uint**)((byte*)self + 4) = pArray;
        return self;
    }

    internal static void ReleaseTq(util.tq* self)
    {
        FreeTqBuffer(self);
    }

    internal static ATL.te* ZeroInitTe(ATL.te* self)
    {
        *(int*)self = 0;
        return self;
    }

    internal static IMcKEXCineController** AsControllerArray(ATL.tr* self)
    {
        return (IMcKEXCineController**)self;
    }

    internal static ATL.pf* ZeroInitPf(ATL.pf* self)
    {
        *(int*)self = 0;
        return self;
    }

    internal static ATL.tf* ZeroInitTf(ATL.tf* self)
    {
        *(int*)self = 0;
        return self;
    }

    internal static IValvarenSystemCommand* GetSystemCommandPointer(ATL.hc* self)
    {
        return *(IValvarenSystemCommand**)self;
    }

    internal static IValvarenSystemCommand** AsSystemCommandArray(ATL.hc* self)
    {
        return (IValvarenSystemCommand**)self;
    }

    internal static ATL.hd* GetHdPointer(ATL.hc* self)
    {
        return *(ATL.hd**)self;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsZeroHc(ATL.hc* self)
    {
        return *(int*)self == 0;
    }

    internal static void ReleaseTu(std.tu* self)
    {
        iyp(self);
    }

    internal static void ReleaseRootSink(CValvaRenCineTool.CRootSink* self)
    {
        iyd((to*)self);
    }

    internal static void ReleaseStudyCtxSink(CValvaRenCineTool.CStudyCtxSink* self)
    {
        iyd((to*)self);
    }

    internal static void ReleaseDpSink(CValvaRenCineTool.CDPSink* self)
    {
        iyd((to*)self);
    }

    internal static void ReleaseActiveStageSink(CValvaRenCineTool.CActiveStageSink* self)
    {
        iyd((to*)self);
    }

    internal static void ReleaseTp(tp* self)
    {
    }

    /// <summary>
    /// Returns true whenever pv is non-null and has no bits set above the low 16, meaning it is a
    /// resource ID and not a string pointer. This holds even when no module is found and nothing is
    /// loaded. Example: pv 0x65 loads ID 101, while a real heap address returns false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool LoadStringResourceById(ATL.fj* self, void* pv)
    {
        bool isResourceId = false;
        if (pv != null && ((ulong)pv & 0xFFFFFFFFFFFF0000UL) == 0)
        {
            uint id = (ushort)(ulong)pv;
            HINSTANCE__* instance = jak(id, 0);
            if (instance != null)
            {
                izc(self, instance, id);
            }

            isResourceId = true;
        }

        return isResourceId;
    }

    internal static ATL.fg* ZeroInitFg(ATL.fg* self)
    {
        *(int*)self = 0;
        return self;
    }

    /// <summary>
    /// The pointer is nulled after it is freed, so a second call, such as from ReleaseTq, does
    /// nothing.
    /// </summary>
    internal static void FreeTqBuffer(util.tq* self)
    {
        void* buffer = *(void**)((byte*)self + 4);
        if (buffer != null)
        {
            CoTaskMemFree(buffer);
            *(void**)((byte*)self + 4) = null;
        }
    }

    internal static ATL.th* ZeroInitTh(ATL.th* self)
    {
        *(int*)self = 0;
        return self;
    }

    internal static ATL.tl* ZeroInitTl(ATL.tl* self)
    {
        *(int*)self = 0;
        return self;
    }

    /// <summary>
    /// nSrcLength -1 means the source length is measured and the terminator is included. "abc"
    /// copies 4 chars. The destination length is in chars, not bytes, as wmemcpy_s expects.
    /// </summary>
    internal static void CopyWideString(char* pszDest, int nDestLength, char* pszSrc, int nSrcLength)
    {
        if (nSrcLength == -1)
        {
            nSrcLength = GetWideStringLength(pszSrc) + 1;
        }

        CheckCopyResult(wmemcpy_s(pszDest, (uint)nDestLength, pszSrc, (uint)nSrcLength));
    }

    /// <summary>
    /// String resources are stored in blocks of 16 under resource type 6 (RT_STRING). The block
    /// name is (id &gt;&gt; 4) + 1, so id 37 looks in block 3. jam then finds the string inside
    /// that block.
    /// </summary>
    internal static ATL.ATLSTRINGRESOURCEIMAGE* FindStringResourceImage(HINSTANCE__* hInstance, uint id)
    {
        HRSRC__* resource = FindResourceW(hInstance, (char*)(ushort)((id >> 4) + 1u), (char*)6);
        if (resource == null)
        {
            return null;
        }

        return jam(hInstance, resource, id);
    }

    internal static void ThrowOutOfMemory()
    {
        imh(-2147024882);
    }

    /// <summary>
    /// The header sits 16 bytes before the char pointer. It holds the data length at +4, the
    /// allocated length at +8 and a count at +12. The requested length is never allowed below the
    /// current data length. When the count at +12 exceeds 1, the work goes to jap. Otherwise the
    /// buffer is reallocated only if it is too small.
    /// </summary>
    internal static void GrowStringBuffer(ATL.ht* self, int nLength)
    {
        byte* data = *(byte**)self - 16;
        int dataLength = *(int*)(data + 4);
        if (dataLength > nLength)
        {
            nLength = dataLength;
        }

        if (*(int*)(data + 12) > 1)
        {
            jap(self, nLength);
        }
        else
        {
            int allocLength = *(int*)(data + 8);
            if (allocLength < nLength)
            {
                // Growth policy: capacities above 1 GiB grow by 1 MiB, smaller ones grow by half.
                // Example: allocation 100, need 120 gives 150. Need 200 gives 150, which is raised
                // to 200.
                int newLength = allocLength;
                if (newLength > 1073741824)
                {
                    newLength = newLength + 1048576;
                }
                else
                {
                    newLength = newLength / 2 + newLength;
                }

                if (newLength < nLength)
                {
                    newLength = nLength;
                }

                jar(self, newLength);
            }
        }
    }

    internal static char* PrepareStringBuffer(ATL.ht* self, int nLength)
    {
        if (nLength < 0)
        {
            imh(-2147024809);
        }

        byte* data = *(byte**)self - 16;
        // The OR is negative when either the count at +12 exceeds 1 or the allocated length is
        // below nLength. Only then is GrowStringBuffer called. Example: count 1, alloc 50, nLength
        // 60 gives 0 | -10, which is negative, so the buffer grows.
        if (((1 - *(int*)(data + 12)) | (*(int*)(data + 8) - nLength)) < 0)
        {
            GrowStringBuffer(self, nLength);
        }

        // The char pointer is read again after the possible growth, because jap or jar may have
        // moved the buffer.
        return *(char**)self;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsSameDisplayArea(ATL.fo* self, IRenterixDPDisplayArea* pT)
    {
        return *(IRenterixDPDisplayArea**)self == pT;
    }

    internal static ATL.qo* ZeroInitQo(ATL.qo* self)
    {
        *(int*)self = 0;
        return self;
    }

    internal static ATL.qs* ZeroInitQs(ATL.qs* self)
    {
        *(int*)self = 0;
        return self;
    }

    internal static ATL.pb* ZeroInitPb(ATL.pb* self)
    {
        *(int*)self = 0;
        return self;
    }

    /// <summary>
    /// Returns the first pointer-sized field of the wrapper, reinterpreted as a different struct
    /// type. The Get*Pointer helpers above work the same way.
    /// </summary>
    internal static ATL.ou* GetOuPointer(ATL.gm* self)
    {
        return *(ATL.ou**)self;
    }
}
