internal partial class Module1
{
    internal static unsafe std.EntryBuffer* AllocateEntryBuffer(uint _Count, std.EntryBuffer* unused)
    {
        void* ptr = null;
        if (_Count != 0)
        {
            if (_Count > 119304647)
            {
                ThrowBadAllocation();
                return null;
            }
            ptr = @new(_Count * 36);
            if (ptr == null)
            {
                ThrowBadAllocation();
                return null;
            }
        }
        return (std.EntryBuffer*)ptr;
    }

    /// <summary>
    /// The buffer is read as three 32-bit pointers: first at +0, end at +4 and capacity end at +8.
    /// When first is zero the call does nothing, so calling it twice is harmless. Otherwise
    /// iterators are orphaned, the block is deleted and all three fields are zeroed so the buffer
    /// reads as empty.
    /// </summary>
    internal static unsafe void ReleaseIntBuffer(std.IntBuffer* buffer)
    {
        if (*(int*)buffer != 0)
        {
            OrphanContainerIterators((std._Container_base0*)buffer);
            delete(*(int*)buffer);
            *(int*)buffer = 0;
            *(int*)((nint)buffer + 4) = 0;
            *(int*)((nint)buffer + 8) = 0;
        }
    }

    /// <summary>
    /// Only forwards to ReleaseIntBuffer, so a reset buffer is empty and holds no storage.
    /// </summary>
    internal static unsafe void ResetIntBuffer(std.IntBuffer* buffer)
    {
        ReleaseIntBuffer(buffer);
    }

    /// <summary>
    /// Copies the 4-byte pointers in [_First, _Last) to _Dest and returns the end of the written
    /// range. For 3 pointers the byte count is 3 * 4 = 12, and the result is _Dest + 12 bytes.
    /// memmove is used, so the source and destination ranges may overlap.
    /// </summary>
    internal static unsafe IUnknown** CopyInterfaceRange(IUnknown** _First, IUnknown** _Last, IUnknown** _Dest, std.InterfaceAllocator* allocator, IUnknown** unusedDest, std._Scalar_ptr_iterator_tag tag)
    {
        uint offset = (uint)((((nint)_Last - (nint)_First) >> 2) * 4);
        return (IUnknown**)((nint)memmove(_Dest, _First, offset) + (int)offset);
    }

    /// <summary>
    /// Appends the pointer value held at *_Val to the end of the buffer, growing it by one slot
    /// when end equals capacity end. Growing can move the storage, so the code first checks whether
    /// _Val points into the live range [first, end).
    /// </summary>
    internal static unsafe void AppendInterfacePointer(std.IntBuffer* buffer, IUnknown** _Val)
    {
        IUnknown** temp;
        uint end = (uint)*(int*)((nint)buffer + 4);
        uint localVariable;
        // True only when first <= _Val < end, which means the value to copy lives inside the
        // buffer itself.
        if (!(((nuint)_Val >= end) || ((uint)(*(int*)buffer) > (nuint)_Val)))
        {
            localVariable = 1;
        }
        else
        {
            localVariable = 0;
        }

        if (localVariable != 0)
        {
            IUnknown** tempVal;
            // The position is saved as an element index, not as an address, because GrowIntBuffer
            // may reallocate. For example, first 0x1000 and _Val 0x1008 give index 2.
            nint byteOffset = (((nint)_Val - *(int*)buffer) >> 2);
            if ((int)end == *(int*)((nint)buffer + 8))
            {
                GrowIntBuffer(buffer, 1u);
            }
            // The source address is rebuilt from the saved index and the current first pointer, so
            // it is valid after any growth.
            tempVal = (IUnknown**)(byteOffset * 4 + *(int*)buffer);
            temp = (IUnknown**)*(int*)((nint)buffer + 4);
            try
            {
                if (temp != null)
                {
                    *(int*)temp = *(int*)tempVal;
                }
            }
            catch
            {
                delete((void*)temp, (void*)temp);
                throw;
            }
            *(int*)((nint)buffer + 4) = *(int*)((nint)buffer + 4) + 4;
        }
        else
        {
            // When _Val points outside the buffer, growth cannot move it, so it is read directly
            // after any growth.
            if ((int)end == *(int*)((nint)buffer + 8))
            {
                GrowIntBuffer(buffer, 1u);
            }
            temp = (IUnknown**)*(int*)((nint)buffer + 4);
            try
            {
                if (temp != null)
                {
                    *(int*)temp = *(int*)_Val;
                }
            }
            catch
            {
                delete((void*)temp, (void*)temp);
                throw;
            }
            *(int*)((nint)buffer + 4) = *(int*)((nint)buffer + 4) + 4;
        }
    }

    /// <summary>
    /// Frees a menu-info block and, first, every child block it points to. The first 32-bit word is
    /// the entry count. Entries are 4668 bytes apart, and each child pointer sits 60 bytes into the
    /// block for the first entry and at the same stride after that.
    /// </summary>
    internal static unsafe void FreeMenuInfoTree(SValvaRenMenuInfo* pMenuInfo)
    {
        if (pMenuInfo != null)
        {
            SValvaRenMenuInfo* entry;
            uint count = 0;
            if (0 != *(int*)pMenuInfo)
            {
                entry = (SValvaRenMenuInfo*)((nint)pMenuInfo + 60);
                // The loop is a do-while, so it is entered only when the count is nonzero. Each
                // nonzero child pointer is freed recursively and then zeroed before the parent
                // block is released.
                do
                {
                    if ((nint)entry - 56 != 0)
                    {
                        uint index = (uint)*(int*)entry;
                        if (index != 0)
                        {
                            FreeMenuInfoTree((SValvaRenMenuInfo*)index);
                            *(int*)entry = 0;
                        }
                    }
                    count = count + 1;
                    entry = (SValvaRenMenuInfo*)((nint)entry + 4668);
                } while ((int)count != *(int*)pMenuInfo);
            }
            // The parent is freed only after all of its children, because the child pointers are
            // read from inside this block.
            CoTaskMemFree(pMenuInfo);
        }
    }

    /// <summary>
    /// Calls DestroyStageInfo on each 16-byte StageInfo in the half-open range [_First, _Last). An
    /// empty range destroys nothing. The stages argument is not used.
    /// </summary>
    internal static unsafe void DestroyStageRange(std.StageVector* stages, StageInfo* _First, StageInfo* _Last)
    {
        StageInfo* stage = _First;
        if (_First != _Last)
        {
            do
            {
                DestroyStageInfo(stage);
                stage = (StageInfo*)((nint)stage + 16);
            } while (stage != _Last);
        }
    }

    /// <summary>
    /// Same layout as the int buffer: first, end and capacity end at +0, +4 and +8. The elements
    /// are destroyed before their storage is deleted, and the fields are zeroed afterwards. A
    /// vector whose first pointer is zero is left untouched.
    /// </summary>
    internal static unsafe void ClearStageVector(std.StageVector* stages)
    {
        if (*(int*)stages != 0)
        {
            OrphanContainerIterators((std._Container_base0*)stages);
            DestroyStageRange(stages, (StageInfo*)*(int*)stages, (StageInfo*)*(int*)((nint)stages + 4));
            delete(*(int*)stages);
            *(int*)stages = 0;
            *(int*)((nint)stages + 4) = 0;
            *(int*)((nint)stages + 8) = 0;
        }
    }

    internal static unsafe void ResetStageVector(std.StageVector* stages)
    {
        ClearStageVector(stages);
    }

    internal static unsafe void DisposeMessageSupportA(MessageSupportA* pThis)
    {
        DestroyMessageSupport((CRenterixMessageSupport*)pThis);
    }

    internal static void InitLanguagePageIid()
    {
        LanguagePageIid = IID_IValvaRenLanguagePropertyPage;
    }

    /// <summary>
    /// The window handle is read from offset 36 of the page and passed to ShowWindow. The Win32
    /// show command SW_SHOW (5) is used when bShow is nonzero and SW_HIDE (0) otherwise.
    /// </summary>
    internal static unsafe void SetLanguagePageVisible(CValvaRenLanguagePropertyPage* page, int bShow)
    {
        if (bShow != 0)
        {
            ShowWindow(*(int*)((nint)page + 36), 5);
        }
        else
        {
            ShowWindow(*(int*)((nint)page + 36), 0);
        }
    }

    internal static unsafe char* GetEmptyStringA()
    {
        return null;
    }

    /// <summary>
    /// The same ipHost value is written into both fields at +8 and +12. The value is truncated to
    /// 32 bits.
    /// </summary>
    internal static unsafe void SetSiteHostA(SiteHostA* host, void* ipHost)
    {
        *(int*)((nint)host + 8) = (int)ipHost;
        *(int*)((nint)host + 12) = (int)ipHost;
    }

    internal static unsafe void ReleaseSiteHostA(SiteHostA* host)
    {
    }

    /// <summary>
    /// When pv is null, the work is delegated to QuerySiteInterfaceCoreA. When pv is non-null, a
    /// null ppv gets one failure code. Otherwise *ppv is cleared and a different failure code is
    /// returned, so a non-null pv is never accepted.
    /// </summary>
    internal static unsafe int QuerySiteInterfaceA(void* pv, _GUID* riid, void** ppv)
    {
        int hr;
        if (pv == null)
        {
            hr = QuerySiteInterfaceCoreA(null, riid, ppv);
        }
        else if (ppv == null)
        {
            hr = -2147467261;
        }
        else
        {
            *(int*)ppv = 0;
            hr = -2147221232;
        }
        return hr;
    }

    internal static unsafe void ClearSiteHostA(SiteHostA* host)
    {
    }

    /// <summary>
    /// Adds one to the 32-bit counter at offset 36 and returns the new value. The increment is a
    /// plain read-modify-write, not an interlocked operation.
    /// </summary>
    internal static unsafe uint IncrementRefCountA(RefCountedA* pThis)
    {
        *(int*)((nint)pThis + 36) = *(int*)((nint)pThis + 36) + 1;
        return (uint)*(int*)((nint)pThis + 36);
    }

    internal static unsafe void DisposeMessageSupportB(MessageSupportB* pThis)
    {
        DestroyMessageSupport((CRenterixMessageSupport*)pThis);
    }

    internal static void InitMenuConfigIid()
    {
        MenuConfigIid = IID_IValvaRenMenuConfigurationPropertyPage;
    }

    /// <summary>
    /// Moves state between the two display-list/available-set pairs of the page. The first pair is
    /// at +208 and +196, the second at +232 and +220. Both paths return false.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool ApplyMenuConfigPage(CValvaRenMenuConfigurationPropertyPage* page, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bRestore)
    {
        if (bRestore != false)
        {
            CValvaRenMenuConfigurationPropertyPage* availableCopy;
            CValvaRenMenuConfigurationPropertyPage* displayedCopy;
            // On the restore path, the Assign calls take +208/+196 as the first argument and
            // +232/+220 as the second. The +232 and +220 members are then reset.
            displayedCopy = (CValvaRenMenuConfigurationPropertyPage*)((uint)page + 232);
            AssignDisplayedList((CDisplayedList*)((uint)page + 208), (CDisplayedList*)displayedCopy);
            ResetDisplayedList((CDisplayedList*)displayedCopy);
            availableCopy = (CValvaRenMenuConfigurationPropertyPage*)((uint)page + 220);
            AssignAvailableSet((CAvailableSet*)((uint)page + 196), (CAvailableSet*)availableCopy);
            ResetAvailableSet((CAvailableSet*)availableCopy);
        }
        else
        {
            // On the other path, the Assign calls take the +232/+220 members first and the
            // +208/+196 members second, and nothing is reset.
            AssignDisplayedList((CDisplayedList*)((uint)page + 232), (CDisplayedList*)((uint)page + 208));
            AssignAvailableSet((CAvailableSet*)((uint)page + 220), (CAvailableSet*)((uint)page + 196));
        }
        return false;
    }

    internal static unsafe char* GetEmptyStringB()
    {
        return null;
    }

    internal static unsafe void SetSiteHostB(SiteHostB* host, void* ipHost)
    {
        *(int*)((nint)host + 8) = (int)ipHost;
        *(int*)((nint)host + 12) = (int)ipHost;
    }

    internal static unsafe void ReleaseSiteHostB(SiteHostB* host)
    {
    }

    internal static unsafe int QuerySiteInterfaceB(void* pv, _GUID* riid, void** ppv)
    {
        int hr;
        if (pv == null)
        {
            hr = QuerySiteInterfaceCoreB(null, riid, ppv);
        }
        else if (ppv == null)
        {
            hr = -2147467261;
        }
        else
        {
            *(int*)ppv = 0;
            hr = -2147221232;
        }
        return hr;
    }

    internal static unsafe void ClearSiteHostB(SiteHostB* host)
    {
    }

    internal static unsafe void DisposeMessageSupportC(MessageSupportC* pThis)
    {
        DestroyMessageSupport((CRenterixMessageSupport*)pThis);
    }

    internal static void InitNmViewerIid()
    {
        NmViewerIid = IID_IMcKNMViewerPropertyPage;
    }

    internal static unsafe char* GetEmptyStringC()
    {
        return null;
    }

    internal static unsafe void SetSiteHostC(SiteHostC* host, void* ipHost)
    {
        *(int*)((nint)host + 8) = (int)ipHost;
        *(int*)((nint)host + 12) = (int)ipHost;
    }

    internal static unsafe void ReleaseSiteHostC(SiteHostC* host)
    {
    }

    internal static unsafe int QuerySiteInterfaceC(void* pv, _GUID* riid, void** ppv)
    {
        int hr;
        if (pv == null)
        {
            hr = QuerySiteInterfaceCoreC(null, riid, ppv);
        }
        else if (ppv == null)
        {
            hr = -2147467261;
        }
        else
        {
            *(int*)ppv = 0;
            hr = -2147221232;
        }
        return hr;
    }

    internal static unsafe void ClearSiteHostC(SiteHostC* host)
    {
    }

    internal static unsafe void DisposeMessageSupportD(MessageSupportD* pThis)
    {
        DestroyMessageSupport((CRenterixMessageSupport*)pThis);
    }

    internal static void InitNotifPrefIid()
    {
        NotifPrefIid = IID_IValvaRenNotifPrefPage;
    }

    /// <summary>
    /// Frees only the string stored at offset 4 of the stat structure with SysFreeString. The field
    /// itself is not cleared, so it must not be freed again.
    /// </summary>
    internal static unsafe void FreeNotifPrefStat(tagSNotifPrefStatStudy* stat)
    {
        SysFreeString(*(int*)((nint)stat + 4));
    }

    internal static unsafe char* GetEmptyStringD()
    {
        return null;
    }

    internal static unsafe void SetSiteHostD(SiteHostD* host, void* ipHost)
    {
        *(int*)((nint)host + 8) = (int)ipHost;
        *(int*)((nint)host + 12) = (int)ipHost;
    }

    internal static unsafe void ReleaseSiteHostD(SiteHostD* host)
    {
    }

    internal static unsafe int QuerySiteInterfaceD(void* pv, _GUID* riid, void** ppv)
    {
        int hr;
        if (pv == null)
        {
            hr = QuerySiteInterfaceCoreD(null, riid, ppv);
        }
        else if (ppv == null)
        {
            hr = -2147467261;
        }
        else
        {
            *(int*)ppv = 0;
            hr = -2147221232;
        }
        return hr;
    }

    internal static unsafe void ReleaseInterfaceVector(std.PointerVector* pThis)
    {
        ClearInterfaceVector(pThis);
    }

    /// <summary>
    /// Element count as (end - first) / 4. For example, end 0x1010 and first 0x1000 give 16 bytes,
    /// which is 4 pointers. An empty vector with both fields zero gives 0.
    /// </summary>
    internal static unsafe uint GetInterfaceCount(std.PointerVector* pThis)
    {
        return (uint)((*(int*)((nint)pThis + 4) - *(int*)pThis) >> 2);
    }

    /// <summary>
    /// Appends the pointer read from *_Val. If _Val points inside [first, end), its index is saved
    /// before GrowPointerVector may reallocate, and the source is re-derived from that index
    /// afterwards.
    /// </summary>
    internal static unsafe void AppendStringPointer(std.PointerVector* pThis, char** _Val)
    {
        char** slot;
        uint end = (uint)*(int*)((nint)pThis + 4);
        uint inside;
        if (!(((nuint)_Val >= end) || ((uint)*(int*)pThis > (nuint)_Val)))
        {
            inside = 1;
        }
        else
        {
            inside = 0;
        }

        if (inside != 0)
        {
            nint index = ((nint)_Val - *(int*)pThis) >> 2;
            if ((int)end == *(int*)((nint)pThis + 8))
            {
                GrowPointerVector(pThis, 1u);
            }
            char** source = (char**)(index * 4 + *(int*)pThis);
            slot = (char**)*(int*)((nint)pThis + 4);
            try
            {
                if (slot != null)
                {
                    *(int*)slot = *(int*)source;
                }
            }
            catch
            {
                delete((void*)slot, (void*)slot);
                throw;
            }
            *(int*)((nint)pThis + 4) += 4;
        }
        else
        {
            // Outside the vector, the value is read straight from _Val after any growth, because
            // growth cannot invalidate it.
            if ((int)end == *(int*)((nint)pThis + 8))
            {
                GrowPointerVector(pThis, 1u);
            }
            slot = (char**)*(int*)((nint)pThis + 4);
            if (slot != null)
            {
                *(int*)slot = *(int*)_Val;
            }
            *(int*)((nint)pThis + 4) += 4;
        }
    }

    internal static unsafe void ClearSiteHostD(SiteHostD* host)
    {
    }

    /// <summary>
    /// Trims trailing whitespace only; leading and inner whitespace stay. trailing marks the start
    /// of the current run of whitespace characters and is cleared by any non-whitespace character.
    /// For "ab  " the run starts at character 2, so the string is truncated to length 2. An empty
    /// string is returned unchanged.
    /// </summary>
    internal static unsafe ATL.TrimmableString* TrimWhitespaceInPlace(ATL.TrimmableString* pThis)
    {
        char* current = (char*)*(int*)pThis;
        ushort character;
        char* trailing = null;
        character = *(ushort*)current;
        if (character != 0)
        {
            do
            {
                if (iswspace((char)character) != 0)
                {
                    if (trailing == null)
                    {
                        trailing = current;
                    }
                }
                else
                {
                    trailing = null;
                }
                current = (char*)((nint)current + 2);
                character = *(ushort*)current;
            } while (character != 0);
            if (trailing != null)
            {
                // The byte distance from the string start is halved to get a character count,
                // because each UTF-16 character is 2 bytes.
                TruncateBuffer((ATL.StringBuffer*)pThis, (int)(((nint)trailing - *(int*)pThis) >> 1));
            }
        }
        return pThis;
    }

    /// <summary>
    /// Writes the vector's first pointer into the iterator, giving an iterator to the first
    /// element. The iterator is returned for chaining.
    /// </summary>
    internal static unsafe std.PointerVectorIterator* CopyInterfaceIterator(std.PointerVector* vector, std.PointerVectorIterator* iterator)
    {
        *(int*)iterator = *(int*)vector;
        return iterator;
    }

    /// <summary>
    /// Orphans iterators, deletes the storage and zeroes the first, end and capacity fields. A
    /// vector with a zero first pointer is skipped.
    /// </summary>
    internal static unsafe void ClearInterfaceVector(std.PointerVector* pThis)
    {
        if (*(int*)pThis != 0)
        {
            OrphanContainerIterators((std._Container_base0*)pThis);
            delete(*(int*)pThis);
            *(int*)pThis = 0;
            *(int*)((nint)pThis + 4) = 0;
            *(int*)((nint)pThis + 8) = 0;
        }
    }

    /// <summary>
    /// Adds the two values only when int.MaxValue - tLeft &gt;= tRight. For example, tLeft =
    /// int.MaxValue - 5 and tRight = 5 gives int.MaxValue. With tRight = 6, the fixed failure
    /// HRESULT is passed to ThrowHResult, and 0 is returned only if that call returns.
    /// </summary>
    internal static int AddWithOverflowCheck(int tLeft, int tRight)
    {
        if (int.MaxValue - tLeft >= tRight)
        {
            return tLeft + tRight;
        }
        else
        {
            ThrowHResult(-2147024362);
            return 0;
        }
    }

    /// <summary>
    /// Same scheme as CopyInterfaceRange for string pointers: it moves (_Last - _First) 4-byte
    /// slots with memmove and returns the end of the destination.
    /// </summary>
    internal static unsafe char** CopyStringRange(char** _First, char** _Last, char** _Dest, std.PointerAllocator* allocator, char** unusedDest, std._Scalar_ptr_iterator_tag tag)
    {
        uint byteCount = (uint)((((nint)_Last - (nint)_First) >> 2) * 4);
        return (char**)((nint)memmove(_Dest, _First, byteCount) + (int)byteCount);
    }

    internal static unsafe void DisposeMessageSupportE(MessageSupportE* pThis)
    {
        DestroyMessageSupport((CRenterixMessageSupport*)pThis);
    }

    internal static void InitPerformanceIid()
    {
        PerformanceIid = IID_IValvaRenPerformancePropertyPage;
    }

    internal static unsafe char* GetEmptyStringE()
    {
        return null;
    }

    internal static unsafe void SetSiteHostE(SiteHostE* host, void* ipHost)
    {
        *(int*)((nint)host + 8) = (int)ipHost;
        *(int*)((nint)host + 12) = (int)ipHost;
    }

    internal static unsafe void ReleaseSiteHostE(SiteHostE* host)
    {
    }

    internal static unsafe int QuerySiteInterfaceE(void* pv, _GUID* riid, void** ppv)
    {
        int hr;
        if (pv == null)
        {
            hr = QuerySiteInterfaceCoreE(null, riid, ppv);
        }
        else if (ppv == null)
        {
            hr = -2147467261;
        }
        else
        {
            *(int*)ppv = 0;
            hr = -2147221232;
        }
        return hr;
    }

    internal static unsafe void ReleaseVectorHolder(util.VectorHolder* pThis)
    {
        DestroyVectorHolder(pThis);
    }

    internal static unsafe void ClearSiteHostE(SiteHostE* host)
    {
    }

    internal static unsafe void DisposeMessageSupportF(MessageSupportF* pThis)
    {
        DestroyMessageSupport((CRenterixMessageSupport*)pThis);
    }

    internal static void InitSiteShortcutsIid()
    {
        SiteShortcutsIid = IID_IValvaRenSiteShortcutsPropertyPage;
    }

    /// <summary>
    /// The switch is on eEventType - 1, so event values 1, 2 and 6 always yield true. Event values
    /// 3 to 5 yield true only for virtual keys 1 to 6 other than 3. Every other event value yields
    /// false.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool HandleShortcutEvent(CValvaRenSiteShortcutsPropertyPage* page, __MIDL___MIDL_itf_GenericTool_0000_0000_0001 eEventType, uint eVirtualKey)
    {
        bool result = false;
        switch ((int)eEventType - 1)
        {
            case 0:
            case 1:
            case 5:
                result = true;
                break;
            case 2:
            case 3:
            case 4:
                // The unsigned subtraction makes key 0 wrap to a huge value, so this one test
                // accepts exactly 1 to 6. For example, key 7 gives 6 > 5 and so false.
                if (eVirtualKey - 1u <= 5u)
                {
                    result = eVirtualKey != 3;
                }
                break;
        }
        return result;
    }

    /// <summary>
    /// Returns 1 only when the pressed item is OK or Cancel and ipUnknownObject is non-null. OK
    /// copies shortcuts using ipUserLoginName, and Cancel abandons the copy. Other items, or a null
    /// object, return 0. opEndDialog is not written.
    /// </summary>
    internal static unsafe int DispatchShortcutPanelCommand(tagEShortcutPanelCopyShortcuts iePressedDlgItem, char* ipUserLoginName, int* opEndDialog, void* ipUnknownObject)
    {
        if (ipUnknownObject == null)
        {
            return 0;
        }

        switch (iePressedDlgItem)
        {
            case tagEShortcutPanelCopyShortcuts.eEShortcutPanelCopyShortcutsOK:
                CopyShortcutsFromUser((CValvaRenSiteShortcutsPropertyPage*)ipUnknownObject, ipUserLoginName);
                break;
            case tagEShortcutPanelCopyShortcuts.eEShortcutPanelCopyShortcutsCancel:
                CancelShortcutCopy((CValvaRenSiteShortcutsPropertyPage*)ipUnknownObject);
                break;
            default:
                {
                    return 0;
                }
        }
        return 1;
    }

    internal static unsafe char* GetEmptyStringF()
    {
        return null;
    }

    internal static unsafe void SetSiteHostF(SiteHostF* host, void* ipHost)
    {
        *(int*)((nint)host + 8) = (int)ipHost;
        *(int*)((nint)host + 12) = (int)ipHost;
    }

    internal static unsafe void ReleaseSiteHostF(SiteHostF* host)
    {
    }

    internal static unsafe void ReleaseGuidMappingList(ATL.GuidMappingList* pThis)
    {
        ClearGuidMappingBuffers(pThis);
    }

    /// <summary>
    /// The list holds parallel arrays: GUID keys at +0 and entry pointers at +4, with the shared
    /// count at +8. Each non-null array is freed and nulled, and the count is always set to zero,
    /// so the list is consistently empty afterwards.
    /// </summary>
    internal static unsafe void ClearGuidMappingBuffers(ATL.GuidMappingList* pThis)
    {
        uint index;
        uint items = (uint)*(int*)pThis;
        if (items != 0)
        {
            free(items);
            *(int*)pThis = 0;
        }

        index = (uint)*(int*)((nint)pThis + 4);
        if (index != 0)
        {
            free(index);
            *(int*)((nint)pThis + 4) = 0;
        }
        *(int*)((nint)pThis + 8) = 0;
    }

    /// <summary>
    /// For 0 &lt;= nIndex &lt; count, returns the address of the pointer slot in the value array,
    /// so callers can read or replace it. Any other index raises a structured exception through
    /// RaiseException rather than returning an out-of-range address.
    /// </summary>
    internal static unsafe tag_SValvarenCommandDescriptionObject** GetGuidMappingEntryRef(ATL.GuidMappingList* pThis, int nIndex)
    {
        if (nIndex >= 0 && nIndex < *(int*)((nint)pThis + 8))
        {
            return (tag_SValvarenCommandDescriptionObject**)(nIndex * 4 + *(int*)((nint)pThis + 4));
        }
        RaiseException(3221225612u, 1u, 0u, null);
        return null;
    }

    internal static unsafe void ReleaseFullMappingList(ATL.FullMappingList* pThis)
    {
        ClearFullMappingBuffers(pThis);
    }

    /// <summary>
    /// Same teardown as ClearGuidMappingBuffers for the full-mapping list: both arrays are freed
    /// when present and the count at +8 is zeroed.
    /// </summary>
    internal static unsafe void ClearFullMappingBuffers(ATL.FullMappingList* pThis)
    {
        uint index;
        uint items = (uint)*(int*)pThis;
        if (items != 0)
        {
            free(items);
            *(int*)pThis = 0;
        }

        index = (uint)*(int*)((nint)pThis + 4);
        if (index != 0)
        {
            free(index);
            *(int*)((nint)pThis + 4) = 0;
        }
        *(int*)((nint)pThis + 8) = 0;
    }

    /// <summary>
    /// Bounds-checked slot address for entry nIndex, with the same exception on out-of-range
    /// indexes as GetGuidMappingEntryRef.
    /// </summary>
    internal static unsafe tagSValvaRenFullMappingEntry** GetFullMappingEntryRef(ATL.FullMappingList* pThis, int nIndex)
    {
        if (nIndex >= 0 && nIndex < *(int*)((nint)pThis + 8))
        {
            return (tagSValvaRenFullMappingEntry**)(nIndex * 4 + *(int*)((nint)pThis + 4));
        }
        RaiseException(3221225612u, 1u, 0u, null);
        return null;
    }

    /// <summary>
    /// Zeroes the single pointer field and returns the same reference for chaining.
    /// </summary>
    internal static unsafe ATL.MappingListRef* ResetMappingListRef(ATL.MappingListRef* listRef)
    {
        *(int*)listRef = 0;
        return listRef;
    }

    internal static unsafe int QueryMappingInterface(void* pv, _GUID* riid, void** ppv)
    {
        int hr;
        if (pv == null)
        {
            hr = QueryMappingInterfaceCore(null, riid, ppv);
        }
        else if (ppv == null)
        {
            hr = -2147467261;
        }
        else
        {
            *(int*)ppv = 0;
            hr = -2147221232;
        }
        return hr;
    }

    internal static unsafe void ClearSiteHostF2(SiteHostF* host)
    {
    }

    /// <summary>
    /// Linear scan of the 16-byte GUID keys, returning the first index whose key equals *key, or
    /// -1. An empty list returns -1 without touching the key array.
    /// </summary>
    internal static unsafe int FindGuidMappingIndex(ATL.GuidMappingList* pThis, _GUID* key)
    {
        int index = 0;
        if (0 < *(int*)((nint)pThis + 8))
        {
            int offset = 0;
            do
            {
                int result;
                if (IsEqualGUID(offset + *(int*)pThis, key) == 0)
                {
                    result = 0;
                }
                else
                {
                    result = 1;
                }
                if ((byte)result != 0)
                {
                    return index;
                }
                index = index + 1;
                offset = offset + 16;
            } while (index < *(int*)((nint)pThis + 8));
        }
        return -1;
    }

    /// <summary>
    /// Removes entry nIndex from both parallel arrays and returns 1, or returns 0 for an index
    /// outside [0, count). Entries after nIndex shift down one place, both arrays shrink by one
    /// element, and count drops by one.
    /// </summary>
    internal static unsafe int RemoveFullMappingEntry(ATL.FullMappingList* pThis, int nIndex)
    {
        if (nIndex >= 0)
        {
            int count = *(int*)((nint)pThis + 8);
            if (nIndex < count)
            {
                _GUID* keys;
                tagSValvaRenFullMappingEntry** values;
                // No shift is needed when the last entry is removed; only the shrink follows.
                if (nIndex != count - 1)
                {
                    int p1;
                    uint distance;
                    int p0;
                    void* p2;
                    uint remainCount;
                    uint remainCount2;
                    void* p3;
                    int error;
                    // The destination size is the bytes from nIndex to the end, and one element
                    // less is copied. For count 4 and nIndex 1, keys use 48 and 32 bytes and
                    // values use 12 and 8 bytes.
                    remainCount2 = (uint)((count - nIndex) * 16);
                    uint remainCount3 = remainCount2 - 16;
                    p0 = *(int*)pThis + nIndex * 16;
                    p3 = (void*)(p0 + 16);
                    error = memmove_s((void*)p0, remainCount2, p3, remainCount3);
                    // Results 0 and 80 let the removal continue. Code 12 maps to one HRESULT, 22
                    // and 34 to another, and all other codes to a general failure, each passed to
                    // ThrowHResult.
                    if (error != 0 && error != 80)
                    {
                        if (error == 12)
                        {
                            ThrowHResult(-2147024882);
                        }
                        else if (error == 22 || error == 34)
                        {
                            ThrowHResult(-2147024809);
                        }
                        else
                        {
                            ThrowHResult(-2147467259);
                        }
                    }
                    distance = (uint)((*(int*)((nint)pThis + 8) - nIndex) * 4);
                    remainCount = distance - 4;
                    p1 = nIndex * 4 + *(int*)((nint)pThis + 4);
                    p2 = (void*)(p1 + 4);
                    error = memmove_s((void*)p1, distance, p2, remainCount);
                    if (error != 0 && error != 80)
                    {
                        if (error == 12)
                        {
                            ThrowHResult(-2147024882);
                        }
                        else if (error == 22 || error == 34)
                        {
                            ThrowHResult(-2147024809);
                        }
                        else
                        {
                            ThrowHResult(-2147467259);
                        }
                    }
                }
                // If shrinking fails and more than one entry was present, the old and larger block
                // is kept, which still holds every surviving entry. When count was 1, the result
                // is stored even if null, so the array becomes empty.
                keys = (_GUID*)_recalloc(*(int*)pThis, (uint)(*(int*)((nint)pThis + 8) - 1), 16);
                if (keys != null || *(int*)((nint)pThis + 8) == 1)
                {
                    *(int*)pThis = (int)keys;
                }
                values = (tagSValvaRenFullMappingEntry**)_recalloc(*(int*)((nint)pThis + 4),
                    (uint)(*(int*)((nint)pThis + 8) - 1), 4);
                if (values != null || *(int*)((nint)pThis + 8) == 1)
                {
                    *(int*)((nint)pThis + 4) = (int)values;
                }
                *(int*)((nint)pThis + 8) = *(int*)((nint)pThis + 8) + -1;
                return 1;
            }
        }
        return 0;
    }

    /// <summary>
    /// Same first-match linear search as FindGuidMappingIndex, over the full-mapping key array. It
    /// returns -1 when nothing matches.
    /// </summary>
    internal static unsafe int FindFullMappingIndex(ATL.FullMappingList* pThis, _GUID* key)
    {
        int index = 0;
        if (0 < *(int*)((nint)pThis + 8))
        {
            int offset = 0;
            do
            {
                int result;
                if (IsEqualGUID(offset + *(int*)pThis, key) == 0)
                {
                    result = 0;
                }
                else
                {
                    result = 1;
                }
                if ((byte)result != 0)
                {
                    return index;
                }
                index = index + 1;
                offset = offset + 16;
            } while (index < *(int*)((nint)pThis + 8));
        }
        return -1;
    }

    internal static unsafe void NoOpGuidArgs(void* context, _GUID* key)
    {
    }

    internal static unsafe void NoOpCommandArgs(void* context, tag_SValvarenCommandDescriptionObject** command)
    {
    }

    internal static unsafe void NoOpGuidArgsB(void* context, _GUID* key)
    {
    }

    internal static unsafe void NoOpMappingArgs(void* context, tagSValvaRenFullMappingEntry** entry)
    {
    }

    internal static unsafe void DisposeMessageSupportG(MessageSupportG* pThis)
    {
        DestroyMessageSupport((CRenterixMessageSupport*)pThis);
    }

    internal static unsafe char* GetEmptyStringG()
    {
        return null;
    }

    internal static unsafe void ReleaseSiteEventsA(SiteEventsA* events)
    {
    }

    internal static unsafe void SetSiteHostG(SiteHostG* host, void* ipHost)
    {
        *(int*)((nint)host + 8) = (int)ipHost;
        *(int*)((nint)host + 12) = (int)ipHost;
    }

    internal static unsafe void ReleaseSiteEventsB(SiteEventsB* events)
    {
    }

    internal static unsafe int QuerySiteEventsInterface(void* pv, _GUID* riid, void** ppv)
    {
        int hr;
        if (pv == null)
        {
            hr = QuerySiteEventsInterfaceCore(null, riid, ppv);
        }
        else if (ppv == null)
        {
            hr = -2147467261;
        }
        else
        {
            *(int*)ppv = 0;
            hr = -2147221232;
        }
        return hr;
    }

    internal static unsafe void ReleaseDPRootEvents(CValvaRenStudyToolToolbarController.CDPRootEvents* pThis)
    {
        DestroySiteEventsA((SiteEventsA*)pThis);
    }

    internal static unsafe void ReleaseActiveStudyContextEvents(CValvaRenStudyToolToolbarController.CActiveStudyContextEvents* pThis)
    {
        DestroySiteEventsA((SiteEventsA*)pThis);
    }

    internal static unsafe void ReleaseActiveDPEvents(CValvaRenStudyToolToolbarController.CActiveDPEvents* pThis)
    {
        DestroySiteEventsA((SiteEventsA*)pThis);
    }

    internal static unsafe void ReleaseActiveStageEvents2(CValvaRenStudyToolToolbarController.CActiveStageEvents* pThis)
    {
        DestroySiteEventsA((SiteEventsA*)pThis);
    }

    internal static unsafe void ReleaseStudyInformationEvents(CValvaRenStudyToolToolbarController.CStudyInformationEvents* pThis)
    {
        DestroySiteEventsB((SiteEventsB*)pThis);
    }

    internal static unsafe void ClearSiteHostG2(SiteHostG* host)
    {
    }

    internal static unsafe void DisposeMessageSupportH(MessageSupportH* pThis)
    {
        DestroyMessageSupport((CRenterixMessageSupport*)pThis);
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool CompareGuidBytes(CValvaRenToolAreaToolbarController.StGUIDCompare* comparer, _GUID* first, _GUID* second)
    {
        // Returns true only when the first GUID is byte-wise lexicographically less than the
        // second. The bytes are compared in order from offset 0 and the first differing byte
        // decides. For example, 01 02… against 01 05… returns true at the second byte.
        byte firstByte = *(byte*)first;
        byte secondByte = *(byte*)second;
        uint remaining = 16;
        _GUID* current = second;
        if (firstByte >= secondByte)
        {
            // distance lets one cursor walk both GUIDs: advancing current along second also
            // advances distance + current along first.
            nint distance = (nint)first - (nint)second;
            do
            {
                // A larger byte in first means not-less. remaining reaching 1 with the bytes still
                // equal means all 16 bytes matched, so equal GUIDs also return false.
                if (firstByte > secondByte || remaining == 1)
                {
                    return false;
                }
                remaining = remaining - 1;
                current = (_GUID*)((nint)current + 1);
                firstByte = *(byte*)(distance + (nint)current);
                secondByte = *(byte*)current;
            } while (firstByte >= secondByte);
        }
        return true;
    }

    internal static void InitToolAreaIid()
    {
        ToolAreaIid = IID_IValvaRenToolAreaToolbarController;
    }

    internal static unsafe void DisposeMessageSupportI(MessageSupportI* pThis)
    {
        DestroyMessageSupport((CRenterixMessageSupport*)pThis);
    }

    internal static unsafe char* GetEmptyStringH()
    {
        return null;
    }

    internal static unsafe void SetSiteHostH(SiteHostH* host, void* ipHost)
    {
        *(int*)((nint)host + 8) = (int)ipHost;
        *(int*)((nint)host + 12) = (int)ipHost;
    }

    internal static unsafe void ReleaseSiteHostH(SiteHostH* host)
    {
    }

    internal static unsafe int QuerySiteHostInterfaceH(void* pv, _GUID* riid, void** ppv)
    {
        int hr;
        if (pv == null)
        {
            hr = QuerySiteHostInterfaceCoreH(null, riid, ppv);
        }
        else if (ppv == null)
        {
            hr = -2147467261;
        }
        else
        {
            *(int*)ppv = 0;
            hr = -2147221232;
        }
        return hr;
    }

    internal static unsafe char* GetEmptyStringI()
    {
        return null;
    }

    internal static unsafe void SetSiteHostI(SiteHostI* host, void* ipHost)
    {
        *(int*)((nint)host + 8) = (int)ipHost;
        *(int*)((nint)host + 12) = (int)ipHost;
    }

    internal static unsafe void ReleaseSiteHostI(SiteHostI* host)
    {
    }

    /// <summary>
    /// Copies only the first 32-bit word of source into target and returns target.
    /// </summary>
    internal static unsafe std.ValueCopy* CopyValueSource(std.ValueSource* source, std.ValueCopy* target)
    {
        *(int*)target = *(int*)source;
        return target;
    }

    /// <summary>
    /// Same contract as the site queries: pv null delegates to QueryValueInterfaceCore, a null ppv
    /// gets one failure code, and any non-null pv clears *ppv and returns another failure code.
    /// </summary>
    internal static unsafe int QueryValueInterface(void* pv, _GUID* riid, void** ppv)
    {
        int hr;
        if (pv == null)
        {
            hr = QueryValueInterfaceCore(null, riid, ppv);
        }
        else if (ppv == null)
        {
            hr = -2147467261;
        }
        else
        {
            *(int*)ppv = 0;
            hr = -2147221232;
        }
        return hr;
    }

    /// <summary>
    /// Deletes the node pointer held at offset 0. The field keeps its old value afterwards.
    /// </summary>
    internal static unsafe void ReleaseNodeHolder(std.NodeHolder* pThis)
    {
        delete(*(int*)pThis);
    }

    internal static unsafe void ClearSiteHostH2(SiteHostH* host)
    {
    }

    internal static unsafe void ClearSiteHostI2(SiteHostI* host)
    {
    }

    /// <summary>
    /// Equality compares only the first 32-bit word of each key, not the full 16 bytes.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool EqualGuidKeys(std.GuidKey* pThis, std.GuidKey* _Right)
    {
        return *(int*)pThis == *(int*)_Right;
    }

    internal static unsafe void DeallocateNode(std.ListNodeAllocator* pThis, std.ListNode* _Pnode)
    {
        delete(_Pnode);
    }

    /// <summary>
    /// Head and size are zeroed before AllocateListHead runs, so both fields hold defined values
    /// during that call. The returned head node is then stored at +0. The allocator argument is not
    /// used.
    /// </summary>
    internal static unsafe std.NodeList* InitListHead(std.NodeList* pThis, std.NodeListAllocator* _Al)
    {
        *(int*)pThis = 0;
        *(int*)((nint)pThis + 4) = 0;
        *(int*)pThis = (int)AllocateListHead((std.ListNodeAllocator*)pThis);
        return pThis;
    }

    /// <summary>
    /// Stores the node pointer as the iterator's only state. _Plist is accepted but not recorded.
    /// </summary>
    internal static unsafe std.ListIterator* InitIteratorFromNode(std.ListIterator* pThis, std.ListNode* _Pnode, std.NodeListBase* _Plist)
    {
        *(int*)pThis = (int)_Pnode;
        return pThis;
    }
}
