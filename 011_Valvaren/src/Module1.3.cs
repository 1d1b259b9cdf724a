/*
 * Helpers that work on native objects through fixed byte offsets: COM host-sink setup and
 * aggregation checks, BSTR wrapper assignment, growable 16-byte record arrays, tree-node cleanup,
 * and display-protocol editor option updates. Each offset must match the layout of the structure
 * passed in, because nothing is checked at run time. The editor Update methods read the view type
 * at offset 92 and the flag at offset 96 of the controller. They then query ViewContextHelper for
 * the view GUID at offset 76 and pass the result to a Set option call keyed by the value at offset
 * 64. UpdateSlabThickness ends by calling UpdateProjectionOption, so the projection choice is
 * recomputed whenever the slab choice changes. Several allocators report failure by throwing
 * through _com_issue_error, ThrowHResult or ThrowBadAlloc, while AppendMatchType returns 0 and
 * AssignArray leaves its target empty.
 */
using System;
using Valvaren.Hrs.DomainObjects;

internal unsafe partial class Module1
{
	/// <summary>
	/// Standard COM HRESULT values used as return codes or passed to the throw helpers; the
	/// unchecked casts keep the high-bit values as negative ints.
	/// </summary>
	private const int EOutOfMemory = unchecked((int)0x8007000E);
	private const int EPointer = unchecked((int)0x80004003);
	private const int EFail = unchecked((int)0x80004005);
	private const int EInvalidArg = unchecked((int)0x80070057);
	private const int EUnexpected = unchecked((int)0x8000FFFF);
	private const int ClassENoAggregation = unchecked((int)0x80040110);
	private const uint ExceptionArrayBoundsExceeded = 0xC000008Cu;
	private const int SwHide = 0;

	internal static void ReleaseViewState(ViewState* state)
	{
		// Releases the view's GDI-style resources: bitmap at offset 48, brush at 44 (passed the
		// int at 40), font at 52 (passed the address at 40), and the cursor handle stored at 60.
		byte* raw = (byte*)state;
		ReleaseBitmap((ATL.BitmapHandle*)(raw + 48), 0);
		byte* owner = raw + 40;
		ReleaseBrush((ATL.BrushHandle*)(raw + 44), *(int*)owner);
		ReleaseFont((ATL.FontHandle*)(raw + 52), (ATL.FontOwner*)owner);
		DestroyCursor(*(int*)(raw + 60));
	}

	internal static void ClearSinkState(EventSinkBase* sink)
	{
	}

	/// <summary>
	/// The host pointer is stored twice, at offsets 8 and 12; both slots always hold the same value
	/// after this call.
	/// </summary>
	internal static void InitHostSink(HostSink* sink, void* ipHost)
	{
		*(void**)((byte*)sink + 8) = ipHost;
		*(void**)((byte*)sink + 12) = ipHost;
	}

	internal static void ResetSelectionSink(SelectionSink* sink)
	{
	}

	/// <summary>
	/// Follows the COM class-factory pattern: with no outer object, creation goes to the core
	/// routine, and any non-null outer object is refused with CLASS_E_NOAGGREGATION.
	/// </summary>
	internal static int QueryEventSinkInterface(void* pv, _GUID* riid, void** ppv)
	{
		if (pv == null)
		{
			return QueryEventSinkInterfaceCore(null, riid, ppv);
		}
		// A null out-pointer gets E_POINTER before anything is written; otherwise *ppv is cleared
		// so the caller never sees a stale interface.
		if (ppv == null)
		{
			return EPointer;
		}
		*ppv = null;
		return ClassENoAggregation;
	}

	internal static void ReleaseRootEvents(CValvaRenDicomHeaderViewerTool.CDPRootEvents* events)
	{
		ReleaseEventSink((EventSinkBase*)events);
	}

	internal static void ReleaseStudyContextEvents(CValvaRenDicomHeaderViewerTool.CActiveStudyContextEvents* events)
	{
		ReleaseEventSink((EventSinkBase*)events);
	}

	internal static void ReleaseActiveDpEvents(CValvaRenDicomHeaderViewerTool.CActiveDPEvents* events)
	{
		ReleaseEventSink((EventSinkBase*)events);
	}

	internal static void ReleaseActiveStageEvents(CValvaRenDicomHeaderViewerTool.CActiveStageEvents* events)
	{
		ReleaseEventSink((EventSinkBase*)events);
	}

	internal static void ReleaseSelectionEvents(CValvaRenDicomHeaderViewerTool.CSelectionEvents* events)
	{
		ReleaseSelectionEventSink((SelectionSink*)events);
	}

	internal static void ResetHostSink(HostSink* sink)
	{
	}

	/// <summary>
	/// Sets the wrapped interface pointer to null and returns the same address, so it can be used
	/// inline right after the storage is reserved.
	/// </summary>
	internal static ATL.ComPointerA* ZeroInitAoj(ATL.ComPointerA* pointer)
	{
		*(void**)pointer = null;
		return pointer;
	}

	internal static ATL.ComPointerB* ZeroInitAok(ATL.ComPointerB* pointer)
	{
		*(void**)pointer = null;
		return pointer;
	}

	internal static ATL.ComPointerC* ZeroInitAol(ATL.ComPointerC* pointer)
	{
		*(void**)pointer = null;
		return pointer;
	}

	/// <summary>
	/// Returns a new BSTR copied from the wrapper's wide string with the same byte length, so
	/// embedded zero characters survive; null when the wrapper holds no string.
	/// </summary>
	internal static char* DetachBstr(_bstr_t.Data_t* data)
	{
		uint wideString = *(uint*)data;
		if (wideString != 0u)
		{
			char* copy = SysAllocStringByteLen(*(int*)data, SysStringByteLen(wideString));
			if (copy == null)
			{
				// A failed copy raises E_OUTOFMEMORY instead of returning null, so a null result
				// only ever means the source was empty.
				_com_issue_error(EOutOfMemory);
			}
			return copy;
		}
		return null;
	}

	/// <summary>
	/// Builds the new 12-byte data block from target and source before touching target's old data,
	/// so the concatenation can still read target even when it is also the source.
	/// </summary>
	internal static _bstr_t* AssignBstr(_bstr_t* target, _bstr_t* source)
	{
		_bstr_t.Data_t* memory = (_bstr_t.Data_t*)@new(12u);
		_bstr_t.Data_t* data;
		bool constructed = false;
		try
		{
			data = memory != null ? CreateConcatenatedData(memory, target, source) : null;
			constructed = true;
		}
		finally
		{
			// If construction throws, the raw block is freed here; on success ownership passes to
			// target.
			if (!constructed)
			{
				delete(memory);
			}
		}
		if (data == null)
		{
			_com_issue_error(EOutOfMemory);
		}
		// The previous data is released only after the new block exists, and target is cleared
		// before the new pointer is stored.
		uint previous = *(uint*)target;
		if (previous != 0u)
		{
			ReleaseBstrData(previous);
			*(uint*)target = 0u;
		}
		*(_bstr_t.Data_t**)target = data;
		return target;
	}

	/// <summary>
	/// Creates the data block for a narrow string without reading or releasing whatever target held
	/// before.
	/// </summary>
	internal static _bstr_t* AssignBstrFromString(_bstr_t* target, sbyte* text)
	{
		_bstr_t.Data_t* memory = (_bstr_t.Data_t*)@new(12u);
		_bstr_t.Data_t* data;
		bool constructed = false;
		try
		{
			if (memory != null)
			{
				*(int*)((byte*)memory + 4) = 0;
				*(int*)((byte*)memory + 8) = 1;
				*(char**)memory = ConvertStringToBstr(text);
				data = memory;
			}
			else
			{
				data = null;
			}
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				delete(memory);
			}
		}
		*(_bstr_t.Data_t**)target = data;
		if (data == null)
		{
			_com_issue_error(EOutOfMemory);
		}
		return target;
	}

	/// <summary>
	/// Replaces target with a new block converted from text, unless text is the very pointer
	/// already cached as target's narrow copy.
	/// </summary>
	internal static _bstr_t* ReplaceBstrFromString(_bstr_t* target, sbyte* text)
	{
		if (text != null)
		{
			byte* current = *(byte**)target;
			sbyte* currentText = null;
			if (current != null)
			{
				// The narrow copy is filled on first use from the wide string at offset 0 and kept
				// in the block for later comparisons.
				if (*(sbyte**)(current + 4) == null)
				{
					*(sbyte**)(current + 4) = ConvertBstrToString(*(int*)current);
				}
				currentText = *(sbyte**)(current + 4);
			}
			// This compares pointers, not contents: an equal string at a different address still
			// causes a rebuild.
			if (currentText == text)
			{
				return target;
			}
		}
		// A null text skips the early exit and always rebuilds; the old data is released first, so
		// on allocation failure target ends up null before the error is raised.
		uint previous = *(uint*)target;
		if (previous != 0u)
		{
			ReleaseBstrData(previous);
			*(uint*)target = 0u;
		}
		_bstr_t.Data_t* memory = (_bstr_t.Data_t*)@new(12u);
		_bstr_t.Data_t* data;
		bool constructed = false;
		try
		{
			if (memory != null)
			{
				*(int*)((byte*)memory + 4) = 0;
				*(int*)((byte*)memory + 8) = 1;
				*(char**)memory = ConvertStringToBstr(text);
				data = memory;
			}
			else
			{
				data = null;
			}
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				delete(memory);
			}
		}
		*(_bstr_t.Data_t**)target = data;
		if (data == null)
		{
			_com_issue_error(EOutOfMemory);
		}
		return target;
	}

	internal static void DisposeMessageSupport(EditorMessageSupport* support)
	{
		DisposeMessageSupportCore((TorviLix*)support);
	}

	internal static void ResetAdvancedMammography(CValvaRenAdvancedMammography* mammography)
	{
	}

	/// <summary>
	/// Maps the native GUID layout (4-byte, two 2-byte and eight single-byte fields) onto the
	/// matching System.Guid constructor without copying the struct.
	/// </summary>
	internal static Guid ToSystemGuid(_GUID* guid)
	{
		byte* raw = (byte*)guid;
		return new Guid(*(uint*)raw, *(ushort*)(raw + 4), *(ushort*)(raw + 6),
			raw[8], raw[9], raw[10], raw[11], raw[12], raw[13], raw[14], raw[15]);
	}

	internal static void HideEditorWindow(CValvaRenDisplayProtocolEditorDialogController* controller)
	{
		uint windowHandle = *(uint*)((byte*)controller + 32);
		// The handle at offset 32 is checked with IsWindow, so a zero or already destroyed window
		// is skipped instead of being passed to ShowWindow.
		if (windowHandle != 0u && IsWindow(windowHandle) != 0)
		{
			ShowWindow(*(int*)((byte*)controller + 32), SwHide);
		}
	}

	internal static void ClearGeneralData(tagSDPEGeneralData* data)
	{
		ReleaseStringBuffer((StringBuffer*)((byte*)data + 4));
	}

	internal static void FreeWlInfo(tagSDPEWLInfo* info)
	{
		SysFreeString(*(int*)((byte*)info + 8));
	}

	/// <summary>
	/// Forwards to SetEditorProperties only when an object is given, and returns 0 (S_OK) in both
	/// cases, so a null object is not reported as an error.
	/// </summary>
	internal static int ApplyEditorProperty(void* ipUnknownObject, DPEProperty* arrProperties, uint lSize, _GUID guidMCriteria, tagEDisplayProtocolEditorMCriteriaType ePropType)
	{
		if (ipUnknownObject != null)
		{
			SetEditorProperties((CValvaRenDisplayProtocolEditorDialogController*)ipUnknownObject, arrProperties, lSize, guidMCriteria, ePropType);
		}
		return 0;
	}

	internal static void ClearAppearanceData(tagSDPEAppearanceData* data)
	{
		ReleaseStringBuffer((StringBuffer*)((byte*)data + 20));
	}

	internal static int ApplyEditorCriteria(void* ipUnknownObject, DPEProperty* arrProperties, uint lSize, _GUID guidMCriteria, tagEDisplayProtocolEditorMCriteriaType ePropType)
	{
		if (ipUnknownObject != null)
		{
			SetEditorCriteria((CValvaRenDisplayProtocolEditorDialogController*)ipUnknownObject, arrProperties, lSize, guidMCriteria, ePropType);
		}
		return 0;
	}

	/// <summary>
	/// Copies a 16-byte match-type record: the int at offset 0 directly, and the three string
	/// buffers at 4, 8 and 12 through AssignStringBuffer.
	/// </summary>
	internal static tagSDPFMatchTypeInfo* CopyMatchTypeInfo(tagSDPFMatchTypeInfo* target, tagSDPFMatchTypeInfo* source)
	{
		byte* targetRaw = (byte*)target;
		byte* sourceRaw = (byte*)source;
		*(int*)targetRaw = *(int*)sourceRaw;
		AssignStringBuffer((StringBuffer*)(targetRaw + 4), (StringBuffer*)(sourceRaw + 4));
		AssignStringBuffer((StringBuffer*)(targetRaw + 8), (StringBuffer*)(sourceRaw + 8));
		AssignStringBuffer((StringBuffer*)(targetRaw + 12), (StringBuffer*)(sourceRaw + 12));
		return target;
	}

	internal static int UpdateSlabThickness(CValvaRenDisplayProtocolEditorDialogController* controller)
	{
		byte* raw = (byte*)controller;
		tagE_DPEViewType viewType = *(tagE_DPEViewType*)(raw + 92);
		// Only MPR views, or any view with the flag at offset 96 set, get a slab option; every
		// other case returns S_OK without changes.
		if (viewType != tagE_DPEViewType.eDPEViewTypeMPR && *(int*)(raw + 96) == 0)
		{
			return 0;
		}
		ViewContextHelper helper = new ViewContextHelper(ToSystemGuid((_GUID*)(raw + 76)));
		// The thickness is boxed and read back after the call; it starts at 0, and a negative
		// result leaves the option untouched.
		ValueType slabThickness = 0d;
		helper.TryGetSlabThickness(slabThickness);
		double thickness = (double)slabThickness;
		if (thickness >= 0d)
		{
			tagEDPESlabThicknessOptions option;
			// With the flag set, thickness 1 or less means no slab; otherwise a non-2D view with
			// exactly 0 means no slab. Example: MPR, flag 0, thickness 5 gives Custom; thickness 0
			// gives None.
			if (*(int*)(raw + 96) != 0 && thickness <= 1d || viewType != tagE_DPEViewType.eDPEViewType2D && thickness == 0d)
			{
				option = tagEDPESlabThicknessOptions.eDPESlabThicknessNone;
			}
			else
			{
				option = tagEDPESlabThicknessOptions.eDPESlabThicknessCustom;
			}
			SetSlabThicknessOption(*(int*)(raw + 64), option, thickness);
			// The projection option depends on slab thickness, so it is refreshed every time a
			// slab option is written.
			UpdateProjectionOption(controller);
		}
		return 0;
	}

	internal static int UpdateProjectionOption(CValvaRenDisplayProtocolEditorDialogController* controller)
	{
		byte* raw = (byte*)controller;
		if (*(tagE_DPEViewType*)(raw + 92) != tagE_DPEViewType.eDPEViewTypeMPR && *(int*)(raw + 96) == 0)
		{
			return 0;
		}
		Guid viewId = ToSystemGuid((_GUID*)(raw + 76));
		ValueType slabThickness = 0d;
		Enum projectionMode = Valvaren.Hrs.ProjectionMode.Maximum;
		new ViewContextHelper(viewId).TryGetSlabAndProjection(slabThickness, projectionMode);
		double thickness = (double)slabThickness;
		// Same threshold rule as the slab option: with the flag set, thickness 0.5 counts as no
		// slab; with it clear, only exactly 0 does.
		bool withoutSlab = *(int*)(raw + 96) != 0 ? thickness <= 1d : thickness == 0d;
		if (withoutSlab)
		{
			SetProjectionOption(*(int*)(raw + 64), tagEDPEProjectionOptions.eDPEProjectionNone);
			return 0;
		}
		// The modes map to MIP, MinIP and Average; any other mode leaves the projection option as
		// it was.
		switch ((Valvaren.Hrs.ProjectionMode)projectionMode)
		{
			case Valvaren.Hrs.ProjectionMode.Maximum:
				SetProjectionOption(*(int*)(raw + 64), tagEDPEProjectionOptions.eDPEProjectionMIP);
				break;
			case Valvaren.Hrs.ProjectionMode.Minimum:
				SetProjectionOption(*(int*)(raw + 64), tagEDPEProjectionOptions.eDPEProjectionMinIP);
				break;
			case Valvaren.Hrs.ProjectionMode.Average:
				SetProjectionOption(*(int*)(raw + 64), tagEDPEProjectionOptions.eDPEProjectionAverage);
				break;
		}
		return 0;
	}

	internal static int UpdateOrientationOption(CValvaRenDisplayProtocolEditorDialogController* controller)
	{
		byte* raw = (byte*)controller;
		IVolume3d volume = null;
		tagE_DPEViewType viewType = *(tagE_DPEViewType*)(raw + 92);
		if (viewType != tagE_DPEViewType.eDPEViewTypeMPR && *(int*)(raw + 96) == 0)
		{
			return 0;
		}
		ViewContextHelper helper = new ViewContextHelper(ToSystemGuid((_GUID*)(raw + 76)));
		tagEDPEOrientationOptions orientation = tagEDPEOrientationOptions.eDPEOrientationDefault;
		// Orientation switches to Volume only when the helper succeeds and returns a non-null
		// volume; otherwise Default is sent.
		if (helper.TryGetVolume(ref volume))
		{
			orientation = volume == null ? orientation : tagEDPEOrientationOptions.eDPEOrientationVolume;
		}
		SetOrientationOption(*(int*)(raw + 64), orientation, viewType);
		return 0;
	}

	internal static int UpdateVrBoundingBox(CValvaRenDisplayProtocolEditorDialogController* controller)
	{
		byte* raw = (byte*)controller;
		// Returns 1 for any view that is not VR, and 0 once the visibility option has been
		// written.
		if (*(tagE_DPEViewType*)(raw + 92) != tagE_DPEViewType.eDPEViewTypeVR)
		{
			return 1;
		}
		ViewContextHelper helper = new ViewContextHelper(ToSystemGuid((_GUID*)(raw + 76)));
		if (helper != null)
		{
			// A non-zero visibility value from the helper selects Visible, and zero selects
			// Hidden.
			if (helper.GetVRBoundingBoxVisibility() != 0)
			{
				SetVrBoundingBoxOption(*(int*)(raw + 64), tagEDPEVRBBVisibilityOptions.eDPEVRBBVisible);
			}
			else
			{
				SetVrBoundingBoxOption(*(int*)(raw + 64), tagEDPEVRBBVisibilityOptions.eDPEVRBBHidden);
			}
			return 0;
		}
		return 1;
	}

	internal static int UpdateVrOrientation(CValvaRenDisplayProtocolEditorDialogController* controller)
	{
		byte* raw = (byte*)controller;
		if (*(tagE_DPEViewType*)(raw + 92) != tagE_DPEViewType.eDPEViewTypeVR)
		{
			return 1;
		}
		// Passes the helper's VR orientation through unchanged; non-VR views return 1 without
		// calling the setter.
		ViewContextHelper helper = new ViewContextHelper(ToSystemGuid((_GUID*)(raw + 76)));
		if (helper != null)
		{
			tagEDPEVROrientationOptions orientation = helper.GetVROrientation();
			SetVrOrientationOption(*(int*)(raw + 64), orientation);
			return 0;
		}
		return 1;
	}

	/// <summary>
	/// Raises E_FAIL for a null comparand, otherwise returns the case-insensitive wide comparison:
	/// negative, zero or positive.
	/// </summary>
	internal static int CompareStrings(TrimmableString* text, char* psz)
	{
		if (psz == null)
		{
			ThrowHResult(EFail);
		}
		return _wcsicmp(*(int*)text, psz);
	}

	internal static char* GetNullTextA()
	{
		return null;
	}

	internal static void InitHostSinkAqk(FamilyHostSink* sink, void* ipHost)
	{
		*(void**)((byte*)sink + 8) = ipHost;
		*(void**)((byte*)sink + 12) = ipHost;
	}

	internal static void ResetSinkAqk(FamilyHostSink* sink)
	{
	}

	/// <summary>
	/// Appends a copy of item to a list of 16-byte records laid out as buffer at 0, count at 4 and
	/// capacity at 8; returns 1 on success and 0 when growth fails.
	/// </summary>
	internal static int AppendMatchType(ATL.MatchTypeList* list, tagSDPFMatchTypeInfo* item)
	{
		byte* raw = (byte*)list;
		int* size = (int*)(raw + 4);
		int* capacity = (int*)(raw + 8);
		int count = *size;
		int allocated = *capacity;
		if (count == allocated)
		{
			uint buffer = *(uint*)raw;
			uint itemAddress = (uint)item;
			// An item that lives inside the list's own buffer is refused with E_FAIL, because
			// reallocating could move it before it is copied.
			if (itemAddress >= buffer && itemAddress < (uint)(allocated * 16 + (int)buffer))
			{
				ThrowHResult(EFail);
			}
			int newCapacity;
			// Capacity goes 0 to 1 and then doubles: with count 4 and capacity 4, the buffer is
			// resized to 8 records of 16 bytes, 128 bytes in all.
			if (allocated == 0)
			{
				newCapacity = 1;
			}
			else
			{
				newCapacity = count << 1;
				// 134217727 records of 16 bytes is 2147483632 bytes, the largest multiple of 16
				// that fits in an int, so anything larger returns 0 with the list unchanged.
				if (newCapacity < 0 || (uint)newCapacity > 134217727u)
				{
					return 0;
				}
			}
			tagSDPFMatchTypeInfo* grown = (tagSDPFMatchTypeInfo*)_recalloc(buffer, (uint)newCapacity, 16u);
			if (grown == null)
			{
				return 0;
			}
			*capacity = newCapacity;
			*(tagSDPFMatchTypeInfo**)raw = grown;
		}
		int index = *size;
		tagSDPFMatchTypeInfo* slot = (tagSDPFMatchTypeInfo*)(*(byte**)raw + index * 16);
		bool constructed = false;
		try
		{
			if (slot != null)
			{
				ConstructMatchType(slot, item);
			}
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				DestroyMatchType(slot, (tagSDPFMatchTypeInfo*)(*(byte**)raw + index * 16));
			}
		}
		*size = *size + 1;
		return 1;
	}

	/// <summary>
	/// Destroys each record, frees the buffer and zeroes all three fields; a second call finds a
	/// null buffer and only zeroes the counts again.
	/// </summary>
	internal static void ReleaseMatchTypeList(ATL.MatchTypeList* list)
	{
		byte* raw = (byte*)list;
		if (*(int*)raw != 0)
		{
			for (int index = 0; index < *(int*)(raw + 4); index++)
			{
				DestroyMatchTypeInfo((tagSDPFMatchTypeInfo*)(*(byte**)raw + index * 16));
			}
			free(*(int*)raw);
			*(int*)raw = 0;
		}
		*(int*)(raw + 4) = 0;
		*(int*)(raw + 8) = 0;
	}

	internal static int QueryInterfaceForStub(void* pv, _GUID* riid, void** ppv)
	{
		if (pv == null)
		{
			return QueryInterfaceCoreForStub(null, riid, ppv);
		}
		if (ppv == null)
		{
			return EPointer;
		}
		*ppv = null;
		return ClassENoAggregation;
	}

	/// <summary>
	/// Rebuilds target as an empty array and copies every 16-byte GUID from source through
	/// AppendGuid; any previous target buffer is overwritten, not freed.
	/// </summary>
	internal static ATL.GuidArray* AssignArray(ATL.GuidArray* target, ATL.GuidArray* source)
	{
		byte* targetRaw = (byte*)target;
		byte* sourceRaw = (byte*)source;
		*(int*)targetRaw = 0;
		*(int*)(targetRaw + 4) = 0;
		*(int*)(targetRaw + 8) = 0;
		int count = *(int*)(sourceRaw + 4);
		if (count != 0)
		{
			// The buffer is sized to the source count up front; if calloc fails, target keeps a
			// null buffer with zero capacity and no GUIDs are copied.
			void* buffer = calloc((uint)count, 16u);
			*(void**)targetRaw = buffer;
			if (buffer != null)
			{
				*(int*)(targetRaw + 8) = *(int*)(sourceRaw + 4);
				for (int index = 0; index < *(int*)(sourceRaw + 4); index++)
				{
					if (index < 0 || index >= *(int*)(sourceRaw + 4))
					{
						RaiseException(ExceptionArrayBoundsExceeded, 1u, 0u, 0);
						break;
					}
					AppendGuid(target, (_GUID*)(*(byte**)sourceRaw + index * 16));
				}
			}
		}
		return target;
	}

	internal static ATL.ComPointerD* ZeroInitAqc(ATL.ComPointerD* pointer)
	{
		*(void**)pointer = null;
		return pointer;
	}

	internal static void ResetAqk(FamilyHostSink* sink)
	{
	}

	internal static ATL.ComPointerE* ZeroInitAqf(ATL.ComPointerE* pointer)
	{
		*(void**)pointer = null;
		return pointer;
	}

	/// <summary>
	/// Increments the count at offset 32 and returns the new value, as COM AddRef does.
	/// </summary>
	internal static uint AddRefAqr(FamilyComObject* instance)
	{
		int* referenceCount = (int*)((byte*)instance + 32);
		*referenceCount = *referenceCount + 1;
		return (uint)*referenceCount;
	}

	internal static void ClearMatchTypeList(ATL.MatchTypeList* list)
	{
		ReleaseMatchTypeList(list);
	}

	internal static void ClearArray(ATL.GuidArray* array)
	{
		FreeArray(array);
	}

	internal static void DestroyMatchType(void* memory, tagSDPFMatchTypeInfo* item)
	{
	}

	internal static void DestroyGuidHolder(void* memory, _GUID* guid)
	{
	}

	/// <summary>
	/// Frees the buffer only when non-null, then zeroes size and capacity, so the array reads as
	/// empty afterwards.
	/// </summary>
	internal static void FreeArray(ATL.GuidArray* array)
	{
		byte* raw = (byte*)array;
		uint buffer = *(uint*)raw;
		if (buffer != 0u)
		{
			free(buffer);
			*(int*)raw = 0;
		}
		*(int*)(raw + 4) = 0;
		*(int*)(raw + 8) = 0;
	}

	internal static TrimmableString* CopyStringValue(TrimmableString* target, TrimmableString* strSrc)
	{
		AssignStringBuffer((StringBuffer*)target, (StringBuffer*)strSrc);
		return target;
	}

	/// <summary>
	/// A negative length raises E_INVALIDARG, and a zero length stores a null BSTR rather than
	/// allocating an empty string.
	/// </summary>
	internal static ATL.CComBSTR* AllocBstrFromChars(ATL.CComBSTR* target, int nSize, char* sz)
	{
		if (nSize < 0)
		{
			ThrowHResult(EInvalidArg);
		}
		if (nSize == 0)
		{
			*(char**)target = null;
		}
		else
		{
			// Copies nSize characters from sz into a new BSTR; a failed allocation raises
			// E_OUTOFMEMORY after target has been set to null.
			char* allocated = SysAllocStringLen(sz, (uint)nSize);
			*(char**)target = allocated;
			if (allocated == null)
			{
				ThrowHResult(EOutOfMemory);
			}
		}
		return target;
	}

	internal static void DisposeAqy(FamilyMessageSupport* support)
	{
		DisposeMessageSupportCore((TorviLix*)support);
	}

	internal static char* GetNullTextB()
	{
		return null;
	}

	internal static void InitHostSinkAra(ToolHostSink* sink, void* ipHost)
	{
		*(void**)((byte*)sink + 8) = ipHost;
		*(void**)((byte*)sink + 12) = ipHost;
	}

	internal static void ResetAra(ToolHostSink* sink)
	{
	}

	internal static int QueryInterfaceForAra(void* pv, _GUID* riid, void** ppv)
	{
		if (pv == null)
		{
			return QueryInterfaceCoreForAra(null, riid, ppv);
		}
		if (ppv == null)
		{
			return EPointer;
		}
		*ppv = null;
		return ClassENoAggregation;
	}

	internal static void ResetAraSink(ToolHostSink* sink)
	{
	}

	internal static uint AddRefArb(ToolComObject* instance)
	{
		int* referenceCount = (int*)((byte*)instance + 32);
		*referenceCount = *referenceCount + 1;
		return (uint)*referenceCount;
	}

	/// <summary>
	/// Allocates room for count nodes of 36 bytes, and returns null for count 0 without allocating.
	/// </summary>
	internal static std.MatchTypeNode* AllocateStdNodes(uint count, std.MatchTypeNode* typeHint)
	{
		void* memory = null;
		if (count != 0u)
		{
			// 119304647 nodes of 36 bytes is 4294967292 bytes; one more would overflow the 32-bit
			// size, so larger counts raise bad_alloc.
			if (119304647u < count)
			{
				ThrowBadAlloc();
				return null;
			}
			memory = @new(count * 36u);
			if (memory == null)
			{
				ThrowBadAlloc();
				return null;
			}
		}
		return (std.MatchTypeNode*)memory;
	}

	internal static void ResetNodePointer(std.MatchTypeNodeAllocator* allocator, std.MatchTypeNode** node)
	{
	}

	internal static void DeleteNodeHead(std.MatchTypeNodeHolder* holder)
	{
		delete(*(void**)holder);
	}

	/// <summary>
	/// Frees a subtree: each pass recurses into the child at offset 8, then moves on to the child
	/// at offset 0, so recursion depth follows only one side.
	/// </summary>
	internal static void DestroyNodeTree(std.MatchTypeTree* tree, std.MatchTypeNode* root)
	{
		std.MatchTypeNode* node = root;
		// A node with a non-zero byte at offset 13 ends the walk and is never freed here.
		while (*((sbyte*)node + 13) == 0)
		{
			DestroyNodeTree(tree, *(std.MatchTypeNode**)((byte*)node + 8));
			node = *(std.MatchTypeNode**)node;
			// The payload at offset 16 is destroyed before the node memory, and node has already
			// been saved so the next child survives the delete.
			DestroyMatchTypeInfo((tagSDPFMatchTypeInfo*)((byte*)root + 16));
			delete(root);
			root = node;
		}
	}

	internal static std.MatchTypeIterator* InitIterator(std.MatchTypeIterator* iterator, std.MatchTypeNode* node, std.MatchTypeTreeBase* list)
	{
		*(std.MatchTypeNode**)iterator = node;
		return iterator;
	}

	internal static void ReleaseToolItems(tagSToolItems* items)
	{
		ReleaseToolItemArray((ATL.ToolItemArray*)((byte*)items + 4));
	}

	internal static void DisposeArq(ToolMessageSupport* support)
	{
		DisposeMessageSupportCore((TorviLix*)support);
	}

	internal static void ReleaseArs(std.MatchTypePair* pair)
	{
		DestroyMatchTypeInfo((tagSDPFMatchTypeInfo*)pair);
	}

	/// <summary>
	/// Clears the tool-item arrays of the six entries spaced 20 bytes apart at offsets 108 through
	/// 208, each array lying 4 bytes into its entry.
	/// </summary>
	internal static void ResetToolbarItems(CValvaRenDisplayProtocolFamilyDialogController* controller)
	{
		for (int offset = 108; offset <= 208; offset += 20)
		{
			tagSToolItems* items = (tagSToolItems*)((byte*)controller + offset);
			if (items != null)
			{
				RemoveToolItems((ATL.ToolItemArray*)((byte*)items + 4), 0u, -1);
			}
		}
	}

	internal static void InitHostSinkAaa(PageHostSink* sink, void* ipHost)
	{
		*(void**)((byte*)sink + 8) = ipHost;
		*(void**)((byte*)sink + 12) = ipHost;
	}

	internal static void ResetAaa(PageHostSink* sink)
	{
	}

	internal static void ResetAaaSink(PageHostSink* sink)
	{
	}

	internal static void DisposeArv(PageMessageSupport* support)
	{
		DisposeMessageSupportCore((TorviLix*)support);
	}

	internal static void InitPropertyPageIid()
	{
		PropertyPageIid = IID_IValvaRenDisplayProtocolPropertyPage;
	}

	internal static char* GetNullTextC()
	{
		return null;
	}

	internal static void InitHostSinkAry(PropertyHostSink* sink, void* ipHost)
	{
		*(void**)((byte*)sink + 8) = ipHost;
		*(void**)((byte*)sink + 12) = ipHost;
	}

	internal static void ResetAry(PropertyHostSink* sink)
	{
	}

	internal static int QueryInterfaceForAry(void* pv, _GUID* riid, void** ppv)
	{
		if (pv == null)
		{
			return QueryInterfaceCoreForAry(null, riid, ppv);
		}
		if (ppv == null)
		{
			return EPointer;
		}
		*ppv = null;
		return ClassENoAggregation;
	}

	internal static void ResetAryBase(PropertyHostSink* sink)
	{
	}

	/// <summary>
	/// This object keeps its count at offset 36, not 32 as the other AddRef helpers do.
	/// </summary>
	internal static uint AddRefArz(PropertyComObject* instance)
	{
		int* referenceCount = (int*)((byte*)instance + 36);
		*referenceCount = *referenceCount + 1;
		return (uint)*referenceCount;
	}

	internal static void ZeroInitDpfEvents(CValvaRenDisplayProtocolToolbarController.CDPFEvents* events)
	{
		*(int*)((byte*)events + 8) = 0;
	}

	internal static void ResetDpfEvents(CValvaRenDisplayProtocolToolbarController.CDPFEvents* events)
	{
	}

	internal static void ResetDpfSink(CValvaRenDisplayProtocolToolbarController.CDPFEvents* events)
	{
	}

	/// <summary>
	/// No count is kept: AddRef and Release both return 1 whatever the call history, so the
	/// object's lifetime is not governed by COM references.
	/// </summary>
	internal static uint AddRefDpfEvents(CValvaRenDisplayProtocolToolbarController.CDPFEvents* events)
	{
		return 1u;
	}

	internal static uint ReleaseDpfEvents(CValvaRenDisplayProtocolToolbarController.CDPFEvents* events)
	{
		return 1u;
	}

	/// <summary>
	/// Every interface request fails with E_UNEXPECTED, and ppv is not written.
	/// </summary>
	internal static int QueryInterfaceDpfEvents(CValvaRenDisplayProtocolToolbarController.CDPFEvents* events, _GUID* riid, void** ppv)
	{
		return EUnexpected;
	}

	internal static void DisposeAse(ToolbarMessageSupport* support)
	{
		DisposeMessageSupportCore((TorviLix*)support);
	}

	internal static void ReleaseAsjEvents(ToolbarEventsHolder* events)
	{
		ReleaseToolbarEventSink((ToolbarEventSink*)events);
	}

	internal static void ResetYw(ToolbarHostSink* sink)
	{
	}

	internal static void InitializeToolbarController(CValvaRenDisplayProtocolToolbarController* controller)
	{
		byte* raw = (byte*)controller;
		// Teardown order: the pointer at offset 468 is released first, then the stage vector is
		// emptied, then the toolbar state is reset, and last the three pointers at 508 to 516 are
		// released.
		ReleaseToolbarPointer((ATL.ComPointerF*)(raw + 468), 0);
		std.StageVector* stages = (std.StageVector*)(raw + 492);
		// Iterators are orphaned and the elements are destroyed before the end pointer is moved
		// back to the start; the buffer and its capacity are kept.
		OrphanIterators((std._Container_base0*)stages);
		DestroyStageRange(stages, *(StageInfo**)stages, *(StageInfo**)((byte*)stages + 4));
		*(int*)((byte*)stages + 4) = *(int*)stages;
		ResetToolbarState(controller);
		ReleaseComPointer((ATL.ComPointerHolder*)(raw + 508), 0);
		ReleaseComPointer((ATL.ComPointerHolder*)(raw + 512), 0);
		ReleaseComPointer((ATL.ComPointerHolder*)(raw + 516), 0);
	}

	/// <summary>
	/// A null pointer does nothing; otherwise the BSTRs at offsets 16, 20, 24 and 48 are freed when
	/// present, and then the block itself is freed with CoTaskMemFree.
	/// </summary>
	internal static void FreeBookmarkAttributes(CValvaRenDisplayProtocolToolbarController* controller, tagBookmarkAttributes* pBookmarkAttr)
	{
		if (pBookmarkAttr != null)
		{
			byte* raw = (byte*)pBookmarkAttr;
			uint firstText = *(uint*)(raw + 16);
			if (firstText != 0u)
			{
				SysFreeString(firstText);
			}
			uint secondText = *(uint*)(raw + 20);
			if (secondText != 0u)
			{
				SysFreeString(secondText);
			}
			uint thirdText = *(uint*)(raw + 24);
			if (thirdText != 0u)
			{
				SysFreeString(thirdText);
			}
			// The buffer at offset 44 is freed only when the count at offset 40 is positive, so a
			// zero count leaves that pointer untouched.
			if (*(int*)(raw + 40) > 0)
			{
				uint buffer = *(uint*)(raw + 44);
				if (buffer != 0u)
				{
					CoTaskMemFree(buffer);
				}
			}
			uint lastText = *(uint*)(raw + 48);
			if (lastText != 0u)
			{
				SysFreeString(lastText);
			}
			CoTaskMemFree(pBookmarkAttr);
		}
	}

	internal static void AppendStageInfo(std.StageVector* stages, StageInfo* value)
	{
		byte* raw = (byte*)stages;
		uint last = *(uint*)(raw + 4);
		// Tests whether value lies inside the vector's own storage, from begin at offset 0 up to
		// end at offset 4.
		bool insideVector = (uint)value < last && *(uint*)raw <= (uint)value;
		if (insideVector)
		{
			// The position is saved as an index before reserving, because ReserveStages may move
			// the buffer: value at begin plus 48 gives index 3.
			int index = (int)((byte*)value - *(byte**)raw) >> 4;
			if ((int)last == *(int*)(raw + 8))
			{
				ReserveStages(stages, 1u);
			}
			// The source is re-derived from the possibly new buffer, so the copy never reads
			// through a moved address.
			StageInfo* source = (StageInfo*)(*(byte**)raw + index * 16);
			StageInfo* slot = *(StageInfo**)(raw + 4);
			bool constructed = false;
			try
			{
				if (slot != null)
				{
					ConstructStageInfo(slot, source);
				}
				constructed = true;
			}
			finally
			{
				if (!constructed)
				{
					delete(slot, slot);
				}
			}
			*(int*)(raw + 4) = *(int*)(raw + 4) + 16;
		}
		else
		{
			if ((int)last == *(int*)(raw + 8))
			{
				ReserveStages(stages, 1u);
			}
			StageInfo* slot = *(StageInfo**)(raw + 4);
			bool constructed = false;
			try
			{
				if (slot != null)
				{
					ConstructStageInfo(slot, value);
				}
				constructed = true;
			}
			finally
			{
				if (!constructed)
				{
					delete(slot, slot);
				}
			}
			*(int*)(raw + 4) = *(int*)(raw + 4) + 16;
		}
	}

	internal static void ResetYv(ToolbarEventSink* sink)
	{
	}

	internal static void InitHostSinkYw(ToolbarHostSink* sink, void* ipHost)
	{
		*(void**)((byte*)sink + 8) = ipHost;
		*(void**)((byte*)sink + 12) = ipHost;
	}

	/// <summary>
	/// The map is zeroed before the head node is created, so it is left in a defined empty state if
	/// CreateKeyMapHead throws.
	/// </summary>
	internal static std.KeyMap* InitAsfFromAtl(std.KeyMap* map)
	{
		*(int*)map = 0;
		*(int*)((byte*)map + 4) = 0;
		*(std.KeyMapNode**)map = CreateKeyMapHead((std.KeyMapAllocator*)map);
		return map;
	}

	internal static std.NameSet* InitAsgFromAtn(std.NameSet* set)
	{
		*(int*)set = 0;
		*(int*)((byte*)set + 4) = 0;
		*(std.NameSetNode**)set = CreateNameSetHead((std.NameSetAllocator*)set);
		return set;
	}

	internal static std.EntryMap* InitAshFromAtp(std.EntryMap* map)
	{
		*(int*)map = 0;
		*(int*)((byte*)map + 4) = 0;
		*(EntryBuffer**)map = CreateEntryMapHead((std.EntryMapAllocator*)map);
		return map;
	}

	internal static ATL.ComPointerF* ZeroInitAsi(ATL.ComPointerF* pointer)
	{
		*(void**)pointer = null;
		return pointer;
	}

	internal static void ReleaseAsx(util.ToolbarResource* resource)
	{
		ReleaseToolbarResource(resource);
	}

	internal static void ReleaseToolbarRootEvents(CValvaRenDisplayProtocolToolbarController.CDPRootEvents* events)
	{
		ReleaseToolbarEventSink((ToolbarEventSink*)events);
	}

	internal static void ReleaseToolbarStudyEvents(CValvaRenDisplayProtocolToolbarController.CActiveStudyContextEvents* events)
	{
		ReleaseToolbarEventSink((ToolbarEventSink*)events);
	}

	internal static void ReleaseToolbarDpEvents(CValvaRenDisplayProtocolToolbarController.CActiveDPEvents* events)
	{
		ReleaseToolbarEventSink((ToolbarEventSink*)events);
	}

	internal static void ReleaseToolbarStageEvents(CValvaRenDisplayProtocolToolbarController.CActiveStageEvents* events)
	{
		ReleaseToolbarEventSink((ToolbarEventSink*)events);
	}

	internal static void DeleteAte(std.KeyMapNodeHolder* holder)
	{
		delete(*(void**)holder);
	}

	internal static void DeleteAtf(std.NameSetNodeHolder* holder)
	{
		delete(*(void**)holder);
	}

	internal static void DeleteAtg(std.EntryMapNodeHolder* holder)
	{
		delete(*(void**)holder);
	}

	/// <summary>
	/// Works like DestroyNodeTree but has no payload to destroy, and stops at the node flagged at
	/// offset 13.
	/// </summary>
	internal static void DestroyAtkTree(std.KeyMapTree* tree, std.KeyMapNode* root)
	{
		std.KeyMapNode* node = root;
		while (*((sbyte*)node + 13) == 0)
		{
			DestroyAtkTree(tree, *(std.KeyMapNode**)((byte*)node + 8));
			node = *(std.KeyMapNode**)node;
			delete(root);
			root = node;
		}
	}

	internal static void DestroyAtmTree(std.NameSetTree* tree, std.NameSetNode* root)
	{
		std.NameSetNode* node = root;
		while (*((sbyte*)node + 13) == 0)
		{
			DestroyAtmTree(tree, *(std.NameSetNode**)((byte*)node + 8));
			node = *(std.NameSetNode**)node;
			delete(root);
			root = node;
		}
	}

	internal static void DestroyAtoTree(std.EntryMapTree* tree, EntryBuffer* root)
	{
		EntryBuffer* node = root;
		while (*((sbyte*)node + 13) == 0)
		{
			DestroyAtoTree(tree, *(EntryBuffer**)((byte*)node + 8));
			node = *(EntryBuffer**)node;
			delete(root);
			root = node;
		}
	}

	internal static void DeallocateAtkNode(std.KeyMapAllocator* allocator, std.KeyMapNode* node)
	{
		delete(node);
	}

	internal static void DeallocateAtmNode(std.NameSetAllocator* allocator, std.NameSetNode* node)
	{
		delete(node);
	}

	internal static void DeallocateAtoNode(std.EntryMapAllocator* allocator, EntryBuffer* node)
	{
		delete(node);
	}

	/// <summary>
	/// Stores only the node; the container argument is not used.
	/// </summary>
	internal static std.KeyMapIterator* InitAtrIterator(std.KeyMapIterator* iterator, std.KeyMapNode* node, std.KeyMapBase* list)
	{
		*(std.KeyMapNode**)iterator = node;
		return iterator;
	}

	internal static std.NameSetIterator* InitAttIterator(std.NameSetIterator* iterator, std.NameSetNode* node, std.NameSetBase* list)
	{
		*(std.NameSetNode**)iterator = node;
		return iterator;
	}

	internal static std.EntryMapIterator* InitAtvIterator(std.EntryMapIterator* iterator, EntryBuffer* node, std.EntryMapBase* list)
	{
		*(EntryBuffer**)iterator = node;
		return iterator;
	}

	internal static std.KeyMapNode* AllocateAtkNodes(uint count, std.KeyMapNode* typeHint)
	{
		void* memory = null;
		if (count != 0u)
		{
			// 97612893 nodes of 44 bytes is 4294967292 bytes, the most that fits in 32 bits, so
			// larger counts raise bad_alloc.
			if (97612893u < count)
			{
				ThrowBadAlloc();
				return null;
			}
			memory = @new(count * 44u);
			if (memory == null)
			{
				ThrowBadAlloc();
				return null;
			}
		}
		return (std.KeyMapNode*)memory;
	}

	internal static std.NameSetNode* AllocateAtmNodes(uint count, std.NameSetNode* typeHint)
	{
		void* memory = null;
		if (count != 0u)
		{
			// 178956970 nodes of 24 bytes is 4294967280 bytes; any larger count would wrap the
			// multiplication, so it raises bad_alloc instead.
			if (178956970u < count)
			{
				ThrowBadAlloc();
				return null;
			}
			memory = @new(count * 24u);
			if (memory == null)
			{
				ThrowBadAlloc();
				return null;
			}
		}
		return (std.NameSetNode*)memory;
	}
}
