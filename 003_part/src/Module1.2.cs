/*
 * Provides native helper routines for Module1 that work on raw object memory at fixed byte
 * offsets. The helpers cover small temporary buffers, freeing linked node structures, word-sized
 * iterator setup and comparison, a vector append, a cycle-based rotation, and GCHandle bridging to
 * a managed DisplayProtocol. Most entry points near the end only move the incoming object pointer
 * by a fixed offset to reach an embedded implementation and forward to the shared Impl routines.
 * Callers must keep the pairings the code relies on: a handle comes from AllocateHandle before
 * SetHandleTarget or GetHandleTarget, and each EnterCriticalSection has its LeaveCriticalSection
 * in the same method.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;

internal unsafe partial class Module1
{
	/// <summary>
	/// Reaches the embedded implementation 12 bytes into the element and tears it down with
	/// DestroyPresentationElementImpl; the element's own memory is not released here.
	/// </summary>
	internal static unsafe void DestroyPresentationElement(em* element)
	{
		CPresentationElementImpl* impl = (CPresentationElementImpl*)((byte*)element + 12);
		DestroyPresentationElementImpl((CPresentationElementImplNOENUM*)impl);
	}

	internal static unsafe void FreeTempBuffer(ATL.fm* buffer)
	{
		free((void*)(*(int*)buffer));
	}

	/// <summary>
	/// Chooses storage by size. A request of 256 bytes or fewer points the first word at the inline
	/// area that starts 4 bytes into the buffer object, and a larger request goes to malloc through
	/// AllocateHeapBuffer. Either way the result is read back from that first word, so 100 bytes
	/// uses the inline area and 300 bytes allocates.
	/// </summary>
	internal static unsafe char* AllocateTempBuffer(ATL.fn* buffer, uint nBytes)
	{
		if (nBytes > 256u)
		{
			AllocateHeapBuffer(buffer, nBytes);
		}
		else
		{
			*(int*)buffer = (int)((byte*)buffer + 4);
		}
		return (char*)(*(int*)buffer);
	}

	internal static unsafe void FreeTempBuffer(ATL.fn* buffer)
	{
		free((void*)(*(int*)buffer));
	}

	/// <summary>
	/// Applies the same size rule as the char overload; only the returned pointer type differs.
	/// </summary>
	internal static unsafe byte* AllocateTempBuffer(ATL.fo* buffer, uint nBytes)
	{
		if (nBytes > 256u)
		{
			AllocateHeapBuffer(buffer, nBytes);
		}
		else
		{
			*(int*)buffer = (int)((byte*)buffer + 4);
		}
		return (byte*)(*(int*)buffer);
	}

	internal static unsafe void FreeTempBuffer(ATL.fo* buffer)
	{
		free((void*)(*(int*)buffer));
	}

	/// <summary>
	/// The first word holds an address, or zero when nothing was locked, in which case nothing is
	/// left. The critical section itself sits 4 bytes past that address.
	/// </summary>
	internal static unsafe void ReleaseLock(ATL.ir* lockHolder)
	{
		uint section = (uint)(*(int*)lockHolder);
		if (section != 0u)
		{
			LeaveCriticalSection((_RTL_CRITICAL_SECTION*)(section + 4u));
		}
	}

	/// <summary>
	/// Stores the malloc result in the first word of the buffer object. A null result goes to
	/// AtlThrow with the out-of-memory code, and the store runs only if AtlThrow returns.
	/// </summary>
	internal static unsafe void AllocateHeapBuffer(ATL.fm* buffer, uint nBytes)
	{
		char* memory = (char*)malloc(nBytes);
		if (memory == null)
		{
			AtlThrow(unchecked((int)0x8007000E)); // E_OUTOFMEMORY
		}
		*(int*)buffer = (int)memory;
	}

	internal static unsafe void AllocateHeapBuffer(ATL.fn* buffer, uint nBytes)
	{
		char* memory = (char*)malloc(nBytes);
		if (memory == null)
		{
			AtlThrow(unchecked((int)0x8007000E));
		}
		*(int*)buffer = (int)memory;
	}

	internal static unsafe void AllocateHeapBuffer(ATL.fo* buffer, uint nBytes)
	{
		byte* memory = (byte*)malloc(nBytes);
		if (memory == null)
		{
			AtlThrow(unchecked((int)0x8007000E));
		}
		*(int*)buffer = (int)memory;
	}

	/// <summary>
	/// Copies the single word that makes up the position from source to target, and returns target
	/// so calls can chain.
	/// </summary>
	internal static unsafe std.ix* CopyIterator(std.fw* source, std.ix* target)
	{
		*(int*)target = *(int*)source;
		return target;
	}

	/// <summary>
	/// Frees the node with delete; the list argument is never read.
	/// </summary>
	internal static unsafe void FreeNode(std.ia* list, std.ic* _Pnode)
	{
		delete((void*)_Pnode);
	}

	internal static unsafe std.dw* CopyIterator(std.gb* source, std.dw* target)
	{
		*(int*)target = *(int*)source;
		return target;
	}

	/// <summary>
	/// Frees the nodes reachable from _Rootnode. For each node it first recurses through the link
	/// at offset 8, then steps along the link at offset 0 and frees the node it just left.
	/// Recursion depth therefore grows only along offset-8 links, while offset-0 chains are walked
	/// in a loop. A node whose byte at offset 13 is nonzero stops the walk and is never freed, even
	/// when _Rootnode itself is such a node.
	/// </summary>
	internal static unsafe void EraseSubtree(std.gc* tree, std.iz* _Rootnode)
	{
		std.iz* node = _Rootnode;
		if (*((sbyte*)_Rootnode + 13) == 0)
		{
			do
			{
				EraseSubtree(tree, (std.iz*)(*(int*)((byte*)node + 8)));
				node = (std.iz*)(*(int*)node);
				delete((void*)_Rootnode);
				_Rootnode = node;
			} while (*((sbyte*)node + 13) == 0);
		}
	}

	internal static unsafe std.dx* CopyIterator(std.gd* source, std.dx* target)
	{
		*(int*)target = *(int*)source;
		return target;
	}

	/// <summary>
	/// Same teardown as the other EraseSubtree overloads: recurse at offset 8, loop along offset 0,
	/// and stop at a nonzero byte at offset 13.
	/// </summary>
	internal static unsafe void EraseSubtree(std.ge* tree, std.jb* _Rootnode)
	{
		std.jb* node = _Rootnode;
		if (*((sbyte*)_Rootnode + 13) == 0)
		{
			do
			{
				EraseSubtree(tree, (std.jb*)(*(int*)((byte*)node + 8)));
				node = (std.jb*)(*(int*)node);
				delete((void*)_Rootnode);
				_Rootnode = node;
			} while (*((sbyte*)node + 13) == 0);
		}
	}

	internal static unsafe std.dy* CopyIterator(std.gf* source, std.dy* target)
	{
		*(int*)target = *(int*)source;
		return target;
	}

	internal static unsafe void EraseSubtree(std.gg* tree, std.jd* _Rootnode)
	{
		std.jd* node = _Rootnode;
		if (*((sbyte*)_Rootnode + 13) == 0)
		{
			do
			{
				EraseSubtree(tree, (std.jd*)(*(int*)((byte*)node + 8)));
				node = (std.jd*)(*(int*)node);
				delete((void*)_Rootnode);
				_Rootnode = node;
			} while (*((sbyte*)node + 13) == 0);
		}
	}

	internal static unsafe std.dz* CopyIterator(std.gh* source, std.dz* target)
	{
		*(int*)target = *(int*)source;
		return target;
	}

	internal static unsafe void EraseSubtree(std.gi* tree, std.jf* _Rootnode)
	{
		std.jf* node = _Rootnode;
		if (*((sbyte*)_Rootnode + 13) == 0)
		{
			do
			{
				EraseSubtree(tree, (std.jf*)(*(int*)((byte*)node + 8)));
				node = (std.jf*)(*(int*)node);
				delete((void*)_Rootnode);
				_Rootnode = node;
			} while (*((sbyte*)node + 13) == 0);
		}
	}

	internal static unsafe void FreeNode(std.im* list, std.jh* _Pnode)
	{
		delete((void*)_Pnode);
	}

	internal static unsafe std.ji* CopyIterator(std.gk* source, std.ji* target)
	{
		*(int*)target = *(int*)source;
		return target;
	}

	internal static unsafe void FreeNode(std.io* list, std.jj* _Pnode)
	{
		delete((void*)_Pnode);
	}

	internal static unsafe void FreeNode(std.ip* list, std.jl* _Pnode)
	{
		delete((void*)_Pnode);
	}

	internal static unsafe void EraseSubtree(std.fr* tree, std.iv* _Rootnode)
	{
		std.iv* node = _Rootnode;
		if (*((sbyte*)_Rootnode + 13) == 0)
		{
			do
			{
				EraseSubtree(tree, (std.iv*)(*(int*)((byte*)node + 8)));
				node = (std.iv*)(*(int*)node);
				delete((void*)_Rootnode);
				_Rootnode = node;
			} while (*((sbyte*)node + 13) == 0);
		}
	}

	/// <summary>
	/// Stores the node pointer in the iterator's first word. _Plist is not read, so the iterator
	/// carries no link to its container.
	/// </summary>
	internal static unsafe std.jn* InitIterator(std.jn* iterator, std.iv* _Pnode, std.iw* _Plist)
	{
		*(int*)iterator = (int)_Pnode;
		return iterator;
	}

	/// <summary>
	/// Two positions are equal when their first words match; the result is marshalled as a one-byte
	/// bool.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IteratorEquals(std.bq* left, std.bq* _Right)
	{
		return *(int*)left == *(int*)_Right;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IteratorEquals(std.br* left, std.br* _Right)
	{
		return *(int*)left == *(int*)_Right;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IteratorEquals(std.bt* left, std.bt* _Right)
	{
		return *(int*)left == *(int*)_Right;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IteratorEquals(std.bv* left, std.bv* _Right)
	{
		return *(int*)left == *(int*)_Right;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IteratorEquals(std.bx* left, std.bx* _Right)
	{
		return *(int*)left == *(int*)_Right;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IteratorEquals(std.cb* left, std.cb* _Right)
	{
		return *(int*)left == *(int*)_Right;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IteratorEquals(std.cc* left, std.cc* _Right)
	{
		return *(int*)left == *(int*)_Right;
	}

	internal static unsafe void EraseSubtree(std.fw* tree, std.ic* _Rootnode)
	{
		std.ic* node = _Rootnode;
		if (*((sbyte*)_Rootnode + 13) == 0)
		{
			do
			{
				EraseSubtree(tree, (std.ic*)(*(int*)((byte*)node + 8)));
				node = (std.ic*)(*(int*)node);
				delete((void*)_Rootnode);
				_Rootnode = node;
			} while (*((sbyte*)node + 13) == 0);
		}
	}

	internal static unsafe void EraseSubtree(std.gj* tree, std.jh* _Rootnode)
	{
		std.jh* node = _Rootnode;
		if (*((sbyte*)_Rootnode + 13) == 0)
		{
			do
			{
				EraseSubtree(tree, (std.jh*)(*(int*)((byte*)node + 8)));
				node = (std.jh*)(*(int*)node);
				delete((void*)_Rootnode);
				_Rootnode = node;
			} while (*((sbyte*)node + 13) == 0);
		}
	}

	internal static unsafe void EraseSubtree(std.gk* tree, std.jj* _Rootnode)
	{
		std.jj* node = _Rootnode;
		if (*((sbyte*)_Rootnode + 13) == 0)
		{
			do
			{
				EraseSubtree(tree, (std.jj*)(*(int*)((byte*)node + 8)));
				node = (std.jj*)(*(int*)node);
				delete((void*)_Rootnode);
				_Rootnode = node;
			} while (*((sbyte*)node + 13) == 0);
		}
	}

	internal static unsafe void EraseSubtree(std.gl* tree, std.jl* _Rootnode)
	{
		std.jl* node = _Rootnode;
		if (*((sbyte*)_Rootnode + 13) == 0)
		{
			do
			{
				EraseSubtree(tree, (std.jl*)(*(int*)((byte*)node + 8)));
				node = (std.jl*)(*(int*)node);
				delete((void*)_Rootnode);
				_Rootnode = node;
			} while (*((sbyte*)node + 13) == 0);
		}
	}

	internal static unsafe std.kw* InitIterator(std.kw* iterator, std.iz* _Pnode, std.js* _Plist)
	{
		*(int*)iterator = (int)_Pnode;
		return iterator;
	}

	internal static unsafe std.ky* InitIterator(std.ky* iterator, std.jb* _Pnode, std.jw* _Plist)
	{
		*(int*)iterator = (int)_Pnode;
		return iterator;
	}

	internal static unsafe std.la* InitIterator(std.la* iterator, std.jd* _Pnode, std.ka* _Plist)
	{
		*(int*)iterator = (int)_Pnode;
		return iterator;
	}

	internal static unsafe std.lc* InitIterator(std.lc* iterator, std.jf* _Pnode, std.ke* _Plist)
	{
		*(int*)iterator = (int)_Pnode;
		return iterator;
	}

	internal static unsafe std.kt* InitIterator(std.kt* iterator, std.ic* _Pnode, std.ib* _Plist)
	{
		*(int*)iterator = (int)_Pnode;
		return iterator;
	}

	internal static unsafe std.kv* InitIterator(std.kv* iterator, std.iy* _Pnode, std.jq* _Plist)
	{
		*(int*)iterator = (int)_Pnode;
		return iterator;
	}

	internal static unsafe std.kx* InitIterator(std.kx* iterator, std.ja* _Pnode, std.ju* _Plist)
	{
		*(int*)iterator = (int)_Pnode;
		return iterator;
	}

	internal static unsafe std.kz* InitIterator(std.kz* iterator, std.jc* _Pnode, std.jy* _Plist)
	{
		*(int*)iterator = (int)_Pnode;
		return iterator;
	}

	internal static unsafe std.lb* InitIterator(std.lb* iterator, std.je* _Pnode, std.kc* _Plist)
	{
		*(int*)iterator = (int)_Pnode;
		return iterator;
	}

	internal static unsafe std.ld* InitIterator(std.ld* iterator, std.jh* _Pnode, std.kf* _Plist)
	{
		*(int*)iterator = (int)_Pnode;
		return iterator;
	}

	internal static unsafe std.le* InitIterator(std.le* iterator, std.jj* _Pnode, std.kh* _Plist)
	{
		*(int*)iterator = (int)_Pnode;
		return iterator;
	}

	internal static unsafe std.lf* InitIterator(std.lf* iterator, std.jl* _Pnode, std.ki* _Plist)
	{
		*(int*)iterator = (int)_Pnode;
		return iterator;
	}

	/// <summary>
	/// Updates the flag bytes at offsets 97 and 98 while holding the critical section that starts 4
	/// bytes in, so threads using that section never see one write without the other. Mode 0 clears
	/// both flags. eIM_OnlyToolBar sets offset 97 by comparing a stored word with the caller's
	/// word. Any other mode clears offset 97 and leaves offset 98 as it is.
	/// </summary>
	internal static unsafe void InvalidateToolBarState(el* state, EInvalidationMode ieMode, void* iIt)
	{
		el* section = (el*)((byte*)state + 4);
		EnterCriticalSection((_RTL_CRITICAL_SECTION*)section);
		if (ieMode == 0)
		{
			*((sbyte*)state + 98) = 0;
			*((sbyte*)state + 97) = 0;
		}
		else if (ieMode == EInvalidationMode.eIM_OnlyToolBar)
		{
			// Compares the word at offset 92 with the word iIt points to: a stored 5 against 5
			// gives 0, and a stored 5 against 7 gives 1.
			int changed = (*(int*)((byte*)state + 92) != *(int*)iIt) ? 1 : 0;
			*((sbyte*)state + 97) = (sbyte)changed;
		}
		else
		{
			*((sbyte*)state + 97) = 0;
		}
		LeaveCriticalSection((_RTL_CRITICAL_SECTION*)section);
	}

	/// <summary>
	/// Multiplies in 64 bits so the exact product is always available for the range test. For
	/// example, 70000 × 70000 = 4 900 000 000, which is above uint.MaxValue (4 294 967 295), so
	/// AtlThrow is called, while 1000 × 1000 returns 1 000 000.
	/// </summary>
	internal static uint MultiplyChecked(uint tLeft, uint tRight)
	{
		ulong product = (ulong)tLeft * (ulong)tRight;
		uint result = 0u;
		if (product <= uint.MaxValue)
		{
			result = (uint)product;
		}
		else
		{
			// If AtlThrow returns, the method returns result at its initial value of 0.
			AtlThrow(unchecked((int)0x80070216)); // arithmetic overflow
		}
		return result;
	}

	internal static unsafe void DestroyNothing(void* A_0, char** A_1)
	{
	}

	internal static unsafe std.iv* AllocateNodes(uint _Count, std.iv* unused)
	{
		void* result = null;
		if (_Count != 0u)
		{
			if (_Count <= 214748364u)
			{
				result = @new(_Count * 20u);
			}
			if (result == null)
			{
				ThrowBadAlloc();
				// Reached only if ThrowBadAlloc returns.
				return null;
			}
		}
		return (std.iv*)result;
	}

	/// <summary>
	/// Appends a copy of *_Val at the end pointer (the word at offset 4) and advances end by 32
	/// bytes, one record. When end equals the capacity word at offset 8, Reserve grows the storage
	/// first. The first branch covers _Val pointing inside the vector's own storage, between begin
	/// at offset 0 and end.
	/// </summary>
	internal static unsafe void PushBack(std.gs* vector, SNotificationImpl* _Val)
	{
		uint last = (uint)(*(int*)((byte*)vector + 4));
		bool isInside = (uint)_Val < last && (uint)(*(int*)vector) <= (uint)_Val;
		if (isInside)
		{
			// The index is taken before Reserve because Reserve may move the storage and leave
			// _Val pointing at freed memory; the element is then found again from the new begin.
			// For example, a _Val 64 bytes past begin gives index 2.
			int index = (int)(((byte*)_Val - (byte*)(*(int*)vector)) >> 5);
			if ((int)last == *(int*)((byte*)vector + 8))
			{
				Reserve(vector, 1u);
			}
			SNotificationImpl* source = (SNotificationImpl*)((byte*)(*(int*)vector) + index * 32);
			SNotificationImpl* target = (SNotificationImpl*)(*(int*)((byte*)vector + 4));
			bool constructed = false;
			try
			{
				if (target != null)
				{
					*(int*)((byte*)target + 24) = 0;
					ConstructNotificationFromElement(target, source);
				}
				constructed = true;
			}
			finally
			{
				// If construction throws, constructed stays false and the two-argument delete runs
				// on the slot before the exception continues. End is not advanced, so the vector's
				// length is unchanged.
				if (!constructed)
				{
					delete((void*)target, (void*)target);
				}
			}
			*(int*)((byte*)vector + 4) = *(int*)((byte*)vector + 4) + 32;
		}
		else
		{
			if ((int)last == *(int*)((byte*)vector + 8))
			{
				Reserve(vector, 1u);
			}
			SNotificationImpl* target = (SNotificationImpl*)(*(int*)((byte*)vector + 4));
			bool constructed = false;
			try
			{
				if (target != null)
				{
					ConstructNotification(target, _Val);
				}
				constructed = true;
			}
			finally
			{
				if (!constructed)
				{
					delete((void*)target, (void*)target);
				}
			}
			*(int*)((byte*)vector + 4) = *(int*)((byte*)vector + 4) + 32;
		}
	}

	internal static unsafe std.iz* AllocateNodes(uint _Count, std.iz* unused)
	{
		void* result = null;
		if (_Count != 0u)
		{
			if (_Count <= 214748364u)
			{
				result = @new(_Count * 20u);
			}
			if (result == null)
			{
				ThrowBadAlloc();
				return null;
			}
		}
		return (std.iz*)result;
	}

	internal static unsafe std.jf* AllocateNodes(uint _Count, std.jf* unused)
	{
		void* result = null;
		if (_Count != 0u)
		{
			if (_Count <= 214748364u)
			{
				result = @new(_Count * 20u);
			}
			if (result == null)
			{
				ThrowBadAlloc();
				return null;
			}
		}
		return (std.jf*)result;
	}

	/// <summary>
	/// Records ipHost at offset 4 without calling AddRef on it.
	/// </summary>
	internal static unsafe void DummyEmbObjSetHost(CMelnoVanDisplayProtocol.CPEIDummyEmbObj* embObj, void* ipHost)
	{
		*(int*)((byte*)embObj + 4) = (int)ipHost;
	}

	/// <summary>
	/// The attach, detach and update hooks do nothing for this object.
	/// </summary>
	internal static unsafe void DummyEmbObjOnAttach(CMelnoVanDisplayProtocol.CPEIDummyEmbObj* embObj)
	{
	}

	internal static unsafe void DummyEmbObjOnDetach(CMelnoVanDisplayProtocol.CPEIDummyEmbObj* embObj)
	{
	}

	internal static unsafe void DummyEmbObjOnUpdate(CMelnoVanDisplayProtocol.CPEIDummyEmbObj* embObj)
	{
	}

	internal static unsafe int DummyEmbObjGetStatus(CMelnoVanDisplayProtocol.CPEIDummyEmbObj* embObj)
	{
		return 0;
	}

	/// <summary>
	/// AddRef and Release both return a fixed 1 and keep no count, so these calls never free the
	/// object.
	/// </summary>
	internal static unsafe uint DummyEmbObjAddRef(CMelnoVanDisplayProtocol.CPEIDummyEmbObj* embObj)
	{
		return 1u;
	}

	internal static unsafe uint DummyEmbObjRelease(CMelnoVanDisplayProtocol.CPEIDummyEmbObj* embObj)
	{
		return 1u;
	}

	/// <summary>
	/// Shifts the incoming pointer 4 bytes forward to reach the embedded implementation and
	/// forwards the call unchanged. Every forwarder from here through IsEqual uses the same shift.
	/// </summary>
	internal static unsafe int GetGuid(CMelnoVanDisplayProtocol* protocol, _GUID* opGUID)
	{
		return ImplGetGuid((CPresentationElementImplNOENUM*)((byte*)protocol + 4), opGUID);
	}

	internal static unsafe int QueryRole(CMelnoVanDisplayProtocol* protocol, _GUID* iRole, _GUID* iRiid, IUnknown** oppResult)
	{
		return ImplQueryRole((CPresentationElementImplNOENUM*)((byte*)protocol + 4), iRole, iRiid, oppResult);
	}

	internal static unsafe int GetAddon(CMelnoVanDisplayProtocol* protocol, _GUID* iRole, _GUID* iRiid, IUnknown** oppAddon, uint* opFlags)
	{
		return ImplGetAddon((CPresentationElementImplNOENUM*)((byte*)protocol + 4), iRole, iRiid, oppAddon, opFlags);
	}

	internal static unsafe int GetParent(CMelnoVanDisplayProtocol* protocol, _GUID* iRiid, IUnknown** oppParent)
	{
		return ImplGetParent((CPresentationElementImplNOENUM*)((byte*)protocol + 4), iRiid, oppParent);
	}

	internal static unsafe int Replace(CMelnoVanDisplayProtocol* protocol, IAltaRenPresentationElement* ipReplacement)
	{
		return ImplReplace((CPresentationElementImplNOENUM*)((byte*)protocol + 4), ipReplacement);
	}

	internal static unsafe int GetCreationTime(CMelnoVanDisplayProtocol* protocol, _FILETIME* opCreationTime)
	{
		return ImplGetCreationTime((CPresentationElementImplNOENUM*)((byte*)protocol + 4), opCreationTime);
	}

	internal static unsafe int IsEqual(CMelnoVanDisplayProtocol* protocol, IAltaRenPresentationElement* ipTarget, byte* opbIsEqual)
	{
		return ImplIsEqual((CPresentationElementImplNOENUM*)((byte*)protocol + 4), ipTarget, opbIsEqual);
	}

	/// <summary>
	/// For the object-id and version entry points, the incoming pointer lies 580 bytes past the
	/// implementation, so 580 is subtracted. Reading the object id reuses ImplGetGuid.
	/// </summary>
	internal static unsafe int GetObjectId(CMelnoVanDisplayProtocol* protocol, _GUID* opObjectID)
	{
		return ImplGetGuid((CPresentationElementImplNOENUM*)((byte*)protocol - 580), opObjectID);
	}

	internal static unsafe int SetObjectId(CMelnoVanDisplayProtocol* protocol, _GUID* irObjectID)
	{
		return ImplSetObjectId((CPresentationElementImplNOENUM*)((byte*)protocol - 580), irObjectID);
	}

	internal static unsafe int GetVersion(CMelnoVanDisplayProtocol* protocol, short* opnVersion)
	{
		return ImplGetVersion((CPresentationElementImplNOENUM*)((byte*)protocol - 580), opnVersion);
	}

	/// <summary>
	/// The persistence entry points pass the pointer as it is, so for them the implementation
	/// starts at offset 0.
	/// </summary>
	internal static unsafe int PersistVersioned(CMelnoVanDisplayProtocol* protocol, IValvaRenPersistEngine* ipPersistEngine, short inVersion, tagEPersistMode iePersistMode)
	{
		return ImplPersistVersioned((CPresentationElementImplNOENUM*)protocol, ipPersistEngine, inVersion, iePersistMode);
	}

	internal static unsafe int Persist(CMelnoVanDisplayProtocol* protocol, IValvaRenPersistEngine* ipPersistEngine, tagEPersistMode iePersistMode)
	{
		return ImplPersist((CPresentationElementImplNOENUM*)protocol, ipPersistEngine, iePersistMode);
	}

	internal static unsafe int CreatePersistObject(CMelnoVanDisplayProtocol* protocol, _GUID* riid, IUnknown** oppPersistObject, tagEPersistMode iePersistMode)
	{
		return ImplCreatePersistObject((CPresentationElementImplNOENUM*)protocol, riid, oppPersistObject, iePersistMode);
	}

	/// <summary>
	/// Accepts both URL setters and ignores the value, returning 0.
	/// </summary>
	internal static unsafe int SetSourceUrl(CMelnoVanDisplayProtocol* protocol, char* ibstrSourceURL)
	{
		return 0;
	}

	internal static unsafe int SetTargetUrl(CMelnoVanDisplayProtocol* protocol, char* ibstrTargetURL)
	{
		return 0;
	}

	/// <summary>
	/// context carries a GCHandle value. GCHandle.FromIntPtr throws InvalidOperationException for
	/// zero, and the cast throws InvalidCastException when the target is not a DisplayProtocol. The
	/// handle word at offset 660 must already come from AllocateHandle, because SetHandleTarget
	/// converts it back into a GCHandle.
	/// </summary>
	internal static unsafe int SetManagedContext(CMelnoVanDisplayProtocol* protocol, long context)
	{
		IntPtr ptr = new IntPtr(context);
		GCHandle gCHandle = GCHandle.FromIntPtr(ptr);
		SetHandleTarget((rx*)((byte*)protocol + 660), (Valvaren.Hrs.PresentationModel.DisplayProtocol)gCHandle.Target);
		return 0;
	}

	/// <summary>
	/// Sets the flag byte at offset 684 to 1; nothing in this file clears it.
	/// </summary>
	internal static unsafe int MarkDirty(CMelnoVanDisplayProtocol* protocol)
	{
		*((sbyte*)protocol + 684) = 1;
		return 0;
	}

	/// <summary>
	/// Zeroes the words at offsets 16 and 20, then lets StringTidy put the object in its empty
	/// state. It then counts the bytes of _Ptr up to the terminating zero and assigns that many.
	/// For example, "abc" gives length 3, and an empty string skips the scan and gives 0. _Ptr is
	/// read without a check, so it must not be null.
	/// </summary>
	internal static unsafe std.ee* ConstructString(std.ee* text, sbyte* _Ptr)
	{
		*(int*)((byte*)text + 16) = 0;
		*(int*)((byte*)text + 20) = 0;
		StringTidy(text, false, 0u);
		sbyte* ptr;
		uint length;
		if (*_Ptr == 0)
		{
			length = 0u;
		}
		else
		{
			ptr = _Ptr;
			// The loop is entered only after the first byte is known to be nonzero, so starting
			// the scan at the second byte cannot step past the terminator.
			do
			{
				ptr++;
			} while (*ptr != 0);
			length = (uint)(ptr - _Ptr);
		}
		StringAssign(text, _Ptr, length);
		return text;
	}

	internal static unsafe void DestroyString(std.ee* text)
	{
		StringTidy(text, true, 0u);
	}

	internal static unsafe char* GetNullString()
	{
		return null;
	}

	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static unsafe rx* AllocateHandle(rx* holder)
	{
		// Allocates a normal handle with no target and stores its value in the first word through
		// an int cast, which keeps only 32 bits. SetHandleTarget fills in the target later, and
		// FreeHandle releases the handle.
		IntPtr handle = (IntPtr)GCHandle.Alloc((object)null);
		*(int*)holder = (int)handle.ToPointer();
		return holder;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void FreeHandle(rx* holder)
	{
		// Frees the handle and zeroes the word. A second call would convert zero back into a
		// GCHandle, which throws InvalidOperationException.
		IntPtr ptr = new IntPtr(*(int*)holder);
		GCHandle gCHandle = (GCHandle)ptr;
		gCHandle.Free();
		*(int*)holder = 0;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe rx* SetHandleTarget(rx* holder, Valvaren.Hrs.PresentationModel.DisplayProtocol t)
	{
		// Replaces the target in place, so the handle value stored in the holder stays the same.
		IntPtr ptr = new IntPtr(*(int*)holder);
		GCHandle gCHandle = (GCHandle)ptr;
		gCHandle.Target = (object)t;
		return holder;
	}

	[SecuritySafeCritical]
	internal static unsafe Valvaren.Hrs.PresentationModel.DisplayProtocol GetHandleTarget(rx* holder)
	{
		// Returns null while no target has been set, since the handle was allocated without one.
		IntPtr ptr = new IntPtr(*(int*)holder);
		GCHandle gCHandle = (GCHandle)ptr;
		return (Valvaren.Hrs.PresentationModel.DisplayProtocol)gCHandle.Target;
	}

	internal static unsafe void DestroyPointerHolder(std.ry* holder)
	{
		ReleaseHeldPointer(holder);
	}

	/// <summary>
	/// A null first argument goes to CreateInstanceCore, which receives 0 rather than pv. A
	/// non-null first argument is refused: a null ppv gets the pointer error, and otherwise ppv is
	/// cleared to 0 before the refusal code is returned.
	/// </summary>
	internal static unsafe int CreateInstance(void* pv, _GUID* riid, void** ppv)
	{
		int result;
		if (pv == null)
		{
			result = CreateInstanceCore(0, riid, ppv);
		}
		else if (ppv == null)
		{
			result = unchecked((int)0x80004003); // E_POINTER
		}
		else
		{
			*(int*)ppv = 0;
			result = unchecked((int)0x80040110); // CLASS_E_NOAGGREGATION
		}
		return result;
	}

	internal static unsafe ATL.rv* ClearPointer(ATL.rv* holder)
	{
		*(int*)holder = 0;
		return holder;
	}

	internal static unsafe ATL.rt* ClearPointer(ATL.rt* holder)
	{
		*(int*)holder = 0;
		return holder;
	}

	internal static unsafe ATL.rw* ClearPointer(ATL.rw* holder)
	{
		*(int*)holder = 0;
		return holder;
	}

	internal static unsafe std.rk* InitIterator(std.rk* iterator, ATL.ro* _Parg, std._Container_base0* _Pvector)
	{
		*(int*)iterator = (int)_Parg;
		return iterator;
	}

	/// <summary>
	/// Hands the holder pointer itself to DestroyDisplayProtocol as the protocol.
	/// </summary>
	internal static unsafe void ReleaseDisplayProtocol(sh* holder)
	{
		DestroyDisplayProtocol((CMelnoVanDisplayProtocol*)holder);
	}

	internal static unsafe void InvalidateToolBarState(rq* state, EInvalidationMode ieMode, void* iIt)
	{
		rq* section = (rq*)((byte*)state + 4);
		EnterCriticalSection((_RTL_CRITICAL_SECTION*)section);
		if (ieMode == 0)
		{
			*((sbyte*)state + 98) = 0;
			*((sbyte*)state + 97) = 0;
		}
		else if (ieMode == EInvalidationMode.eIM_OnlyToolBar)
		{
			int changed = (*(int*)((byte*)state + 92) != *(int*)iIt) ? 1 : 0;
			*((sbyte*)state + 97) = (sbyte)changed;
		}
		else
		{
			*((sbyte*)state + 97) = 0;
		}
		LeaveCriticalSection((_RTL_CRITICAL_SECTION*)section);
	}

	/// <summary>
	/// Rotates the 4-byte elements in [_First, _Last) so the element at _Mid moves to the front.
	/// The loop first finds the greatest common divisor of the length and the shift, which is the
	/// number of separate cycles. Each cycle is then walked by swapping along steps of shift
	/// elements, wrapping past _Last back to _First. A shift of 0, a _Mid equal to _Last, or an
	/// empty range leaves the elements untouched, because factor is then not below count.
	/// </summary>
	internal static unsafe void Rotate(ATL.ro* _First, ATL.ro* _Mid, ATL.ro* _Last, int* distanceTag, ATL.ro* valueTag)
	{
		int shift = (int)((byte*)_Mid - (byte*)_First >> 2);
		int count = (int)((byte*)_Last - (byte*)_First >> 2);
		int factor = count;
		int divisor = shift;
		if (shift != 0)
		{
			int remainder;
			do
			{
				// This is a Euclid step: for length 6 and shift 2, 6 % 2 = 0, so factor ends at 2,
				// which gives two cycles.
				remainder = factor % divisor;
				factor = divisor;
				divisor = remainder;
			} while (remainder != 0);
		}
		if (factor < count && 0 < factor)
		{
			// Cycles start at indices factor down to 1, which still reaches each residue modulo
			// the gcd once. Tracing a b c d e f with shift 2: the cycle from index 2 swaps 2↔4 and
			// then 4↔0, and the cycle from index 1 swaps 1↔3 and then 3↔5, giving c d e f a b.
			ATL.ro* start = (ATL.ro*)((byte*)_First + factor * 4);
			do
			{
				ATL.ro* hole = start;
				ATL.ro* next = (ATL.ro*)((byte*)start + shift * 4);
				if (next == _Last)
				{
					next = _First;
				}
				do
				{
					SwapElements(hole, next);
					hole = next;
					// When shift is not smaller than the count of elements from next to _Last, the
					// step wraps to _First plus shift minus that count; for example, from index 4
					// of 6 with shift 2 it lands on index 0.
					int remaining = (int)((byte*)_Last - (byte*)next >> 2);
					if (shift < remaining)
					{
						next = (ATL.ro*)((byte*)next + shift * 4);
					}
					else
					{
						next = (ATL.ro*)((byte*)_First + (shift - remaining) * 4);
					}
				} while (next != start);
				factor = factor - 1;
				start = (ATL.ro*)((byte*)start - 4);
			} while (factor > 0);
		}
	}

	internal static unsafe void DummyEmbObjSetHost(CDummyImageViewport.CPEIDummyEmbObj* embObj, void* ipHost)
	{
		*(int*)((byte*)embObj + 4) = (int)ipHost;
	}

	internal static unsafe void DummyEmbObjOnAttach(CDummyImageViewport.CPEIDummyEmbObj* embObj)
	{
	}

	internal static unsafe void DummyEmbObjOnDetach(CDummyImageViewport.CPEIDummyEmbObj* embObj)
	{
	}

	internal static unsafe void DummyEmbObjOnUpdate(CDummyImageViewport.CPEIDummyEmbObj* embObj)
	{
	}

	internal static unsafe int DummyEmbObjGetStatus(CDummyImageViewport.CPEIDummyEmbObj* embObj)
	{
		return 0;
	}

	internal static unsafe uint DummyEmbObjAddRef(CDummyImageViewport.CPEIDummyEmbObj* embObj)
	{
		return 1u;
	}

	internal static unsafe uint DummyEmbObjRelease(CDummyImageViewport.CPEIDummyEmbObj* embObj)
	{
		return 1u;
	}

	internal static unsafe void DummyEmbObjSetHost(CMelnoVanImageViewport.CPEIDummyEmbObj* embObj, void* ipHost)
	{
		*(int*)((byte*)embObj + 4) = (int)ipHost;
	}

	internal static unsafe void DummyEmbObjOnAttach(CMelnoVanImageViewport.CPEIDummyEmbObj* embObj)
	{
	}

	internal static unsafe void DummyEmbObjOnDetach(CMelnoVanImageViewport.CPEIDummyEmbObj* embObj)
	{
	}

	internal static unsafe void DummyEmbObjOnUpdate(CMelnoVanImageViewport.CPEIDummyEmbObj* embObj)
	{
	}

	internal static unsafe int DummyEmbObjGetStatus(CMelnoVanImageViewport.CPEIDummyEmbObj* embObj)
	{
		return 0;
	}

	internal static unsafe uint DummyEmbObjAddRef(CMelnoVanImageViewport.CPEIDummyEmbObj* embObj)
	{
		return 1u;
	}

	internal static unsafe uint DummyEmbObjRelease(CMelnoVanImageViewport.CPEIDummyEmbObj* embObj)
	{
		return 1u;
	}

	/// <summary>
	/// Reaches the implementation 12 bytes into the object and tears it down, as the other
	/// DestroyPresentationElement overloads do.
	/// </summary>
	internal static unsafe void DestroyPresentationElement(th* element)
	{
		DestroyPresentationElementImpl((CPresentationElementImplNOENUM*)((byte*)element + 12));
	}

	internal static unsafe void DestroyPresentationElement(CDummyImageViewport* viewport)
	{
		DestroyPresentationElementImpl((CPresentationElementImplNOENUM*)((byte*)viewport + 12));
	}

	/// <summary>
	/// Passes 0 to AssignImage for the image slot at offset 596.
	/// </summary>
	internal static unsafe void ClearImage(CMelnoVanImageViewport* viewport)
	{
		AssignImage((ti*)((byte*)viewport + 596), 0);
	}

	/// <summary>
	/// Copying onto itself returns at once. Otherwise the raw image word at offset 596 goes to
	/// SetImage on the target.
	/// </summary>
	internal static unsafe int CopyImageTo(CMelnoVanImageViewport* viewport, CMelnoVanImageViewport* rNewObj)
	{
		if (rNewObj == viewport)
		{
			return 0;
		}
		SetImage(rNewObj, *(int*)((byte*)viewport + 596));
		return 0;
	}

	/// <summary>
	/// Refreshes the image without forcing before forwarding. The incoming pointer lies 4 bytes
	/// into the object, so RefreshImage gets the pointer minus 4 and the implementation is found at
	/// plus 8, which is 12 bytes from the object's start.
	/// </summary>
	internal static unsafe int QueryRole(CMelnoVanImageViewport* viewport, _GUID* iRole, _GUID* iRiid, IUnknown** oppResult)
	{
		RefreshImage((CMelnoVanImageViewport*)((byte*)viewport - 4), false);
		return ImplQueryRole((CPresentationElementImplNOENUM*)((byte*)viewport + 8), iRole, iRiid, oppResult);
	}

	internal static unsafe int GetAddon(CMelnoVanImageViewport* viewport, _GUID* iRole, _GUID* iRiid, IUnknown** oppAddon, uint* opFlags)
	{
		RefreshImage((CMelnoVanImageViewport*)((byte*)viewport - 4), false);
		return ImplGetAddon((CPresentationElementImplNOENUM*)((byte*)viewport + 8), iRole, iRiid, oppAddon, opFlags);
	}

	/// <summary>
	/// Forces the refresh and returns 0 whatever RefreshImage does.
	/// </summary>
	internal static unsafe int ForceRefreshImage(CMelnoVanImageViewport* viewport)
	{
		RefreshImage((CMelnoVanImageViewport*)((byte*)viewport - 4), true);
		return 0;
	}

	/// <summary>
	/// Stores the byte at offset 620 as given, so any nonzero value is kept as it is and not turned
	/// into 1.
	/// </summary>
	internal static unsafe int SetMarkMiniCineHolder(CMelnoVanImageViewport* viewport, byte ibMarkMiniCineHolder)
	{
		*((byte*)viewport + 620) = ibMarkMiniCineHolder;
		return 0;
	}

	/// <summary>
	/// Returns the stored image pointer. A zero word goes to _com_issue_error instead, so callers
	/// never receive null from this method.
	/// </summary>
	internal static unsafe IMcKDOImage* GetImage(ti* imageHolder)
	{
		uint image = (uint)(*(int*)imageHolder);
		if (image == 0u)
		{
			_com_issue_error(unchecked((int)0x80004003)); // E_POINTER
		}
		return (IMcKDOImage*)image;
	}

	internal static unsafe std.jb* AllocateNodes(uint _Count, std.jb* unused)
	{
		void* result = null;
		if (_Count != 0u)
		{
			if (_Count <= 214748364u)
			{
				result = @new(_Count * 20u);
			}
			if (result == null)
			{
				ThrowBadAlloc();
				return null;
			}
		}
		return (std.jb*)result;
	}

	internal static unsafe void DummyEmbObjSetHost(CMelnoVanRepository.CPEIDummyEmbObj* embObj, void* ipHost)
	{
		*(int*)((byte*)embObj + 4) = (int)ipHost;
	}

	internal static unsafe void DummyEmbObjOnAttach(CMelnoVanRepository.CPEIDummyEmbObj* embObj)
	{
	}

	internal static unsafe void DummyEmbObjOnDetach(CMelnoVanRepository.CPEIDummyEmbObj* embObj)
	{
	}

	internal static unsafe void DummyEmbObjOnUpdate(CMelnoVanRepository.CPEIDummyEmbObj* embObj)
	{
	}

	internal static unsafe int DummyEmbObjGetStatus(CMelnoVanRepository.CPEIDummyEmbObj* embObj)
	{
		return 0;
	}

	internal static unsafe uint DummyEmbObjAddRef(CMelnoVanRepository.CPEIDummyEmbObj* embObj)
	{
		return 1u;
	}

	internal static unsafe uint DummyEmbObjRelease(CMelnoVanRepository.CPEIDummyEmbObj* embObj)
	{
		return 1u;
	}

	/// <summary>
	/// The repository forwarders, Clone and CopyTo included, move the incoming pointer 8 bytes
	/// forward to the embedded implementation.
	/// </summary>
	internal static unsafe int GetGuid(CMelnoVanRepository* repository, _GUID* opGUID)
	{
		return ImplGetGuid((CPresentationElementImplNOENUM*)((byte*)repository + 8), opGUID);
	}

	internal static unsafe int QueryRole(CMelnoVanRepository* repository, _GUID* iRole, _GUID* iRiid, IUnknown** oppResult)
	{
		return ImplQueryRole((CPresentationElementImplNOENUM*)((byte*)repository + 8), iRole, iRiid, oppResult);
	}

	internal static unsafe int GetAddon(CMelnoVanRepository* repository, _GUID* iRole, _GUID* iRiid, IUnknown** oppAddon, uint* opFlags)
	{
		return ImplGetAddon((CPresentationElementImplNOENUM*)((byte*)repository + 8), iRole, iRiid, oppAddon, opFlags);
	}

	internal static unsafe int GetParent(CMelnoVanRepository* repository, _GUID* iRiid, IUnknown** oppParent)
	{
		return ImplGetParent((CPresentationElementImplNOENUM*)((byte*)repository + 8), iRiid, oppParent);
	}

	internal static unsafe int Replace(CMelnoVanRepository* repository, IAltaRenPresentationElement* ipReplacement)
	{
		return ImplReplace((CPresentationElementImplNOENUM*)((byte*)repository + 8), ipReplacement);
	}

	internal static unsafe int GetCreationTime(CMelnoVanRepository* repository, _FILETIME* opCreationTime)
	{
		return ImplGetCreationTime((CPresentationElementImplNOENUM*)((byte*)repository + 8), opCreationTime);
	}

	internal static unsafe int Clone(CMelnoVanRepository* repository, _GUID* iRiid, IUnknown** oppClone, IAltaRenPresentationElement* ipResourceRepository)
	{
		return ImplClone((CPresentationElementImplNOENUM*)((byte*)repository + 8), iRiid, oppClone, ipResourceRepository);
	}

	internal static unsafe int CopyTo(CMelnoVanRepository* repository, IAltaRenPresentationElement* ipClone, IAltaRenPresentationElement* ipResourceRepository)
	{
		return ImplCopyTo((CPresentationElementImplNOENUM*)((byte*)repository + 8), ipClone, ipResourceRepository);
	}
}
