/*
 * Small unsafe helpers that work directly on raw memory layouts with 4-byte pointers, so every
 * field is reached by a fixed byte offset from a base pointer. Range copiers move 4-byte elements
 * forward or backward through per-element copy routines, and construct/destroy pairs build or tear
 * down single elements. Tree helpers read node links and flag bytes, build and compare checked
 * iterators, and recursively free node chains. Two presentation element types get stub embedded
 * objects and forwarding methods into a shared implementation. WaitForShutdownThread and
 * SignalShutdown share the static flag cup: the second sets it and the first polls it.
 */
using System;
using System.Runtime.InteropServices;

internal partial class Module1
{
	/// <summary>
	/// Reaches the value half of a tree node: the pair sits 12 bytes into the node, past the three
	/// link words, and the value sits 4 bytes into the pair. So jjq gets node + 16. The node's
	/// memory itself is not freed here.
	/// </summary>
	internal static unsafe void DestroyNodeValue(StdRuntime.aht* self, StdRuntime.ahp._Node* _Ptr)
	{
		AtlInterop.yp* value;
		StdRuntime.ads* pair = (StdRuntime.ads*)((nint)_Ptr + 12);
		value = (AtlInterop.yp*)((nint)pair + 4);
		jjq((AtlInterop.mp*)value);
	}

	/// <summary>
	/// Copies the 4-byte elements in [_First, _Last) to _Dest in ascending order, one jtg(dest,
	/// src) call each, and returns the end of the written range. Example: _First = 0x1000, _Last =
	/// 0x100C, _Dest = 0x2000 gives 3 elements and returns 0x200C. An empty range copies nothing
	/// and returns _Dest.
	/// </summary>
	internal static unsafe AtlInterop.je* CopyRangeForward(AtlInterop.je* _First, AtlInterop.je* _Last, AtlInterop.je* _Dest)
	{
		AtlInterop.je* cursor;
		AtlInterop.je* offset;
		// The result is computed before the loop and does not depend on it. The element count
		// (byte span >> 2) is scaled back by 4, so a trailing partial element is ignored.
		AtlInterop.je* result = (AtlInterop.je*)(unchecked((nint)_Last - (nint)_First >> 2) * 4 + (nint)_Dest);
		cursor = _First;
		if (_First != _Last)
		{
			// The constant difference between the destination and source bases turns each source
			// cursor into its matching destination address with one addition, so only one cursor
			// has to advance.
			offset = (AtlInterop.je*)((nint)_Dest - (nint)_First);
			do
			{
				jtg((AtlInterop.jd*)((nint)offset + (nint)cursor), (AtlInterop.jd*)cursor);
				cursor = (AtlInterop.je*)((nint)cursor + 4);
			}
			while ((nint)cursor != (nint)_Last);
		}
		return result;
	}

	/// <summary>
	/// Copies [_First, _Last) so that the copy ends at _Dest, walking from the last element down.
	/// When the ranges overlap and the destination lies above the source, each source element is
	/// read before it is overwritten. Returns the start of the written range. Example: _First =
	/// 0x1000, _Last = 0x100C, _Dest = 0x2010 returns 0x2004, and the first call copies 0x1008 to
	/// 0x200C.
	/// </summary>
	internal static unsafe AtlInterop.je* CopyRangeBackward(AtlInterop.je* _First, AtlInterop.je* _Last, AtlInterop.je* _Dest)
	{
		AtlInterop.je* cursor;
		AtlInterop.je* offset;
		AtlInterop.je* result = (AtlInterop.je*)((nint)_Dest - ((nint)_Last - (nint)_First >> 2 << 2));
		cursor = _Last;
		if (_First != _Last)
		{
			// The offset is taken against _Last because _Dest marks the end of the destination, so
			// cursor + offset lands on the matching destination slot.
			offset = (AtlInterop.je*)((nint)_Dest - (nint)_Last);
			do
			{
				// Decrementing before the copy makes _Last exclusive. The loop stops once the
				// element at _First has been copied.
				cursor = (AtlInterop.je*)((nint)cursor - 4);
				jtg((AtlInterop.jd*)((nint)offset + (nint)cursor), (AtlInterop.jd*)cursor);
			}
			while ((nint)cursor != (nint)_First);
		}
		return result;
	}

	/// <summary>
	/// Same backward scheme as CopyRangeBackward, with elements copied by jne. The caller supplies
	/// _Dest as the end of the destination range and gets back its start.
	/// </summary>
	internal static unsafe AtlInterop.ado* CopyRangeBackwardAdo(AtlInterop.ado* _First, AtlInterop.ado* _Last, AtlInterop.ado* _Dest)
	{
		AtlInterop.ado* cursor;
		AtlInterop.ado* offset;
		AtlInterop.ado* result = (AtlInterop.ado*)((nint)_Dest - ((nint)_Last - (nint)_First >> 2 << 2));
		cursor = _Last;
		if (_First != _Last)
		{
			offset = (AtlInterop.ado*)((nint)_Dest - (nint)_Last);
			do
			{
				cursor = (AtlInterop.ado*)((nint)cursor - 4);
				jne((AtlInterop.DisplayAreaPackSeq*)((nint)offset + (nint)cursor), (AtlInterop.DisplayAreaPackSeq*)cursor);
			}
			while ((nint)cursor != (nint)_First);
		}
		return result;
	}

	/// <summary>
	/// Backward copy using jxl per element. The offset and result arithmetic are the same as the
	/// other backward copiers.
	/// </summary>
	internal static unsafe AtlInterop.yp* CopyRangeBackwardYp(AtlInterop.yp* _First, AtlInterop.yp* _Last, AtlInterop.yp* _Dest)
	{
		AtlInterop.yp* cursor;
		AtlInterop.yp* offset;
		AtlInterop.yp* result = (AtlInterop.yp*)((nint)_Dest - ((nint)_Last - (nint)_First >> 2 << 2));
		cursor = _Last;
		if (_First != _Last)
		{
			offset = (AtlInterop.yp*)((nint)_Dest - (nint)_Last);
			do
			{
				cursor = (AtlInterop.yp*)((nint)cursor - 4);
				jxl((AtlInterop.hb*)((nint)offset + (nint)cursor), (AtlInterop.hb*)cursor);
			}
			while ((nint)cursor != (nint)_First);
		}
		return result;
	}

	/// <summary>
	/// Backward copy using jxn per element.
	/// </summary>
	internal static unsafe AtlInterop.hv* CopyRangeBackwardHv(AtlInterop.hv* _First, AtlInterop.hv* _Last, AtlInterop.hv* _Dest)
	{
		AtlInterop.hv* cursor;
		AtlInterop.hv* offset;
		AtlInterop.hv* result = (AtlInterop.hv*)((nint)_Dest - ((nint)_Last - (nint)_First >> 2 << 2));
		cursor = _Last;
		if (_First != _Last)
		{
			offset = (AtlInterop.hv*)((nint)_Dest - (nint)_Last);
			do
			{
				cursor = (AtlInterop.hv*)((nint)cursor - 4);
				jxn((AtlInterop.hu*)((nint)offset + (nint)cursor), (AtlInterop.hu*)cursor);
			}
			while ((nint)cursor != (nint)_First);
		}
		return result;
	}

	/// <summary>
	/// Backward copy using jxm per element.
	/// </summary>
	internal static unsafe AtlInterop.adv* CopyRangeBackwardAdv(AtlInterop.adv* _First, AtlInterop.adv* _Last, AtlInterop.adv* _Dest)
	{
		AtlInterop.adv* cursor;
		AtlInterop.adv* offset;
		AtlInterop.adv* result = (AtlInterop.adv*)((nint)_Dest - ((nint)_Last - (nint)_First >> 2 << 2));
		cursor = _Last;
		if (_First != _Last)
		{
			offset = (AtlInterop.adv*)((nint)_Dest - (nint)_Last);
			do
			{
				cursor = (AtlInterop.adv*)((nint)cursor - 4);
				jxm((AtlInterop.gz*)((nint)offset + (nint)cursor), (AtlInterop.gz*)cursor);
			}
			while ((nint)cursor != (nint)_First);
		}
		return result;
	}

	/// <summary>
	/// Backward copy using jxo per element.
	/// </summary>
	internal static unsafe AtlInterop.afo* CopyRangeBackwardAfo(AtlInterop.afo* _First, AtlInterop.afo* _Last, AtlInterop.afo* _Dest)
	{
		AtlInterop.afo* cursor;
		AtlInterop.afo* offset;
		AtlInterop.afo* result = (AtlInterop.afo*)((nint)_Dest - ((nint)_Last - (nint)_First >> 2 << 2));
		cursor = _Last;
		if (_First != _Last)
		{
			offset = (AtlInterop.afo*)((nint)_Dest - (nint)_Last);
			do
			{
				cursor = (AtlInterop.afo*)((nint)cursor - 4);
				jxo((AtlInterop.ib*)((nint)offset + (nint)cursor), (AtlInterop.ib*)cursor);
			}
			while ((nint)cursor != (nint)_First);
		}
		return result;
	}

	/// <summary>
	/// Constructs one element in place at _Ptr from _Val using jki. If jki throws, flag is still
	/// false, and the finally block calls the two-pointer delete overload with the slot pointer
	/// before the exception keeps propagating. The allocator argument is not read.
	/// </summary>
	internal static unsafe void ConstructWithRollback(StdRuntime.rl* allocator, AtlInterop.je* _Ptr, AtlInterop.je* _Val)
	{
		AtlInterop.je* element;
		void* ptrToOwner = (void*)_Ptr;
		element = (AtlInterop.je*)_Ptr;
		bool flag = false;
		try
		{
			// A null slot is treated as done: nothing is constructed and no cleanup runs.
			if (_Ptr == null)
			{
				flag = true;
			}
			else
			{
				jki(_Ptr, _Val);
				flag = true;
			}
		}
		finally
		{
			// flag is set only after the construct call returns, so this branch runs only on the
			// exception path.
			if (!flag)
			{
				delete((void*)element, ptrToOwner);
			}
		}
	}

	/// <summary>
	/// Destroys the element in place with jkg. The allocator is not read and no memory is released.
	/// </summary>
	internal static unsafe void DestroyElement(StdRuntime.rl* allocator, AtlInterop.je* _Ptr)
	{
		jkg((AtlInterop.pi*)_Ptr);
	}

	/// <summary>
	/// Same construct-with-rollback pattern, with jui doing the construction.
	/// </summary>
	internal static unsafe void ConstructWithRollbackAdo(StdRuntime.ahd* allocator, AtlInterop.ado* _Ptr, AtlInterop.ado* _Val)
	{
		AtlInterop.ado* element;
		void* ptrToOwner = (void*)_Ptr;
		element = (AtlInterop.ado*)_Ptr;
		bool flag = false;
		try
		{
			if (_Ptr == null)
			{
				flag = true;
			}
			else
			{
				jui(_Ptr, _Val);
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				delete((void*)element, ptrToOwner);
			}
		}
	}

	/// <summary>
	/// In-place destruction through jjo. The slot's storage stays allocated.
	/// </summary>
	internal static unsafe void DestroyAdo(StdRuntime.ahd* allocator, AtlInterop.ado* _Ptr)
	{
		jjo((AtlInterop.LinkSeqBase*)_Ptr);
	}

	/// <summary>
	/// Construct-with-rollback using jrh.
	/// </summary>
	internal static unsafe void ConstructWithRollbackYp(StdRuntime.ahf* allocator, AtlInterop.yp* _Ptr, AtlInterop.yp* _Val)
	{
		AtlInterop.yp* element;
		void* ptrToOwner = (void*)_Ptr;
		element = (AtlInterop.yp*)_Ptr;
		bool flag = false;
		try
		{
			if (_Ptr == null)
			{
				flag = true;
			}
			else
			{
				jrh(_Ptr, _Val);
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				delete((void*)element, ptrToOwner);
			}
		}
	}

	/// <summary>
	/// Destroys the element with jjq, the same routine DestroyNodeValue uses on a node's value.
	/// </summary>
	internal static unsafe void DestroyYp(StdRuntime.ahf* allocator, AtlInterop.yp* _Ptr)
	{
		jjq((AtlInterop.mp*)_Ptr);
	}

	/// <summary>
	/// Construct-with-rollback using jjx.
	/// </summary>
	internal static unsafe void ConstructWithRollbackHv(StdRuntime.ahi* allocator, AtlInterop.hv* _Ptr, AtlInterop.hv* _Val)
	{
		AtlInterop.hv* element;
		void* ptrToOwner = (void*)_Ptr;
		element = (AtlInterop.hv*)_Ptr;
		bool flag = false;
		try
		{
			if (_Ptr == null)
			{
				flag = true;
			}
			else
			{
				jjx(_Ptr, _Val);
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				delete((void*)element, ptrToOwner);
			}
		}
	}

	internal static unsafe void DestroyHv(StdRuntime.ahi* allocator, AtlInterop.hv* _Ptr)
	{
		jjw((AtlInterop.no*)_Ptr);
	}

	/// <summary>
	/// Construct-with-rollback using juj.
	/// </summary>
	internal static unsafe void ConstructWithRollbackAdv(StdRuntime.ahk* allocator, AtlInterop.adv* _Ptr, AtlInterop.adv* _Val)
	{
		AtlInterop.adv* element;
		void* ptrToOwner = (void*)_Ptr;
		element = (AtlInterop.adv*)_Ptr;
		bool flag = false;
		try
		{
			if (_Ptr == null)
			{
				flag = true;
			}
			else
			{
				juj(_Ptr, _Val);
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				delete((void*)element, ptrToOwner);
			}
		}
	}

	internal static unsafe void DestroyAdv(StdRuntime.ahk* allocator, AtlInterop.adv* _Ptr)
	{
		jnq((AtlInterop.mv*)_Ptr);
	}

	/// <summary>
	/// Construct-with-rollback using jxd.
	/// </summary>
	internal static unsafe void ConstructWithRollbackAfo(StdRuntime.ahm* allocator, AtlInterop.afo* _Ptr, AtlInterop.afo* _Val)
	{
		AtlInterop.afo* element;
		void* ptrToOwner = (void*)_Ptr;
		element = (AtlInterop.afo*)_Ptr;
		bool flag = false;
		try
		{
			if (_Ptr == null)
			{
				flag = true;
			}
			else
			{
				jxd(_Ptr, _Val);
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				delete((void*)element, ptrToOwner);
			}
		}
	}

	internal static unsafe void DestroyAfo(StdRuntime.ahm* allocator, AtlInterop.afo* _Ptr)
	{
		jka((AtlInterop.nw*)_Ptr);
	}

	/// <summary>
	/// Both this method and ReleaseGyObject reinterpret their object as the same mt layout and hand
	/// it to jxt.
	/// </summary>
	internal static unsafe void ReleaseGxObject(AtlInterop.gx* self)
	{
		jxt((AtlInterop.mt*)self);
	}

	internal static unsafe void ReleaseGyObject(AtlInterop.gy* self)
	{
		jxt((AtlInterop.mt*)self);
	}

	/// <summary>
	/// Stores the host pointer in the word at offset 4 of the dummy embedded object. None of the
	/// dummy's other methods read it back.
	/// </summary>
	internal static unsafe void SetDummyEmbObjHost(CMcKDPMonitor.CPEIDummyEmbObj* self, void* ipHost)
	{
		*(void**)((nint)self + 4) = ipHost;
	}

	/// <summary>
	/// The dummy's activate, deactivate and update calls have empty bodies, so calling them has no
	/// effect.
	/// </summary>
	internal static unsafe void DummyEmbObjActivate(CMcKDPMonitor.CPEIDummyEmbObj* self)
	{
	}

	internal static unsafe void DummyEmbObjDeactivate(CMcKDPMonitor.CPEIDummyEmbObj* self)
	{
	}

	internal static unsafe void DummyEmbObjUpdate(CMcKDPMonitor.CPEIDummyEmbObj* self)
	{
	}

	/// <summary>
	/// Always reports a status of 0.
	/// </summary>
	internal static unsafe int DummyEmbObjGetStatus(CMcKDPMonitor.CPEIDummyEmbObj* self)
	{
		return 0;
	}

	/// <summary>
	/// The add-reference and release calls both return a fixed 1 and change no counter, so these
	/// calls never end the dummy's lifetime.
	/// </summary>
	internal static unsafe uint DummyEmbObjAddReference(CMcKDPMonitor.CPEIDummyEmbObj* self)
	{
		return 1U;
	}

	internal static unsafe uint DummyEmbObjReleaseReference(CMcKDPMonitor.CPEIDummyEmbObj* self)
	{
		return 1U;
	}

	/// <summary>
	/// Each CMcKDPMonitor forwarder passes self unchanged as the shared presentation element
	/// implementation, which means that base sits at offset 0 in this type. The montage forwarders
	/// below add 4 instead.
	/// </summary>
	internal static unsafe int GetElementGuid(CMcKDPMonitor* self, _GUID* opGUID)
	{
		return ixp((CPresentationElementImplNOENUM*)self, opGUID);
	}

	internal static unsafe int GetElementRoleInterface(CMcKDPMonitor* self, _GUID* iRole, _GUID* iRiid, IUnknown** oppResult)
	{
		return ixu((CPresentationElementImplNOENUM*)self, iRole, iRiid, oppResult);
	}

	internal static unsafe int GetElementAddon(CMcKDPMonitor* self, _GUID* iRole, _GUID* iRiid, IUnknown** oppAddon, uint* opFlags)
	{
		return ixq((CPresentationElementImplNOENUM*)self, iRole, iRiid, oppAddon, opFlags);
	}

	internal static unsafe int GetElementParent(CMcKDPMonitor* self, _GUID* iRiid, IUnknown** oppParent)
	{
		return ixv((CPresentationElementImplNOENUM*)self, iRiid, oppParent);
	}

	internal static unsafe int ReplaceElement(CMcKDPMonitor* self, IRenterixPEPresentationElement* ipReplacement)
	{
		return ixz((CPresentationElementImplNOENUM*)self, ipReplacement);
	}

	internal static unsafe int GetElementCreationTime(CMcKDPMonitor* self, _FILETIME* opCreationTime)
	{
		return iza((CPresentationElementImplNOENUM*)self, opCreationTime);
	}

	internal static unsafe int IsElementEqual(CMcKDPMonitor* self, IRenterixPEPresentationElement* ipTarget, byte* opbIsEqual)
	{
		return ixn((CPresentationElementImplNOENUM*)self, ipTarget, opbIsEqual);
	}

	internal static unsafe int GetElementContextInterface(CMcKDPMonitor* self, IRenterixPEPresentationElement* ipContext, _GUID* iRiid, IUnknown** oppResult)
	{
		return ixm((CPresentationElementImplNOENUM*)self, ipContext, iRiid, oppResult);
	}

	/// <summary>
	/// Sleeps alertably with an infinite timeout. SleepEx returns nonzero only when the wait is
	/// broken by a queued callback or I/O completion. After each such wake the loop rechecks cup
	/// and sleeps again until the flag is set. The param argument is not used.
	/// </summary>
	internal static unsafe uint WaitForShutdownThread(void* param)
	{
		if (SleepEx(uint.MaxValue, 1) != 0U)
		{
			// cup is tested before each new sleep, so a callback that sets it ends the thread
			// right after that wake.
			while (!cup && SleepEx(uint.MaxValue, 1) != 0U)
			{
			}
		}
		return 0U;
	}

	/// <summary>
	/// Only raises the shared flag; the code argument is ignored.
	/// </summary>
	internal static void SignalShutdown(uint code)
	{
		cup = true;
	}

	/// <summary>
	/// Returns a null character pointer with no other effect. The two methods with the same shape
	/// below behave identically.
	/// </summary>
	internal static unsafe char* NullCharPointerOne()
	{
		return null;
	}

	internal static unsafe void ResetAigState(aig* self)
	{
	}

	/// <summary>
	/// The same host pointer goes into two adjacent words, at offsets 8 and 12. SetAkkHosts uses
	/// the same layout.
	/// </summary>
	internal static unsafe void SetAihHosts(aih* self, void* ipHost)
	{
		*(void**)((nint)self + 8) = ipHost;
		*(void**)((nint)self + 12) = ipHost;
	}

	/// <summary>
	/// A checked iterator keeps its container pointer in word 0 and its node pointer in word 4.
	/// Comparison requires a non-null container that matches _Right's container, otherwise the CRT
	/// invalid-parameter handler is called. The result is true when the node pointers differ.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool ConstIteratorNotEqual(StdRuntime.ahw.const_iterator* self, StdRuntime.ahw.const_iterator* _Right)
	{
		uint container = *(uint*)self;
		int hasContainer;
		if (container == 0U)
		{
			hasContainer = 0;
		}
		else
		{
			hasContainer = 1;
		}
		// Both conditions are folded into integer flags: a null container in self, or containers
		// that differ, triggers the handler.
		if (checked((uint)hasContainer) == 0U || (uint)((int)container == *(int*)_Right ? 1 : 0) == 0)
		{
			// Nothing returns after the handler is called, so if the handler comes back, the node
			// comparison below still runs.
			_invalid_parameter_noinfo();
		}
		return *(int*)((nint)self + 4) != *(int*)((nint)_Right + 4);
	}

	/// <summary>
	/// Only a null pv is passed on to hbi, with 0 as its first argument. A non-null pv is refused
	/// with a negative failure code. When ppv is also non-null, its first word is zeroed first so
	/// the caller sees a null output.
	/// </summary>
	internal static unsafe int QueryInterfaceChecked(void* pv, _GUID* riid, void** ppv)
	{
		int result;
		if (pv == null)
		{
			result = hbi(0, riid, ppv);
		}
		else
		{
			// A null output pointer gets a different negative failure code and nothing is written.
			if (ppv == null)
			{
				result = -2147467261;
			}
			else
			{
				*(int*)ppv = 0;
				result = -2147221232;
			}
		}
		return result;
	}

	/// <summary>
	/// Frees the buffer whose pointer is the first word of the object. The word is not cleared
	/// afterwards.
	/// </summary>
	internal static unsafe void ReleaseAiiBuffer(StdRuntime.aii* self)
	{
		delete(*(void**)self);
	}

	/// <summary>
	/// The study context, DP and stage event helpers all reinterpret their object as aig and call
	/// hat.
	/// </summary>
	internal static unsafe void ReleaseStudyContextEvents(CMcKDPMonitor.CActiveStudyContextEvents* self)
	{
		hat((aig*)self);
	}

	internal static unsafe void ReleaseDpEvents(CMcKDPMonitor.CActiveDPEvents* self)
	{
		hat((aig*)self);
	}

	internal static unsafe void ReleaseStageEvents(CMcKDPMonitor.CActiveStageEvents* self)
	{
		hat((aig*)self);
	}

	/// <summary>
	/// Orders two interface pointers by their addresses, read as unsigned 32-bit values. The self
	/// argument is not read.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool LessThanUnknownPointers(StdRuntime.ahy* self, IUnknown** _Left, IUnknown** _Right)
	{
		return *(uint*)_Left < *(uint*)_Right;
	}

	/// <summary>
	/// Returns the address of the flag byte at offset 17 of an aij node. DestroyTreeNodes stops at
	/// nodes where this byte is nonzero.
	/// </summary>
	internal static unsafe sbyte* NodeIsLeafFlag(StdRuntime.aij._Node* _Pnode)
	{
		checked
		{
			return (sbyte*)((nint)_Pnode + 17);
		}
	}

	/// <summary>
	/// The left link is the first word of the node, the parent link is at 4 and the right link at
	/// 8, the layout DestroyTreeNodes walks.
	/// </summary>
	internal static unsafe StdRuntime.aij._Node** NodeLeftLink(StdRuntime.aij._Node* _Pnode)
	{
		return (StdRuntime.aij._Node**)_Pnode;
	}

	internal static unsafe StdRuntime.aij._Node** NodeRightLink(StdRuntime.aij._Node* _Pnode)
	{
		checked
		{
			return (StdRuntime.aij._Node**)((nint)_Pnode + 8);
		}
	}

	/// <summary>
	/// Reads the word at offset 24 of the tree as a node address and returns that node's slot at
	/// offset 4, which is the parent-link offset.
	/// </summary>
	internal static unsafe StdRuntime.aij._Node** GetTreeHeadSlot(StdRuntime.ahw* tree)
	{
		return (StdRuntime.aij._Node**)((nint)(*(int*)((nint)tree + 24)) + 4);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool ConstIteratorEqual(StdRuntime.ahw.const_iterator* self, StdRuntime.ahw.const_iterator* _Right)
	{
		uint container = *(uint*)self;
		int hasContainer;
		if (container == 0U)
		{
			hasContainer = 0;
		}
		else
		{
			hasContainer = 1;
		}
		if (checked((uint)hasContainer) == 0U || (uint)((int)container == *(int*)_Right ? 1 : 0) == 0)
		{
			_invalid_parameter_noinfo();
		}
		return *(int*)((nint)self + 4) == *(int*)((nint)_Right + 4);
	}

	/// <summary>
	/// Returns the address of the flag byte at offset 16, the byte just before the one
	/// NodeIsLeafFlag addresses.
	/// </summary>
	internal static unsafe sbyte* NodeIsNilFlag(StdRuntime.aij._Node* _Pnode)
	{
		checked
		{
			return (sbyte*)((nint)_Pnode + 16);
		}
	}

	internal static unsafe StdRuntime.aij._Node** NodeParentLink(StdRuntime.aij._Node* _Pnode)
	{
		checked
		{
			return (StdRuntime.aij._Node**)((nint)_Pnode + 4);
		}
	}

	/// <summary>
	/// The count is ignored; the node memory is freed with a single delete.
	/// </summary>
	internal static unsafe void DeallocateNode(StdRuntime.ain* allocator, StdRuntime.aij._Node* _Ptr, uint count)
	{
		delete((void*)_Ptr);
	}

	/// <summary>
	/// Reads the counter stored 12 bytes into the object through jjc.
	/// </summary>
	internal static unsafe uint GetRefCount(aim* self)
	{
		checked
		{
			return jjc((int*)((nint)self + 12));
		}
	}

	/// <summary>
	/// Atomically increments the counter at offset 1188, the same counter ReleaseObjectRef
	/// decrements.
	/// </summary>
	internal static unsafe void AddRefObject(aim* self)
	{
		InterlockedIncrement((int*)((nint)self + 1188));
	}

	/// <summary>
	/// Atomically decrements the counter at offset 1188. The call that brings it to zero tears the
	/// object down, which makes this the last legitimate use of self.
	/// </summary>
	internal static unsafe void ReleaseObjectRef(aim* self)
	{
		aim* owner;
		checked
		{
			if (InterlockedDecrement((int*)((nint)self + 1188)) == 0)
			{
				// The allocation begins 8 bytes before self, so teardown works on that outer
				// address. For example, self = 0x5008 frees the block at 0x5000.
				owner = (aim*)((nint)self + -8);
				if (owner != null)
				{
					// hbu runs on the outer object before its memory is deleted.
					hbu(owner);
					delete((void*)owner);
				}
			}
		}
	}

	/// <summary>
	/// Treats the aio object as a CMcKDPMonitor at the same address and passes it to hcc.
	/// </summary>
	internal static unsafe void ShutdownMonitor(aio* self)
	{
		hcc((CMcKDPMonitor*)self);
	}

	/// <summary>
	/// Frees every node of a subtree. Right children are handled recursively and the left chain
	/// iteratively, so recursion depth follows the right-link nesting rather than the subtree size.
	/// </summary>
	internal static unsafe void DestroyTreeNodes(StdRuntime.ahw* tree, StdRuntime.aij._Node* _Rootnode)
	{
		StdRuntime.aij._Node* node;
		node = (StdRuntime.aij._Node*)_Rootnode;
		// A node whose byte at offset 17 is nonzero ends the walk and is never freed here. Passing
		// such a node as the root does nothing.
		if (*(sbyte*)((nint)_Rootnode + 17) == 0)
		{
			do
			{
				// The right subtree must be freed first, because the current node is deleted in
				// this same iteration.
				DestroyTreeNodes(tree, *(StdRuntime.aij._Node**)((nint)node + 8));
				// The left link is read before the delete, since the node's memory cannot be
				// touched after it is freed.
				node = *(StdRuntime.aij._Node**)node;
				delete((void*)_Rootnode);
				_Rootnode = node;
			}
			while (*(sbyte*)((nint)node + 17) == 0);
		}
	}

	/// <summary>
	/// Writes -1 into both 32-bit halves of the 64-bit output, which sets every bit, so the caller
	/// receives -1.
	/// </summary>
	internal static unsafe int GetMonitorFilter(CMcKDPMonitor* self, long* opnFilter)
	{
		int result;
		if (opnFilter == null)
		{
			result = -2147467261;
		}
		else
		{
			*(int*)opnFilter = -1;
			*(int*)((nint)opnFilter + 4) = -1;
			// Success is returned only on the path that filled the output. A null opnFilter
			// returns a negative failure code with nothing written.
			result = 0;
		}
		return result;
	}

	/// <summary>
	/// These Clear helpers reinterpret the object as a shared base layout and call its routine.
	/// Here aje and ajf both go to jxv.
	/// </summary>
	internal static unsafe void ClearAjeState(AtlInterop.aje* self)
	{
		jxv((AtlInterop.aji*)self);
	}

	internal static unsafe void ClearAjfState(AtlInterop.ajf* self)
	{
		jxv((AtlInterop.aji*)self);
	}

	/// <summary>
	/// ajg and ajh share jxx.
	/// </summary>
	internal static unsafe void ClearAjgState(AtlInterop.ajg* self)
	{
		jxx((AtlInterop.ajj*)self);
	}

	internal static unsafe void ClearAjhState(AtlInterop.ajh* self)
	{
		jxx((AtlInterop.ajj*)self);
	}

	internal static unsafe char* NullCharPointerTwo()
	{
		return null;
	}

	/// <summary>
	/// Same checks as QueryInterfaceChecked, except that a null pv is passed on to hfe.
	/// </summary>
	internal static unsafe int QueryInterfaceSafe(void* pv, _GUID* riid, void** ppv)
	{
		int result;
		if (pv == null)
		{
			result = hfe(0, riid, ppv);
		}
		else
		{
			if (ppv == null)
			{
				result = -2147467261;
			}
			else
			{
				*(int*)ppv = 0;
				result = -2147221232;
			}
		}
		return result;
	}

	/// <summary>
	/// Same read as GetRefCount, but the counter sits at offset 8 in ajk.
	/// </summary>
	internal static unsafe uint GetRefCountAjk(AtlInterop.ajk* self)
	{
		checked
		{
			return jjc((int*)((nint)self + 8));
		}
	}

	/// <summary>
	/// The critical section lives 4 bytes into a member that starts at offset 8, so jiw receives
	/// self + 12.
	/// </summary>
	internal static unsafe void DeleteWalkerCriticalSection(CMcKDPWalker* self)
	{
		AtlInterop.CComAutoDeleteCriticalSection* section;
		AtlInterop.gi* lockHolder = (AtlInterop.gi*)((nint)self + 8);
		section = (AtlInterop.CComAutoDeleteCriticalSection*)((nint)lockHolder + 4);
		jiw((AtlInterop.CComSafeDeleteCriticalSection*)section);
	}

	/// <summary>
	/// Two viewport positions are equal when the integer at offset 16 matches and the four floats
	/// at offsets 0, 4, 8 and 12 differ by no more than 0. That means the floats must match
	/// exactly, and a NaN in either operand makes the result false.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool ViewportPositionsApproxEqual(_SRenterixDPViewportPositionTAG* lh, _SRenterixDPViewportPositionTAG* rh)
	{
		checked
		{
			int result;
			// Each difference is computed in double, cast to float and made absolute. The chain
			// short-circuits, so the integer field is tested first.
			if (*(int*)((nint)lh + 16) == *(int*)((nint)rh + 16) && (float)Math.Abs((float)((double)(*(float*)lh) - (double)(*(float*)rh))) <= 0f && (float)Math.Abs((float)((double)(*(float*)((nint)lh + 4)) - (double)(*(float*)((nint)rh + 4)))) <= 0f && (float)Math.Abs((float)((double)(*(float*)((nint)lh + 12)) - (double)(*(float*)((nint)rh + 12)))) <= 0f && (float)Math.Abs((float)((double)(*(float*)((nint)lh + 8)) - (double)(*(float*)((nint)rh + 8)))) <= 0f)
			{
				result = 1;
			}
			else
			{
				result = 0;
			}
			return result != 0;
		}
	}

	/// <summary>
	/// im and ip share jyx; io and iq share jzd.
	/// </summary>
	internal static unsafe void ClearImState(AtlInterop.im* self)
	{
		jyx((AtlInterop.os*)self);
	}

	internal static unsafe void ClearIoState(AtlInterop.io* self)
	{
		jzd((AtlInterop.ou*)self);
	}

	internal static unsafe void ClearIpState(AtlInterop.ip* self)
	{
		jyx((AtlInterop.os*)self);
	}

	internal static unsafe void ClearIqState(AtlInterop.iq* self)
	{
		jzd((AtlInterop.ou*)self);
	}

	/// <summary>
	/// Single-type forwarders: iy goes to jke and jn goes to jmk.
	/// </summary>
	internal static unsafe void ClearIyState(AtlInterop.iy* self)
	{
		jke((AtlInterop.pc*)self);
	}

	internal static unsafe void ClearJnState(AtlInterop.jn* self)
	{
		jmk((AtlInterop.md*)self);
	}

	/// <summary>
	/// The montage's dummy embedded object uses the same layout as the monitor's, with the host
	/// pointer at offset 4, and its lifecycle calls are likewise empty.
	/// </summary>
	internal static unsafe void SetMontageDummyHost(CValvaRenMontage.CPEIDummyEmbObj* self, void* ipHost)
	{
		*(void**)((nint)self + 4) = ipHost;
	}

	internal static unsafe void MontageDummyActivate(CValvaRenMontage.CPEIDummyEmbObj* self)
	{
	}

	internal static unsafe void MontageDummyDeactivate(CValvaRenMontage.CPEIDummyEmbObj* self)
	{
	}

	internal static unsafe void MontageDummyUpdate(CValvaRenMontage.CPEIDummyEmbObj* self)
	{
	}

	internal static unsafe int MontageDummyGetStatus(CValvaRenMontage.CPEIDummyEmbObj* self)
	{
		return 0;
	}

	/// <summary>
	/// As with the monitor dummy, both reference calls return a fixed 1 and leave no counter
	/// changed.
	/// </summary>
	internal static unsafe uint MontageDummyAddReference(CValvaRenMontage.CPEIDummyEmbObj* self)
	{
		return 1U;
	}

	internal static unsafe uint MontageDummyReleaseReference(CValvaRenMontage.CPEIDummyEmbObj* self)
	{
		return 1U;
	}

	/// <summary>
	/// In CValvaRenMontage the shared presentation element implementation starts 4 bytes into the
	/// object, so every montage forwarder adds 4 to self.
	/// </summary>
	internal static unsafe int GetMontageElementGuid(CValvaRenMontage* self, _GUID* opGUID)
	{
		return ixp((CPresentationElementImplNOENUM*)((nint)self + 4), opGUID);
	}

	internal static unsafe int GetMontageRoleInterface(CValvaRenMontage* self, _GUID* iRole, _GUID* iRiid, IUnknown** oppResult)
	{
		return ixu((CPresentationElementImplNOENUM*)((nint)self + 4), iRole, iRiid, oppResult);
	}

	internal static unsafe int GetMontageAddon(CValvaRenMontage* self, _GUID* iRole, _GUID* iRiid, IUnknown** oppAddon, uint* opFlags)
	{
		return ixq((CPresentationElementImplNOENUM*)((nint)self + 4), iRole, iRiid, oppAddon, opFlags);
	}

	internal static unsafe int GetMontageParent(CValvaRenMontage* self, _GUID* iRiid, IUnknown** oppParent)
	{
		return ixv((CPresentationElementImplNOENUM*)((nint)self + 4), iRiid, oppParent);
	}

	internal static unsafe int ReplaceMontageElement(CValvaRenMontage* self, IRenterixPEPresentationElement* ipReplacement)
	{
		return ixz((CPresentationElementImplNOENUM*)((nint)self + 4), ipReplacement);
	}

	internal static unsafe int GetMontageCreationTime(CValvaRenMontage* self, _FILETIME* opCreationTime)
	{
		return iza((CPresentationElementImplNOENUM*)((nint)self + 4), opCreationTime);
	}

	internal static unsafe int IsMontageElementEqual(CValvaRenMontage* self, IRenterixPEPresentationElement* ipTarget, byte* opbIsEqual)
	{
		return ixn((CPresentationElementImplNOENUM*)((nint)self + 4), ipTarget, opbIsEqual);
	}

	/// <summary>
	/// js and jt share jzo; ajx goes to jlw.
	/// </summary>
	internal static unsafe void ClearJsState(AtlInterop.js* self)
	{
		jzo((AtlInterop.pr*)self);
	}

	internal static unsafe void ClearAjxState(AtlInterop.ajx* self)
	{
		jlw((AtlInterop.ma*)self);
	}

	internal static unsafe void ClearJtState(AtlInterop.jt* self)
	{
		jzo((AtlInterop.pr*)self);
	}

	/// <summary>
	/// Runs jjq on the object itself. ReleaseAksMember applies the same routine to the akc at
	/// offset 4 of an aks.
	/// </summary>
	internal static unsafe void DestroyAkcValue(StdRuntime.akc* self)
	{
		jjq((AtlInterop.mp*)self);
	}

	/// <summary>
	/// akd and ake share jzu; akh and aki share kab; akg goes to jkd.
	/// </summary>
	internal static unsafe void ClearAkdState(AtlInterop.akd* self)
	{
		jzu((AtlInterop.akt*)self);
	}

	internal static unsafe void ClearAkeState(AtlInterop.ake* self)
	{
		jzu((AtlInterop.akt*)self);
	}

	internal static unsafe void ClearAkgState(AtlInterop.akg* self)
	{
		jkd((AtlInterop.oh*)self);
	}

	internal static unsafe void ClearAkhState(AtlInterop.akh* self)
	{
		kab((AtlInterop.aky*)self);
	}

	internal static unsafe void ClearAkiState(AtlInterop.aki* self)
	{
		kab((AtlInterop.aky*)self);
	}

	/// <summary>
	/// Fills a two-word view: the element count at offset 0 and the array pointer at offset 4. It
	/// returns the view so the caller can chain the call. The array is not copied, so it must
	/// outlive the view.
	/// </summary>
	internal static unsafe UtilityTypes.oq* InitializeArrayView(UtilityTypes.oq* view, uint nSize, IUnknown** pArray)
	{
		*(uint*)view = nSize;
		*(IUnknown***)((nint)view + 4) = pArray;
		return view;
	}

	/// <summary>
	/// Teardown of the view is left to hld.
	/// </summary>
	internal static unsafe void ReleaseArrayView(UtilityTypes.oq* view)
	{
		hld(view);
	}

	internal static unsafe char* NullCharPointerThree()
	{
		return null;
	}

	internal static unsafe void NoOpAkj(akj* self)
	{
	}

	internal static unsafe void SetAkkHosts(akk* self, void* ipHost)
	{
		*(void**)((nint)self + 8) = ipHost;
		*(void**)((nint)self + 12) = ipHost;
	}

	/// <summary>
	/// Builds an iterator whose container word is the tree's first word and whose node word is the
	/// word at tree + 24, the same word GetTreeHeadSlotAjo dereferences.
	/// </summary>
	internal static unsafe StdRuntime.ajo.iterator* CreateIteratorFromAjo(StdRuntime.ajo* tree, StdRuntime.ajo.iterator* result)
	{
		*(int*)((nint)result + 4) = *(int*)((nint)tree + 24);
		*(int*)result = *(int*)tree;
		return result;
	}

	/// <summary>
	/// Same checked comparison as ConstIteratorEqual: a mismatched or null container calls the
	/// handler, then the node words at offset 4 are compared.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool ConstIteratorEqualAjo(StdRuntime.ajo.const_iterator* self, StdRuntime.ajo.const_iterator* _Right)
	{
		uint container = *(uint*)self;
		int hasContainer;
		if (container == 0U)
		{
			hasContainer = 0;
		}
		else
		{
			hasContainer = 1;
		}
		if (checked((uint)hasContainer) == 0U || (uint)((int)container == *(int*)_Right ? 1 : 0) == 0)
		{
			_invalid_parameter_noinfo();
		}
		return *(int*)((nint)self + 4) == *(int*)((nint)_Right + 4);
	}

	/// <summary>
	/// Checked inequality for adg, with the same container check and the same
	/// no-return-after-handler behavior.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool AdgIteratorNotEqual(StdRuntime.adg* self, StdRuntime.adg* _Right)
	{
		uint container = *(uint*)self;
		int hasContainer;
		if (container == 0U)
		{
			hasContainer = 0;
		}
		else
		{
			hasContainer = 1;
		}
		if (checked((uint)hasContainer) == 0U || (uint)((int)container == *(int*)_Right ? 1 : 0) == 0)
		{
			_invalid_parameter_noinfo();
		}
		return *(int*)((nint)self + 4) != *(int*)((nint)_Right + 4);
	}

	/// <summary>
	/// Same pattern as the other two query helpers, with a null pv passed on to hlx.
	/// </summary>
	internal static unsafe int QueryInterfaceGuarded(void* pv, _GUID* riid, void** ppv)
	{
		int result;
		if (pv == null)
		{
			result = hlx(0, riid, ppv);
		}
		else
		{
			if (ppv == null)
			{
				result = -2147467261;
			}
			else
			{
				*(int*)ppv = 0;
				result = -2147221232;
			}
		}
		return result;
	}

	/// <summary>
	/// Same construction as CreateIteratorFromAjo, for ajp trees.
	/// </summary>
	internal static unsafe StdRuntime.ajp.iterator* CreateIteratorFromAjp(StdRuntime.ajp* tree, StdRuntime.ajp.iterator* result)
	{
		*(int*)((nint)result + 4) = *(int*)((nint)tree + 24);
		*(int*)result = *(int*)tree;
		return result;
	}

	/// <summary>
	/// Frees the COM task-memory block whose address is in the word at offset 4, then zeroes that
	/// word. A second call, or a call on an empty object, does nothing.
	/// </summary>
	internal static unsafe void FreeTaskMemoryBuffer(UtilityTypes.akx* self)
	{
		uint buffer;
		buffer = *(uint*)((nint)self + 4);
		if (buffer != 0)
		{
			CoTaskMemFree(buffer);
			*(int*)((nint)self + 4) = 0;
		}
	}

	/// <summary>
	/// The montage's DP and stage event helpers both reinterpret their object as akj and call hlc.
	/// </summary>
	internal static unsafe void ReleaseMontageDpEvents(CValvaRenMontage.CActiveDPEvents* self)
	{
		hlc((akj*)self);
	}

	internal static unsafe void ReleaseMontageStageEvents(CValvaRenMontage.CActiveStageEvents* self)
	{
		hlc((akj*)self);
	}

	/// <summary>
	/// Frees the buffer pointed to by the first word. The alc, ald, alf and alg helpers below do
	/// the same for their own types.
	/// </summary>
	internal static unsafe void ReleaseAlbBuffer(StdRuntime.alb* self)
	{
		delete(*(void**)self);
	}

	internal static unsafe void ReleaseAlcBuffer(StdRuntime.alc* self)
	{
		delete(*(void**)self);
	}

	internal static unsafe void ReleaseAksMember(StdRuntime.aks* self)
	{
		StdRuntime.akc* value;
		value = (StdRuntime.akc*)((nint)self + 4);
		jjq((AtlInterop.mp*)value);
	}

	internal static unsafe void ReleaseAldBuffer(StdRuntime.ald* self)
	{
		delete(*(void**)self);
	}

	internal static unsafe void ReleaseAlfBuffer(StdRuntime.alf* self)
	{
		delete(*(void**)self);
	}

	internal static unsafe void ReleaseAlgBuffer(StdRuntime.alg* self)
	{
		delete(*(void**)self);
	}

	/// <summary>
	/// Returns the address of the word at offset 12 of an alh node, the first word after the three
	/// link words.
	/// </summary>
	internal static unsafe uint* GetNodeSizeSlot(StdRuntime.alh._Node* _Pnode)
	{
		checked
		{
			return (uint*)((nint)_Pnode + 12);
		}
	}

	/// <summary>
	/// Returns the node word at offset 4 of a const_iterator. The container word is not checked.
	/// </summary>
	internal static unsafe StdRuntime.alh._Node* GetIteratorNode(StdRuntime.ajo.const_iterator* self)
	{
		return *(StdRuntime.alh._Node**)((nint)self + 4);
	}

	internal static unsafe uint* GetNodeSizeSlotAlj(StdRuntime.alj._Node* _Pnode)
	{
		checked
		{
			return (uint*)((nint)_Pnode + 12);
		}
	}

	/// <summary>
	/// Steps the iterator with hnd and returns the same iterator, so calls can be chained.
	/// </summary>
	internal static unsafe StdRuntime.ajp.const_iterator* AdvanceConstIteratorAjp(StdRuntime.ajp.const_iterator* self)
	{
		hnd(self);
		return self;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool ConstIteratorEqualAjp(StdRuntime.ajp.const_iterator* self, StdRuntime.ajp.const_iterator* _Right)
	{
		uint container = *(uint*)self;
		int hasContainer;
		if (container == 0U)
		{
			hasContainer = 0;
		}
		else
		{
			hasContainer = 1;
		}
		if (checked((uint)hasContainer) == 0U || (uint)((int)container == *(int*)_Right ? 1 : 0) == 0)
		{
			_invalid_parameter_noinfo();
		}
		return *(int*)((nint)self + 4) == *(int*)((nint)_Right + 4);
	}

	internal static unsafe StdRuntime.alj._Node* GetIteratorNodeAjp(StdRuntime.ajp.const_iterator* self)
	{
		return *(StdRuntime.alj._Node**)((nint)self + 4);
	}

	/// <summary>
	/// Writes *_Val into _Count consecutive ints starting at _Ptr and returns the address one past
	/// the last one written. Example: _Count = 3 from 0x3000 writes 0x3000, 0x3004 and 0x3008 and
	/// returns 0x300C. A count of 0 writes nothing and returns _Ptr.
	/// </summary>
	internal static unsafe int* FillRangeWithValue(StdRuntime.akw* allocator, int* _Ptr, uint _Count, int* _Val)
	{
		int* cursor;
		uint remaining = _Count;
		cursor = _Ptr;
		if (_Count > (uint)0)
		{
			do
			{
				*(int*)cursor = *(int*)_Val;
				// The post-decrement test ends the loop right after the write that used up the
				// last count.
				bool done = remaining-- == (uint)1;
				cursor = (int*)((nint)cursor + 4);
				if (done)
				{
					break;
				}
			}
			while (true);
		}
		// The end address is computed from _Count as a 32-bit unsigned product, not from the final
		// cursor.
		return (int*)((nint)_Ptr + (nint)(_Count * 4U));
	}

	internal static unsafe void DeallocateIntBuffer(StdRuntime.rj* allocator, int* _Ptr, uint count)
	{
		delete((void*)_Ptr);
	}

	/// <summary>
	/// In alh nodes the flag byte sits at offset 21; the link words are at 0, 4 and 8, like the
	/// other node kinds.
	/// </summary>
	internal static unsafe sbyte* NodeIsNilFlagAlh(StdRuntime.alh._Node* _Pnode)
	{
		checked
		{
			return (sbyte*)((nint)_Pnode + 21);
		}
	}

	internal static unsafe StdRuntime.alh._Node** NodeLeftSlotAlh(StdRuntime.alh._Node* _Pnode)
	{
		return (StdRuntime.alh._Node**)_Pnode;
	}

	internal static unsafe StdRuntime.alh._Node** NodeParentSlotAlh(StdRuntime.alh._Node* _Pnode)
	{
		checked
		{
			return (StdRuntime.alh._Node**)((nint)_Pnode + 4);
		}
	}

	internal static unsafe StdRuntime.alh._Node** NodeRightSlotAlh(StdRuntime.alh._Node* _Pnode)
	{
		checked
		{
			return (StdRuntime.alh._Node**)((nint)_Pnode + 8);
		}
	}

	/// <summary>
	/// Dereferences the word at tree + 24 as a node address and returns its slot at offset 8, the
	/// same offset NodeRightSlotAlh uses.
	/// </summary>
	internal static unsafe StdRuntime.alh._Node** GetTreeHeadSlotAjo(StdRuntime.ajo* tree)
	{
		return (StdRuntime.alh._Node**)((nint)(*(int*)((nint)tree + 24)) + 8);
	}

	/// <summary>
	/// A plain reinterpretation of the value's address, with nothing read or copied.
	/// </summary>
	internal static unsafe uint* AsUnsignedPointer(StdRuntime.akn* _Val)
	{
		return (uint*)_Val;
	}

	internal static unsafe void DeallocateAlhNode(StdRuntime.aln* allocator, StdRuntime.alh._Node* _Ptr, uint count)
	{
		delete((void*)_Ptr);
	}

	internal static unsafe StdRuntime.renterix._Node** NodeLeftSlotRenterix(StdRuntime.renterix._Node* _Pnode)
	{
		return (StdRuntime.renterix._Node**)_Pnode;
	}

	internal static unsafe StdRuntime.renterix._Node** NodeParentSlotRenterix(StdRuntime.renterix._Node* _Pnode)
	{
		checked
		{
			return (StdRuntime.renterix._Node**)((nint)_Pnode + 4);
		}
	}

	internal static unsafe StdRuntime.renterix._Node** NodeRightSlotRenterix(StdRuntime.renterix._Node* _Pnode)
	{
		checked
		{
			return (StdRuntime.renterix._Node**)((nint)_Pnode + 8);
		}
	}

	internal static unsafe void DeallocateRenterixNode(StdRuntime.alo* allocator, StdRuntime.renterix._Node* _Ptr, uint count)
	{
		delete((void*)_Ptr);
	}

	/// <summary>
	/// Increment and decrement delegate to hoh and hog and return self for chaining.
	/// </summary>
	internal static unsafe StdRuntime.ajo.const_iterator* IncrementConstIteratorAjo(StdRuntime.ajo.const_iterator* self)
	{
		hoh(self);
		return self;
	}

	internal static unsafe StdRuntime.ajo.const_iterator* DecrementConstIteratorAjo(StdRuntime.ajo.const_iterator* self)
	{
		hog(self);
		return self;
	}

	/// <summary>
	/// In alj nodes the flag byte sits at offset 25.
	/// </summary>
	internal static unsafe sbyte* NodeIsNilFlagAlj(StdRuntime.alj._Node* _Pnode)
	{
		checked
		{
			return (sbyte*)((nint)_Pnode + 25);
		}
	}

	internal static unsafe StdRuntime.alj._Node** NodeLeftSlotAlj(StdRuntime.alj._Node* _Pnode)
	{
		return (StdRuntime.alj._Node**)_Pnode;
	}

	internal static unsafe StdRuntime.alj._Node** NodeParentSlotAlj(StdRuntime.alj._Node* _Pnode)
	{
		checked
		{
			return (StdRuntime.alj._Node**)((nint)_Pnode + 4);
		}
	}

	internal static unsafe StdRuntime.alj._Node** NodeRightSlotAlj(StdRuntime.alj._Node* _Pnode)
	{
		checked
		{
			return (StdRuntime.alj._Node**)((nint)_Pnode + 8);
		}
	}

	/// <summary>
	/// Same head-slot lookup as GetTreeHeadSlotAjo, for ajp trees.
	/// </summary>
	internal static unsafe StdRuntime.alj._Node** GetTreeHeadSlotAjp(StdRuntime.ajp* tree)
	{
		return (StdRuntime.alj._Node**)((nint)(*(int*)((nint)tree + 24)) + 8);
	}

	internal static unsafe uint* AsUnsignedPointerAks(StdRuntime.aks* _Val)
	{
		return (uint*)_Val;
	}

	internal static unsafe void DeallocateAljNode(StdRuntime.alq* allocator, StdRuntime.alj._Node* _Ptr, uint count)
	{
		delete((void*)_Ptr);
	}

	/// <summary>
	/// Steps the iterator with hoo and returns self.
	/// </summary>
	internal static unsafe StdRuntime.ajp.const_iterator* StepConstIteratorAjp(StdRuntime.ajp.const_iterator* self)
	{
		hoo(self);
		return self;
	}

	/// <summary>
	/// Runs jkd on each 4-byte element in [_First, _Last) in ascending order, without releasing
	/// their storage. Freeing the block is left to DeallocateAkgBlock.
	/// </summary>
	internal static unsafe void ClearAkgRange(StdRuntime.akf* allocator, AtlInterop.akg* _First, AtlInterop.akg* _Last)
	{
		AtlInterop.akg* cursor;
		cursor = (AtlInterop.akg*)_First;
		if (_First != _Last)
		{
			do
			{
				jkd((AtlInterop.oh*)cursor);
				cursor = (AtlInterop.akg*)((nint)cursor + 4);
			}
			while ((nint)cursor != (nint)_Last);
		}
	}

	/// <summary>
	/// The allocator and count are not read; the block is freed with a single delete.
	/// </summary>
	internal static unsafe void DeallocateAkgBlock(StdRuntime.ale* allocator, AtlInterop.akg* _Ptr, uint count)
	{
		delete((void*)_Ptr);
	}
}
