internal unsafe partial class Module1
{
    /// <summary>
    /// Passes the object straight to gkg; this overload holds no other teardown steps.
    /// </summary>
    internal static void Destroy(ATL.tw* o)
    {
        gkg(o);
    }

    internal static void Destroy(ATL.tx* o)
    {
        gki(o);
    }

    /// <summary>
    /// Empty: placement deletion of this item type has nothing to undo, so a failed in-place
    /// construction leaves nothing to release.
    /// </summary>
    internal static void PlacementDelete(void* memory, tagSBookmarkLoadSavedItem* item)
    {
    }

    internal static void PlacementDelete(void* memory, cy* item)
    {
    }

    /// <summary>
    /// Adds two ints, routing a positive overflow to ffi instead of letting it wrap.
    /// </summary>
    internal static int SafeAdd(int tLeft, int tRight)
    {
        int result = 0;
        // A left operand of zero or less needs no headroom check. A positive one needs
        // int.MaxValue - tLeft >= tRight. For example, tLeft 2147483640 and tRight 10 leave
        // headroom 7, which is less than 10, so the error branch runs.
        if (tLeft <= 0 || int.MaxValue - tLeft >= tRight)
        {
            result = tLeft + tRight;
        }
        else
        {
            // E_ARITHMETIC_OVERFLOW
            ffi(-2147024362);
        }
        // On the error branch the result still holds its initial 0 if ffi returns.
        return result;
    }

    /// <summary>
    /// Counts UTF-16 units up to the terminator and passes that length to gnp. A null source gives
    /// length 0, so gnp receives a null pointer with a zero count.
    /// </summary>
    internal static ATL.oc* AssignString(ATL.oc* o, char* pszSrc)
    {
        int length = 0;
        if (pszSrc != null)
        {
            while (pszSrc[length] != '\0')
            {
                length++;
            }
        }
        gnp(o, pszSrc, length);
        return o;
    }

    internal static ATL.lx* AssignString(ATL.lx* o, char* pszSrc)
    {
        int length = 0;
        if (pszSrc != null)
        {
            while (pszSrc[length] != '\0')
            {
                length++;
            }
        }
        // This wrapper type is handled through the same gnp routine by reinterpreting it as
        // ATL.oc.
        gnp((ATL.oc*)o, pszSrc, length);
        return o;
    }

    internal static ATL.lx* AppendString(ATL.lx* o, ATL.lx* strSrc)
    {
        gnu((ATL.oc*)o, (ATL.oc*)strSrc);
        return o;
    }

    /// <summary>
    /// Builds a _bstr_t whose data block is 12 bytes: the wide string pointer at offset 0, a
    /// cleared field at offset 4 and a field set to 1 at offset 8.
    /// </summary>
    internal static _bstr_t* ConstructBstr(_bstr_t* o, char* s)
    {
        _bstr_t.Data_t* data = (_bstr_t.Data_t*)@new(12u);
        bool constructed = false;
        try
        {
            if (data != null)
            {
                *(int*)((nint)data + 4) = 0;
                *(int*)((nint)data + 8) = 1;
                // A null source yields a null wide pointer here. That case is not treated as an
                // error, which is why the check below also requires s to be non-null.
                char* wide = SysAllocString(s);
                *(char**)data = wide;
                if (wide == null && s != null)
                {
                    // E_OUTOFMEMORY
                    _com_issue_error(-2147024882);
                }
            }
            // The flag is set only after every step that can raise an error. The finally block
            // therefore frees the 12-byte block exactly when _com_issue_error leaves early.
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)data);
            }
        }
        *(_bstr_t.Data_t**)o = data;
        // Allocation failure is reported only after the null data pointer has been stored into the
        // object, so the object never holds a stale value.
        if (data == null)
        {
            _com_issue_error(-2147024882);
        }
        return o;
    }

    /// <summary>
    /// Returns 0 without calling gcj when gnz finds no instance for the id. Otherwise it returns
    /// whatever gcj returns.
    /// </summary>
    internal static int LoadString(ATL.lx* o, uint nID)
    {
        HINSTANCE__* instance = gnz(nID, 0);
        if (instance == null)
        {
            return 0;
        }
        return gcj(o, instance, nID);
    }

    internal static bool CheckImplicitLoad(ATL.lx* o, void* pv)
    {
        bool loaded = false;
        // Follows the Win32 integer-resource convention: a non-null pointer whose bits above the
        // low 16 are all clear is a resource id, not a string address. For example, pv 0x0065
        // gives id 101.
        if (pv != null && ((nint)pv & ~0xFFFF) == 0)
        {
            uint id = (ushort)(nint)pv;
            HINSTANCE__* instance = gnz(id, 0);
            if (instance != null)
            {
                gcj(o, instance, id);
            }
            // Returns true whenever pv was an id, even if no instance was found and nothing was
            // loaded. Callers then know not to read pv as a string.
            loaded = true;
        }
        return loaded;
    }

    internal static ATL.oc* AppendString(ATL.oc* o, char* pszSrc)
    {
        int length = 0;
        if (pszSrc != null)
        {
            while (pszSrc[length] != '\0')
            {
                length++;
            }
        }
        // Same counting as AssignString, but hands the length to goc to append rather than to gnp.
        goc(o, pszSrc, length);
        return o;
    }

    internal static ATL.lx* AppendString(ATL.lx* o, char* pszSrc)
    {
        int length = 0;
        if (pszSrc != null)
        {
            while (pszSrc[length] != '\0')
            {
                length++;
            }
        }
        goc((ATL.oc*)o, pszSrc, length);
        return o;
    }

    internal static char* GetString(ATL.oc* o)
    {
        // The character pointer is the object's first field.
        return *(char**)o;
    }

    internal static void CheckError(int hr)
    {
        // A negative HRESULT is a failure code, so only those reach _com_issue_error. Success
        // codes, including positive ones, pass silently.
        if (hr < 0)
        {
            _com_issue_error(hr);
        }
    }

    internal static void Destroy(ur* o)
    {
        gcn((CRenterixMessageSupport*)o);
    }

    internal static bool HasAnnotationChange(tagStudyPresentationInfo* rSPI)
    {
        // The BSTR at offset 52 counts as present only when its length is non-zero. Which type
        // values count as a change depends on this.
        bool hasText = SysStringLen(*(char**)((nint)rSPI + 52)) != 0u;
        int annotationType = *(int*)((nint)rSPI + 64);
        if (!hasText)
        {
            // With no text, only annotation type 1 counts. With text, types 4, 7 and 10 count.
            return annotationType == 1;
        }
        return annotationType == 4 || annotationType == 7 || annotationType == 10;
    }

    internal static bool HasStyleChange(tagStudyPresentationInfo* rSPI)
    {
        // Mirrors HasAnnotationChange, but reads the style type at offset 68.
        bool hasText = SysStringLen(*(char**)((nint)rSPI + 52)) != 0u;
        int styleType = *(int*)((nint)rSPI + 68);
        if (!hasText)
        {
            // With no text, only style type 2 counts. With text, types 5, 8 and 11 count.
            return styleType == 2;
        }
        return styleType == 5 || styleType == 8 || styleType == 11;
    }

    internal static bool HasChange(tagStudyPresentationInfo* rSPI)
    {
        return HasAnnotationChange(rSPI) || HasStyleChange(rSPI);
    }

    /// <summary>
    /// Walks a singly linked list through the next pointer at offset 88 until null, merging each
    /// node's stored status from offset 40 into one result.
    /// </summary>
    internal static int GetChangeStatus(tagStudyPresentationInfo* rSPInfo, eSpChangeStatus* oChangeStatus)
    {
        eSpChangeStatus status = eSpChangeStatus.eSpNoChange;
        // An empty list (null head) leaves the result at eSpNoChange.
        for (tagStudyPresentationInfo* info = rSPInfo; info != null; info = *(tagStudyPresentationInfo**)((nint)info + 88))
        {
            eSpChangeStatus itemStatus = (eSpChangeStatus)(*(int*)((nint)info + 40));
            switch (itemStatus)
            {
                case eSpChangeStatus.eSpAnnotationChanged:
                    // Merging is order-independent. For example, an annotation node followed by a
                    // style node, or the reverse, both end at eSpAnnotationAndStyleChanged. Nodes
                    // with any other status leave the result untouched.
                    if (status == eSpChangeStatus.eSpNoChange || status == eSpChangeStatus.eSpChangeUndefined)
                    {
                        status = eSpChangeStatus.eSpAnnotationChanged;
                    }
                    else if (status == eSpChangeStatus.eSpStyleChanged)
                    {
                        status = eSpChangeStatus.eSpAnnotationAndStyleChanged;
                    }
                    break;
                case eSpChangeStatus.eSpStyleChanged:
                    if (status == eSpChangeStatus.eSpNoChange || status == eSpChangeStatus.eSpChangeUndefined)
                    {
                        status = eSpChangeStatus.eSpStyleChanged;
                    }
                    else if (status == eSpChangeStatus.eSpAnnotationChanged)
                    {
                        status = eSpChangeStatus.eSpAnnotationAndStyleChanged;
                    }
                    break;
                // Once the combined state is reached, no later node can lower it.
                case eSpChangeStatus.eSpAnnotationAndStyleChanged:
                    status = eSpChangeStatus.eSpAnnotationAndStyleChanged;
                    break;
            }
        }
        *oChangeStatus = status;
        // Always reports success. The answer is only in *oChangeStatus.
        return 0;
    }

    /// <summary>
    /// Ignores each node's stored status and infers change from the type fields instead. Any
    /// annotation type (offset 64) or style type (offset 68) other than 32767 counts as a change.
    /// </summary>
    internal static int GetTypeChangeStatus(tagStudyPresentationInfo* rSPInfo, eSpChangeStatus* oChangeStatus)
    {
        eSpChangeStatus status = eSpChangeStatus.eSpNoChange;
        for (tagStudyPresentationInfo* info = rSPInfo; info != null; info = *(tagStudyPresentationInfo**)((nint)info + 88))
        {
            // Annotation is checked before style on the same node. A single node with both fields
            // set goes from annotation to combined within one pass.
            if (*(int*)((nint)info + 64) != 32767)
            {
                if (status == eSpChangeStatus.eSpNoChange || status == eSpChangeStatus.eSpChangeUndefined)
                {
                    status = eSpChangeStatus.eSpAnnotationChanged;
                }
                else if (status == eSpChangeStatus.eSpStyleChanged)
                {
                    status = eSpChangeStatus.eSpAnnotationAndStyleChanged;
                }
            }
            if (*(int*)((nint)info + 68) != 32767)
            {
                if (status == eSpChangeStatus.eSpNoChange || status == eSpChangeStatus.eSpChangeUndefined)
                {
                    status = eSpChangeStatus.eSpStyleChanged;
                }
                else if (status == eSpChangeStatus.eSpAnnotationChanged)
                {
                    status = eSpChangeStatus.eSpAnnotationAndStyleChanged;
                }
            }
        }
        *oChangeStatus = status;
        return 0;
    }

    /// <summary>
    /// Keeps the largest annotation type by numeric enum order across the list, skipping entries
    /// equal to 32767.
    /// </summary>
    internal static int GetHighestAnnotationType(tagStudyPresentationInfo* rSPInfo, AnnotationTypeEnum* oAnnotationType)
    {
        // The result starts at the enum default (0). An empty list, or one where every entry is
        // skipped, reports 0, and negative values can never win.
        AnnotationTypeEnum highest = default(AnnotationTypeEnum);
        for (tagStudyPresentationInfo* info = rSPInfo; info != null; info = *(tagStudyPresentationInfo**)((nint)info + 88))
        {
            int value = *(int*)((nint)info + 64);
            if (value != 32767)
            {
                AnnotationTypeEnum type = (AnnotationTypeEnum)value;
                if (type > highest)
                {
                    highest = type;
                }
            }
        }
        *oAnnotationType = highest;
        return 0;
    }

    /// <summary>
    /// Same scan as GetHighestAnnotationType, applied to the style type at offset 68.
    /// </summary>
    internal static int GetHighestStyleType(tagStudyPresentationInfo* rSPInfo, StyleTypeEnum* oStyleType)
    {
        StyleTypeEnum highest = default(StyleTypeEnum);
        for (tagStudyPresentationInfo* info = rSPInfo; info != null; info = *(tagStudyPresentationInfo**)((nint)info + 88))
        {
            int value = *(int*)((nint)info + 68);
            if (value != 32767)
            {
                StyleTypeEnum type = (StyleTypeEnum)value;
                if (type > highest)
                {
                    highest = type;
                }
            }
        }
        *oStyleType = highest;
        return 0;
    }

    /// <summary>
    /// Returns 0 when there is no controller object. Otherwise it forwards the pressed item to gpp
    /// and returns 1.
    /// </summary>
    internal static int ProcessDialogItem(tagEGeneralDlgItem iePressedDlgItem, int* opEndDialog, void* ipUnknownObject)
    {
        if (ipUnknownObject == null)
        {
            return 0;
        }
        gpp((CValvaRenLoadStudyPresentationDialogController*)ipUnknownObject, iePressedDlgItem);
        return 1;
    }

    internal static char* GetStudyPresentationDescription()
    {
        return null;
    }

    /// <summary>
    /// Stores the same host pointer in both slots at offsets 8 and 12.
    /// </summary>
    internal static void SetHost(ux* o, void* ipHost)
    {
        *(void**)((nint)o + 8) = ipHost;
        *(void**)((nint)o + 12) = ipHost;
    }

    internal static void FinalRelease(ux* o)
    {
    }

    /// <summary>
    /// Appends to a growable array laid out as an items pointer at offset 0, a count at offset 4
    /// and a capacity at offset 8, with 48-byte elements. Returns 1 on success and 0 when growth
    /// fails.
    /// </summary>
    internal static int Add(ATL.ut* o, tagSStudyPresentLoadSavedItem* t)
    {
        int size = *(int*)((nint)o + 4);
        int allocSize = *(int*)((nint)o + 8);
        if (size == allocSize)
        {
            tagSStudyPresentLoadSavedItem* items = *(tagSStudyPresentLoadSavedItem**)o;
            // Growing may move the buffer through _recalloc, so a source item that lives inside
            // the current buffer is refused before reallocation.
            if ((nuint)t >= (nuint)items && (nuint)t < (nuint)((nint)items + allocSize * 48))
            {
                // E_FAIL
                ffi(-2147467259);
            }
            int newAllocSize;
            // Capacity grows from 0 to 1, then doubles. For example, a full array of 4 grows to 8.
            if (allocSize == 0)
            {
                newAllocSize = 1;
            }
            else
            {
                newAllocSize = size * 2;
                // The bound keeps newAllocSize * 48 within int range: 44739242 * 48 = 2147483616.
                // Larger requests, or a doubling that wrapped negative, return 0 and leave the
                // array unchanged.
                if (newAllocSize < 0 || (uint)newAllocSize > 44739242u)
                {
                    return 0;
                }
            }
            tagSStudyPresentLoadSavedItem* newItems = (tagSStudyPresentLoadSavedItem*)_recalloc((void*)items, (uint)newAllocSize, 48u);
            if (newItems == null)
            {
                return 0;
            }
            *(int*)((nint)o + 8) = newAllocSize;
            *(tagSStudyPresentLoadSavedItem**)o = newItems;
        }

        // The count is read again after possible growth. The slot at index count is raw memory and
        // is filled in place by gpm.
        int index = *(int*)((nint)o + 4);
        tagSStudyPresentLoadSavedItem* element = (tagSStudyPresentLoadSavedItem*)(*(nint*)o + index * 48);
        bool constructed = false;
        try
        {
            if (element != null)
            {
                gpm(element, t);
            }
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                // Only reached if gpm did not complete. The count is not incremented on that path.
                PlacementDelete((void*)element, element);
            }
        }
        *(int*)((nint)o + 4) = *(int*)((nint)o + 4) + 1;
        return 1;
    }

    /// <summary>
    /// Destroys each element with gpn before freeing the buffer. On an array that was never
    /// allocated, only the count and capacity are reset.
    /// </summary>
    internal static void RemoveAll(ATL.ut* o)
    {
        if (*(void**)o != null)
        {
            for (int i = 0; i < *(int*)((nint)o + 4); i++)
            {
                gpn((tagSStudyPresentLoadSavedItem*)(*(nint*)o + i * 48));
            }
            free(*(void**)o);
            *(void**)o = null;
        }
        *(int*)((nint)o + 4) = 0;
        *(int*)((nint)o + 8) = 0;
    }

    /// <summary>
    /// Follows the COM class-factory rule. A non-null outer object (pv) means aggregation was
    /// requested, which is refused. Only the non-aggregated path reaches gqx.
    /// </summary>
    internal static int CreateStudyPresentationInstance(void* pv, _GUID* riid, void** ppv)
    {
        int hr;
        if (pv == null)
        {
            hr = gqx(null, riid, ppv);
        }
        else if (ppv == null)
        {
            // E_POINTER
            hr = -2147467261;
        }
        else
        {
            *ppv = null;
            // CLASS_E_NOAGGREGATION
            hr = -2147221232;
        }
        return hr;
    }

    internal static ATL.uu* InitializeEmpty(ATL.uu* o)
    {
        *(void**)o = null;
        return o;
    }

    internal static void Destroy(ux* o)
    {
    }

    internal static void Destroy(ATL.ut* o)
    {
        // Teardown is just RemoveAll, which releases elements and buffer and leaves zero counts.
        RemoveAll(o);
    }

    internal static void PlacementDelete(void* memory, tagSStudyPresentLoadSavedItem* item)
    {
    }

    internal static ATL.vf* InitializeEmpty(ATL.vf* o)
    {
        *(void**)o = null;
        return o;
    }

    internal static ATL.ok* InitializeEmpty(ATL.ok* o)
    {
        *(void**)o = null;
        return o;
    }

    /// <summary>
    /// The object keeps an inline buffer starting at offset 4. Memory is freed only when the
    /// pointer has moved to the heap, never when it still points at that inline buffer.
    /// </summary>
    internal static void Destroy(ATL.vh* o)
    {
        char* buffer = *(char**)o;
        if ((nint)buffer != (nint)o + 4)
        {
            free((void*)buffer);
        }
    }

    /// <summary>
    /// Makes *ppBuff hold room for nLength UTF-16 units, switching between the caller's fixed
    /// buffer and heap memory as needed.
    /// </summary>
    internal static void AllocateConversionBuffer(char** ppBuff, int nLength, char* pszFixedBuffer, int nFixedBufferLength)
    {
        // E_INVALIDARG
        if (ppBuff == null)
        {
            ffi(-2147024809);
        }
        if (nLength < 0)
        {
            ffi(-2147024809);
        }
        if (pszFixedBuffer == null)
        {
            ffi(-2147024809);
        }
        char* current = *ppBuff;
        // From a heap buffer: a larger need reallocates it, and a need that fits frees it and goes
        // back to the fixed buffer. From the fixed buffer: a larger need allocates with calloc,
        // otherwise the fixed buffer stays. For example, with fixed length 128, a need of 200 from
        // the fixed buffer calls calloc(200, 2).
        if (current != pszFixedBuffer)
        {
            if (nLength > nFixedBufferLength)
            {
                char* reallocated = (char*)_recalloc((void*)current, (uint)nLength, 2u);
                if (reallocated == null)
                {
                    // E_OUTOFMEMORY
                    ffi(-2147024882);
                }
                *ppBuff = reallocated;
            }
            else
            {
                free((void*)current);
                *ppBuff = pszFixedBuffer;
            }
        }
        else if (nLength > nFixedBufferLength)
        {
            *ppBuff = (char*)calloc((uint)nLength, 2u);
        }
        else
        {
            *ppBuff = pszFixedBuffer;
        }
        // Catches a failed calloc, which, unlike the _recalloc path, has no check of its own.
        if (*ppBuff == null)
        {
            ffi(-2147024882);
        }
    }

    /// <summary>
    /// Copies a null-terminated wide string into the object's storage, using the 128-unit inline
    /// buffer at offset 4 when it fits. A null source just stores a null pointer.
    /// </summary>
    internal static void InitializeConversion(ATL.vh* o, char* psz)
    {
        if (psz == null)
        {
            *(char**)o = null;
            return;
        }
        int length = 0;
        while (psz[length] != '\0')
        {
            length++;
        }
        // The length includes the terminator. For example, "abc" gives 4 units and a copy of 8
        // bytes.
        length++;
        AllocateConversionBuffer((char**)o, length, (char*)((nint)o + 4), 128);
        uint byteCount = (uint)(length * 2);
        int error = memcpy_s(*(void**)o, byteCount, (void*)psz, byteCount);
        // Besides 0, a memcpy_s result of 80 is also accepted as success.
        if (error != 0 && error != 80)
        {
            // ENOMEM maps to E_OUTOFMEMORY, EINVAL and ERANGE to E_INVALIDARG, all else to E_FAIL
            if (error == 12)
            {
                ffi(-2147024882);
            }
            if (error == 12 || error == 22 || error == 34)
            {
                ffi(-2147024809);
            }
            ffi(-2147467259);
        }
    }

    internal static int Initialize(CValvaRenPrintTool* o)
    {
        return 0;
    }

    internal static void Activate(CValvaRenPrintTool* o)
    {
    }

    internal static void Deactivate(CValvaRenPrintTool* o)
    {
    }

    /// <summary>
    /// Two images match when the int at offset 0 is equal and the 150 bytes that follow are equal,
    /// compared byte by byte and stopping at the first difference.
    /// </summary>
    internal static bool IsSameImage(CValvaRenPrintTool.CViewportImage* o, CValvaRenPrintTool.CViewportImage* t)
    {
        if (*(int*)o != *(int*)t)
        {
            return false;
        }
        byte* left = (byte*)o + 4;
        byte* right = (byte*)t + 4;
        for (int i = 0; i < 150; i++)
        {
            if (left[i] != right[i])
            {
                return false;
            }
        }
        return true;
    }

    internal static void Destroy(vv* o)
    {
        gyv((ATL.vy*)o);
    }

    internal static int GetOptions(CValvaRenPrintTool* o)
    {
        return 0;
    }

    internal static int GetCapabilities(CValvaRenPrintTool* o)
    {
        return 0;
    }

    /// <summary>
    /// Reports no property pages: a zero count and a null array. The return value is 1.
    /// </summary>
    internal static int GetPropertyPages(CValvaRenPrintTool* o, int* opnCount, _GUID** oppstPropertyPagesGUIDArray)
    {
        *opnCount = 0;
        *oppstPropertyPagesGUIDArray = null;
        return 1;
    }

    internal static void Destroy(CValvaRenPrintTool.CModifiedImage* o)
    {
        gsq((CValvaRenPrintTool.CViewportImage*)o);
    }

    internal static char* GetPrintToolDescription()
    {
        return null;
    }

    internal static void FinalRelease(vw* o)
    {
    }

    internal static int FinalConstruct(vw* o)
    {
        return 0;
    }

    /// <summary>
    /// Tears down members in order: offsets 48, 44 and 52 are passed to their routines, with the
    /// value at offset 40 supplied alongside. The cursor handle at offset 60 is then released with
    /// DestroyCursor.
    /// </summary>
    internal static void Destroy(vw* o)
    {
        ezh((ATL.dy*)((nint)o + 48), 0);
        euv((ATL.cq*)((nint)o + 44), *(int*)((nint)o + 40));
        ewy((ATL.ea*)((nint)o + 52), (ATL.ej*)((nint)o + 40));
        DestroyCursor(*(void**)((nint)o + 60));
    }

    internal static void Destroy(std.wb* o)
    {
        Tidy(o);
    }

    internal static void Destroy(std.ws* o)
    {
        Tidy(o);
    }

    /// <summary>
    /// Appends an int to a vector laid out as first, last and end pointers at offsets 0, 4 and 8.
    /// </summary>
    internal static void PushBack(std.ws* o, int* _Val)
    {
        int* first = *(int**)o;
        int* last = *(int**)((nint)o + 4);
        // When _Val points into the vector itself, its index is saved before gxz may grow storage.
        // The value is then reread through the index from the current buffer, so a moved buffer
        // does not leave _Val dangling.
        if (_Val >= first && _Val < last)
        {
            nint index = (nint)(_Val - first);
            if (last == *(int**)((nint)o + 8))
            {
                gxz(o, 1u);
            }
            int* target = *(int**)((nint)o + 4);
            if (target != null)
            {
                *target = (*(int**)o)[index];
            }
        }
        else
        {
            if (last == *(int**)((nint)o + 8))
            {
                gxz(o, 1u);
            }
            int* target = *(int**)((nint)o + 4);
            if (target != null)
            {
                *target = *_Val;
            }
        }
        *(int**)((nint)o + 4) += 1;
    }

    /// <summary>
    /// Int elements need no destructors, so clearing only moves the last pointer back to first.
    /// Capacity is kept.
    /// </summary>
    internal static void Clear(std.ws* o)
    {
        ijy((std._Container_base0*)o);
        *(int**)((nint)o + 4) = *(int**)o;
    }

    internal static void Destroy(std.wa* o)
    {
        Tidy(o);
    }

    internal static ATL.vx* InitializeEmpty(ATL.vx* o)
    {
        *(void**)o = null;
        return o;
    }

    internal static int CreatePrintToolInstance(void* pv, _GUID* riid, void** ppv)
    {
        int hr;
        if (pv == null)
        {
            hr = gyg(null, riid, ppv);
        }
        else if (ppv == null)
        {
            // E_POINTER
            hr = -2147467261;
        }
        else
        {
            *ppv = null;
            // CLASS_E_NOAGGREGATION
            hr = -2147221232;
        }
        return hr;
    }

    internal static void Destroy(util.wx* o)
    {
        gyf(o);
    }

    internal static void DestroyRange(std.wb* o, ValvaRenImgIdentiyByFileUidTag* _First, ValvaRenImgIdentiyByFileUidTag* _Last)
    {
    }

    /// <summary>
    /// Releases the storage and nulls all three pointers, leaving an empty vector that can be
    /// reused. Elements are not destroyed individually, since DestroyRange for this type does
    /// nothing.
    /// </summary>
    internal static void Tidy(std.wb* o)
    {
        if (*(void**)o != null)
        {
            ijy((std._Container_base0*)o);
            delete(*(void**)o);
            *(void**)o = null;
            *(void**)((nint)o + 4) = null;
            *(void**)((nint)o + 8) = null;
        }
    }

    internal static void Tidy(std.ws* o)
    {
        if (*(void**)o != null)
        {
            ijy((std._Container_base0*)o);
            delete(*(void**)o);
            *(void**)o = null;
            *(void**)((nint)o + 4) = null;
            *(void**)((nint)o + 8) = null;
        }
    }

    internal static void DestroyRange(std.wa* o, CValvaRenPrintTool.CModifiedImage* _First, CValvaRenPrintTool.CModifiedImage* _Last)
    {
        // Elements are 176 bytes apart. Each one is handed to gsq as its CViewportImage part.
        for (CValvaRenPrintTool.CModifiedImage* image = _First; (nint)image != (nint)_Last; image = (CValvaRenPrintTool.CModifiedImage*)((nint)image + 176))
        {
            gsq((CValvaRenPrintTool.CViewportImage*)image);
        }
    }

    /// <summary>
    /// Unlike the other Tidy overloads, this one destroys each element between first and last
    /// before deleting the storage.
    /// </summary>
    internal static void Tidy(std.wa* o)
    {
        if (*(void**)o != null)
        {
            ijy((std._Container_base0*)o);
            DestroyRange(o, *(CValvaRenPrintTool.CModifiedImage**)o, *(CValvaRenPrintTool.CModifiedImage**)((nint)o + 4));
            delete(*(void**)o);
            *(void**)o = null;
            *(void**)((nint)o + 4) = null;
            *(void**)((nint)o + 8) = null;
        }
    }

    internal static std.wy* ConstructIterator(std.wy* o, CValvaRenPrintTool.CModifiedImage* _Parg, std._Container_base0* _Pvector)
    {
        *(CValvaRenPrintTool.CModifiedImage**)o = _Parg;
        return o;
    }

    /// <summary>
    /// Linear search in 176-byte steps using IsSameImage. Returns _Last when no element matches,
    /// including for an empty range.
    /// </summary>
    internal static CValvaRenPrintTool.CModifiedImage* Find(CValvaRenPrintTool.CModifiedImage* _First, CValvaRenPrintTool.CModifiedImage* _Last, CValvaRenPrintTool.CModifiedImage* _Val)
    {
        CValvaRenPrintTool.CModifiedImage* current = _First;
        while ((nint)current != (nint)_Last && !IsSameImage((CValvaRenPrintTool.CViewportImage*)current, (CValvaRenPrintTool.CViewportImage*)_Val))
        {
            current = (CValvaRenPrintTool.CModifiedImage*)((nint)current + 176);
        }
        return current;
    }

    internal static CValvaRenPrintTool.CModifiedImage* Find(CValvaRenPrintTool.CModifiedImage* _First, CValvaRenPrintTool.CModifiedImage* _Last, CValvaRenPrintTool.CModifiedImage* _Val, std.bf category)
    {
        while ((nint)_First != (nint)_Last && !IsSameImage((CValvaRenPrintTool.CViewportImage*)_First, (CValvaRenPrintTool.CViewportImage*)_Val))
        {
            _First = (CValvaRenPrintTool.CModifiedImage*)((nint)_First + 176);
        }
        return _First;
    }

    /// <summary>
    /// Chooses the pivot sample for a sort over 156-byte elements. Ranges of more than 40 elements
    /// take three groups of three samples, then a fourth comparison of the three middles. Smaller
    /// ranges take one group of three.
    /// </summary>
    internal static void Median(ValvaRenImgIdentiyByFileUidTag* _First, ValvaRenImgIdentiyByFileUidTag* _Mid, ValvaRenImgIdentiyByFileUidTag* _Last, CValvaRenPrintTool.CImageIdentityCmp _Pred)
    {
        int count = (int)(((nint)_Last - (nint)_First) / 156);
        if (40 < count)
        {
            // For example, 41 elements give step (41 + 1) / 8 = 5, so samples sit 780 and 1560
            // bytes from first, around mid, and back from last.
            uint step = (uint)((count + 1) / 8);
            int stepBytes = (int)step * 156;
            int twoStepBytes = (int)step * 312;
            gzj(_First, (ValvaRenImgIdentiyByFileUidTag*)((nint)_First + stepBytes), (ValvaRenImgIdentiyByFileUidTag*)((nint)_First + twoStepBytes), _Pred);
            gzj((ValvaRenImgIdentiyByFileUidTag*)((nint)_Mid - stepBytes), _Mid, (ValvaRenImgIdentiyByFileUidTag*)((nint)_Mid + stepBytes), _Pred);
            ValvaRenImgIdentiyByFileUidTag* lastMinusStep = (ValvaRenImgIdentiyByFileUidTag*)((nint)_Last - stepBytes);
            gzj((ValvaRenImgIdentiyByFileUidTag*)((nint)_Last - twoStepBytes), lastMinusStep, _Last, _Pred);
            gzj((ValvaRenImgIdentiyByFileUidTag*)((nint)_First + stepBytes), _Mid, lastMinusStep, _Pred);
        }
        else
        {
            gzj(_First, _Mid, _Last, _Pred);
        }
    }

    /// <summary>
    /// memmove allows overlapping ranges. The result points just past the last copied int. For
    /// example, 3 ints copy 12 bytes and return _Dest + 3.
    /// </summary>
    internal static int* CopyRange(int* _First, int* _Last, int* _Dest, std.xa* unusedIterator, int* unusedPointer, std._Scalar_ptr_iterator_tag category)
    {
        uint byteCount = (uint)(int)((_Last - _First) * 4);
        return (int*)((byte*)memmove((void*)_Dest, (void*)_First, byteCount) + byteCount);
    }

    internal static void Destroy(util.xh* o)
    {
        hac(o);
    }

    /// <summary>
    /// Stores QueryPerformanceFrequency's success flag at offset 0 and the frequency at offset 8.
    /// The start count at offset 16 is taken only when timing is requested and the frequency query
    /// succeeded.
    /// </summary>
    internal static CValvaRenEmElapsedTime* ConstructElapsedTime(CValvaRenEmElapsedTime* o, bool ibBeginTiming)
    {
        int isTimingReliable = QueryPerformanceFrequency((_LARGE_INTEGER*)((nint)o + 8));
        *(int*)o = isTimingReliable;
        if (ibBeginTiming && isTimingReliable != 0)
        {
            QueryPerformanceCounter((_LARGE_INTEGER*)((nint)o + 16));
        }
        return o;
    }

    internal static void Destroy(util.xl* o)
    {
        ham(o);
    }

    internal static void Destroy(ATL.CComVariant* o)
    {
        // VariantClear releases whatever the variant holds.
        VariantClear((tagVARIANT*)o);
    }

    internal static void Destroy(xs* o)
    {
        gcn((CRenterixMessageSupport*)o);
    }

    /// <summary>
    /// Computes the answer once and caches it. After the first call, div stays true and diu is
    /// returned without asking again.
    /// </summary>
    internal static bool IsSessionFeatureAvailable()
    {
        if (!div)
        {
            // hbo is consulted only for a client session where hbn is true. In every other case
            // diu keeps its prior value.
            if (hbm() == tagEValvaRenSalSessionType.eValvaRenSalSessionTypeClient && hbn())
            {
                diu = hbo() || diu;
            }
            div = true;
        }
        return diu;
    }

    internal static void InitializePushedStudiesPageIid()
    {
        dis = IID_IValvaRenPushedStudiesPropertyPage;
    }

    internal static char* GetPushedStudiesDescription()
    {
        return null;
    }

    internal static void SetHost(xv* o, void* ipHost)
    {
        *(void**)((nint)o + 8) = ipHost;
        *(void**)((nint)o + 12) = ipHost;
    }

    internal static void FinalRelease(xv* o)
    {
    }

    /// <summary>
    /// Same aggregation rules as CreateStudyPresentationInstance, creating through hdk instead.
    /// </summary>
    internal static int CreatePushedStudiesInstance(void* pv, _GUID* riid, void** ppv)
    {
        int hr;
        if (pv == null)
        {
            hr = hdk(null, riid, ppv);
        }
        else if (ppv == null)
        {
            // E_POINTER
            hr = -2147467261;
        }
        else
        {
            *ppv = null;
            // CLASS_E_NOAGGREGATION
            hr = -2147221232;
        }
        return hr;
    }

    internal static void Destroy(std.xw* o)
    {
        hdj(o);
    }

    /// <summary>
    /// Same self-reference handling as the int PushBack, for a vector of string pointers grown by
    /// hdi. Only the pointer is copied, not the characters it points to.
    /// </summary>
    internal static void PushBack(std.xw* o, char** _Val)
    {
        char** first = *(char***)o;
        char** last = *(char***)((nint)o + 4);
        if (_Val >= first && _Val < last)
        {
            nint index = (nint)(_Val - first);
            if (last == *(char***)((nint)o + 8))
            {
                hdi(o, 1u);
            }
            char** target = *(char***)((nint)o + 4);
            if (target != null)
            {
                *target = (*(char***)o)[index];
            }
        }
        else
        {
            if (last == *(char***)((nint)o + 8))
            {
                hdi(o, 1u);
            }
            char** target = *(char***)((nint)o + 4);
            if (target != null)
            {
                *target = *_Val;
            }
        }
        *(char***)((nint)o + 4) += 1;
    }

    internal static void Destroy(xv* o)
    {
    }
}
