/*
 * Low-level helpers that work on raw 32-bit memory layouts, reading and writing fields at fixed
 * byte offsets instead of through typed members. Two parallel groups serve
 * CMcKDPLinkOffsetBaseExplicit and CMcKDPLinkOffsetExplicit. Each group has interface methods that
 * shift the object pointer onto an embedded implementation and forward to it. Each also has a
 * cache guarded by a critical section, holding a counter, a client count and two tree-shaped
 * containers, plus the node allocation and teardown routines those containers use. The rest does
 * 3D geometry for the scroll strategies, along with small vector, rotation and fixed-size
 * string-buffer routines.
 */
using System;
using System.Runtime.InteropServices;

internal partial class Module1
{
    internal static unsafe void DestroyNode(std.iv* a, std.mr* _Newnode)
    {
        // The payload stored 16 bytes into the node is destroyed by dzn before the node is freed,
        // because freeing first would leave dzn reading released memory.
        dzn((std.ox*)((byte*)_Newnode + 16));
        delete(_Newnode);
    }

    internal static unsafe void FreeNode(std.kl* a, std.mr* _Pnode)
    {
        // Releases only the node's memory; unlike DestroyNode, no payload is destroyed here.
        delete(_Pnode);
    }

    internal static unsafe void FreeNode(std.km* a, std.mt* _Pnode)
    {
        delete(_Pnode);
    }

    internal static unsafe void FreeNode(std.zk* a, std.zm* _Pnode)
    {
        delete(_Pnode);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNotNull(yb* a, int @null)
    {
        // A nonzero second argument raises a COM error through _com_issue_error instead of
        // answering; with zero, the result is whether the first 32-bit field is nonzero.
        if (@null != 0)
            _com_issue_error(-2147467261);
        return *(int*)a != 0;
    }

    internal static unsafe std.xk* Rotate(std.xk* _First, std.xk* _Mid, std.xk* _Last)
    {
        // Rotation is skipped when either part is empty, but the result is computed the same way
        // in both cases: the new position of the element that started at _Mid. Example: with 6
        // elements and _Mid 2 past _First, the result is _First + 4.
        if (_First != _Mid && _Mid != _Last)
            RotateByCycles(_First, _Mid, _Last, null, null);
        return _First + (_Last - _Mid);
    }

    internal static unsafe std.xk* UninitializedMove(std.xk* _First, std.xk* _Last, std.xk* _Dest, std.zs* _Al)
    {
        // The default tag only selects the eqn overload; it carries no data.
        std._Nonscalar_ptr_iterator_tag category = default(std._Nonscalar_ptr_iterator_tag);
        return eqn(_First, _Last, _Dest, _Al, null, category);
    }

    internal static unsafe void FreeNode(std.kn* a, std.mu* _Pnode)
    {
        delete(_Pnode);
    }

    internal static unsafe std.xk* UninitializedCopy(std.xk* _First, std.xk* _Last, std.xk* _Dest, std.zs* _Al)
    {
        std._Nonscalar_ptr_iterator_tag category = default(std._Nonscalar_ptr_iterator_tag);
        // Same shape as UninitializedMove, but the work goes to eqv rather than eqn.
        return eqv(_First, _Last, _Dest, _Al, category);
    }

    internal static unsafe void RotateByCycles(std.xk* _First, std.xk* _Mid, std.xk* _Last, int* distanceTag, std.xk* valueTag)
    {
        // Euclid's algorithm leaves factor holding the greatest common divisor of shift and count,
        // which is the number of independent cycles. Example: count 6 and shift 2 give 6 % 2 = 0,
        // so factor becomes 2 and there are two cycles of three positions.
        int shift = (int)(_Mid - _First);
        int count = (int)(_Last - _First);
        int factor = count;
        int divisor = shift;
        while (divisor != 0)
        {
            int remainder = factor % divisor;
            factor = divisor;
            divisor = remainder;
        }

        if (factor < count && factor > 0)
        {
            // Each outer pass walks one cycle, swapping along positions that are shift apart and
            // wrapping from _Last back to the front.
            for (std.xk* start = _First + factor; factor > 0; factor--, start--)
            {
                std.xk* hole = start;
                std.xk* next = start + shift != _Last ? start + shift : _First;
                do
                {
                    SwapEntries(hole, next);
                    hole = next;
                    int tail = (int)(_Last - next);
                    // When no more than shift elements remain after next, the step wraps around to
                    // _First plus the leftover. Example: with count 6, shift 2 and next at index
                    // 4, tail is 2, which is not less than shift, so next becomes _First + 0.
                    next = shift < tail ? next + shift : _First + (shift - tail);
                }
                while (next != start);
            }
        }
    }

    internal static unsafe void SwapEntries(std.xk* a, std.xk* _Right)
    {
        // Swapping an entry with itself is skipped; otherwise the first two 32-bit words of each
        // entry are exchanged.
        if (a != _Right)
        {
            int* left = (int*)a;
            int* right = (int*)_Right;
            int unknown = left[0];
            left[0] = right[0];
            right[0] = unknown;
            int viewportInfo = left[1];
            left[1] = right[1];
            right[1] = viewportInfo;
        }
    }

    /// <summary>
    /// Stores the host pointer as a 32-bit int at offset 4; the cast relies on 32-bit pointers, as
    /// the other offsets here do.
    /// </summary>
    internal static unsafe void SetHost(CMcKDPLinkOffsetBaseExplicit.CPEIDummyEmbObj* a, void* ipHost)
    {
        *(int*)((byte*)a + 4) = (int)ipHost;
    }

    internal static unsafe void Destruct(CMcKDPLinkOffsetBaseExplicit.CPEIDummyEmbObj* a)
    {
    }

    /// <summary>
    /// Lock, Unlock, Destruct and FinalConstruct do nothing for this embedded object, and
    /// FinalConstruct always reports success with 0.
    /// </summary>
    internal static unsafe void Lock(CMcKDPLinkOffsetBaseExplicit.CPEIDummyEmbObj* a)
    {
    }

    internal static unsafe void Unlock(CMcKDPLinkOffsetBaseExplicit.CPEIDummyEmbObj* a)
    {
    }

    internal static unsafe int FinalConstruct(CMcKDPLinkOffsetBaseExplicit.CPEIDummyEmbObj* a)
    {
        return 0;
    }

    /// <summary>
    /// Returns a constant 1 and changes no count, so AddRef and Release never decide this object's
    /// lifetime.
    /// </summary>
    internal static unsafe uint AddRef(CMcKDPLinkOffsetBaseExplicit.CPEIDummyEmbObj* a)
    {
        return 1u;
    }

    internal static unsafe uint Release(CMcKDPLinkOffsetBaseExplicit.CPEIDummyEmbObj* a)
    {
        return 1u;
    }

    internal static unsafe int GetGuid(CMcKDPLinkOffsetBaseExplicit* a, _GUID* opGUID)
    {
        // These interface methods receive a pointer 8 bytes before the embedded implementation, so
        // each adds 8 before forwarding and returns the callee's HRESULT unchanged.
        return frf((CPresentationElementImplNOENUM*)((byte*)a + 8), opGUID);
    }

    internal static unsafe int QueryRole(CMcKDPLinkOffsetBaseExplicit* a, _GUID* iRole, _GUID* iRiid, IUnknown** oppResult)
    {
        return frk((CPresentationElementImplNOENUM*)((byte*)a + 8), iRole, iRiid, oppResult);
    }

    internal static unsafe int GetAddon(CMcKDPLinkOffsetBaseExplicit* a, _GUID* iRole, _GUID* iRiid, IUnknown** oppAddon, uint* opFlags)
    {
        return frg((CPresentationElementImplNOENUM*)((byte*)a + 8), iRole, iRiid, oppAddon, opFlags);
    }

    internal static unsafe int GetParent(CMcKDPLinkOffsetBaseExplicit* a, _GUID* iRiid, IUnknown** oppParent)
    {
        return frl((CPresentationElementImplNOENUM*)((byte*)a + 8), iRiid, oppParent);
    }

    internal static unsafe int Replace(CMcKDPLinkOffsetBaseExplicit* a, IRenterixPEPresentationElement* ipReplacement)
    {
        return frp((CPresentationElementImplNOENUM*)((byte*)a + 8), ipReplacement);
    }

    internal static unsafe int GetCreationTime(CMcKDPLinkOffsetBaseExplicit* a, _FILETIME* opCreationTime)
    {
        return fsq((CPresentationElementImplNOENUM*)((byte*)a + 8), opCreationTime);
    }

    internal static unsafe int CreateEnum(CMcKDPLinkOffsetBaseExplicit* a, _GUID* iRiid, IUnknown** oppEnum)
    {
        // Unlike its neighbours, CreateEnum casts to CPresentationElementImpl rather than the
        // NOENUM variant.
        return def((CPresentationElementImpl*)((byte*)a + 8), iRiid, oppEnum);
    }

    internal static unsafe int IsEqual(CMcKDPLinkOffsetBaseExplicit* a, IRenterixPEPresentationElement* ipTarget, byte* opbIsEqual)
    {
        return frd((CPresentationElementImplNOENUM*)((byte*)a + 8), ipTarget, opbIsEqual);
    }

    internal static unsafe int GetObjectId(CMcKDPLinkOffsetBaseExplicit* a, _GUID* opObjectID)
    {
        // The object-id and version methods receive a pointer 580 bytes past the implementation,
        // so they step back 580. GetObjectId reaches the same frf as GetGuid, only from a
        // different interface pointer.
        return frf((CPresentationElementImplNOENUM*)((byte*)a - 580), opObjectID);
    }

    internal static unsafe int SetObjectId(CMcKDPLinkOffsetBaseExplicit* a, _GUID* irObjectID)
    {
        return fsd((CPresentationElementImplNOENUM*)((byte*)a - 580), irObjectID);
    }

    internal static unsafe int GetVersion(CMcKDPLinkOffsetBaseExplicit* a, short* opnVersion)
    {
        return fsc((CPresentationElementImplNOENUM*)((byte*)a - 580), opnVersion);
    }

    internal static unsafe int Load(CMcKDPLinkOffsetBaseExplicit* a, IValvaRenPersistEngine* ipPersistEngine, short inVersion, tagEPersistMode iePersistMode)
    {
        // Load, Save and CreatePersistObject pass the pointer on with no offset adjustment.
        return fsf((CPresentationElementImplNOENUM*)a, ipPersistEngine, inVersion, iePersistMode);
    }

    internal static unsafe int Save(CMcKDPLinkOffsetBaseExplicit* a, IValvaRenPersistEngine* ipPersistEngine, tagEPersistMode iePersistMode)
    {
        return fsg((CPresentationElementImplNOENUM*)a, ipPersistEngine, iePersistMode);
    }

    internal static unsafe int CreatePersistObject(CMcKDPLinkOffsetBaseExplicit* a, _GUID* riid, IUnknown** oppPersistObject, tagEPersistMode iePersistMode)
    {
        return fse((CPresentationElementImplNOENUM*)a, riid, oppPersistObject, iePersistMode);
    }

    internal static unsafe char* NullNameBase()
    {
        return null;
    }

    internal static unsafe void ClearCache(aal* a)
    {
        // The critical section at offset 4 guards the cache fields; ClearCache, IncrementCounter
        // and GetClientCount each enter it before touching them.
        _RTL_CRITICAL_SECTION* section = (_RTL_CRITICAL_SECTION*)((byte*)a + 4);
        EnterCriticalSection(section);
        // The object at offset 52 is torn down by dqz and then freed. The slot is then zeroed, so
        // a later clear does not see a freed pointer.
        std.je* pending = (std.je*)*(int*)((byte*)a + 52);
        if (pending != null)
        {
            dqz(pending);
            delete(pending);
        }
        *(int*)((byte*)a + 52) = 0;
        // The containers at offsets 36 and 44 are emptied while the lock is still held.
        etf((std.aao*)((byte*)a + 36));
        eth((std.aap*)((byte*)a + 44));
        LeaveCriticalSection(section);
    }

    internal static unsafe int CreateBaseOffsetInstance(void* pv, _GUID* riid, void** ppv)
    {
        // A null outer pointer hands creation to etj. A non-null one is refused: a null ppv gets a
        // failure HRESULT; otherwise *ppv is cleared and a different failure HRESULT is returned,
        // so the caller never keeps a stale pointer.
        if (pv == null)
            return etj(null, riid, ppv);
        if (ppv == null)
            return -2147467261;
        *ppv = null;
        return -2147221232;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNotNull(yp* a, int @null)
    {
        if (@null != 0)
            _com_issue_error(-2147467261);
        return *(int*)a != 0;
    }

    internal static unsafe void FreeBuffer(std.aaq* a)
    {
        // Frees the block whose address is the first field but does not reset that field, so the
        // caller must not use or free it again.
        delete((void*)*(int*)a);
    }

    internal static unsafe void FreeBuffer(std.aar* a)
    {
        delete((void*)*(int*)a);
    }

    internal static unsafe void EraseSubtree(std.aao* a, std.aaw* _Rootnode)
    {
        std.aaw* node = _Rootnode;
        // A nonzero byte at offset 13 marks the terminating node, so the walk stops there and
        // never deletes that node.
        while (*((sbyte*)node + 13) == 0)
        {
            // The code recurses on the child at offset 8 and loops over the child at offset 0, so
            // only one side of each node adds stack depth.
            EraseSubtree(a, (std.aaw*)*(int*)((byte*)node + 8));
            // The next child is read before delete because the node's memory is gone afterwards.
            std.aaw* left = (std.aaw*)*(int*)node;
            // evu releases the payload at offset 16 before the node itself is freed.
            evu((std.abc*)((byte*)node + 16), 0u);
            delete(node);
            node = left;
        }
    }

    internal static unsafe void EraseSubtree(std.aap* a, std.aax* _Rootnode)
    {
        std.aax* node = _Rootnode;
        while (*((sbyte*)node + 13) == 0)
        {
            // Same walk as the aao version, but these nodes carry no payload that needs
            // destroying.
            EraseSubtree(a, (std.aax*)*(int*)((byte*)node + 8));
            std.aax* left = (std.aax*)*(int*)node;
            delete(node);
            node = left;
        }
    }

    internal static unsafe void DestroyObject(aaz* a)
    {
        esj((CMcKDPLinkOffsetBaseExplicit*)a);
    }

    internal static unsafe std.abf* InitIterator(std.abf* a, std.aaw* _Pnode, std.abb* _Plist)
    {
        *(int*)a = (int)_Pnode;
        return a;
    }

    internal static unsafe int IncrementCounter(aal* a)
    {
        _RTL_CRITICAL_SECTION* section = (_RTL_CRITICAL_SECTION*)((byte*)a + 4);
        EnterCriticalSection(section);
        (*(int*)((byte*)a + 28))++;
        LeaveCriticalSection(section);
        return 0;
    }

    internal static unsafe int GetClientCount(aal* a, uint* opnClients)
    {
        _RTL_CRITICAL_SECTION* section = (_RTL_CRITICAL_SECTION*)((byte*)a + 4);
        EnterCriticalSection(section);
        *opnClients = (uint)*(int*)((byte*)a + 40);
        LeaveCriticalSection(section);
        return 0;
    }

    internal static unsafe std.aaw* Allocate(std.aba* a, uint _Count)
    {
        // A zero count returns null without allocating.
        if (_Count == 0u)
            return null;
        // The cap keeps _Count * 48 within 32 bits: 89478485 * 48 = 4294967280 fits, while
        // 89478486 * 48 would wrap past 4294967295 and request a tiny block.
        void* block = _Count <= 89478485u ? @new(_Count * 48u) : null;
        if (block == null)
        {
            // An oversized or failed request calls gbs, and null is returned if gbs comes back.
            gbs();
            return null;
        }
        return (std.aaw*)block;
    }

    internal static unsafe std.aax* Allocate(std.abd* a, uint _Count)
    {
        if (_Count == 0u)
            return null;
        // For 20-byte nodes the cap is 214748364, since 214748364 * 20 = 4294967280 and one more
        // would wrap.
        void* block = _Count <= 214748364u ? @new(_Count * 20u) : null;
        if (block == null)
        {
            gbs();
            return null;
        }
        return (std.aax*)block;
    }

    /// <summary>
    /// Behaves like the std.aba overload; typeTag only selects this overload and is never read.
    /// </summary>
    internal static unsafe std.aaw* Allocate(uint _Count, std.aaw* typeTag)
    {
        if (_Count == 0u)
            return null;
        void* block = _Count <= 89478485u ? @new(_Count * 48u) : null;
        if (block == null)
        {
            gbs();
            return null;
        }
        return (std.aaw*)block;
    }

    internal static unsafe std.aax* Allocate(uint _Count, std.aax* typeTag)
    {
        if (_Count == 0u)
            return null;
        void* block = _Count <= 214748364u ? @new(_Count * 20u) : null;
        if (block == null)
        {
            gbs();
            return null;
        }
        return (std.aax*)block;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNotNull(ja* a, int @null)
    {
        if (@null != 0)
            _com_issue_error(-2147467261);
        return *(int*)a != 0;
    }

    internal static unsafe void DestroyNode(std.aao* a, std.aaw* _Newnode)
    {
        // Destroys the payload and then frees the node, the same per-node step that EraseSubtree
        // takes.
        evu((std.abc*)((byte*)_Newnode + 16), 0u);
        delete(_Newnode);
    }

    internal static unsafe void FreeNode(std.aas* a, std.aaw* _Pnode)
    {
        delete(_Pnode);
    }

    internal static unsafe void FreeNode(std.aat* a, std.aax* _Pnode)
    {
        delete(_Pnode);
    }

    internal static unsafe void SetHost(CMcKDPLinkOffsetExplicit.CPEIDummyEmbObj* a, void* ipHost)
    {
        *(int*)((byte*)a + 4) = (int)ipHost;
    }

    /// <summary>
    /// This group for CMcKDPLinkOffsetExplicit mirrors the base-explicit one: a host slot at offset
    /// 4, do-nothing lifetime hooks and a constant reference count.
    /// </summary>
    internal static unsafe void Destruct(CMcKDPLinkOffsetExplicit.CPEIDummyEmbObj* a)
    {
    }

    internal static unsafe void Lock(CMcKDPLinkOffsetExplicit.CPEIDummyEmbObj* a)
    {
    }

    internal static unsafe void Unlock(CMcKDPLinkOffsetExplicit.CPEIDummyEmbObj* a)
    {
    }

    internal static unsafe int FinalConstruct(CMcKDPLinkOffsetExplicit.CPEIDummyEmbObj* a)
    {
        return 0;
    }

    internal static unsafe uint AddRef(CMcKDPLinkOffsetExplicit.CPEIDummyEmbObj* a)
    {
        return 1u;
    }

    internal static unsafe uint Release(CMcKDPLinkOffsetExplicit.CPEIDummyEmbObj* a)
    {
        return 1u;
    }

    internal static unsafe int GetGuid(CMcKDPLinkOffsetExplicit* a, _GUID* opGUID)
    {
        // The same +8 adjustment to the embedded implementation as the base-explicit forwarders.
        return frf((CPresentationElementImplNOENUM*)((byte*)a + 8), opGUID);
    }

    internal static unsafe int QueryRole(CMcKDPLinkOffsetExplicit* a, _GUID* iRole, _GUID* iRiid, IUnknown** oppResult)
    {
        return frk((CPresentationElementImplNOENUM*)((byte*)a + 8), iRole, iRiid, oppResult);
    }

    internal static unsafe int GetAddon(CMcKDPLinkOffsetExplicit* a, _GUID* iRole, _GUID* iRiid, IUnknown** oppAddon, uint* opFlags)
    {
        return frg((CPresentationElementImplNOENUM*)((byte*)a + 8), iRole, iRiid, oppAddon, opFlags);
    }

    internal static unsafe int GetParent(CMcKDPLinkOffsetExplicit* a, _GUID* iRiid, IUnknown** oppParent)
    {
        return frl((CPresentationElementImplNOENUM*)((byte*)a + 8), iRiid, oppParent);
    }

    internal static unsafe int Replace(CMcKDPLinkOffsetExplicit* a, IRenterixPEPresentationElement* ipReplacement)
    {
        return frp((CPresentationElementImplNOENUM*)((byte*)a + 8), ipReplacement);
    }

    internal static unsafe int GetCreationTime(CMcKDPLinkOffsetExplicit* a, _FILETIME* opCreationTime)
    {
        return fsq((CPresentationElementImplNOENUM*)((byte*)a + 8), opCreationTime);
    }

    internal static unsafe int CreateEnum(CMcKDPLinkOffsetExplicit* a, _GUID* iRiid, IUnknown** oppEnum)
    {
        return def((CPresentationElementImpl*)((byte*)a + 8), iRiid, oppEnum);
    }

    internal static unsafe int IsEqual(CMcKDPLinkOffsetExplicit* a, IRenterixPEPresentationElement* ipTarget, byte* opbIsEqual)
    {
        return frd((CPresentationElementImplNOENUM*)((byte*)a + 8), ipTarget, opbIsEqual);
    }

    internal static unsafe int GetObjectId(CMcKDPLinkOffsetExplicit* a, _GUID* opObjectID)
    {
        // The same step back of 580 bytes used by the base-explicit object-id methods.
        return frf((CPresentationElementImplNOENUM*)((byte*)a - 580), opObjectID);
    }

    internal static unsafe int SetObjectId(CMcKDPLinkOffsetExplicit* a, _GUID* irObjectID)
    {
        return fsd((CPresentationElementImplNOENUM*)((byte*)a - 580), irObjectID);
    }

    internal static unsafe int GetVersion(CMcKDPLinkOffsetExplicit* a, short* opnVersion)
    {
        return fsc((CPresentationElementImplNOENUM*)((byte*)a - 580), opnVersion);
    }

    internal static unsafe int Load(CMcKDPLinkOffsetExplicit* a, IValvaRenPersistEngine* ipPersistEngine, short inVersion, tagEPersistMode iePersistMode)
    {
        return fsf((CPresentationElementImplNOENUM*)a, ipPersistEngine, inVersion, iePersistMode);
    }

    internal static unsafe int Save(CMcKDPLinkOffsetExplicit* a, IValvaRenPersistEngine* ipPersistEngine, tagEPersistMode iePersistMode)
    {
        return fsg((CPresentationElementImplNOENUM*)a, ipPersistEngine, iePersistMode);
    }

    internal static unsafe int CreatePersistObject(CMcKDPLinkOffsetExplicit* a, _GUID* riid, IUnknown** oppPersistObject, tagEPersistMode iePersistMode)
    {
        return fse((CPresentationElementImplNOENUM*)a, riid, oppPersistObject, iePersistMode);
    }

    internal static unsafe char* NullName()
    {
        return null;
    }

    /// <summary>
    /// Uses the same locking and teardown order as the base-explicit ClearCache, with faf and fah
    /// for this class's containers.
    /// </summary>
    internal static unsafe void ClearCache(acc* a)
    {
        _RTL_CRITICAL_SECTION* section = (_RTL_CRITICAL_SECTION*)((byte*)a + 4);
        EnterCriticalSection(section);
        std.je* pending = (std.je*)*(int*)((byte*)a + 52);
        if (pending != null)
        {
            dqz(pending);
            delete(pending);
        }
        *(int*)((byte*)a + 52) = 0;
        faf((std.acf*)((byte*)a + 36));
        fah((std.acg*)((byte*)a + 44));
        LeaveCriticalSection(section);
    }

    internal static unsafe int CreateOffsetInstance(void* pv, _GUID* riid, void** ppv)
    {
        // The same refusal of a non-null outer pointer, with creation delegated to faj.
        if (pv == null)
            return faj(null, riid, ppv);
        if (ppv == null)
            return -2147467261;
        *ppv = null;
        return -2147221232;
    }

    internal static unsafe void FreeBuffer(std.ach* a)
    {
        delete((void*)*(int*)a);
    }

    internal static unsafe void FreeBuffer(std.aci* a)
    {
        delete((void*)*(int*)a);
    }

    internal static unsafe void EraseSubtree(std.acf* a, std.acn* _Rootnode)
    {
        std.acn* node = _Rootnode;
        // The same terminator byte at offset 13 and right-recursive, left-iterative walk, with fct
        // destroying each payload.
        while (*((sbyte*)node + 13) == 0)
        {
            EraseSubtree(a, (std.acn*)*(int*)((byte*)node + 8));
            std.acn* left = (std.acn*)*(int*)node;
            fct((std.act*)((byte*)node + 16), 0u);
            delete(node);
            node = left;
        }
    }

    internal static unsafe void EraseSubtree(std.acg* a, std.aco* _Rootnode)
    {
        std.aco* node = _Rootnode;
        while (*((sbyte*)node + 13) == 0)
        {
            EraseSubtree(a, (std.aco*)*(int*)((byte*)node + 8));
            std.aco* left = (std.aco*)*(int*)node;
            delete(node);
            node = left;
        }
    }

    internal static unsafe void DestroyObject(acq* a)
    {
        ezl((CMcKDPLinkOffsetExplicit*)a);
    }

    internal static unsafe std.acw* InitIterator(std.acw* a, std.acn* _Pnode, std.acs* _Plist)
    {
        *(int*)a = (int)_Pnode;
        return a;
    }

    internal static unsafe int IncrementCounter(acc* a)
    {
        _RTL_CRITICAL_SECTION* section = (_RTL_CRITICAL_SECTION*)((byte*)a + 4);
        EnterCriticalSection(section);
        (*(int*)((byte*)a + 28))++;
        LeaveCriticalSection(section);
        return 0;
    }

    internal static unsafe int GetClientCount(acc* a, uint* opnClients)
    {
        _RTL_CRITICAL_SECTION* section = (_RTL_CRITICAL_SECTION*)((byte*)a + 4);
        EnterCriticalSection(section);
        *opnClients = (uint)*(int*)((byte*)a + 40);
        LeaveCriticalSection(section);
        return 0;
    }

    internal static unsafe std.acn* Allocate(std.acr* a, uint _Count)
    {
        if (_Count == 0u)
            return null;
        // The same 48-byte cap as for the aaw nodes, so the multiplication cannot wrap.
        void* block = _Count <= 89478485u ? @new(_Count * 48u) : null;
        if (block == null)
        {
            gbs();
            return null;
        }
        return (std.acn*)block;
    }

    internal static unsafe std.aco* Allocate(std.acu* a, uint _Count)
    {
        if (_Count == 0u)
            return null;
        void* block = _Count <= 214748364u ? @new(_Count * 20u) : null;
        if (block == null)
        {
            gbs();
            return null;
        }
        return (std.aco*)block;
    }

    internal static unsafe std.acn* Allocate(uint _Count, std.acn* typeTag)
    {
        if (_Count == 0u)
            return null;
        void* block = _Count <= 89478485u ? @new(_Count * 48u) : null;
        if (block == null)
        {
            gbs();
            return null;
        }
        return (std.acn*)block;
    }

    internal static unsafe std.aco* Allocate(uint _Count, std.aco* typeTag)
    {
        if (_Count == 0u)
            return null;
        void* block = _Count <= 214748364u ? @new(_Count * 20u) : null;
        if (block == null)
        {
            gbs();
            return null;
        }
        return (std.aco*)block;
    }

    internal static unsafe void DestroyNode(std.acf* a, std.acn* _Newnode)
    {
        fct((std.act*)((byte*)_Newnode + 16), 0u);
        delete(_Newnode);
    }

    internal static unsafe void FreeNode(std.acj* a, std.acn* _Pnode)
    {
        delete(_Pnode);
    }

    internal static unsafe void FreeNode(std.ack* a, std.aco* _Pnode)
    {
        delete(_Pnode);
    }

    internal static unsafe CValvaRenEm3DPoint* InitPoint(CValvaRenEm3DPoint* a)
    {
        // Sets the three doubles at offset 0 (x, y, z) to zero.
        double* coordinates = (double*)a;
        coordinates[0] = 0d;
        coordinates[1] = 0d;
        coordinates[2] = 0d;
        return a;
    }

    internal static unsafe void DestroyPoint(CValvaRenEm3DPoint* a)
    {
    }

    internal static unsafe void FreeTaskMemory(CMcKDPScrollStrategy* a)
    {
        // The buffer at offset 40 is released with CoTaskMemFree and the slot zeroed, so a second
        // call finds 0 and does nothing.
        int buffer = *(int*)((byte*)a + 40);
        if (buffer != 0)
        {
            CoTaskMemFree((void*)buffer);
            *(int*)((byte*)a + 40) = 0;
        }
    }

    internal static unsafe int CheckAngle(CMcKDPScrollStrategy* a, tagValvaRenLinkerImageInfo* imageInfo, double* irdCosineOfAngleBetweenNormals, bool* angleWithinTreshold)
    {
        double* normal = (double*)((byte*)a + 200);
        double* imageNormal = (double*)((byte*)imageInfo + 8);
        // A dot product of the strategy's normal (at offset 200) and the image normal (at
        // imageInfo + 8). It equals the cosine of the angle only when both vectors are unit
        // length, and nothing here normalizes them.
        double cosine = normal[1] * imageNormal[1] + normal[0] * imageNormal[0] + normal[2] * imageNormal[2];
        *irdCosineOfAngleBetweenNormals = cosine;
        *angleWithinTreshold = Math.Abs(cosine) > *(double*)((byte*)a + 184);
        return 0;
    }

    internal static unsafe int CheckDistance(CMcKDPScrollStrategy* a, tagValvaRenLinkerImageInfo* imageInfo, tagValvarenS3DPoint* iTransFormedTarget, tagFiduciaryPoint* fiduciaryPoint, double* distance, bool* distanceWithinTreshold)
    {
        double* position = (double*)((byte*)imageInfo + 32);
        double* target = (double*)iTransFormedTarget;
        double dx = position[0] - target[0];
        double dy = position[1] - target[1];
        double dz = position[2] - target[2];
        // Euclidean distance between the image position at imageInfo + 32 and the transformed
        // target. Example: position (3,4,0) against the origin gives 5.
        double length = Math.Sqrt(dy * dy + dx * dx + dz * dz);
        *distance = length;
        *distanceWithinTreshold = length < *(double*)((byte*)a + 192);
        if (*distanceWithinTreshold)
        {
            // Only on a pass is the position copied and the flag byte at offset 24 set to 1; on a
            // fail fiduciaryPoint keeps whatever the caller put there.
            double* point = (double*)fiduciaryPoint;
            point[0] = position[0];
            point[1] = position[1];
            point[2] = position[2];
            *((byte*)fiduciaryPoint + 24) = 1;
        }
        return 0;
    }

    internal static unsafe hl* InitImagePointer(hl* a, IMcKDOImage* p)
    {
        *(int*)a = 0;
        int hr = ffv(a, p);
        // Failures raise a COM error, except one HRESULT that is tolerated and leaves the holder
        // as ffv left it.
        if (hr < 0 && hr != -2147467262)
            _com_issue_error(hr);
        return a;
    }

    internal static unsafe int CopyString(c.vk* _Dest, char* _Source)
    {
        // The destination is treated as 256 wide characters; wcscpy_s returns a nonzero error code
        // instead of writing past that size.
        return wcscpy_s((char*)_Dest, 256u, _Source);
    }

    internal static unsafe int AppendString(c.vk* _Dest, char* _Source)
    {
        // wcscat_s counts the text already present against the same 256-character capacity.
        return wcscat_s((char*)_Dest, 256u, _Source);
    }

    internal static unsafe double DistanceTo(CValvaRenEm3DPoint* a, CValvaRenEm3DPoint* other)
    {
        double* self = (double*)a;
        double* target = (double*)other;
        double dx = self[0] - target[0];
        double dy = self[1] - target[1];
        double dz = self[2] - target[2];
        // Example: from (0,0,0) to (1,2,2) the result is 3.
        return Math.Sqrt(dy * dy + dx * dx + dz * dz);
    }

    internal static unsafe int IntersectPointBtwPlaneAndLine(CValvaRenEm3DPoint* irPointOnLine, CValvaRenEmVector* irDirVectorOfLine, CValvaRenEm3DPoint* irPointOnPlane, CValvaRenEmVector* irNormVectOfPlane, CValvaRenEm3DPoint* iorPointOfIntersect)
    {
        double* line = (double*)irPointOnLine;
        // Vector objects hold their components 8 bytes in, while points start at offset 0.
        double* direction = (double*)((byte*)irDirVectorOfLine + 8);
        double* plane = (double*)irPointOnPlane;
        double* normal = (double*)((byte*)irNormVectOfPlane + 8);
        double denominator = normal[0] * direction[0] + normal[1] * direction[1] + direction[2] * normal[2];
        // A zero denominator means the line is parallel to the plane; the method returns 0 and
        // leaves iorPointOfIntersect unchanged.
        if (denominator == 0d)
            return 0;

        double lineX = line[0];
        // factor is normal·(planePoint − linePoint) divided by normal·direction, and the result is
        // linePoint + factor·direction. Example: a line from the origin along (0,0,1) and a plane
        // through (0,0,5) with normal (0,0,1) give denominator 1, factor 5 and the point (0,0,5),
        // and the method returns 1.
        double factor = (plane[1] * normal[1] + plane[0] * normal[0] + plane[2] * normal[2]
            - lineX * normal[0] - line[1] * normal[1] - line[2] * normal[2]) / denominator;
        double* result = (double*)iorPointOfIntersect;
        result[0] = direction[0] * factor + lineX;
        result[1] = factor * direction[1] + line[1];
        result[2] = direction[2] * factor + line[2];
        return 1;
    }

    internal static unsafe void FreeTaskMemory(CMcKDPScrollToPointStrategy* a)
    {
        int buffer = *(int*)((byte*)a + 40);
        if (buffer != 0)
        {
            CoTaskMemFree((void*)buffer);
            *(int*)((byte*)a + 40) = 0;
        }
    }

    internal static unsafe void ComputeDistanceToEdge(CMcKDPScrollToPointStrategy* a, double cor1Dist, double cor2Dist, double closestEdge, double* distance)
    {
        // A zero edge length leaves *distance unwritten and avoids dividing by zero below.
        if (closestEdge != 0d)
        {
            double halfPerimeter = (cor1Dist + cor2Dist + closestEdge) * 0.5;
            // Heron's formula: half-perimeter s, area sqrt(s(s−a)(s−b)(s−c)), and height onto the
            // edge = 2·area / edge. Example: sides 5, 5 and 6 give s = 8, area 12 and height 4.
            double height = Math.Sqrt((halfPerimeter - cor1Dist) * halfPerimeter * (halfPerimeter - cor2Dist) * (halfPerimeter - closestEdge)) * 2d / closestEdge;
            double cor2Squared = fhw(cor2Dist, 2);
            double heightSquared = fhw(height, 2);
            double cor1Squared = fhw(cor1Dist, 2);
            // Each test compares sqrt(fhw(corner distance, 2) − fhw(height, 2)) with the edge
            // length. If either reaches it, the smaller corner distance is the result; otherwise
            // the height is.
            if (Math.Sqrt(cor1Squared - heightSquared) >= closestEdge)
                *distance = Math.Min(cor1Dist, cor2Dist);
            else if (Math.Sqrt(cor2Squared - heightSquared) >= closestEdge)
                *distance = Math.Min(cor1Dist, cor2Dist);
            else
                *distance = height;
        }
    }

    internal static unsafe void PushBack(std.adu* a, double* _Val)
    {
        // The vector's three 32-bit pointers are first at offset 0, last at 4 and end of capacity
        // at 8.
        double* first = (double*)*(int*)a;
        double* last = (double*)*(int*)((byte*)a + 4);
        double* end = (double*)*(int*)((byte*)a + 8);
        // If _Val points into the vector's own storage, its index is saved, because fgv may
        // reallocate and leave _Val dangling. Example: _Val at element 2 of a full vector is later
        // read back as element 2 of the new buffer.
        bool inside = _Val >= first && _Val < last;
        long index = inside ? _Val - first : 0;
        // Growth happens only when the vector is full, asking fgv for room for one more element.
        if (last == end)
            fgv(a, 1u);
        // last is re-read after any growth, and it advances by one double (8 bytes) even when the
        // slot is null.
        double* slot = (double*)*(int*)((byte*)a + 4);
        if (slot != null)
            *slot = inside ? ((double*)*(int*)a)[index] : *_Val;
        *(int*)((byte*)a + 4) += 8;
    }

    internal static unsafe void DestroyVector(std.adu* a)
    {
        // Destruction is just Tidy.
        Tidy(a);
    }

    internal static unsafe void FreeBuffer(std.ady* a)
    {
        delete((void*)*(int*)a);
    }

    internal static unsafe void FreeBuffer(std.adz* a)
    {
        delete((void*)*(int*)a);
    }

    internal static unsafe void FreeBuffer(std.aea* a)
    {
        delete((void*)*(int*)a);
    }

    internal static unsafe void FreeBuffer(std.aeb* a)
    {
        delete((void*)*(int*)a);
    }

    internal static unsafe void Tidy(std.adu* a)
    {
        int* fields = (int*)a;
        // An empty vector (null first pointer) is a no-op. Otherwise gbf runs on the container
        // base, the buffer is deleted, and all three pointers are zeroed so the vector reads as
        // empty and can be tidied again.
        if (fields[0] != 0)
        {
            gbf((std._Container_base0*)a);
            delete((void*)fields[0]);
            fields[0] = 0;
            fields[1] = 0;
            fields[2] = 0;
        }
    }
}
