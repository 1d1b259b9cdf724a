/*
 * Helpers for a viewport controller and its COM, ATL and standard-library support structures, all
 * working on raw 32-bit pointers at fixed byte offsets. The central routine, eke, compares the
 * previous and new visible index windows and calls ekd with flag 1 or 0 for each index whose state
 * changes, never passing the item count held in the controller. The remaining methods are small
 * building blocks: slot initializers and cleanup forwarders, recursive tree-node erasers,
 * size-checked array allocators, enumerator skip and reset, string buffer growth, BSTR loading
 * from string resources, host-window attachment, and pixel/HIMETRIC size conversion.
 */
using System;
using System.Runtime.InteropServices;

internal partial class Module1
{
    /// <summary>
    /// Updates per-row state when the visible window moves from [nPrevFirstVisible,
    /// nPrevLastVisible] to [nFirstVisible, nLastVisible], both ends inclusive. Returns 0 with no
    /// ekd call when the controller's item count is zero, otherwise 1.
    /// </summary>
    internal static unsafe int eke(CRenterixIndexViewportController* pthis, uint nFirstVisible, uint nLastVisible, uint nPrevFirstVisible, uint nPrevLastVisible)
    {
        uint i;
        // The item count at offset 928 bounds every loop below. No index at or past it reaches
        // ekd, even if the window bounds go further.
        uint num = (uint)(*(int*)((nint)pthis + 928));
        int result;
        if (0u != num)
        {
            // An unchanged window flags only its first row with 1. The other rows are left alone.
            if (nFirstVisible == nPrevFirstVisible & nLastVisible == nPrevLastVisible)
                ekd(pthis, (int)nFirstVisible, 1);
            else
            {
                // A pure shift moves both ends strictly in the same direction. Old rows outside
                // the new window get flag 0, then the whole new window gets flag 1.
                if (nFirstVisible < nPrevFirstVisible & nLastVisible < nPrevLastVisible | nFirstVisible > nPrevFirstVisible & nLastVisible > nPrevLastVisible)
                {
                    // Example with count 10, prev 5..9 and new 2..6: indexes 6, 7, 8 and 9 get 0
                    // because i >= nLastVisible, then 2..6 get 1. Row 6 is cleared and then set
                    // again, so the clearing loop must run before the setting loop.
                    i = nPrevFirstVisible;
                    // If nPrevLastVisible is uint.MaxValue, this wraps to 0, the guard below fails
                    // and the clearing loop is skipped.
                    uint num2 = nPrevLastVisible + 1u;
                    if (nPrevFirstVisible < num2)
                    {
                        // The loop stops at the item count or after the old last row, whichever
                        // comes first.
                        while (i < num)
                        {
                            if (i >= nLastVisible || i < nFirstVisible)
                                ekd(pthis, (int)i, 0);
                            i += 1u;
                            if (i >= num2)
                                break;
                        }
                    }
                    // The setting loop covers the new window inclusively and is also clipped to
                    // the item count.
                    uint j = nFirstVisible;
                    uint num3 = nLastVisible + 1u;
                    if (nFirstVisible < num3)
                    {
                        while (j < num)
                        {
                            ekd(pthis, (int)j, 1);
                            j += 1u;
                            if (j >= num3)
                                break;
                        }
                    }
                }
                else
                {
                    // Otherwise the window grew or shrank at one or both ends, and each edge is
                    // handled on its own. A first index moving down hides the rows it left, up to
                    // but not including the new first row.
                    if (nFirstVisible > nPrevFirstVisible)
                    {
                        // The range nPrevFirstVisible..nFirstVisible-1 is cleared. For example,
                        // prev first 2 and new first 5 give flag 0 to rows 2, 3 and 4.
                        uint num4 = nFirstVisible;
                        uint k = nPrevFirstVisible;
                        if (nPrevFirstVisible < num4)
                        {
                            do
                            {
                                if (k >= num)
                                    break;
                                ekd(pthis, (int)k, 0);
                                k += 1u;
                            }
                            while (k < num4);
                        }
                    }
                    else
                    {
                        // The first edge stayed put or moved down, so rows nFirstVisible through
                        // nPrevFirstVisible get 1, both ends included. Prev first 4 and new first
                        // 1 set rows 1..4. An equal first edge sets just that one row.
                        uint num5 = nPrevFirstVisible + 1u;
                        i = nFirstVisible;
                        if (nFirstVisible < num5)
                        {
                            while (i < num)
                            {
                                ekd(pthis, (int)i, 1);
                                i += 1u;
                                if (i >= num5)
                                    break;
                            }
                        }
                    }
                    // A last index moving up hides rows after the new last up to the old last,
                    // the old last included.
                    if (nLastVisible < nPrevLastVisible)
                    {
                        // For example, prev last 9 and new last 6 give flag 0 to rows 7, 8 and 9.
                        uint num6 = nPrevLastVisible + 1u;
                        for (uint l = nLastVisible + 1u; l < num6; l += 1u)
                        {
                            if (l >= num)
                                break;
                            ekd(pthis, (int)l, 0);
                        }
                    }
                    else
                    {
                        // The last edge stayed put or grew, so rows nPrevLastVisible through
                        // nLastVisible get 1. With prev 3..8, new 1..10 and count 20, rows 1..3
                        // are set by the first-edge branch and rows 8..10 by this one.
                        uint num7 = nLastVisible + 1u;
                        for (uint m = nPrevLastVisible; m < num7; m += 1u)
                        {
                            if (m >= num)
                                break;
                            ekd(pthis, (int)m, 1);
                        }
                    }
                }
            }
            result = 1;
        }
        else
            result = 0;
        return result;
    }

    /// <summary>
    /// Always returns a null pointer.
    /// </summary>
    internal static unsafe char* elv()
    {
        return null;
    }

    /// <summary>
    /// Dispatches on pv. A null pv goes to eyg, and any other pv goes to eyh with the same riid and
    /// ppv.
    /// </summary>
    internal static unsafe int elw(void* pv, _GUID* riid, void** ppv)
    {
        int result = pv == null ? eyg(null, riid, ppv) : eyh(pv, riid, ppv);
        return result;
    }

    /// <summary>
    /// Clears the first 32-bit slot of t and returns t. The many helpers below with this same shape
    /// do the same for their own types.
    /// </summary>
    internal static unsafe ATL.hy* elx(ATL.hy* t)
    {
        *(int*)t = 0;
        return t;
    }

    internal static unsafe ATL.hz* emb(ATL.hz* t)
    {
        *(int*)t = 0;
        return t;
    }

    internal static unsafe ATL.ij* eml(ATL.ij* t)
    {
        *(int*)t = 0;
        return t;
    }

    /// <summary>
    /// Passes the 32-bit value stored at pt to gpq.
    /// </summary>
    internal static unsafe void emn(msclr.interop.details.np* pt)
    {
        gpq(*(int*)pt);
    }

    internal static unsafe char* emo()
    {
        return null;
    }

    /// <summary>
    /// Both words are zeroed first, so fby receives a fully defined object. Its return value then
    /// replaces the first word.
    /// </summary>
    internal static unsafe std.jz* emy(std.jz* t)
    {
        *(int*)t = 0;
        *(int*)((nint)t + 4) = 0;
        *(int*)t = fby((std.ra*)t);
        return t;
    }

    internal static unsafe std.ka* emz(std.ka* t)
    {
        *(int*)t = 0;
        *(int*)((nint)t + 4) = 0;
        *(int*)t = fby((std.ra*)t);
        return t;
    }

    internal static unsafe void ena(ns* pt)
    {
    }

    /// <summary>
    /// The same ipHost value is written to both slots, at offsets 8 and 12.
    /// </summary>
    internal static unsafe void enf(nt* pt, void* ipHost)
    {
        *(int*)((nint)pt + 8) = (int)ipHost;
        *(int*)((nint)pt + 12) = (int)ipHost;
    }

    internal static unsafe void enq(nu* pt)
    {
    }

    internal static unsafe void eoa(nv* pt)
    {
    }

    internal static unsafe void eok(nw* pt)
    {
    }

    internal static unsafe void eou(nx* pt)
    {
    }

    internal static unsafe void epe(ny* pt)
    {
    }

    internal static unsafe void epo(nz* pt)
    {
    }

    internal static unsafe void epy(oa* pt)
    {
    }

    internal static unsafe void eqi(ob* pt)
    {
    }

    internal static unsafe void eqt(ho* pt)
    {
    }

    internal static unsafe ATL.jj* erm(ATL.jj* t)
    {
        *(int*)t = 0;
        return t;
    }

    internal static unsafe void ers(std.oj* pt)
    {
        exp(pt);
    }

    internal static unsafe ATL.jl* eru(ATL.jl* t)
    {
        *(int*)t = 0;
        return t;
    }

    internal static unsafe ATL.jm* erx(ATL.jm* t)
    {
        *(int*)t = 0;
        return t;
    }

    /// <summary>
    /// The first word points to an object that holds a critical section 4 bytes in. The section is
    /// left only when that pointer is nonzero. A null pointer makes this a no-op.
    /// </summary>
    internal static unsafe void esa(ATL.om* pt)
    {
        uint num = *(uint*)pt;
        if (num != 0u)
        {
            LeaveCriticalSection(num + 4u);
        }
    }

    internal static unsafe ATL.la* esc(ATL.la* t)
    {
        *(int*)t = 0;
        return t;
    }

    internal static unsafe ATL.kb* esg(ATL.kb* t)
    {
        *(int*)t = 0;
        return t;
    }

    internal static unsafe void esi(util.it* pt)
    {
        ext(pt);
    }

    internal static unsafe ATL.jt* esk(ATL.jt* t)
    {
        *(int*)t = 0;
        return t;
    }

    internal static unsafe ATL.js* esm(ATL.js* t)
    {
        *(int*)t = 0;
        return t;
    }

    internal static unsafe ATL.ju* esp(ATL.ju* t)
    {
        *(int*)t = 0;
        return t;
    }

    internal static unsafe ATL.jv* esr(ATL.jv* t)
    {
        *(int*)t = 0;
        return t;
    }

    internal static unsafe ATL.jw* est(ATL.jw* t)
    {
        *(int*)t = 0;
        return t;
    }

    /// <summary>
    /// A null pv delegates to eyn. A null ppv gives one negative HRESULT. Otherwise *ppv is set to
    /// null before a different negative HRESULT is returned, so callers never see a stale out
    /// value.
    /// </summary>
    internal static unsafe int esv(void* pv, _GUID* riid, void** ppv)
    {
        int result;
        if (pv == null)
            result = eyn(null, riid, ppv);
        else if (ppv == null)
            result = -2147467261;
        else
        {
            *(int*)ppv = 0;
            result = -2147221232;
        }

        return result;
    }

    internal static unsafe char* esw()
    {
        return null;
    }

    /// <summary>
    /// Same shape as esv, but a null pv delegates to eyo.
    /// </summary>
    internal static unsafe int esx(void* pv, _GUID* riid, void** ppv)
    {
        int result;
        if (pv == null)
            result = eyo(null, riid, ppv);
        else if (ppv == null)
            result = -2147467261;
        else
        {
            *(int*)ppv = 0;
            result = -2147221232;
        }

        return result;
    }

    /// <summary>
    /// Forwards to ewa after reinterpreting pt as ATL.ng.
    /// </summary>
    internal static unsafe void esy(ATL.li* pt)
    {
        ewa((ATL.ng*)pt);
    }

    internal static unsafe ATL.kf* esz(ATL.kf* t)
    {
        *(int*)t = 0;
        return t;
    }

    internal static unsafe void etf(util.pe* pt)
    {
        exw(pt);
    }

    internal static unsafe ATL.kv* etk(ATL.kv* t)
    {
        *(int*)t = 0;
        return t;
    }

    internal static unsafe ATL.kx* etm(ATL.kx* t)
    {
        *(int*)t = 0;
        return t;
    }

    internal static unsafe void etp(util.pl* pt)
    {
        exz(pt);
    }

    internal static unsafe ATL.ll* etq(ATL.ll* t)
    {
        *(int*)t = 0;
        return t;
    }

    internal static unsafe void ets(util.pn* pt)
    {
        eya(pt);
    }

    internal static unsafe ATL.lq* etv(ATL.lq* t)
    {
        *(int*)t = 0;
        return t;
    }

    internal static unsafe void eub(util.px* pt)
    {
        eyb(pt);
    }

    internal static unsafe ATL.ma* eud(ATL.ma* t)
    {
        *(int*)t = 0;
        return t;
    }

    /// <summary>
    /// Frees the block whose address is the first word of pt. The slot itself is not cleared, so pt
    /// must not be used again afterwards.
    /// </summary>
    internal static unsafe void eum(std.qh* pt)
    {
        delete((void*)(*(int*)pt));
    }

    internal static unsafe void eun(std.qi* pt)
    {
        delete((void*)(*(int*)pt));
    }

    /// <summary>
    /// Each of these sink and style cleanups casts the nested controller object to its matching
    /// base type and forwards to that type's own cleanup routine.
    /// </summary>
    internal static unsafe void eup(CRenterixIndexViewportController.CSeqVSink* pt)
    {
        evl((ns*)pt);
    }

    internal static unsafe void eur(CRenterixIndexViewportController.CIndex32Sink* pt)
    {
        evm((nu*)pt);
    }

    internal static unsafe void eut(CRenterixIndexViewportController.CRefreshSink* pt)
    {
        evn((nv*)pt);
    }

    internal static unsafe void euv(CRenterixIndexViewportController.CSelectionControlSink* pt)
    {
        evo((nw*)pt);
    }

    internal static unsafe void eux(CRenterixIndexViewportController.CSequenceViewportStyle* pt)
    {
        evp((nx*)pt);
    }

    internal static unsafe void euz(CRenterixIndexViewportController.CDisplayedImageEvents* pt)
    {
        evq((ny*)pt);
    }

    internal static unsafe void evd(CRenterixIndexViewportController.CPinSink* pt)
    {
        evs((oa*)pt);
    }

    internal static unsafe void evf(CRenterixIndexViewportController.CSequenceIdentifier* pt)
    {
        evt((ob*)pt);
    }

    internal static unsafe void evh(CRenterixIndexViewportController.CDOImageEvents* pt)
    {
        evv((ho*)pt);
    }

    internal static unsafe void evi(std.qj* pt)
    {
        delete((void*)(*(int*)pt));
    }

    internal static unsafe void evj(std.qk* pt)
    {
        delete((void*)(*(int*)pt));
    }

    internal static unsafe void evk(std.ql* pt)
    {
        delete((void*)(*(int*)pt));
    }

    internal static unsafe void evw(nt* pt)
    {
    }

    /// <summary>
    /// Returns __returnptr_ret untouched. Neither argument is read.
    /// </summary>
    internal static unsafe std.qz* ewl(std.qy* __param_0, std.qz* __returnptr_ret)
    {
        return __returnptr_ret;
    }

    internal static unsafe std.hp* exc(std.rb* @this, std.hp* __returnptr_ret)
    {
        *(int*)__returnptr_ret = *(int*)@this;
        return __returnptr_ret;
    }

    /// <summary>
    /// Same initialization pattern as emy: zero both words, then store fbz's result in the first
    /// one. _Parg and _Al are not used.
    /// </summary>
    internal static unsafe std.oc* exg(std.oc* t, CRenterixIndexViewportController.CAdaptIUnknownCompare1* _Parg, std.rc* _Al)
    {
        *(int*)t = 0;
        *(int*)((nint)t + 4) = 0;
        *(int*)t = fbz((std.re*)t);
        return t;
    }

    /// <summary>
    /// Erases the subtree rooted at _Rootnode. Each node holds its left child at offset 0 and its
    /// right child at offset 8, and a nonzero byte at offset 13 marks the end node that stops the
    /// walk. The right side is handled by recursion and the left side by iteration, so stack depth
    /// follows only right-hand chains.
    /// </summary>
    internal static unsafe void exh(std.oc* pt, std.rd* _Rootnode)
    {
        std.rd* ptr = _Rootnode;
        if (*(sbyte*)((nint)_Rootnode + 13) == 0)
        {
            do
            {
                // The right subtree must be released before this node is freed, because its
                // pointer is read from the node.
                exh(pt, (std.rd*)(*(int*)((nint)ptr + 8)));
                // The left child is saved before the delete below makes the node unreadable.
                ptr = (std.rd*)(*(int*)ptr);
                // The payload at offset 16 is destroyed via ffp before its node memory is
                // released.
                ffp((std.pw*)((nint)_Rootnode + 16));
                delete((void*)_Rootnode);
                _Rootnode = ptr;
            }
            while (*(sbyte*)((nint)ptr + 13) == 0);
        }
    }

    /// <summary>
    /// Releases a buffer described by three words: the start at offset 0 and two more at offsets 4
    /// and 8. When the start is null nothing happens, so repeated calls are harmless.
    /// </summary>
    internal static unsafe void exp(std.oj* pt)
    {
        if (*(int*)pt != 0)
        {
            // gpn runs on the container before its storage is deleted.
            gpn((std._Container_base0*)pt);
            delete((void*)(*(int*)pt));
            *(int*)pt = 0;
            *(int*)((nint)pt + 4) = 0;
            *(int*)((nint)pt + 8) = 0;
        }
    }

    internal static unsafe ATL.kd* exs(ATL.kd* t)
    {
        *(int*)t = 0;
        return t;
    }

    internal static unsafe ATL.lf* exy(ATL.lf* t)
    {
        *(int*)t = 0;
        return t;
    }

    /// <summary>
    /// Frees the COM task-memory block at offset 4 and zeroes the slot, so a second call does
    /// nothing.
    /// </summary>
    internal static unsafe void eya(util.pn* pt)
    {
        uint num = (uint)(*(int*)((nint)pt + 4));
        if (num != 0u)
        {
            CoTaskMemFree(num);
            *(int*)((nint)pt + 4) = 0;
        }
    }

    internal static unsafe ATL.mn* eyd(ATL.mn* t)
    {
        *(int*)t = 0;
        return t;
    }

    internal static unsafe ATL.mu* eye(ATL.mu* t)
    {
        *(int*)t = 0;
        return t;
    }

    /// <summary>
    /// Increments the counter at offset 24 and returns the new value, for example 0 becomes 1. fac,
    /// fag, faw and fdv follow the same pattern with their own offsets.
    /// </summary>
    internal static unsafe uint eyj(ATL.rr* t)
    {
        int num = *(int*)((nint)t + 24) + 1;
        *(int*)((nint)t + 24) = num;
        return (uint)num;
    }

    /// <summary>
    /// Resets the cursor at offset 16 back to the start pointer at offset 8 and returns 0.
    /// </summary>
    internal static unsafe int eym(ATL.rs* pt)
    {
        *(int*)((nint)pt + 16) = *(int*)((nint)pt + 8);
        return 0;
    }

    internal static unsafe void eyp(std.qu* pt)
    {
        delete((void*)(*(int*)pt));
    }

    internal static unsafe void eyq(std.rv* pt)
    {
        delete((void*)(*(int*)pt));
    }

    internal static unsafe void eyr(std.rw* pt)
    {
        delete((void*)(*(int*)pt));
    }

    /// <summary>
    /// Forwards to fcy after reinterpreting pt as ATL.rs.
    /// </summary>
    internal static unsafe void eyt(ATL.rx* pt)
    {
        fcy((ATL.rs*)pt);
    }

    /// <summary>
    /// Forwards to fdh with false and byv as fixed extra arguments, then hands back the caller's
    /// result slot.
    /// </summary>
    internal static unsafe std.sb* eyw(std.nj* pt, std.sb* __returnptr_ret, IUnknown** _Val)
    {
        fdh(pt, __returnptr_ret, false, _Val, byv);
        return __returnptr_ret;
    }

    /// <summary>
    /// Same erase walk as exh, but there is no payload to destroy, so each node is simply freed.
    /// </summary>
    internal static unsafe void eyx(std.nj* pt, std.qt* _Rootnode)
    {
        std.qt* ptr = _Rootnode;
        if (*(sbyte*)((nint)_Rootnode + 13) == 0)
        {
            do
            {
                eyx(pt, (std.qt*)(*(int*)((nint)ptr + 8)));
                ptr = (std.qt*)(*(int*)ptr);
                delete((void*)_Rootnode);
                _Rootnode = ptr;
            }
            while (*(sbyte*)((nint)ptr + 13) == 0);
        }
    }

    internal static unsafe void ezb(std.qv* pt, std.sf* _Rootnode)
    {
        std.sf* ptr = _Rootnode;
        if (*(sbyte*)((nint)_Rootnode + 13) == 0)
        {
            do
            {
                ezb(pt, (std.sf*)(*(int*)((nint)ptr + 8)));
                ptr = (std.sf*)(*(int*)ptr);
                delete((void*)_Rootnode);
                _Rootnode = ptr;
            }
            while (*(sbyte*)((nint)ptr + 13) == 0);
        }
    }

    /// <summary>
    /// Same erase walk, except each node's payload at offset 16 holds a connection-info record 16
    /// bytes further in, which ffq destroys before the node is freed. ezi is identical for std.nr.
    /// </summary>
    internal static unsafe void ezg(std.nq* pt, std.si* _Rootnode)
    {
        std.si* ptr = _Rootnode;
        if (*(sbyte*)((nint)_Rootnode + 13) == 0)
        {
            do
            {
                ezg(pt, (std.si*)(*(int*)((nint)ptr + 8)));
                ptr = (std.si*)(*(int*)ptr);
                std.sx* temp = (std.sx*)((nint)_Rootnode + 16);
                ffq((ix.tagSRenterixIVConnectionInfo*)((nint)temp + 16));
                delete((void*)_Rootnode);
                _Rootnode = ptr;
            }
            while (*(sbyte*)((nint)ptr + 13) == 0);
        }
    }

    internal static unsafe void ezi(std.nr* pt, std.si* _Rootnode)
    {
        std.si* ptr = _Rootnode;
        if (*(sbyte*)((nint)_Rootnode + 13) == 0)
        {
            do
            {
                ezi(pt, (std.si*)(*(int*)((nint)ptr + 8)));
                ptr = (std.si*)(*(int*)ptr);
                std.sx* temp = (std.sx*)((nint)_Rootnode + 16);
                ffq((ix.tagSRenterixIVConnectionInfo*)((nint)temp + 16));
                delete((void*)_Rootnode);
                _Rootnode = ptr;
            }
            while (*(sbyte*)((nint)ptr + 13) == 0);
        }
    }

    /// <summary>
    /// Frees a single node without destroying its payload.
    /// </summary>
    internal static unsafe void ezp(std.re* pt, std.rd* _Pnode)
    {
        delete((void*)_Pnode);
    }

    /// <summary>
    /// Builds an iterator holding only the node pointer. The list argument is ignored. ezv, ezw,
    /// fbi and fbx follow the same pattern.
    /// </summary>
    internal static unsafe std.rm* ezu(std.rm* t, std.qt* _Pnode, std.rl* _Plist)
    {
        *(int*)t = (int)_Pnode;
        return t;
    }

    internal static unsafe std.ro* ezv(std.ro* t, std.rf* _Pnode, std.rn* _Plist)
    {
        *(int*)t = (int)_Pnode;
        return t;
    }

    internal static unsafe std.hw* ezw(std.hw* t, std.ri* _Pnode, std.rk* _Plist)
    {
        *(int*)t = (int)_Pnode;
        return t;
    }

    /// <summary>
    /// Two iterators are equal when their stored node pointers are equal.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ezz(std.hn* pt, std.hn* _Right)
    {
        int value = *(int*)pt;
        return value == *(int*)_Right;
    }

    internal static unsafe uint fac(ATL.sr* t)
    {
        int num = *(int*)((nint)t + 8) + 1;
        *(int*)((nint)t + 8) = num;
        return (uint)num;
    }

    internal static unsafe uint fag(ATL.ss* t)
    {
        int num = *(int*)((nint)t + 4) + 1;
        *(int*)((nint)t + 4) = num;
        return (uint)num;
    }

    internal static unsafe uint faw(ATL.sw* t)
    {
        int num = *(int*)((nint)t + 8) + 1;
        *(int*)((nint)t + 8) = num;
        return (uint)num;
    }

    internal static unsafe void fbb(ATL.su* pt)
    {
        fws((CRenterixIndexViewportSink*)pt);
    }

    internal static unsafe void fbe(CValvaRenIndexViewportFactory* pt)
    {
    }

    internal static unsafe std.rq* fbi(std.rq* t, std.rd* _Pnode, std.rp* _Plist)
    {
        *(int*)t = (int)_Pnode;
        return t;
    }

    /// <summary>
    /// Same zero-then-assign initialization as emy, using fch. _Al is ignored.
    /// </summary>
    internal static unsafe std.rz* fbo(std.rz* t, std.se* _Al)
    {
        *(int*)t = 0;
        *(int*)((nint)t + 4) = 0;
        *(int*)t = fch((std.sg*)t);
        return t;
    }

    internal static unsafe std.sp* fbx(std.sp* t, std.sk* _Pnode, std.sn* _Plist)
    {
        *(int*)t = (int)_Pnode;
        return t;
    }

    /// <summary>
    /// The destination capacity is fixed at 1024 characters, so _Dest must really hold that many.
    /// </summary>
    internal static unsafe int fcj(c.bx* _Dest, char* _Source)
    {
        return wcscpy_s((char*)_Dest, 1024u, _Source);
    }

    /// <summary>
    /// Formats _Value in the given radix into a buffer assumed to hold 50 characters.
    /// </summary>
    internal static unsafe int fcx(int _Value, c.tc* _Dest, int _Radix)
    {
        return _itow_s(_Value, (char*)_Dest, 50u, _Radix);
    }

    /// <summary>
    /// Skips up to celt 4-byte elements. With 12 bytes left (3 elements) and celt 5, the cursor
    /// moves by 3 and the result is 1. When celt fits, the result is 0.
    /// </summary>
    internal static unsafe int fda(ATL.rs* pt, uint celt)
    {
        int num = *(int*)((nint)pt + 16);
        // Elements remaining are the end pointer at offset 12 minus the cursor at offset 16,
        // shifted right by 2 for 4-byte items.
        uint num2 = (uint)(*(int*)((nint)pt + 12) - num >> 2);
        uint num3;
        if (celt > num2)
            num3 = num2;
        else
            num3 = celt;
        uint num4 = num3;
        *(int*)((nint)pt + 16) = (int)num4 * 4 + num;
        return celt != num4 ? 1 : 0;
    }

    /// <summary>
    /// Allocates _Count elements of 60 bytes each. The bound 71582788 is the largest count whose
    /// byte size still fits in a uint (71582788 × 60 = 4294967280). A zero count returns null
    /// without allocating. An over-large count or failed allocation calls gqf and returns null. The
    /// sibling allocators below use the same check for sizes of 24, 28, 20 and 32 bytes.
    /// </summary>
    internal static unsafe std.si* fdi(uint _Count, std.si* __returnptr_ret)
    {
        void* ptr = null;
        if (_Count != 0u)
        {
            if (71582788u >= _Count)
                ptr = @new(_Count * 60u);
            if (ptr == null)
            {
                gqf();
                return null;
            }
        }
        return (std.si*)ptr;
    }

    internal static unsafe std.rd* fdj(uint _Count, std.rd* __returnptr_ret)
    {
        void* ptr = null;
        if (_Count != 0u)
        {
            if (178956970u >= _Count)
                ptr = @new(_Count * 24u);
            if (ptr == null)
            {
                gqf();
                return null;
            }
        }
        return (std.rd*)ptr;
    }

    internal static unsafe std.rf* fdk(uint _Count, std.rf* __returnptr_ret)
    {
        void* ptr = null;
        if (_Count != 0u)
        {
            if (153391689u >= _Count)
                ptr = @new(_Count * 28u);
            if (ptr == null)
            {
                gqf();
                return null;
            }
        }
        return (std.rf*)ptr;
    }

    internal static unsafe std.ri* fdl(uint _Count, std.ri* __returnptr_ret)
    {
        void* ptr = null;
        if (_Count != 0u)
        {
            if (214748364u >= _Count)
                ptr = @new(_Count * 20u);
            if (ptr == null)
            {
                gqf();
                return null;
            }
        }
        return (std.ri*)ptr;
    }

    internal static unsafe std.qt* fdm(uint _Count, std.qt* __returnptr_ret)
    {
        void* ptr = null;
        if (_Count != 0u)
        {
            if (214748364u >= _Count)
                ptr = @new(_Count * 20u);
            if (ptr == null)
            {
                gqf();
                return null;
            }
        }
        return (std.qt*)ptr;
    }

    internal static unsafe std.sf* fdn(uint _Count, std.sf* __returnptr_ret)
    {
        void* ptr = null;
        if (_Count != 0u)
        {
            if (178956970u >= _Count)
                ptr = @new(_Count * 24u);
            if (ptr == null)
            {
                gqf();
                return null;
            }
        }
        return (std.sf*)ptr;
    }

    internal static unsafe std.sk* fdo(uint _Count, std.sk* __returnptr_ret)
    {
        void* ptr = null;
        if (_Count != 0u)
        {
            if (134217727u >= _Count)
                ptr = @new(_Count * 32u);
            if (ptr == null)
            {
                gqf();
                return null;
            }
        }
        return (std.sk*)ptr;
    }

    /// <summary>
    /// Forwards to fey with false and byv as fixed extra arguments.
    /// </summary>
    internal static unsafe std.th* fds(std.qv* pt, std.th* __returnptr_ret, std.ru* _Val)
    {
        fey(pt, __returnptr_ret, false, _Val, byv);
        return __returnptr_ret;
    }

    internal static unsafe uint fdv(ATL.ti* t)
    {
        int num = *(int*)((nint)t + 24) + 1;
        *(int*)((nint)t + 24) = num;
        return (uint)num;
    }

    /// <summary>
    /// Same cursor reset as eym, for the 8-byte-element enumerator.
    /// </summary>
    internal static unsafe int fdy(ATL.tk* pt)
    {
        *(int*)((nint)pt + 16) = *(int*)((nint)pt + 8);
        return 0;
    }

    internal static unsafe void feb(ATL.tj* pt)
    {
        fee((ATL.tk*)pt);
    }

    /// <summary>
    /// Same skip logic as fda, but for 8-byte elements: the byte distance is shifted right by 3 and
    /// the cursor advances by 8 per element.
    /// </summary>
    internal static unsafe int feg(ATL.tk* pt, uint celt)
    {
        int num = *(int*)((nint)pt + 16);
        uint num2 = (uint)(*(int*)((nint)pt + 12) - num >> 3);
        uint num3;
        if (celt > num2)
            num3 = num2;
        else
            num3 = celt;
        uint num4 = num3;
        *(int*)((nint)pt + 16) = (int)num4 * 8 + num;
        return celt != num4 ? 1 : 0;
    }

    /// <summary>
    /// Destroys a node's payload at offset 16 and frees the node. Neither child is touched.
    /// </summary>
    internal static unsafe void ffb(std.oc* pt, std.rd* _Newnode)
    {
        ffp((std.pw*)((nint)_Newnode + 16));
        delete((void*)_Newnode);
    }

    /// <summary>
    /// Copies the first word of t into the result slot.
    /// </summary>
    internal static unsafe std.hw* fff(std.eo* t, std.hw* __returnptr_ret)
    {
        *(int*)__returnptr_ret = *(int*)t;
        return __returnptr_ret;
    }

    /// <summary>
    /// Adds two unsigned values with an overflow check. For 0xFFFFFFF0 + 0x20, MaxValue − tLeft is
    /// 15, which is less than 32, so dvc is called with an error code instead of adding. If dvc
    /// returns, the result is 0.
    /// </summary>
    internal static uint fhq(uint tLeft, uint tRight)
    {
        uint result = default;
        if (uint.MaxValue - tLeft >= tRight)
        {
            result = tLeft + tRight;
        }
        else
        {
            dvc(-2147024362);
        }

        return result;
    }

    /// <summary>
    /// Reports a failure code through dvc.
    /// </summary>
    internal static void fhu()
    {
        dvc(-2147024882);
    }

    /// <summary>
    /// Ensures the string buffer can hold nLength characters. The header sits 16 bytes before the
    /// character pointer: length at +4, capacity at +8 and share count at +12. The request never
    /// drops below the current length.
    /// </summary>
    internal static unsafe void fhw(ATL.ng* pt, int nLength)
    {
        ATL.CStringData* ptr = (ATL.CStringData*)(*(int*)pt - 16);
        int num2 = *(int*)((nint)ptr + 4);
        int num3;
        if (num2 > nLength)
            num3 = num2;
        else
            num3 = nLength;
        nLength = num3;
        // A buffer shared by more than one owner is handed to fht instead of being grown in place.
        if (*(int*)((nint)ptr + 12) > 1)
        {
            fht(pt, nLength);
        }
        else
        {
            int num4 = *(int*)((nint)ptr + 8);
            if (num4 < nLength)
            {
                // Growth is by half of the current capacity, or by a fixed 1048576 above
                // 1073741824. For example, capacity 100 becomes 150, and then the result is raised
                // to nLength if that is larger.
                int num5 = num4;
                if (num5 > 1073741824)
                    num5 += 1048576;
                else
                    num5 = num5 / 2 + num5;
                int num6;
                if (num5 >= nLength)
                    num6 = num5;
                else
                    num6 = nLength;
                num5 = num6;
                fhv(pt, num5);
            }
        }
    }

    /// <summary>
    /// Returns a writable character pointer with room for nLength characters. A negative nLength is
    /// reported through dvc.
    /// </summary>
    internal static unsafe char* fhx(ATL.ng* pt, int nLength)
    {
        if (nLength < 0)
            dvc(-2147024809);
        ATL.CStringData* ptr = (ATL.CStringData*)(*(int*)pt - 16);
        // The OR of two differences is negative when either one is: the share count exceeds 1, or
        // the capacity is below nLength. With share count 1 and capacity 80, a request of 100
        // gives 0 | −20, which is negative, so the buffer is grown. A request of 50 leaves it as
        // is.
        if ((1 - *(int*)((nint)ptr + 12) | *(int*)((nint)ptr + 8) - nLength) < 0)
        {
            fhw(pt, nLength);
        }

        return (char*)(*(int*)pt);
    }

    /// <summary>
    /// Loads a string resource into a new BSTR. The image starts with a 16-bit length followed by
    /// the characters. On a missing resource the output is set to null and false is returned. It
    /// also returns false if the allocation yields null.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool fhz(uint uID, char** bstrText)
    {
        ATL.ATLSTRINGRESOURCEIMAGE* ptr = fhy(uID);
        bool result = false;
        if (ptr != null)
        {
            char* ptr2 = SysAllocStringLen((char*)((nint)ptr + 2), *(ushort*)ptr);
            *(int*)bstrText = (int)ptr2;
            result = ptr2 != null;
        }
        else
        {
            *(int*)bstrText = 0;
        }

        return result;
    }

    /// <summary>
    /// Frees the current BSTR and clears the slot before loading, so a failed load leaves it null
    /// rather than stale.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool fia(ATL.CComBSTR* pt, uint nID)
    {
        SysFreeString(*(uint*)pt);
        *(int*)pt = 0;
        return fhz(nID, (char**)pt);
    }

    /// <summary>
    /// String resources are grouped in blocks of 16 ids. Id 35 maps to block (35 &gt;&gt; 4) + 1 =
    /// 3, and fib then extracts the entry for the id within that block.
    /// </summary>
    internal static unsafe ATL.ATLSTRINGRESOURCEIMAGE* fhy(HINSTANCE__* hInstance, uint id)
    {
        HRSRC__* ptr = FindResourceW(hInstance, (ushort)((id >> 4) + 1u), 6);
        if (ptr == null)
        {
            return null;
        }

        return fib(hInstance, ptr, id);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool fhz(HINSTANCE__* hInstance, uint uID, char** bstrText)
    {
        ATL.ATLSTRINGRESOURCEIMAGE* ptr = fhy(hInstance, uID);
        bool result = false;
        if (ptr != null)
        {
            char* ptr2 = SysAllocStringLen((char*)((nint)ptr + 2), *(ushort*)ptr);
            *(int*)bstrText = (int)ptr2;
            result = ptr2 != null;
        }
        else
        {
            *(int*)bstrText = 0;
        }

        return result;
    }

    /// <summary>
    /// Same as the other fia overload, but loads from the given module handle instead of the
    /// default one.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool fia(ATL.CComBSTR* pt, HINSTANCE__* hInst, uint nID)
    {
        SysFreeString(*(uint*)pt);
        *(int*)pt = 0;
        ATL.ATLSTRINGRESOURCEIMAGE* ptr = fhy(hInst, nID);
        bool result = false;
        if (ptr != null)
        {
            char* ptr2 = SysAllocStringLen((char*)((nint)ptr + 2), *(ushort*)ptr);
            *(int*)pt = (int)ptr2;
            result = ptr2 != null;
        }
        else
        {
            *(int*)pt = 0;
        }

        return result;
    }

    /// <summary>
    /// Frees the BSTR and clears the slot, so a second call frees nothing.
    /// </summary>
    internal static unsafe void fic(ATL.CComBSTR* pt)
    {
        SysFreeString(*(uint*)pt);
        *(int*)pt = 0;
    }

    /// <summary>
    /// Moves src into pt. When both already hold the same pointer nothing is done, which prevents
    /// freeing a string that is still owned. Otherwise the old string is freed and src is emptied.
    /// </summary>
    internal static unsafe ATL.CComBSTR* fid(ATL.CComBSTR* pt, ATL.CComBSTR* src)
    {
        uint value = *(uint*)pt;
        if ((int)value != *(int*)src)
        {
            SysFreeString(value);
            *(int*)pt = *(int*)src;
            *(int*)src = 0;
        }

        return pt;
    }

    /// <summary>
    /// The block starts 8 bytes before the stored pointer and is freed only when its header word
    /// matches the marker 56797. The slot is cleared in every case, including null.
    /// </summary>
    internal static unsafe void fii(ATL.wj* pt)
    {
        void* ptr = (void*)(*(int*)pt);
        if (ptr != null)
        {
            ptr = (void*)((nint)ptr - 8);
            if (*(int*)ptr == 56797)
            {
                free(ptr);
            }
        }
        *(int*)pt = 0;
    }

    /// <summary>
    /// Allocates an uninitialized BSTR of nSize characters. A negative size is reported through
    /// dvc, and a size of zero stores null. A failed allocation is also reported through dvc.
    /// </summary>
    internal static unsafe ATL.CComBSTR* fij(ATL.CComBSTR* pt, int nSize)
    {
        if (nSize < 0)
            dvc(-2147024809);
        if (nSize != 0)
        {
            char* ptr = SysAllocStringLen(null, (uint)nSize);
            *(int*)pt = (int)ptr;
            if (ptr == null)
                dvc(-2147024882);
        }
        else
            *(int*)pt = 0;
        return pt;
    }

    /// <summary>
    /// Passes the current message, whose pointer is at offset 24, on to the procedure stored at
    /// offset 32, using the window handle at offset 4. The message words at +4, +8 and +12 are
    /// passed in that order. With no current message, it returns 0.
    /// </summary>
    internal static unsafe int fis(ATL.xd* pt)
    {
        ATL._ATL_MSG* ptr = (ATL._ATL_MSG*)(*(int*)((nint)pt + 24));
        int result = 0;
        if (ptr != null)
        {
            int lParam = *(int*)((nint)ptr + 12);
            uint lParam2 = (uint)(*(int*)((nint)ptr + 8));
            uint wParam = (uint)(*(int*)((nint)ptr + 4));
            result = CallWindowProcW(*(int*)((nint)pt + 32), *(int*)((nint)pt + 4), wParam, lParam2, lParam);
        }
        return result;
    }

    /// <summary>
    /// Returns the interface pointer stored at offset 80 as is.
    /// </summary>
    internal static unsafe IUnknown* fja(ATL.xf* pt)
    {
        return (IUnknown*)(*(int*)((nint)pt + 80));
    }

    /// <summary>
    /// Attaches the control to hWnd. pt points 36 bytes into the host object, which is why every
    /// call uses pt − 36. The result starts at 1, so 1 is returned when hWnd is not a window.
    /// </summary>
    internal static unsafe int fjd(ATL.CAxHostWindow* pt, IUnknown* pUnkControl, HWND__* hWnd)
    {
        int num = 1;
        ftp((ATL.CAxHostWindow*)((nint)pt - 36));
        bool flag = false;
        uint num2 = (uint)(*(int*)((nint)pt - 32));
        // A previously attached, different window is redrawn and released via fki before the new
        // one is taken.
        if (num2 != 0u && (nint)num2 != (nint)hWnd)
        {
            RedrawWindow(num2, 0, 0, 1287u);
            fki((ATL.CAxHostWindow*)((nint)pt - 36));
        }
        if (IsWindow(hWnd) != 0)
        {
            if (*(int*)((nint)pt - 32) != (nint)hWnd)
            {
                ATL.CAxHostWindow* ptr = (ATL.CAxHostWindow*)((nint)pt - 36);
                // Bit 4 (value 16) of the flags word at +200 receives bit 0 of fjj's result,
                // leaving the other bits unchanged. Flags 0x21 with a result of 1 become 0x31.
                int num3 = fjj((ATL.xd*)ptr, hWnd);
                *(int*)((nint)ptr + 200) = *(int*)((nint)ptr + 200) ^ ((num3 << 4 ^ *(int*)((nint)ptr + 200)) & 16);
                flag = true;
            }
            num = fjy((ATL.CAxHostWindow*)((nint)pt - 36), pUnkControl, true, 0);
            // On failure the same teardown is repeated, but fki runs only if this call did the
            // attaching, which the flag records.
            if (num < 0)
            {
                ftp((ATL.CAxHostWindow*)((nint)pt - 36));
                num2 = (uint)(*(int*)((nint)pt - 32));
                if (num2 != 0u)
                {
                    RedrawWindow(num2, 0, 0, 1287u);
                    if (flag)
                    {
                        fki((ATL.CAxHostWindow*)((nint)pt - 36));
                    }
                }
            }
        }
        return num;
    }

    /// <summary>
    /// Stores pDisp through fsr into the member at +84 and always returns 0.
    /// </summary>
    internal static unsafe int fjf(ATL.CAxHostWindow* pt, IDispatch* pDisp)
    {
        fsr((ATL.wx*)((nint)pt + 84), pDisp);
        return 0;
    }

    /// <summary>
    /// Stores the handler through fjg into the member at +88 and always returns 0.
    /// </summary>
    internal static unsafe int fjh(ATL.CAxHostWindow* pt, IDocHostUIHandlerDispatch* pUIHandler)
    {
        fjg((ATL.wy*)((nint)pt + 88), pUIHandler);
        return 0;
    }

    /// <summary>
    /// Scans p1 for the first character that appears in p2 and returns a pointer to the character
    /// just after it. For p1 "a=b" and p2 "=", it returns a pointer to "b". If p1 is null or
    /// nothing matches, it returns null.
    /// </summary>
    internal static unsafe char* fjl(char* p1, char* p2)
    {
        if (p1 != null)
        {
            char* ptr = p1;
            while (*(ushort*)ptr != 0)
            {
                char* pwszStrCharSet = p2;
                if (p2 != null)
                {
                    while (true)
                    {
                        ushort num = *(ushort*)pwszStrCharSet;
                        if (num == 0)
                        {
                            break;
                        }

                        if (*(ushort*)ptr == num)
                        {
                            return CharNextW(ptr);
                        }
                        pwszStrCharSet = CharNextW(pwszStrCharSet);
                        if (pwszStrCharSet == null)
                        {
                            break;
                        }
                    }
                }
                ptr = CharNextW(ptr);
                if (ptr == null)
                {
                    break;
                }
            }
        }
        return null;
    }

    internal static unsafe void fjm(ATL.xh* pt)
    {
    }

    /// <summary>
    /// Converts a pixel size to HIMETRIC using the screen's two device capabilities as divisors. A
    /// width of 96 with a horizontal value of 96 gives MulDiv(2540, 96, 96) = 2540. Null arguments
    /// are reported through dvc.
    /// </summary>
    internal static unsafe void fju(tagSIZE* lpSizeInPix, tagSIZE* lpSizeInHiMetric)
    {
        if (lpSizeInPix == null)
            dvc(-2147467261);
        if (lpSizeInHiMetric == null)
            dvc(-2147467261);
        // The screen DC is released right after the two values are read, before any conversion.
        HDC__* dc = GetDC(0);
        int deviceCaps2 = GetDeviceCaps(dc, 88);
        int deviceCaps = GetDeviceCaps(dc, 90);
        ReleaseDC(0, dc);
        *(int*)lpSizeInHiMetric = MulDiv(2540, *(int*)lpSizeInPix, deviceCaps2);
        *(int*)((nint)lpSizeInHiMetric + 4) = MulDiv(2540, *(int*)((nint)lpSizeInPix + 4), deviceCaps);
    }

    /// <summary>
    /// Inverse of fju: HIMETRIC to pixels. 2540 with a device value of 96 gives MulDiv(96, 2540,
    /// 2540) = 96.
    /// </summary>
    internal static unsafe void fjv(tagSIZE* lpSizeInHiMetric, tagSIZE* lpSizeInPix)
    {
        if (lpSizeInHiMetric == null)
            dvc(-2147467261);
        if (lpSizeInPix == null)
            dvc(-2147467261);
        HDC__* dc = GetDC(0);
        int deviceCaps2 = GetDeviceCaps(dc, 88);
        int deviceCaps = GetDeviceCaps(dc, 90);
        ReleaseDC(0, dc);
        *(int*)lpSizeInPix = MulDiv(deviceCaps2, *(int*)lpSizeInHiMetric, 2540);
        *(int*)((nint)lpSizeInPix + 4) = MulDiv(deviceCaps, *(int*)((nint)lpSizeInHiMetric + 4), 2540);
    }
}
