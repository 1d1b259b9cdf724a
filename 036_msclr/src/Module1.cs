internal partial class Module1{
  /// <summary>
  /// Returns a null pointer, so any caller gets an empty category map and must handle null.
  /// </summary>
  internal static unsafe AtlInterop._ATL_CATMAP_ENTRY* GetCatMapEntry() {
    return default;
  }
  /// <summary>
  /// The first word of the wrapper holds the data block pointer. The slot is zeroed after the
  /// release, so a second call finds zero and does nothing. The slot is cleared whatever count
  /// ReleaseBstrData returns, so this wrapper stops referring to the block even when other holders
  /// keep it alive.
  /// </summary>
  internal static unsafe void ReleaseBstr(_bstr_t* self) {
    uint data = (uint)*(int*)self;
    if (data != 0) {
      ReleaseBstrData((_bstr_t.Data_t*)data);
      *(int*)self = 0;
    }
  }
  /// <summary>
  /// The block is laid out as a wide string pointer at offset 0, a narrow string pointer at offset
  /// 4 and a reference count at offset 8. Each call removes one reference and returns the new
  /// count. Only the call that takes the count to zero frees the strings and the block. With a
  /// count of 2, the first call returns 1 and frees nothing; the second returns 0 and frees
  /// everything.
  /// </summary>
  internal static unsafe uint ReleaseBstrData(_bstr_t.Data_t* self) {
    // InterlockedDecrement returns the new value atomically. If two threads release a block with
    // count 2 at once, one of them sees 1 and the other sees 0, so only one of them reaches the
    // freeing branch.
    uint refCount = (uint)InterlockedDecrement((int*)((nint)self + 8));
    if (refCount == 0 && self != null) {
      // The wide string is released with SysFreeString, the matching call for a BSTR, and only if
      // it was ever set.
      uint wideString = (uint)*(int*)self;
      if (wideString != 0) SysFreeString(wideString);
      // The narrow copy is optional: a zero pointer means none was made, and jkl is skipped.
      uint narrowString = (uint)*(int*)((nint)self + 4);
      if (narrowString != 0) {
        jkl(narrowString);
      }
      // The block is deleted only after both strings are released, because their pointers are read
      // from the block itself.
      delete(self);
    }
    return refCount;
  }
  /// <summary>
  /// This two-argument overload has an empty body, so calling it releases nothing.
  /// </summary>
  internal static unsafe void delete(void* pointer, void* place) {}
  /// <summary>
  /// Takes the address of the member at offset 12 and returns whatever jjm yields for it.
  /// GetRuntimeErrorMessage, GetInvalidArgumentMessage and GetRuntimeErrorText use the same offset
  /// 12 on their own types.
  /// </summary>
  internal static unsafe sbyte* GetLogicErrorMessage(StdRuntime.logic_error* self) {
    return jjm((StdRuntime.gg*)((nint)self + 12));
  }
  internal static unsafe sbyte* GetRuntimeErrorMessage(StdRuntime.runtime_error* self) {
    return jjm((StdRuntime.gg*)((nint)self + 12));
  }
  /// <summary>
  /// The timeout is never read. EnterCriticalSection blocks until the section at offset 4 is owned,
  /// so the method waits as long as needed and always returns true. Each call must be matched by
  /// LeaveSection on the same thread.
  /// </summary>
  internal static unsafe bool TryEnterSection(UtilityTypes.CCritSection* self, uint timeout) {
    EnterCriticalSection((_RTL_CRITICAL_SECTION*)((nint)self + 4));
    return true;
  }
  internal static unsafe void LeaveSection(UtilityTypes.CCritSection* self) {
    LeaveCriticalSection((_RTL_CRITICAL_SECTION*)((nint)self + 4));
  }
  /// <summary>
  /// Returns the int stored at offset 4 of the object. GetRuntimeErrorCode reads the same offset.
  /// </summary>
  internal static unsafe int GetInvalidArgumentCode(UtilityTypes.invalid_argumenth* self) {
    return *(int*)((nint)self + 4);
  }
  internal static unsafe sbyte* GetInvalidArgumentMessage(UtilityTypes.invalid_argumenth* self) {
    return jjm((StdRuntime.gg*)((nint)self + 12));
  }
  internal static unsafe int GetRuntimeErrorCode(UtilityTypes.runtime_errorh* self) {
    return *(int*)((nint)self + 4);
  }
  internal static unsafe sbyte* GetRuntimeErrorText(UtilityTypes.runtime_errorh* self) {
    return jjm((StdRuntime.gg*)((nint)self + 12));
  }
  /// <summary>
  /// Start, stop and reset have empty bodies.
  /// </summary>
  internal static unsafe void StartEventSource(CEventSourceBase* self) {}
  internal static unsafe void StopEventSource(CEventSourceBase* self) {}
  internal static unsafe void ResetEventSource(CEventSourceBase* self) {}
  /// <summary>
  /// Reports a fixed state of 0 and reads nothing from the object.
  /// </summary>
  internal static unsafe int GetEventSourceState(CEventSourceBase* self) {
    return 0;
  }
  /// <summary>
  /// Returns the constant 1 whatever the object holds. GetEventSourceVersion below does the same.
  /// </summary>
  internal static unsafe uint GetEventSourceCount(CEventSourceBase* self) {
    return 1;
  }
  internal static unsafe uint GetEventSourceVersion(CEventSourceBase* self) {
    return 1;
  }
  /// <summary>
  /// The timeout is ignored and the call blocks, then returns true. The flag at offset 68 is set
  /// only after the section at offset 4 is owned, so code that reads the flag while holding the
  /// lock sees 1 exactly while a LockEnumHost/UnlockEnumHost pair is open.
  /// </summary>
  internal static unsafe bool LockEnumHost(CEnumXHostBase* self, uint timeout) {
    EnterCriticalSection((_RTL_CRITICAL_SECTION*)((nint)self + 4));
    *(sbyte*)((nint)self + 68) = 1;
    return true;
  }
  /// <summary>
  /// The flag is cleared before the section is left, so no other thread can take the lock and still
  /// see the flag set. The second parameter is not used.
  /// </summary>
  internal static unsafe void UnlockEnumHost(CEnumXHostBase* self, uint reserved) {
    *(sbyte*)((nint)self + 68) = 0;
    LeaveCriticalSection((_RTL_CRITICAL_SECTION*)((nint)self + 4));
  }
  /// <summary>
  /// Reads the counter at offset 60 with a plain load.
  /// </summary>
  internal static unsafe uint GetEnumHostRefCount(CEnumXHostBase* self) {
    return (uint)*(int*)((nint)self + 60);
  }
  /// <summary>
  /// The counter at offset 60 is increased with a plain read-modify-write, unlike the interlocked
  /// counter at offset 64. It returns the new value, so 3 becomes 4 and 4 is returned.
  /// </summary>
  internal static unsafe uint AddRefEnumHost(CEnumXHostBase* self) {
    *(int*)((nint)self + 60) = *(int*)((nint)self + 60) + 1;
    return (uint)*(int*)((nint)self + 60);
  }
  /// <summary>
  /// Decrements the counter at offset 60 and returns the new value; going from 1 to 0 returns 0.
  /// Nothing is freed when the counter reaches zero, so any teardown is up to the caller.
  /// </summary>
  internal static unsafe uint ReleaseEnumHost(CEnumXHostBase* self) {
    *(int*)((nint)self + 60) = *(int*)((nint)self + 60) + -1;
    return (uint)*(int*)((nint)self + 60);
  }
  /// <summary>
  /// Offset 64 is a separate counter from the one at offset 60, and it is changed atomically with
  /// InterlockedIncrement.
  /// </summary>
  internal static unsafe void IncrementEnumHostCounter(CEnumXHostBase* self) {
    InterlockedIncrement((int*)((nint)self + 64));
  }
  /// <summary>
  /// Advise and Unadvise ignore the enumerator argument and return 0.
  /// </summary>
  internal static unsafe int AdviseFakeEnum(CEnumXHostFake* self, CEnumXBase* ipEnum) {
    return 0;
  }
  internal static unsafe int UnadviseFakeEnum(CEnumXHostFake* self, CEnumXBase* ipEnum) {
    return 0;
  }
  /// <summary>
  /// Each void method on the fake host has an empty body, and the count and size getters return 0,
  /// so this host tracks nothing.
  /// </summary>
  internal static unsafe void ResetFakeEnum(CEnumXHostFake* self) {}
  internal static unsafe uint GetFakeEnumCount(CEnumXHostFake* self) {
    return 0;
  }
  internal static unsafe void SkipFakeEnum(CEnumXHostFake* self) {}
  internal static unsafe void DisposeFakeEnum(CEnumXHostFake* self) {}
  internal static unsafe uint GetFakeEnumSize(CEnumXHostFake* self) {
    return 0;
  }
  internal static unsafe void FlushFakeEnum(CEnumXHostFake* self) {}
  internal static unsafe void ClearFakeEnum(CEnumXHostFake* self) {}
  internal static unsafe void ShutdownFakeEnum(CEnumXHostFake* self) {}
  internal static unsafe void CloseFakeEnum(CEnumXHostFake* self) {}
  /// <summary>
  /// The same request goes to two members, at offsets 520 and 628, in that order. The result of the
  /// first call is discarded, so only the second call's result reaches the caller, even when the
  /// first one fails.
  /// </summary>
  internal static unsafe int ForwardQueryToElements(CPresentationElementImplNOENUM* self, long inCode, _GUID* iRiid, IUnknown* ipParam) {
    fmv((kt*)((nint)self + 520), inCode, iRiid, ipParam);
    return fmv((kt*)((nint)self + 628), inCode, iRiid, ipParam);
  }
  /// <summary>
  /// The request is passed to the members at 520 and 628 first, and their results are discarded.
  /// The call on the member at offset 196 comes last, and only its return value is passed back.
  /// </summary>
  internal static unsafe int ForwardInvokeToElements(CPresentationElementImplNOENUM* self, long inCode, _GUID* iRiid, IUnknown* ipParam) {
    fmv((kt*)((nint)self + 520), inCode, iRiid, ipParam);
    fmv((kt*)((nint)self + 628), inCode, iRiid, ipParam);
    return fmu((kq*)((nint)self + 196), inCode, iRiid, ipParam);
  }
  /// <summary>
  /// The addon and child event handlers return 0 without reading eventInfo or changing the element.
  /// </summary>
  internal static unsafe int OnAddonAdded(CPresentationElementImplNOENUM* self, CAltaRenAddonEventInfo* eventInfo) {
    return 0;
  }
  internal static unsafe int OnAddonRemoved(CPresentationElementImplNOENUM* self, CAltaRenAddonEventInfo* eventInfo) {
    return 0;
  }
  internal static unsafe int OnAddonChanged(CPresentationElementImplNOENUM* self, CAltaRenAddonEventInfo* eventInfo) {
    return 0;
  }
  internal static unsafe int OnChildAdded(CPresentationElementImplNOENUM* self, CAltaRenChildEventInfo* eventInfo) {
    return 0;
  }
  internal static unsafe int OnChildRemoved(CPresentationElementImplNOENUM* self, CAltaRenChildEventInfo* eventInfo) {
    return 0;
  }
  internal static unsafe int OnChildChanged(CPresentationElementImplNOENUM* self, CAltaRenChildEventInfo* eventInfo) {
    return 0;
  }
  /// <summary>
  /// Save returns true without writing anything to the engine.
  /// </summary>
  internal static unsafe bool SaveToPersistEngine(CPresentationElementImplNOENUM* self, IValvaRenPersistEngine* engine, tagEPersistMode mode) {
    return true;
  }
  /// <summary>
  /// Load also returns true without reading; the version and mode arguments are ignored.
  /// </summary>
  internal static unsafe bool LoadFromPersistEngine(CPresentationElementImplNOENUM* self, IValvaRenPersistEngine* engine, short version, tagEPersistMode mode) {
    return true;
  }
  /// <summary>
  /// Reset and release have empty bodies.
  /// </summary>
  internal static unsafe void ResetElement(CPresentationElementImplNOENUM* self) {}
  internal static unsafe void ReleaseElement(CPresentationElementImplNOENUM* self) {}
  /// <summary>
  /// Each Destroy wrapper casts its pointer to the type its destroy routine expects and calls it,
  /// passing the same address. Types that share a routine, such as the pair types, are laid out so
  /// that the base part is at offset 0.
  /// </summary>
  internal static unsafe void DestroyCriticalRegion(AtlInterop.gl* self) {
    jjn((ElementBase*)self);
  }
  /// <summary>
  /// The fake host is torn down by the routine for the base enum host, epu.
  /// </summary>
  internal static unsafe void DestroyFakeEnumHost(CEnumXHostFake* self) {
    epu((CEnumXHostBase*)self);
  }
  /// <summary>
  /// jja also destroys the comparison helper below, so both share one teardown path.
  /// </summary>
  internal static unsafe void DestroyComObject(AtlInterop.ge* self) {
    jja((AtlInterop.gf*)self);
  }
  internal static unsafe void DestroyDisplayArea(AtlInterop.gv* self) {
    jjs((AtlInterop.mr*)self);
  }
  internal static unsafe void DestroyDisplayAreaPack(AtlInterop.gw* self) {
    jjs((AtlInterop.mr*)self);
  }
  internal static unsafe void DestroyMapEntry(AtlInterop.hb* self) {
    jjq((AtlInterop.mp*)self);
  }
  internal static unsafe void DestroyMapEntryPair(AtlInterop.hc* self) {
    jjq((AtlInterop.mp*)self);
  }
  internal static unsafe void DestroyTreeNode(AtlInterop.hf* self) {
    jjt((AtlInterop.my*)self);
  }
  internal static unsafe void DestroyTreeNodeSet(AtlInterop.hg* self) {
    jjt((AtlInterop.my*)self);
  }
  internal static unsafe void DestroyListNode(AtlInterop.hi* self) {
    jju((AtlInterop.nc*)self);
  }
  internal static unsafe void DestroyListNodeSet(AtlInterop.hs* self) {
    jju((AtlInterop.nc*)self);
  }
  /// <summary>
  /// The pack keeps its display area at offset 4, not at offset 0, so the address is moved before
  /// jjs is called, unlike DestroyDisplayAreaPack, which passes the pointer as it is.
  /// </summary>
  internal static unsafe void DestroyNestedDisplayArea(DisplayAreaPack* self) {
    AtlInterop.gv* area = (AtlInterop.gv*)((nint)self + 4);
    jjs((AtlInterop.mr*)area);
  }
  /// <summary>
  /// The string list and the string table both go through jjw.
  /// </summary>
  internal static unsafe void DestroyStringList(AtlInterop.hv* self) {
    jjw((AtlInterop.no*)self);
  }
  internal static unsafe void DestroyStringTable(AtlInterop.hu* self) {
    jjw((AtlInterop.no*)self);
  }
  /// <summary>
  /// The queue and the stack use different routines, jjy and jjz.
  /// </summary>
  internal static unsafe void DestroyQueue(AtlInterop.hw* self) {
    jjy((AtlInterop.nq*)self);
  }
  internal static unsafe void DestroyStack(AtlInterop.ia* self) {
    jjz((AtlInterop.nu*)self);
  }
  internal static unsafe void DestroyCompareUnknown(SelectionHelper.CompareIUnk* self) {
    jja((AtlInterop.gf*)self);
  }
  /// <summary>
  /// Both buffer types go through jkg, passed the same address.
  /// </summary>
  internal static unsafe void DestroyBuffer(AtlInterop.jd* self) {
    jkg((AtlInterop.pi*)self);
  }
  internal static unsafe void DestroyBufferPair(AtlInterop.je* self) {
    jkg((AtlInterop.pi*)self);
  }
  /// <summary>
  /// CTorleViaStudyContext holds its presentation element at offset 4. Every study context call here
  /// forwards to it and returns its HRESULT unchanged.
  /// </summary>
  internal static unsafe int GetStudyContextGuid(CTorleViaStudyContext* self, _GUID* opGUID) {
    return ixp((CPresentationElementImplNOENUM*)((nint)self + 4), opGUID);
  }
  internal static unsafe int QueryStudyContextRole(CTorleViaStudyContext* self, _GUID* iRole, _GUID* iRiid, IUnknown** oppResult) {
    return ixu((CPresentationElementImplNOENUM*)((nint)self + 4), iRole, iRiid, oppResult);
  }
  internal static unsafe int GetStudyContextAddon(CTorleViaStudyContext* self, _GUID* iRole, _GUID* iRiid, IUnknown** oppAddon, uint* opFlags) {
    return ixq((CPresentationElementImplNOENUM*)((nint)self + 4), iRole, iRiid, oppAddon, opFlags);
  }
  internal static unsafe int GetStudyContextParent(CTorleViaStudyContext* self, _GUID* iRiid, IUnknown** oppParent) {
    return ixv((CPresentationElementImplNOENUM*)((nint)self + 4), iRiid, oppParent);
  }
  internal static unsafe int ReplaceStudyContextElement(CTorleViaStudyContext* self, IAltaRenPresentationElement* ipReplacement) {
    return ixz((CPresentationElementImplNOENUM*)((nint)self + 4), ipReplacement);
  }
  internal static unsafe int GetStudyContextCreationTime(CTorleViaStudyContext* self, _FILETIME* opCreationTime) {
    return iza((CPresentationElementImplNOENUM*)((nint)self + 4), opCreationTime);
  }
  internal static unsafe int GetStudyContextEnum(CTorleViaStudyContext* self, _GUID* iRiid, IUnknown** oppEnum) {
    // Unlike the other study context calls, this one views the embedded element as
    // CPresentationElementImpl rather than the NOENUM type, because ers takes that type.
    return ers((CPresentationElementImpl*)((nint)self + 4), iRiid, oppEnum);
  }
  internal static unsafe int IsStudyContextEqual(CTorleViaStudyContext* self, IAltaRenPresentationElement* ipTarget, byte* opbIsEqual) {
    return ixn((CPresentationElementImplNOENUM*)((nint)self + 4), ipTarget, opbIsEqual);
  }
  internal static unsafe int GetStudyContextResult(CTorleViaStudyContext* self, IAltaRenPresentationElement* ipContext, _GUID* iRiid, IUnknown** oppResult) {
    return ixm((CPresentationElementImplNOENUM*)((nint)self + 4), ipContext, iRiid, oppResult);
  }
  /// <summary>
  /// The full element is released through eto, which takes the NOENUM view of the same address.
  /// </summary>
  internal static unsafe void ReleasePresentationElement(CPresentationElementImpl* self) {
    eto((CPresentationElementImplNOENUM*)self);
  }
  /// <summary>
  /// The view state and the layout handle are both released by euh through the ld view. Layout
  /// state goes through eue instead.
  /// </summary>
  internal static unsafe void ReleaseViewState(kr* self) {
    euh((ld*)self);
  }
  internal static unsafe void ReleaseLayoutState(ks* self) {
    eue((la*)self);
  }
  internal static unsafe void ReleaseLayoutHandle(kz* self) {
    euh((ld*)self);
  }
  /// <summary>
  /// The critical section is embedded at offset 4 and is handed to jiw as the safe-delete type.
  /// </summary>
  internal static unsafe void DestroyAutoCriticalSection(AtlInterop.gi* self) {
    AtlInterop.CComAutoDeleteCriticalSection* section = (AtlInterop.CComAutoDeleteCriticalSection*)((nint)self + 4);
    jiw((AtlInterop.CComSafeDeleteCriticalSection*)section);
  }
  /// <summary>
  /// Only zeroes the stored pointer. No call is made on the interface it held before, so any
  /// reference it owned is not released here. Returns self so the call can be chained.
  /// </summary>
  internal static unsafe OwnedPointer* ResetComPointer(OwnedPointer* self) {
    *(int*)self = 0;
    return self;
  }
  /// <summary>
  /// Returns the stored pointer unchecked, so the result may be null.
  /// </summary>
  internal static unsafe IAltaRenPresentationElement* GetComPointer(OwnedPointer* self) {
    return (IAltaRenPresentationElement*)*(int*)self;
  }
  /// <summary>
  /// If the slot is zero, _com_issue_error is called with -2147467261 before the pointer is
  /// returned. A nonzero pointer is returned unchanged.
  /// </summary>
  internal static unsafe IAltaRenPresentationElement* GetComPointerChecked(OwnedPointer* self) {
    uint pointer = (uint)*(int*)self;
    if (pointer == 0) {
      _com_issue_error(-2147467261);
    }
    return (IAltaRenPresentationElement*)pointer;
  }
  internal static unsafe bool IsComPointerNull(OwnedPointer* self, int @null) {
    if (@null != 0) {
      _com_issue_error(-2147467261);
    }
    return (*(int*)self == 0) ? true : false;
  }
  /// <summary>
  /// The same host pointer is written into both slots, at offsets 8 and 12. ResetHostPointers
  /// leaves both as they are.
  /// </summary>
  internal static unsafe void SetHostPointers(lr* self, void* ipHost) {
    *(int*)((nint)self + 8) = (int)ipHost;
    *(int*)((nint)self + 12) = (int)ipHost;
  }
  internal static unsafe void ResetHostPointers(lr* self) {}
  /// <summary>
  /// The first word of each iterator names its container. The parameter check is called when the
  /// left iterator has no container or the two containers differ. The node fields at offset 4 are
  /// then compared, and despite the name the result is true when they differ.
  /// IsListIteratorEqualChecked below returns true when they match.
  /// </summary>
  internal static unsafe bool IsListIteratorEqual(FlagMapL.const_iterator* self, FlagMapL.const_iterator* _Right) {
    uint container = (uint)*(int*)self;
    int hasContainer;
    if (container == 0) hasContainer = 0; else hasContainer = 1;
    if (((hasContainer != 0) == false) || (((int)container == *(int*)_Right) == false)) {
      _invalid_parameter_noinfo();
    }
    return (!((*(int*)((nint)self + 4) == *(int*)((nint)_Right + 4)) ? true : false)) ? true : false;
  }
  /// <summary>
  /// Deletes the block whose pointer is in the first word of the owner. The slot is not cleared
  /// afterwards. FreeStorageBlock02 to FreeStorageBlock21 do the same for their own types.
  /// </summary>
  internal static unsafe void FreeStorageBlock01(StdRuntime.qh* self) {
    delete((void*)*(int*)self);
  }
  /// <summary>
  /// Returns a null pointer, not a pointer to a zero-length string.
  /// </summary>
  internal static unsafe char* GetEmptyString() {
    return default;
  }
  /// <summary>
  /// A null pv sends the query to ezm with a zero object. A null ppv gets the error -2147467261 and
  /// nothing is written. Otherwise *ppv is set to zero before -2147221232 is returned, so the
  /// caller never reads a stale pointer. For example, pv non-null and ppv valid gives *ppv = 0 and
  /// -2147221232.
  /// </summary>
  internal static unsafe int QueryInterfaceDefault(void* pv, _GUID* riid, void** ppv) {
    int result;
    if (pv == null) {
      result = ezm(0, riid, ppv);
    } else if (ppv == null) {
      result = -2147467261;
    } else {
      *(int*)ppv = 0;
      result = -2147221232;
    }
    return result;
  }
  /// <summary>
  /// The reference count is read by jjc from offset 16.
  /// </summary>
  internal static unsafe uint GetQmRefCount(qm* self) {
    return jjc((int*)((nint)self + 16));
  }
  /// <summary>
  /// This increments a separate counter far into the object, at offset 1268, not the one at offset
  /// 16.
  /// </summary>
  internal static unsafe void AddRefQm(qm* self) {
    InterlockedIncrement((int*)((nint)self + 1268));
  }
  internal static unsafe void FreeStorageBlock02(StdRuntime.qn* self) {
    delete((void*)*(int*)self);
  }
  internal static unsafe void FreeStorageBlock03(StdRuntime.qp* self) {
    delete((void*)*(int*)self);
  }
  internal static unsafe void FreeStorageBlock04(StdRuntime.qr* self) {
    delete((void*)*(int*)self);
  }
  internal static unsafe void FreeStorageBlock05(StdRuntime.qs* self) {
    delete((void*)*(int*)self);
  }
  internal static unsafe void FreeStorageBlock06(StdRuntime.qt* self) {
    delete((void*)*(int*)self);
  }
  internal static unsafe void FreeStorageBlock07(StdRuntime.qu* self) {
    delete((void*)*(int*)self);
  }
  internal static unsafe void FreeStorageBlock08(StdRuntime.qv* self) {
    delete((void*)*(int*)self);
  }
  internal static unsafe void FreeStorageBlock09(StdRuntime.qw* self) {
    delete((void*)*(int*)self);
  }
  internal static unsafe void FreeStorageBlock10(StdRuntime.qx* self) {
    delete((void*)*(int*)self);
  }
  internal static unsafe void FreeStorageBlock11(StdRuntime.qy* self) {
    delete((void*)*(int*)self);
  }
  internal static unsafe void FreeStorageBlock12(StdRuntime.qz* self) {
    delete((void*)*(int*)self);
  }
  internal static unsafe void FreeStorageBlock13(StdRuntime.ra* self) {
    delete((void*)*(int*)self);
  }
  internal static unsafe void FreeStorageBlock14(StdRuntime.rb* self) {
    delete((void*)*(int*)self);
  }
  internal static unsafe void FreeStorageBlock15(StdRuntime.rk* self) {
    delete((void*)*(int*)self);
  }
  internal static unsafe void FreeStorageBlock16(StdRuntime.ro* self) {
    delete((void*)*(int*)self);
  }
  internal static unsafe void FreeStorageBlock17(StdRuntime.rp* self) {
    delete((void*)*(int*)self);
  }
  internal static unsafe void FreeStorageBlock18(StdRuntime.rq* self) {
    delete((void*)*(int*)self);
  }
  internal static unsafe void FreeStorageBlock19(StdRuntime.rr* self) {
    delete((void*)*(int*)self);
  }
  internal static unsafe void FreeStorageBlock20(StdRuntime.rs* self) {
    delete((void*)*(int*)self);
  }
  /// <summary>
  /// The study context is released through eti on the same address.
  /// </summary>
  internal static unsafe void ReleaseStudyContext(rt* self) {
    eti((CTorleViaStudyContext*)self);
  }
  /// <summary>
  /// These getters share one node layout: left link at offset 0, parent at 4, right at 8, a color
  /// byte at 16 and a nil flag byte at 17. They return addresses, so callers can write the link or
  /// flag in place.
  /// </summary>
  internal static unsafe sbyte* GetTreeNodeIsNil01(StdRuntime.ru._Node* _Pnode) {
    return (sbyte*)((nint)_Pnode + 17);
  }
  internal static unsafe StdRuntime.ru._Node** GetTreeNodeLeft01(StdRuntime.ru._Node* _Pnode) {
    return (StdRuntime.ru._Node**)_Pnode;
  }
  internal static unsafe StdRuntime.ru._Node** GetTreeNodeRight01(StdRuntime.ru._Node* _Pnode) {
    return (StdRuntime.ru._Node**)((nint)_Pnode + 8);
  }
  /// <summary>
  /// The container keeps its head node pointer at offset 24. This returns the address of that
  /// node's offset-4 link, the slot the tree getters call parent.
  /// </summary>
  internal static unsafe StdRuntime.ru._Node** GetDequeHeadNode01(ListOwner* self) {
    return (StdRuntime.ru._Node**)(*(int*)((nint)self + 24) + 4);
  }
  /// <summary>
  /// Does the same container check as IsListIteratorEqual, but returns true when the node fields at
  /// offset 4 are equal.
  /// </summary>
  internal static unsafe bool IsDequeIteratorEqual(ListOwner.const_iterator* self, ListOwner.const_iterator* _Right) {
    uint container = (uint)*(int*)self;
    int hasContainer;
    if (container == 0) hasContainer = 0; else hasContainer = 1;
    if (((hasContainer != 0) == false) || (((int)container == *(int*)_Right) == false)) {
      _invalid_parameter_noinfo();
    }
    return ((*(int*)((nint)self + 4) == *(int*)((nint)_Right + 4)) ? true : false) ? true : false;
  }
  internal static unsafe sbyte* GetTreeNodeIsNil02(StdRuntime.sj._Node* _Pnode) {
    return (sbyte*)((nint)_Pnode + 17);
  }
  internal static unsafe StdRuntime.sj._Node** GetTreeNodeLeft02(StdRuntime.sj._Node* _Pnode) {
    return (StdRuntime.sj._Node**)_Pnode;
  }
  internal static unsafe StdRuntime.sj._Node** GetTreeNodeRight02(StdRuntime.sj._Node* _Pnode) {
    return (StdRuntime.sj._Node**)((nint)_Pnode + 8);
  }
  internal static unsafe StdRuntime.sj._Node** GetListHeadNode(FlagMapL* self) {
    return (StdRuntime.sj._Node**)(*(int*)((nint)self + 24) + 4);
  }
  /// <summary>
  /// Returns true when both iterators point to the same node. The container check is the same as in
  /// IsListIteratorEqual.
  /// </summary>
  internal static unsafe bool IsListIteratorEqualChecked(FlagMapL.const_iterator* self, FlagMapL.const_iterator* _Right) {
    uint container = (uint)*(int*)self;
    int hasContainer;
    if (container == 0) hasContainer = 0; else hasContainer = 1;
    if (((hasContainer != 0) == false) || (((int)container == *(int*)_Right) == false)) {
      _invalid_parameter_noinfo();
    }
    return ((*(int*)((nint)self + 4) == *(int*)((nint)_Right + 4)) ? true : false) ? true : false;
  }
  /// <summary>
  /// A zero header is skipped. Otherwise jit gets the address 4 bytes past the header, not the
  /// header itself, and the owner's slot keeps its value.
  /// </summary>
  internal static unsafe void ReleaseBufferHeader(AtlInterop.su* self) {
    uint header = (uint)*(int*)self;
    if (header != 0) {
      jit(header + 4);
    }
  }
  internal static unsafe void FreeStorageBlock21(StdRuntime.sx* self) {
    delete((void*)*(int*)self);
  }
  /// <summary>
  /// The color byte at offset 16 sits next to the nil flag at 17.
  /// </summary>
  internal static unsafe sbyte* GetTreeNodeColor01(StdRuntime.ru._Node* _Pnode) {
    return (sbyte*)((nint)_Pnode + 16);
  }
  internal static unsafe StdRuntime.ru._Node** GetTreeNodeParent01(StdRuntime.ru._Node* _Pnode) {
    return (StdRuntime.ru._Node**)((nint)_Pnode + 4);
  }
  /// <summary>
  /// The count argument is ignored, so exactly one node is deleted per call, whatever count is
  /// passed. The other DeallocateTreeNode methods do the same.
  /// </summary>
  internal static unsafe void DeallocateTreeNode01(StdRuntime.sy* self, StdRuntime.ru._Node* _Ptr, uint count) {
    delete(_Ptr);
  }
  internal static unsafe StdRuntime.rw._Node** GetTreeNodeLeft03(StdRuntime.rw._Node* _Pnode) {
    return (StdRuntime.rw._Node**)_Pnode;
  }
  internal static unsafe StdRuntime.rw._Node** GetTreeNodeParent02(StdRuntime.rw._Node* _Pnode) {
    return (StdRuntime.rw._Node**)((nint)_Pnode + 4);
  }
  internal static unsafe StdRuntime.rw._Node** GetTreeNodeRight03(StdRuntime.rw._Node* _Pnode) {
    return (StdRuntime.rw._Node**)((nint)_Pnode + 8);
  }
  /// <summary>
  /// The iterator's first word gets the container's first word, and its node slot at offset 4 gets
  /// the head node pointer from offset 24 itself, not one of the head's links.
  /// </summary>
  internal static unsafe BoolMapOwner.iterator* GetBeginIterator01(BoolMapOwner* self, BoolMapOwner.iterator* result) {
    *(int*)((nint)result + 4) = *(int*)((nint)self + 24);
    *(int*)result = *(int*)self;
    return result;
  }
  internal static unsafe void DeallocateTreeNode02(StdRuntime.ta* self, StdRuntime.rw._Node* _Ptr, uint count) {
    delete(_Ptr);
  }
  internal static unsafe StdRuntime.rx._Node** GetTreeNodeLeft04(StdRuntime.rx._Node* _Pnode) {
    return (StdRuntime.rx._Node**)_Pnode;
  }
  internal static unsafe StdRuntime.rx._Node** GetTreeNodeParent03(StdRuntime.rx._Node* _Pnode) {
    return (StdRuntime.rx._Node**)((nint)_Pnode + 4);
  }
  internal static unsafe StdRuntime.rx._Node** GetTreeNodeRight04(StdRuntime.rx._Node* _Pnode) {
    return (StdRuntime.rx._Node**)((nint)_Pnode + 8);
  }
  internal static unsafe FlagMapA.iterator* GetBeginIterator02(FlagMapA* self, FlagMapA.iterator* result) {
    *(int*)((nint)result + 4) = *(int*)((nint)self + 24);
    *(int*)result = *(int*)self;
    return result;
  }
  /// <summary>
  /// Returns the address of the right link (offset 8) of the head node held at offset 24.
  /// GetHeadNode01 returns the offset-4 link of the same head.
  /// </summary>
  internal static unsafe StdRuntime.rx._Node** GetHeadSuccessorNode01(FlagMapA* self) {
    return (StdRuntime.rx._Node**)(*(int*)((nint)self + 24) + 8);
  }
  internal static unsafe StdRuntime.rx._Node** GetHeadNode01(FlagMapA* self) {
    return (StdRuntime.rx._Node**)(*(int*)((nint)self + 24) + 4);
  }
  internal static unsafe void DeallocateTreeNode03(StdRuntime.tb* self, StdRuntime.rx._Node* _Ptr, uint count) {
    delete(_Ptr);
  }
  internal static unsafe StdRuntime.ry._Node** GetTreeNodeLeft05(StdRuntime.ry._Node* _Pnode) {
    return (StdRuntime.ry._Node**)_Pnode;
  }
  internal static unsafe StdRuntime.ry._Node** GetTreeNodeParent04(StdRuntime.ry._Node* _Pnode) {
    return (StdRuntime.ry._Node**)((nint)_Pnode + 4);
  }
  internal static unsafe StdRuntime.ry._Node** GetTreeNodeRight05(StdRuntime.ry._Node* _Pnode) {
    return (StdRuntime.ry._Node**)((nint)_Pnode + 8);
  }
  /// <summary>
  /// Frees the subtree below the given node, stopping at nodes whose nil byte at 17 is set, so the
  /// nil head is never deleted. Right subtrees are freed by recursion and left children by the
  /// loop, so the recursion depth grows only with the number of right steps on a path. For a root A
  /// with left child B and right child C, this frees C, then A, then B.
  /// </summary>
  internal static unsafe void FreeTreeNodes01(FlagMapB* self, StdRuntime.ry._Node* _Rootnode) {
    StdRuntime.ry._Node* node = _Rootnode;
    if (*(sbyte*)((nint)_Rootnode + 17) == 0) {
      do {
        // The right subtree is freed first, while the current node still holds its link.
        FreeTreeNodes01(self, (StdRuntime.ry._Node*)*(int*)((nint)node + 8));
        // The left link must be read before the delete, because the node's memory is gone
        // afterwards.
        node = (StdRuntime.ry._Node*)*(int*)node;
        delete(_Rootnode);
        _Rootnode = node;
      } while (*(sbyte*)((nint)node + 17) == 0);
    }
  }
  /// <summary>
  /// Gives the offset-4 link of the head node held at offset 24. A caller can pass the node it
  /// points to into FreeTreeNodes01.
  /// </summary>
  internal static unsafe StdRuntime.ry._Node** GetHeadNode02(FlagMapB* self) {
    return (StdRuntime.ry._Node**)(*(int*)((nint)self + 24) + 4);
  }
  internal static unsafe void DeallocateTreeNode04(StdRuntime.tc* self, StdRuntime.ry._Node* _Ptr, uint count) {
    delete(_Ptr);
  }
  internal static unsafe StdRuntime.rz._Node** GetTreeNodeLeft06(StdRuntime.rz._Node* _Pnode) {
    return (StdRuntime.rz._Node**)_Pnode;
  }
  internal static unsafe StdRuntime.rz._Node** GetTreeNodeParent05(StdRuntime.rz._Node* _Pnode) {
    return (StdRuntime.rz._Node**)((nint)_Pnode + 4);
  }
  internal static unsafe StdRuntime.rz._Node** GetTreeNodeRight06(StdRuntime.rz._Node* _Pnode) {
    return (StdRuntime.rz._Node**)((nint)_Pnode + 8);
  }
  internal static unsafe FlagMapC.iterator* GetBeginIterator03(FlagMapC* self, FlagMapC.iterator* result) {
    *(int*)((nint)result + 4) = *(int*)((nint)self + 24);
    *(int*)result = *(int*)self;
    return result;
  }
  internal static unsafe StdRuntime.rz._Node** GetHeadSuccessorNode02(FlagMapC* self) {
    return (StdRuntime.rz._Node**)(*(int*)((nint)self + 24) + 8);
  }
  internal static unsafe StdRuntime.rz._Node** GetHeadNode03(FlagMapC* self) {
    return (StdRuntime.rz._Node**)(*(int*)((nint)self + 24) + 4);
  }
  internal static unsafe void DeallocateTreeNode05(StdRuntime.td* self, StdRuntime.rz._Node* _Ptr, uint count) {
    delete(_Ptr);
  }
  internal static unsafe StdRuntime.sa._Node** GetTreeNodeLeft07(StdRuntime.sa._Node* _Pnode) {
    return (StdRuntime.sa._Node**)_Pnode;
  }
  internal static unsafe StdRuntime.sa._Node** GetTreeNodeParent06(StdRuntime.sa._Node* _Pnode) {
    return (StdRuntime.sa._Node**)((nint)_Pnode + 4);
  }
  internal static unsafe StdRuntime.sa._Node** GetTreeNodeRight07(StdRuntime.sa._Node* _Pnode) {
    return (StdRuntime.sa._Node**)((nint)_Pnode + 8);
  }
  /// <summary>
  /// Has the same recursive-right, iterative-left teardown as FreeTreeNodes01, for this node type,
  /// and also stops at the nil byte at offset 17.
  /// </summary>
  internal static unsafe void FreeTreeNodes02(FlagMapD* self, StdRuntime.sa._Node* _Rootnode) {
    StdRuntime.sa._Node* node = _Rootnode;
    if (*(sbyte*)((nint)_Rootnode + 17) == 0) {
      do {
        FreeTreeNodes02(self, (StdRuntime.sa._Node*)*(int*)((nint)node + 8));
        node = (StdRuntime.sa._Node*)*(int*)node;
        delete(_Rootnode);
        _Rootnode = node;
      } while (*(sbyte*)((nint)node + 17) == 0);
    }
  }
  internal static unsafe StdRuntime.sa._Node** GetHeadNode04(FlagMapD* self) {
    return (StdRuntime.sa._Node**)(*(int*)((nint)self + 24) + 4);
  }
  internal static unsafe void DeallocateTreeNode06(StdRuntime.te* self, StdRuntime.sa._Node* _Ptr, uint count) {
    delete(_Ptr);
  }
  internal static unsafe StdRuntime.sb._Node** GetTreeNodeLeft08(StdRuntime.sb._Node* _Pnode) {
    return (StdRuntime.sb._Node**)_Pnode;
  }
  internal static unsafe StdRuntime.sb._Node** GetTreeNodeParent07(StdRuntime.sb._Node* _Pnode) {
    return (StdRuntime.sb._Node**)((nint)_Pnode + 4);
  }
  internal static unsafe StdRuntime.sb._Node** GetTreeNodeRight08(StdRuntime.sb._Node* _Pnode) {
    return (StdRuntime.sb._Node**)((nint)_Pnode + 8);
  }
  internal static unsafe FlagMapE.iterator* GetBeginIterator04(FlagMapE* self, FlagMapE.iterator* result) {
    *(int*)((nint)result + 4) = *(int*)((nint)self + 24);
    *(int*)result = *(int*)self;
    return result;
  }
  internal static unsafe StdRuntime.sb._Node** GetHeadSuccessorNode03(FlagMapE* self) {
    return (StdRuntime.sb._Node**)(*(int*)((nint)self + 24) + 8);
  }
  internal static unsafe StdRuntime.sb._Node** GetHeadNode05(FlagMapE* self) {
    return (StdRuntime.sb._Node**)(*(int*)((nint)self + 24) + 4);
  }
  internal static unsafe void DeallocateTreeNode07(StdRuntime.tf* self, StdRuntime.sb._Node* _Ptr, uint count) {
    delete(_Ptr);
  }
  internal static unsafe StdRuntime.sc._Node** GetTreeNodeLeft09(StdRuntime.sc._Node* _Pnode) {
    return (StdRuntime.sc._Node**)_Pnode;
  }
  internal static unsafe StdRuntime.sc._Node** GetTreeNodeParent08(StdRuntime.sc._Node* _Pnode) {
    return (StdRuntime.sc._Node**)((nint)_Pnode + 4);
  }
  internal static unsafe StdRuntime.sc._Node** GetTreeNodeRight09(StdRuntime.sc._Node* _Pnode) {
    return (StdRuntime.sc._Node**)((nint)_Pnode + 8);
  }
  /// <summary>
  /// Uses the same teardown pattern. A root that is already nil leaves the loop before anything is
  /// deleted.
  /// </summary>
  internal static unsafe void FreeTreeNodes03(FlagMapF* self, StdRuntime.sc._Node* _Rootnode) {
    StdRuntime.sc._Node* node = _Rootnode;
    if (*(sbyte*)((nint)_Rootnode + 17) == 0) {
      do {
        FreeTreeNodes03(self, (StdRuntime.sc._Node*)*(int*)((nint)node + 8));
        node = (StdRuntime.sc._Node*)*(int*)node;
        delete(_Rootnode);
        _Rootnode = node;
      } while (*(sbyte*)((nint)node + 17) == 0);
    }
  }
  internal static unsafe StdRuntime.sc._Node** GetHeadNode06(FlagMapF* self) {
    return (StdRuntime.sc._Node**)(*(int*)((nint)self + 24) + 4);
  }
  internal static unsafe void DeallocateTreeNode08(StdRuntime.tg* self, StdRuntime.sc._Node* _Ptr, uint count) {
    delete(_Ptr);
  }
  internal static unsafe StdRuntime.sd._Node** GetTreeNodeLeft10(StdRuntime.sd._Node* _Pnode) {
    return (StdRuntime.sd._Node**)_Pnode;
  }
  internal static unsafe StdRuntime.sd._Node** GetTreeNodeParent09(StdRuntime.sd._Node* _Pnode) {
    return (StdRuntime.sd._Node**)((nint)_Pnode + 4);
  }
  internal static unsafe StdRuntime.sd._Node** GetTreeNodeRight10(StdRuntime.sd._Node* _Pnode) {
    return (StdRuntime.sd._Node**)((nint)_Pnode + 8);
  }
  internal static unsafe FlagMapG.iterator* GetBeginIterator05(FlagMapG* self, FlagMapG.iterator* result) {
    *(int*)((nint)result + 4) = *(int*)((nint)self + 24);
    *(int*)result = *(int*)self;
    return result;
  }
  internal static unsafe StdRuntime.sd._Node** GetHeadSuccessorNode04(FlagMapG* self) {
    return (StdRuntime.sd._Node**)(*(int*)((nint)self + 24) + 8);
  }
  internal static unsafe StdRuntime.sd._Node** GetHeadNode07(FlagMapG* self) {
    return (StdRuntime.sd._Node**)(*(int*)((nint)self + 24) + 4);
  }
  internal static unsafe void DeallocateTreeNode09(StdRuntime.th* self, StdRuntime.sd._Node* _Ptr, uint count) {
    delete(_Ptr);
  }
  internal static unsafe StdRuntime.se._Node** GetTreeNodeLeft11(StdRuntime.se._Node* _Pnode) {
    return (StdRuntime.se._Node**)_Pnode;
  }
  internal static unsafe StdRuntime.se._Node** GetTreeNodeParent10(StdRuntime.se._Node* _Pnode) {
    return (StdRuntime.se._Node**)((nint)_Pnode + 4);
  }
  internal static unsafe StdRuntime.se._Node** GetTreeNodeRight11(StdRuntime.se._Node* _Pnode) {
    return (StdRuntime.se._Node**)((nint)_Pnode + 8);
  }
  /// <summary>
  /// Uses the same teardown pattern again. Each node's left pointer is saved before that node is
  /// deleted.
  /// </summary>
  internal static unsafe void FreeTreeNodes04(FlagMapH* self, StdRuntime.se._Node* _Rootnode) {
    StdRuntime.se._Node* node = _Rootnode;
    if (*(sbyte*)((nint)_Rootnode + 17) == 0) {
      do {
        FreeTreeNodes04(self, (StdRuntime.se._Node*)*(int*)((nint)node + 8));
        node = (StdRuntime.se._Node*)*(int*)node;
        delete(_Rootnode);
        _Rootnode = node;
      } while (*(sbyte*)((nint)node + 17) == 0);
    }
  }
  internal static unsafe StdRuntime.se._Node** GetHeadNode08(FlagMapH* self) {
    return (StdRuntime.se._Node**)(*(int*)((nint)self + 24) + 4);
  }
  internal static unsafe void DeallocateTreeNode10(StdRuntime.ti* self, StdRuntime.se._Node* _Ptr, uint count) {
    delete(_Ptr);
  }
  internal static unsafe StdRuntime.sf._Node** GetTreeNodeLeft12(StdRuntime.sf._Node* _Pnode) {
    return (StdRuntime.sf._Node**)_Pnode;
  }
  internal static unsafe StdRuntime.sf._Node** GetTreeNodeParent11(StdRuntime.sf._Node* _Pnode) {
    return (StdRuntime.sf._Node**)((nint)_Pnode + 4);
  }
  internal static unsafe StdRuntime.sf._Node** GetTreeNodeRight12(StdRuntime.sf._Node* _Pnode) {
    return (StdRuntime.sf._Node**)((nint)_Pnode + 8);
  }
  /// <summary>
  /// Copies the container word and the head node pointer from offset 24 into the iterator, the same
  /// way as the other GetBeginIterator methods.
  /// </summary>
  internal static unsafe ByteMapOwner.iterator* GetBeginIterator06(ByteMapOwner* self, ByteMapOwner.iterator* result) {
    *(int*)((nint)result + 4) = *(int*)((nint)self + 24);
    *(int*)result = *(int*)self;
    return result;
  }
  internal static unsafe void DeallocateTreeNode11(StdRuntime.tj* self, StdRuntime.sf._Node* _Ptr, uint count) {
    delete(_Ptr);
  }
  internal static unsafe StdRuntime.sg._Node** GetTreeNodeLeft13(StdRuntime.sg._Node* _Pnode) {
    return (StdRuntime.sg._Node**)_Pnode;
  }
  internal static unsafe StdRuntime.sg._Node** GetTreeNodeParent12(StdRuntime.sg._Node* _Pnode) {
    return (StdRuntime.sg._Node**)((nint)_Pnode + 4);
  }
  internal static unsafe StdRuntime.sg._Node** GetTreeNodeRight13(StdRuntime.sg._Node* _Pnode) {
    return (StdRuntime.sg._Node**)((nint)_Pnode + 8);
  }
  internal static unsafe FlagMapJ.iterator* GetBeginIterator07(FlagMapJ* self, FlagMapJ.iterator* result) {
    *(int*)((nint)result + 4) = *(int*)((nint)self + 24);
    *(int*)result = *(int*)self;
    return result;
  }
  internal static unsafe void DeallocateTreeNode12(StdRuntime.tk* self, StdRuntime.sg._Node* _Ptr, uint count) {
    delete(_Ptr);
  }
  internal static unsafe StdRuntime.sh._Node** GetTreeNodeLeft14(StdRuntime.sh._Node* _Pnode) {
    return (StdRuntime.sh._Node**)_Pnode;
  }
  internal static unsafe StdRuntime.sh._Node** GetTreeNodeParent13(StdRuntime.sh._Node* _Pnode) {
    return (StdRuntime.sh._Node**)((nint)_Pnode + 4);
  }
  internal static unsafe StdRuntime.sh._Node** GetTreeNodeRight14(StdRuntime.sh._Node* _Pnode) {
    return (StdRuntime.sh._Node**)((nint)_Pnode + 8);
  }
  internal static unsafe FlagMapK.iterator* GetBeginIterator08(FlagMapK* self, FlagMapK.iterator* result) {
    *(int*)((nint)result + 4) = *(int*)((nint)self + 24);
    *(int*)result = *(int*)self;
    return result;
  }
  internal static unsafe void DeallocateTreeNode13(StdRuntime.tl* self, StdRuntime.sh._Node* _Ptr, uint count) {
    delete(_Ptr);
  }
  /// <summary>
  /// The color byte at offset 16 for this node type, the same offset as GetTreeNodeColor01.
  /// </summary>
  internal static unsafe sbyte* GetTreeNodeColor02(StdRuntime.sj._Node* _Pnode) {
    return (sbyte*)((nint)_Pnode + 16);
  }
  internal static unsafe StdRuntime.sj._Node** GetTreeNodeParent14(StdRuntime.sj._Node* _Pnode) {
    return (StdRuntime.sj._Node**)((nint)_Pnode + 4);
  }
  internal static unsafe void DeallocateTreeNode14(StdRuntime.tm* self, StdRuntime.sj._Node* _Ptr, uint count) {
    delete(_Ptr);
  }
  /// <summary>
  /// This deallocator also ignores count and deletes a single node.
  /// </summary>
  internal static unsafe void DeallocateTreeNode15(StdRuntime.to* self, StdRuntime.sl._Node* _Ptr, uint count) {
    delete(_Ptr);
  }
  /// <summary>
  /// Follows the same layout: left at 0, parent at 4.
  /// </summary>
  internal static unsafe StdRuntime.sm._Node** GetTreeNodeLeft15(StdRuntime.sm._Node* _Pnode) {
    return (StdRuntime.sm._Node**)_Pnode;
  }
  internal static unsafe StdRuntime.sm._Node** GetTreeNodeParent15(StdRuntime.sm._Node* _Pnode) {
    return (StdRuntime.sm._Node**)((nint)_Pnode + 4);
  }
}
