/*
 * Provides the building blocks of in-place sorting for three kinds of packed records, plus small
 * helpers that build, copy, reset and release raw memory, BSTRs, VARIANTs and container cursors.
 * PairSlot and display-area records are 8 bytes with the key in the first four bytes: uint for
 * element pairs, signed int for display areas. Sequence-order records are 28 bytes, keyed by the
 * uint at offset 4. Display areas and sequence orders each get a three-element sort that feeds a
 * pivot chooser, which feeds a three-way partition returning the run of keys equal to the pivot.
 * All three kinds get a max-heap sift-down that ends by calling the matching sift-up, which fills
 * the final hole with the value being placed. MakeElementTabPair builds slots in the layout the
 * element sorters read.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

internal partial class Module1
{
    /// <summary>
    /// Orders three PairSlot records ascending by key in three steps. First mid is ordered against
    /// first, then last against mid, and only if last moved is mid checked against first again.
    /// Example keys 5,3,1: step one gives 3,5,1; last below mid gives 3,1,5; the re-check gives
    /// 1,3,5. The key and the element pointer are exchanged separately, so each pair stays
    /// together.
    /// </summary>
    internal static unsafe void SortThreeElements(std.PairSlot* _First, std.PairSlot* _Mid, std.PairSlot* _Last, CompareBareSeqVTabInx _Pred)
    {
		// The pointer test skips the exchange when both arguments name the same slot.
		if (*(uint*)_Mid < *(uint*)_First && _Mid != _First)
		{
			SwapUInts((uint*)_Mid, (uint*)_First);
			// The element pointer sits 4 bytes after the key, so it is swapped right after the key
			// to keep the pair intact.
			SwapElementPointers((IRenterixPEPresentationElement**)((byte*)_Mid + 4), (IRenterixPEPresentationElement**)((byte*)_First + 4));
		}
		if (*(uint*)_Last < *(uint*)_Mid)
		{
			if (_Last != _Mid)
			{
				SwapUInts((uint*)_Last, (uint*)_Mid);
				SwapElementPointers((IRenterixPEPresentationElement**)((byte*)_Last + 4), (IRenterixPEPresentationElement**)((byte*)_Mid + 4));
			}
			// Only needed after last and mid were exchanged, because the new mid may now be
			// smaller than first.
			if (*(uint*)_Mid < *(uint*)_First && _Mid != _First)
			{
				SwapUInts((uint*)_Mid, (uint*)_First);
				SwapElementPointers((IRenterixPEPresentationElement**)((byte*)_Mid + 4), (IRenterixPEPresentationElement**)((byte*)_First + 4));
			}
		}
	}

    /// <summary>
    /// Removes the value at _Hole from a max-heap of _Bottom slots by walking the hole down,
    /// pulling up the larger child each time. It then places *_Val with PushHeapUp, bounded above
    /// by the starting index. Example with _Hole 0 and _Bottom 4: slots 1 and 2 are compared and
    /// the larger moves to 0. If the hole is now 1, its right child index 4 equals _Bottom, so slot
    /// 3 moves up and the hole becomes 3.
    /// </summary>
    internal static unsafe void PopHeapToBottom(std.PairSlot* _First, int _Hole, int _Bottom, std.PairSlot* _Val, CompareBareSeqVTabInx _Pred)
    {
		int top = _Hole;
		// childIndex starts at the right child; the left child is the slot just before it.
		int childIndex = _Hole * 2 + 2;
		while (childIndex < _Bottom)
		{
			byte* child = (byte*)_First + childIndex * 8;
			// The left child is taken only when the right one is strictly smaller, so on equal
			// keys the right child moves up.
			if (*(uint*)child < *(uint*)(child - 8))
			{
				childIndex--;
			}
			byte* source = (byte*)_First + childIndex * 8;
			byte* hole = (byte*)_First + _Hole * 8;
			*(int*)hole = *(int*)source;
			*(int*)(hole + 4) = *(int*)(source + 4);
			_Hole = childIndex;
			childIndex = childIndex * 2 + 2;
		}
		// childIndex equals _Bottom when the hole has only a left child, at _Bottom - 1, which the
		// loop cannot take because the right child would be out of range.
		if (childIndex == _Bottom)
		{
			byte* source = (byte*)_First + _Bottom * 8 - 8;
			byte* hole = (byte*)_First + _Hole * 8;
			*(int*)hole = *(int*)source;
			*(int*)(hole + 4) = *(int*)(source + 4);
			_Hole = _Bottom - 1;
		}
		// top is where the walk began, so the climb back up never rises above the original hole.
		PushHeapUp(_First, _Hole, top, _Val, _Pred);
	}

    /// <summary>
    /// Forwards the range and comparer to ldt with a final argument of 0.
    /// </summary>
    internal static unsafe void SortElements(std.PairSlot* _First, std.PairSlot* _Last, CompareBareSeqVTabInx _Pred)
    {
		ldt(_First, _Last, _Pred, 0);
	}

    /// <summary>
    /// Moves *_Val up from _Hole toward _Top in a max-heap. Each parent whose key is strictly below
    /// the value's key is copied down, and the value is written where the climb stops; an equal key
    /// stops it. Example keys [9,4,7,_], _Hole 3, _Top 0, value key 8: parent 1 (key 4) moves to
    /// slot 3, parent 0 (key 9) is not below 8, so 8 lands in slot 1.
    /// </summary>
    internal static unsafe void PushHeapUp(std.PairSlot* _First, int _Hole, int _Top, std.PairSlot* _Val, CompareBareSeqVTabInx _Pred)
    {
		// Integer division gives the parent index; when _Hole is not above _Top the loop ends
		// before this parent is read.
		int parentIndex = (_Hole - 1) / 2;
		while (_Top < _Hole && *(uint*)((byte*)_First + parentIndex * 8) < *(uint*)_Val)
		{
			byte* parent = (byte*)_First + parentIndex * 8;
			byte* hole = (byte*)_First + _Hole * 8;
			*(int*)hole = *(int*)parent;
			*(int*)(hole + 4) = *(int*)(parent + 4);
			_Hole = parentIndex;
			parentIndex = (parentIndex - 1) / 2;
		}
		// Both four-byte halves are written, key first and element pointer second, matching the
		// PairSlot layout.
		byte* target = (byte*)_First + _Hole * 8;
		*(int*)target = *(int*)_Val;
		*(int*)(target + 4) = *(int*)((byte*)_Val + 4);
	}

    internal static unsafe void SwapUInts(uint* _Left, uint* _Right)
    {
		uint temp = *_Left;
		*_Left = *_Right;
		*_Right = temp;
	}

    internal static unsafe void SwapElementPointers(IRenterixPEPresentationElement** _Left, IRenterixPEPresentationElement** _Right)
    {
		IRenterixPEPresentationElement* temp = *_Left;
		*_Left = *_Right;
		*_Right = temp;
	}

    [SpecialName]
    internal static unsafe ATL.BstrHolder* AssignBstr(ATL.BstrHolder* target, ATL.BstrHolder* src)
    {
		// The copy is stored before the check, so target holds null when the copy failed.
		char* copy = kaa(src);
		*(char**)target = copy;
		// E_OUTOFMEMORY when a non-empty source could not be copied
		if (*(int*)src != 0 && copy == null)
		{
			imh(-2147024882);
		}
		return target;
	}

    /// <summary>
    /// Writes the key from GetSeqVTabInx at offset 0 and the element pointer at offset 4, the
    /// layout SortThreeElements and the heap routines read.
    /// </summary>
    internal static unsafe std.PairSlot* MakeElementTabPair(FromPEToTabInxSeqVPair* converter, std.PairSlot* result, IRenterixPEPresentationElement* pPE)
    {
		*(int*)result = (int)GetSeqVTabInx(pPE);
		*(IRenterixPEPresentationElement**)((byte*)result + 4) = pPE;
		return result;
	}

    internal static unsafe std.NodeBlock* AllocateNodes(uint _Count, std.NodeBlock* unused)
    {
		if (_Count == 0)
		{
			return null;
		}
		// 134217727 * 32 = 4294967264, so counts up to this bound keep the byte size within uint;
		// one more would pass 2^32.
		if (_Count <= 134217727u)
		{
			void* block = @new(_Count * 32u);
			if (block != null)
			{
				return (std.NodeBlock*)block;
			}
		}
		nry();
		return null;
	}

    internal static unsafe std.NodeIterator* CopyIterator(std.NodeHandle* node, std.NodeIterator* result)
    {
		*(void**)result = *(void**)node;
		return result;
	}

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AreEqual(std.NodeKey* left, std.NodeKey* _Right)
    {
		// Equality is decided on the first four bytes alone, read as int.
		return *(int*)left == *(int*)_Right;
	}

    internal static unsafe std.NodeListIterator* InitIteratorFromNode(std.NodeListIterator* iterator, std.NodeBlock* _Pnode, std.NodeList* _Plist)
    {
		*(std.NodeBlock**)iterator = _Pnode;
		return iterator;
	}

    /// <summary>
    /// Runs llc on the ListCore 20 bytes into the block (the link at offset 16, plus 4) before the
    /// block is deleted, while its memory is still valid.
    /// </summary>
    internal static unsafe void FreeNode(std.NodeHandle* owner, std.NodeBlock* _Newnode)
    {
		std.NodeLink* link = (std.NodeLink*)((byte*)_Newnode + 16);
		llc((std.ListCore*)((byte*)link + 4));
		delete(_Newnode);
	}

    /// <summary>
    /// Zeroes the buffer's fields at offsets 16 and 20 and calls jlq. It then passes _Ptr and its
    /// length to jiz, where the length is the count of chars before the terminating NUL.
    /// </summary>
    internal static unsafe std.StringBuffer* AssignFromString(std.StringBuffer* buffer, char* _Ptr)
    {
		*(int*)((byte*)buffer + 16) = 0;
		*(int*)((byte*)buffer + 20) = 0;
		jlq(buffer, false, 0u);
		uint length;
		// The empty case is tested first because the do-while steps past the first char before
		// testing it, which for an empty string would move beyond the terminator.
		if (*_Ptr == '\0')
		{
			length = 0u;
		}
		else
		{
			char* end = _Ptr;
			do
			{
				end++;
			}
			while (*end != '\0');
			// The pointer difference counts chars, not bytes: for "abc" end stops at index 3,
			// giving length 3.
			length = (uint)(end - _Ptr);
		}
		jiz(buffer, _Ptr, length);
		return buffer;
	}

    /// <summary>
    /// Frees the held BSTR and nulls the holder before kab writes into it, so the holder never
    /// keeps a freed pointer; kab's result is returned.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReloadStringById(ATL.BstrHolder* bstr, uint nID)
    {
		SysFreeString(*(char**)bstr);
		*(char**)bstr = null;
		return kab(nID, (char**)bstr);
	}

    /// <summary>
    /// Copies the ints at offsets 0 and 8 as they are, but gives result its own BSTR from
    /// SysAllocString for the string at offset 4. Releasing one copy therefore leaves the other
    /// intact.
    /// </summary>
    internal static unsafe SValvaRenStudyIdentifierTAG* CloneStudyIdentifier(StudyIdentifier* source, SValvaRenStudyIdentifierTAG* result)
    {
		*(int*)result = *(int*)source;
		*(char**)((byte*)result + 4) = SysAllocString(*(char**)((byte*)source + 4));
		*(int*)((byte*)result + 8) = *(int*)((byte*)source + 8);
		return result;
	}

    internal static unsafe ATL.BstrReference* ResetToNull(ATL.BstrReference* reference)
    {
		*(void**)reference = null;
		return reference;
	}

    internal static unsafe void DestroyNode(std.NodeOwner* owner)
    {
		lfr(owner);
	}

    /// <summary>
    /// Frees the CoTaskMem buffer in the first word, then nulls it and zeroes the int at offset 4.
    /// A repeated call passes null to CoTaskMemFree, which does nothing.
    /// </summary>
    internal static unsafe void ReleaseHashCode(DOMAIN_OBJECTS.ScopedHashCode* hashCode)
    {
		CoTaskMemFree(*(void**)hashCode);
		*(void**)hashCode = null;
		*(int*)((byte*)hashCode + 4) = 0;
	}

    internal static unsafe std.ContainerHandle* InitFromContainer(std.ContainerHandle* handle, ATL.ContainerRef* _Parg, std._Container_base0* _Pvector)
    {
		*(ATL.ContainerRef**)handle = _Parg;
		return handle;
	}

    internal static unsafe ATL.PointerHolder* ResetPointer(ATL.PointerHolder* holder)
    {
		*(void**)holder = null;
		return holder;
	}

    internal static unsafe void ReleaseStudyMappingBstr(StudyMapping* mapping)
    {
		// Nulling after the free keeps a later release from freeing the same BSTR again;
		// SysFreeString ignores null.
		SysFreeString(*(char**)((byte*)mapping + 4));
		*(char**)((byte*)mapping + 4) = null;
	}

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SameStudy(ATL.SequenceHandle* spSeq1, ATL.SequenceHandle* spSeq2)
    {
		// Stays false when either handle holds null, without calling GetStudyIdFromSequence at
		// all.
		bool result = false;
		if (*(void**)spSeq1 != null && *(void**)spSeq2 != null)
		{
			result = GetStudyIdFromSequence(spSeq1) == GetStudyIdFromSequence(spSeq2);
		}
		return result;
	}

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsAssociationCandidate(ATL.SequenceHandle* spSeq)
    {
		bool result = false;
		if (*(void**)spSeq != null)
		{
			// True only when none of the three checks holds; && stops at the first check that
			// returns true.
			result = !AllFlaggedSequence(spSeq) && !AllImagesSequence(spSeq) && !AllUnviewedImagesSequence(spSeq);
		}
		return result;
	}

    internal static unsafe ATL.HandleValue* GetHandleValue(ATL.HandleWrapper* wrapper)
    {
		return *(ATL.HandleValue**)wrapper;
	}

    internal static unsafe void DestroyContents(std.ListCursor* cursor)
    {
		lhl(cursor);
	}

    /// <summary>
    /// Same three-step ordering as SortThreeElements, but on signed int keys at offset 0, with
    /// whole records passed to lhu.
    /// </summary>
    internal static unsafe void SortThreeDisplayAreas(DisplayAreaPack* _First, DisplayAreaPack* _Mid, DisplayAreaPack* _Last, CompareDATabInx _Pred)
    {
		if (*(int*)_Mid < *(int*)_First)
		{
			lhu(_Mid, _First);
		}
		if (*(int*)_Last < *(int*)_Mid)
		{
			lhu(_Last, _Mid);
			if (*(int*)_Mid < *(int*)_First)
			{
				lhu(_Mid, _First);
			}
		}
	}

    /// <summary>
    /// _Last here is the last record itself, so count is the number of records minus one. Above 40,
    /// it takes a median of medians over nine samples spaced step apart; otherwise it orders only
    /// first, mid and last. Example, 49 records: count 48, step 6. Samples are 0,6,12;
    /// mid-6,mid,mid+6; last-12,last-6,last. Finally 6, mid and last-6 are ordered.
    /// </summary>
    internal static unsafe void ChoosePivotDisplayAreas(DisplayAreaPack* _First, DisplayAreaPack* _Mid, DisplayAreaPack* _Last, CompareDATabInx _Pred)
    {
		// >> 3 divides the byte distance by the 8-byte record size.
		int count = (int)(((byte*)_Last - (byte*)_First) >> 3);
		if (count > 40)
		{
			int step = (count + 1) / 8;
			int stepBytes = step * 8;
			int twoStepBytes = step * 16;
			DisplayAreaPack* firstMid = (DisplayAreaPack*)((byte*)_First + stepBytes);
			SortThreeDisplayAreas(_First, firstMid, (DisplayAreaPack*)((byte*)_First + twoStepBytes), _Pred);
			SortThreeDisplayAreas((DisplayAreaPack*)((byte*)_Mid - stepBytes), _Mid, (DisplayAreaPack*)((byte*)_Mid + stepBytes), _Pred);
			DisplayAreaPack* lastMid = (DisplayAreaPack*)((byte*)_Last - stepBytes);
			SortThreeDisplayAreas((DisplayAreaPack*)((byte*)_Last - twoStepBytes), lastMid, _Last, _Pred);
			SortThreeDisplayAreas(firstMid, _Mid, lastMid, _Pred);
		}
		else
		{
			SortThreeDisplayAreas(_First, _Mid, _Last, _Pred);
		}
	}

    /// <summary>
    /// Partitions [_First, _Last) three ways around the key chosen into mid. It writes the bounds
    /// of the run of records equal to that key into result: pivotFirst at offset 0 and pivotLast,
    /// one past the run, at offset 4. The loop scans from both sides of the run and grows it as
    /// equal keys are found.
    /// </summary>
    internal static unsafe std.DisplayAreaSpan* PartitionDisplayAreas(std.DisplayAreaSpan* result, DisplayAreaPack* _First, DisplayAreaPack* _Last, CompareDATabInx _Pred)
    {
		// mid is record n/2 of n records. For 5 records the byte distance is 40, 40>>3 = 5 and 5/2
		// = 2, so mid is index 2; dividing before * 8 keeps mid on a record boundary.
		DisplayAreaPack* mid = (DisplayAreaPack*)((byte*)_First + (((byte*)_Last - (byte*)_First) >> 3) / 2 * 8);
		// The last record, not the end pointer, is passed as the third sample.
		ChoosePivotDisplayAreas(_First, mid, (DisplayAreaPack*)((byte*)_Last - 8), _Pred);
		DisplayAreaPack* pivotFirst = mid;
		DisplayAreaPack* pivotLast = (DisplayAreaPack*)((byte*)mid + 8);
		// Widens the run leftward over neighbours with an equal key, where equal means neither key
		// is less than the other.
		while (_First < pivotFirst)
		{
			int previous = *(int*)((byte*)pivotFirst - 8);
			int current = *(int*)pivotFirst;
			if (previous < current || current < previous)
			{
				break;
			}
			pivotFirst = (DisplayAreaPack*)((byte*)pivotFirst - 8);
		}
		// Widens the run rightward the same way, stopping at _Last.
		if (pivotLast < _Last)
		{
			int pivotKey = *(int*)pivotFirst;
			do
			{
				int key = *(int*)pivotLast;
				if (key < pivotKey || pivotKey < key)
				{
					break;
				}
				pivotLast = (DisplayAreaPack*)((byte*)pivotLast + 8);
			}
			while (pivotLast < _Last);
		}
		DisplayAreaPack* greaterFirst = pivotLast;
		DisplayAreaPack* lessLast = pivotFirst;
		while (true)
		{
			// Right scan. Keys above the pivot are passed over. An equal key is passed to lhu with
			// the slot at the run's end, and the run grows by one. A smaller key stops the scan.
			for (; greaterFirst < _Last; greaterFirst = (DisplayAreaPack*)((byte*)greaterFirst + 8))
			{
				int pivotKey = *(int*)pivotFirst;
				int key = *(int*)greaterFirst;
				if (pivotKey < key)
				{
					continue;
				}
				if (key < pivotKey)
				{
					break;
				}
				DisplayAreaPack* oldPivotLast = pivotLast;
				pivotLast = (DisplayAreaPack*)((byte*)pivotLast + 8);
				if (oldPivotLast != greaterFirst)
				{
					lhu((DisplayAreaPack*)((byte*)pivotLast - 8), greaterFirst);
				}
			}
			// Left scan, mirrored: smaller keys are passed over, equal keys grow the run at its
			// front, and a larger key stops the scan.
			for (; _First < lessLast; lessLast = (DisplayAreaPack*)((byte*)lessLast - 8))
			{
				DisplayAreaPack* previous = (DisplayAreaPack*)((byte*)lessLast - 8);
				int key = *(int*)previous;
				int pivotKey = *(int*)pivotFirst;
				if (key < pivotKey)
				{
					continue;
				}
				if (pivotKey < key)
				{
					break;
				}
				pivotFirst = (DisplayAreaPack*)((byte*)pivotFirst - 8);
				if (pivotFirst != previous)
				{
					lhu(pivotFirst, previous);
				}
			}
			// Left side exhausted: if the right side is too, partitioning is done. Otherwise lhu
			// is applied and both run ends and greaterFirst advance by one record.
			if (lessLast == _First)
			{
				if (greaterFirst == _Last)
				{
					break;
				}
				if (pivotLast != greaterFirst)
				{
					lhu(pivotFirst, pivotLast);
				}
				pivotLast = (DisplayAreaPack*)((byte*)pivotLast + 8);
				DisplayAreaPack* swapSource = greaterFirst;
				DisplayAreaPack* oldPivotFirst = pivotFirst;
				pivotFirst = (DisplayAreaPack*)((byte*)pivotFirst + 8);
				greaterFirst = (DisplayAreaPack*)((byte*)greaterFirst + 8);
				lhu(oldPivotFirst, swapSource);
			}
			else if (greaterFirst == _Last)
			{
				// Right side exhausted: lessLast, pivotFirst and pivotLast each step back one
				// record, with lhu applied around the run.
				lessLast = (DisplayAreaPack*)((byte*)lessLast - 8);
				pivotFirst = (DisplayAreaPack*)((byte*)pivotFirst - 8);
				if (lessLast != pivotFirst)
				{
					lhu(lessLast, pivotFirst);
				}
				pivotLast = (DisplayAreaPack*)((byte*)pivotLast - 8);
				lhu(pivotFirst, pivotLast);
			}
			else
			{
				// Both scans stopped on out-of-place keys: the pair goes to lhu and both cursors
				// step inward.
				lessLast = (DisplayAreaPack*)((byte*)lessLast - 8);
				lhu(greaterFirst, lessLast);
				greaterFirst = (DisplayAreaPack*)((byte*)greaterFirst + 8);
			}
		}
		*(DisplayAreaPack**)result = pivotFirst;
		*(DisplayAreaPack**)((byte*)result + 4) = pivotLast;
		return result;
	}

    /// <summary>
    /// Same max-heap climb as PushHeapUp on signed keys; the part at offset 4 of each record is
    /// assigned through kqp instead of as a raw word.
    /// </summary>
    internal static unsafe void SiftUpDisplayArea(DisplayAreaPack* _First, int _Hole, int _Top, DisplayAreaPack* _Val, CompareDATabInx _Pred)
    {
		int parentIndex = (_Hole - 1) / 2;
		while (_Top < _Hole && *(int*)((byte*)_First + parentIndex * 8) < *(int*)_Val)
		{
			byte* parent = (byte*)_First + parentIndex * 8;
			byte* hole = (byte*)_First + _Hole * 8;
			*(int*)hole = *(int*)parent;
			kqp((ATL.PairValue*)(hole + 4), (ATL.PairValue*)(parent + 4));
			_Hole = parentIndex;
			parentIndex = (parentIndex - 1) / 2;
		}
		byte* target = (byte*)_First + _Hole * 8;
		*(int*)target = *(int*)_Val;
		kqp((ATL.PairValue*)(target + 4), (ATL.PairValue*)((byte*)_Val + 4));
	}

    /// <summary>
    /// Same hole walk as PopHeapToBottom for display-area records, ending in SiftUpDisplayArea
    /// bounded by the starting index.
    /// </summary>
    internal static unsafe void SiftDownDisplayArea(DisplayAreaPack* _First, int _Hole, int _Bottom, DisplayAreaPack* _Val, CompareDATabInx _Pred)
    {
		int top = _Hole;
		int childIndex = _Hole * 2 + 2;
		while (childIndex < _Bottom)
		{
			byte* child = (byte*)_First + childIndex * 8;
			if (*(int*)child < *(int*)(child - 8))
			{
				childIndex--;
			}
			byte* source = (byte*)_First + childIndex * 8;
			byte* hole = (byte*)_First + _Hole * 8;
			*(int*)hole = *(int*)source;
			kqp((ATL.PairValue*)(hole + 4), (ATL.PairValue*)(source + 4));
			_Hole = childIndex;
			childIndex = childIndex * 2 + 2;
		}
		if (childIndex == _Bottom)
		{
			byte* source = (byte*)_First + _Bottom * 8 - 8;
			byte* hole = (byte*)_First + _Hole * 8;
			*(int*)hole = *(int*)source;
			kqp((ATL.PairValue*)(hole + 4), (ATL.PairValue*)(source + 4));
			_Hole = _Bottom - 1;
		}
		SiftUpDisplayArea(_First, _Hole, top, _Val, _Pred);
	}

    internal static unsafe void ReleaseResources(util.ResourceHolder* holder)
    {
		lie(holder);
	}

    internal static unsafe ATL.OwnerHandle* GetOwnerHandle(ATL.OwnerWrapper* wrapper)
    {
		return *(ATL.OwnerHandle**)wrapper;
	}

    internal static unsafe std.CursorCopy* CopyFirstIterator(std.ListCursor* cursor, std.CursorCopy* result)
    {
		*(void**)result = *(void**)cursor;
		return result;
	}

    internal static unsafe std.DisplayList* InitDisplayList(std.DisplayList* list, DisplayAreaPack* _Parg, std._Container_base0* _Pvector)
    {
		*(DisplayAreaPack**)list = _Parg;
		return list;
	}

    /// <summary>
    /// The end iterator is the word at offset 4 of the cursor; CopyFirstIterator takes offset 0.
    /// </summary>
    internal static unsafe std.CursorCopy* CopyEndIterator(std.ListCursor* cursor, std.CursorCopy* result)
    {
		*(void**)result = *(void**)((byte*)cursor + 4);
		return result;
	}

    /// <summary>
    /// Appends a copy of *_Val to an array of 28-byte records described by begin (offset 0), last
    /// (offset 4) and capacity end (offset 8). liu is called with 1 only when last has reached end.
    /// The record is built at last by ids, and last then advances by 28.
    /// </summary>
    internal static unsafe void AppendSeqOrder(std.ListCore* list, SeqVOrderInfo* _Val)
    {
		SeqVOrderInfo* last = *(SeqVOrderInfo**)((byte*)list + 4);
		// _Val may point into the array itself; that holds when begin <= _Val < last.
		bool inside = _Val < last && !(*(SeqVOrderInfo**)list > _Val);
		SeqVOrderInfo* source;
		if (inside)
		{
			// The index is kept instead of the pointer, so source is rebuilt from the begin
			// pointer read after liu in case liu moved the storage.
			long index = ((byte*)_Val - *(byte**)list) / 28;
			if (last == *(SeqVOrderInfo**)((byte*)list + 8))
			{
				liu(list, 1u);
			}
			source = (SeqVOrderInfo*)(*(byte**)list + index * 28);
		}
		else
		{
			if (last == *(SeqVOrderInfo**)((byte*)list + 8))
			{
				liu(list, 1u);
			}
			source = _Val;
		}
		SeqVOrderInfo* target = *(SeqVOrderInfo**)((byte*)list + 4);
		// If ids throws, constructed stays false and the finally block deletes target. The throw
		// also leaves before last is advanced.
		bool constructed = false;
		try
		{
			// A null target skips construction but still counts as done.
			if (target != null)
			{
				ids(target, source);
			}
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				delete(target, target);
			}
		}
		*(byte**)((byte*)list + 4) = *(byte**)((byte*)list + 4) + 28;
	}

    /// <summary>
    /// Three-step ordering of SeqVOrderInfo records on the uint key at offset 4, exchanging through
    /// ljc.
    /// </summary>
    internal static unsafe void SortThreeSeqOrders(SeqVOrderInfo* _First, SeqVOrderInfo* _Mid, SeqVOrderInfo* _Last, SeqVTabInxComp _Pred)
    {
		if (*(uint*)((byte*)_Mid + 4) < *(uint*)((byte*)_First + 4))
		{
			ljc(_Mid, _First);
		}
		if (*(uint*)((byte*)_Last + 4) < *(uint*)((byte*)_Mid + 4))
		{
			ljc(_Last, _Mid);
			if (*(uint*)((byte*)_Mid + 4) < *(uint*)((byte*)_First + 4))
			{
				ljc(_Mid, _First);
			}
		}
	}

    /// <summary>
    /// Same ninther selection as ChoosePivotDisplayAreas for 28-byte records; twoStepBytes is step
    /// * 56, two records per step. With 41 records, count 40 is not above 40, so only first, mid
    /// and last are ordered.
    /// </summary>
    internal static unsafe void ChoosePivotSeqOrders(SeqVOrderInfo* _First, SeqVOrderInfo* _Mid, SeqVOrderInfo* _Last, SeqVTabInxComp _Pred)
    {
		int count = (int)(((byte*)_Last - (byte*)_First) / 28);
		if (count > 40)
		{
			int step = (count + 1) / 8;
			int twoStepBytes = step * 56;
			int stepBytes = step * 28;
			SortThreeSeqOrders(_First, (SeqVOrderInfo*)((byte*)_First + stepBytes), (SeqVOrderInfo*)((byte*)_First + twoStepBytes), _Pred);
			SortThreeSeqOrders((SeqVOrderInfo*)((byte*)_Mid - stepBytes), _Mid, (SeqVOrderInfo*)((byte*)_Mid + stepBytes), _Pred);
			SeqVOrderInfo* lastMid = (SeqVOrderInfo*)((byte*)_Last - stepBytes);
			SortThreeSeqOrders((SeqVOrderInfo*)((byte*)_Last - twoStepBytes), lastMid, _Last, _Pred);
			SortThreeSeqOrders((SeqVOrderInfo*)((byte*)_First + stepBytes), _Mid, lastMid, _Pred);
		}
		else
		{
			SortThreeSeqOrders(_First, _Mid, _Last, _Pred);
		}
	}

    /// <summary>
    /// Same three-way partition as PartitionDisplayAreas for 28-byte records keyed by the uint at
    /// offset 4, using ljc; result gets the equal run's bounds.
    /// </summary>
    internal static unsafe std.SeqOrderSpan* PartitionSeqOrders(std.SeqOrderSpan* result, SeqVOrderInfo* _First, SeqVOrderInfo* _Last, SeqVTabInxComp _Pred)
    {
		SeqVOrderInfo* mid = (SeqVOrderInfo*)((byte*)_First + ((byte*)_Last - (byte*)_First) / 28 / 2 * 28);
		ChoosePivotSeqOrders(_First, mid, (SeqVOrderInfo*)((byte*)_Last - 28), _Pred);
		SeqVOrderInfo* pivotFirst = mid;
		SeqVOrderInfo* pivotLast = (SeqVOrderInfo*)((byte*)mid + 28);
		while (_First < pivotFirst)
		{
			// pivotFirst - 24 is the previous record's key: back 28 bytes to its start, then
			// forward 4 to its key.
			uint previous = *(uint*)((byte*)pivotFirst - 24);
			uint current = *(uint*)((byte*)pivotFirst + 4);
			if (previous < current || current < previous)
			{
				break;
			}
			pivotFirst = (SeqVOrderInfo*)((byte*)pivotFirst - 28);
		}
		if (pivotLast < _Last)
		{
			uint pivotKey = *(uint*)((byte*)pivotFirst + 4);
			do
			{
				uint key = *(uint*)((byte*)pivotLast + 4);
				if (key < pivotKey || pivotKey < key)
				{
					break;
				}
				pivotLast = (SeqVOrderInfo*)((byte*)pivotLast + 28);
			}
			while (pivotLast < _Last);
		}
		SeqVOrderInfo* greaterFirst = pivotLast;
		SeqVOrderInfo* lessLast = pivotFirst;
		while (true)
		{
			for (; greaterFirst < _Last; greaterFirst = (SeqVOrderInfo*)((byte*)greaterFirst + 28))
			{
				uint pivotKey = *(uint*)((byte*)pivotFirst + 4);
				uint key = *(uint*)((byte*)greaterFirst + 4);
				if (pivotKey < key)
				{
					continue;
				}
				if (key < pivotKey)
				{
					break;
				}
				SeqVOrderInfo* oldPivotLast = pivotLast;
				pivotLast = (SeqVOrderInfo*)((byte*)pivotLast + 28);
				if (oldPivotLast != greaterFirst)
				{
					ljc((SeqVOrderInfo*)((byte*)pivotLast - 28), greaterFirst);
				}
			}
			for (; _First < lessLast; lessLast = (SeqVOrderInfo*)((byte*)lessLast - 28))
			{
				// lessLast - 24 is likewise the key of the record just before lessLast.
				uint key = *(uint*)((byte*)lessLast - 24);
				uint pivotKey = *(uint*)((byte*)pivotFirst + 4);
				if (key < pivotKey)
				{
					continue;
				}
				if (pivotKey < key)
				{
					break;
				}
				pivotFirst = (SeqVOrderInfo*)((byte*)pivotFirst - 28);
				SeqVOrderInfo* previous = (SeqVOrderInfo*)((byte*)lessLast - 28);
				if (pivotFirst != previous)
				{
					ljc(pivotFirst, previous);
				}
			}
			if (lessLast == _First)
			{
				if (greaterFirst == _Last)
				{
					break;
				}
				if (pivotLast != greaterFirst)
				{
					ljc(pivotFirst, pivotLast);
				}
				pivotLast = (SeqVOrderInfo*)((byte*)pivotLast + 28);
				SeqVOrderInfo* swapSource = greaterFirst;
				SeqVOrderInfo* oldPivotFirst = pivotFirst;
				pivotFirst = (SeqVOrderInfo*)((byte*)pivotFirst + 28);
				greaterFirst = (SeqVOrderInfo*)((byte*)greaterFirst + 28);
				ljc(oldPivotFirst, swapSource);
			}
			else if (greaterFirst == _Last)
			{
				lessLast = (SeqVOrderInfo*)((byte*)lessLast - 28);
				pivotFirst = (SeqVOrderInfo*)((byte*)pivotFirst - 28);
				if (lessLast != pivotFirst)
				{
					ljc(lessLast, pivotFirst);
				}
				pivotLast = (SeqVOrderInfo*)((byte*)pivotLast - 28);
				ljc(pivotFirst, pivotLast);
			}
			else
			{
				lessLast = (SeqVOrderInfo*)((byte*)lessLast - 28);
				ljc(greaterFirst, lessLast);
				greaterFirst = (SeqVOrderInfo*)((byte*)greaterFirst + 28);
			}
		}
		*(SeqVOrderInfo**)result = pivotFirst;
		*(SeqVOrderInfo**)((byte*)result + 4) = pivotLast;
		return result;
	}

    /// <summary>
    /// Max-heap climb moving whole records with CopySeqOrderInfo. It stops at _Top or at the first
    /// parent whose key is not strictly below the value's key.
    /// </summary>
    internal static unsafe void SiftUpSeqOrder(SeqVOrderInfo* _First, int _Hole, int _Top, SeqVOrderInfo* _Val, SeqVTabInxComp _Pred)
    {
		int parentIndex = (_Hole - 1) / 2;
		if (_Top < _Hole)
		{
			uint* valueKey = (uint*)((byte*)_Val + 4);
			do
			{
				SeqVOrderInfo* parent = (SeqVOrderInfo*)((byte*)_First + parentIndex * 28);
				if (!(*(uint*)((byte*)parent + 4) < *valueKey))
				{
					break;
				}
				CopySeqOrderInfo((SeqVOrderInfo*)((byte*)_First + _Hole * 28), parent);
				_Hole = parentIndex;
				parentIndex = (parentIndex - 1) / 2;
			}
			while (_Top < _Hole);
		}
		CopySeqOrderInfo((SeqVOrderInfo*)((byte*)_First + _Hole * 28), _Val);
	}

    /// <summary>
    /// Hole walk as in PopHeapToBottom, moving whole records with CopySeqOrderInfo, then
    /// SiftUpSeqOrder from the final hole.
    /// </summary>
    internal static unsafe void SiftDownSeqOrder(SeqVOrderInfo* _First, int _Hole, int _Bottom, SeqVOrderInfo* _Val, SeqVTabInxComp _Pred)
    {
		int top = _Hole;
		int childIndex = _Hole * 2 + 2;
		while (childIndex < _Bottom)
		{
			byte* child = (byte*)_First + childIndex * 28;
			// child - 24 is the left sibling's key: the left child starts 28 bytes before the
			// right one, and its key is 4 bytes in.
			if (*(uint*)(child + 4) < *(uint*)(child - 24))
			{
				childIndex--;
			}
			CopySeqOrderInfo((SeqVOrderInfo*)((byte*)_First + _Hole * 28), (SeqVOrderInfo*)((byte*)_First + childIndex * 28));
			_Hole = childIndex;
			childIndex = childIndex * 2 + 2;
		}
		if (childIndex == _Bottom)
		{
			CopySeqOrderInfo((SeqVOrderInfo*)((byte*)_First + _Hole * 28), (SeqVOrderInfo*)((byte*)_First + _Bottom * 28 - 28));
			_Hole = _Bottom - 1;
		}
		SiftUpSeqOrder(_First, _Hole, top, _Val, _Pred);
	}

    /// <summary>
    /// Assigns every field of a 28-byte record and returns target: three ints by value, the members
    /// at offsets 12, 16 and 20 through jjx, kqp and lji, and the byte at 24.
    /// </summary>
    internal static unsafe SeqVOrderInfo* CopySeqOrderInfo(SeqVOrderInfo* target, SeqVOrderInfo* source)
    {
		*(int*)target = *(int*)source;
		*(int*)((byte*)target + 4) = *(int*)((byte*)source + 4);
		*(int*)((byte*)target + 8) = *(int*)((byte*)source + 8);
		jjx((ATL.ValueRecord*)((byte*)target + 12), (ATL.ValueRecord*)((byte*)source + 12));
		kqp((ATL.PairValue*)((byte*)target + 16), (ATL.PairValue*)((byte*)source + 16));
		lji((ATL.ValueLink*)((byte*)target + 20), (ATL.ValueLink*)((byte*)source + 20));
		*((byte*)target + 24) = *((byte*)source + 24);
		return target;
	}

    /// <summary>
    /// Takes ownership of src, freeing and replacing the old BSTR. When src is already held,
    /// nothing happens, since freeing it first would leave the holder pointing at freed memory.
    /// </summary>
    internal static unsafe void AssignBstrFrom(ATL.BstrHolder* bstr, char* src)
    {
		char* current = *(char**)bstr;
		if (current != src)
		{
			SysFreeString(current);
			*(char**)bstr = src;
		}
	}

    internal static unsafe ATL.HandleCore* ResetHandle(ATL.HandleCore* handle)
    {
		*(void**)handle = null;
		return handle;
	}

    internal static unsafe void ClearVariant(ATL.CComVariant* variant)
    {
		VariantClear((tagVARIANT*)variant);
	}

    /// <summary>
    /// Clears the variant, passing a failing HRESULT to imh, then stores kaa's copy of the BSTR at
    /// offset 8. If a non-empty source could not be copied, the variant becomes VT_ERROR before imh
    /// runs, so it never stays typed as a BSTR with a null pointer.
    /// </summary>
    internal static unsafe ATL.CComVariant* AssignVariantFromBstr(ATL.CComVariant* variant, ATL.BstrHolder* bstrSrc)
    {
		int hr = VariantClear((tagVARIANT*)variant);
		if (hr < 0)
		{
			imh(hr);
		}
		// VT_BSTR
		*(short*)variant = 8;
		char* copy = kaa(bstrSrc);
		*(char**)((byte*)variant + 8) = copy;
		if (copy == null && *(int*)bstrSrc != 0)
		{
			// VT_ERROR holding E_OUTOFMEMORY
			*(short*)variant = 10;
			*(int*)((byte*)variant + 8) = -2147024882;
			imh(-2147024882);
		}
		return variant;
	}

    internal static unsafe void ReleaseMapping(util.MappingHolder* holder)
    {
		ljx(holder);
	}

    internal static unsafe void ReleaseEntries(util.EntryHolder* holder)
    {
		ljz(holder);
	}

    /// <summary>
    /// Same pattern as AllocateNodes for 24-byte entries: 178956970 * 24 = 4294967280, the largest
    /// count whose byte size fits in uint.
    /// </summary>
    internal static unsafe std.EntryNode* AllocateEntries(uint _Count, std.EntryNode* unused)
    {
		if (_Count == 0)
		{
			return null;
		}
		if (_Count <= 178956970u)
		{
			void* block = @new(_Count * 24u);
			if (block != null)
			{
				return (std.EntryNode*)block;
			}
		}
		nry();
		return null;
	}

    /// <summary>
    /// Both words are zeroed before lke is called with the map; the first word is then replaced by
    /// lke's result.
    /// </summary>
    internal static unsafe std.EntryMap* InitEmptyMap(std.EntryMap* map)
    {
		*(int*)map = 0;
		*(int*)((byte*)map + 4) = 0;
		*(std.EntryNode**)map = lke((std.EntryOwner*)map);
		return map;
	}

    internal static unsafe void FreeEntryNode(std.EntryOwner* owner, std.EntryNode* _Pnode)
    {
		delete(_Pnode);
	}

    internal static unsafe void FreeBuffer(std.EntryBuffer* buffer)
    {
		// Deletes the node pointer held in the buffer's first word; the word itself is not
		// cleared.
		delete(*(std.EntryNode**)buffer);
	}

    internal static unsafe std.EntryIterator* InitEntryIterator(std.EntryIterator* iterator, std.EntryNode* _Pnode, std.EntryList* _Plist)
    {
		*(std.EntryNode**)iterator = _Pnode;
		return iterator;
	}

    internal static unsafe ATL.MapHandle* ResetMapHandle(ATL.MapHandle* handle)
    {
		*(void**)handle = null;
		return handle;
	}

    internal static unsafe void ReleaseHeader(util.HeaderHandle* header)
    {
		lkw(header);
	}

    /// <summary>
    /// Returns the pointer at offset 4, the same last pointer AppendSeqOrder advances;
    /// CopyBeginIterator returns offset 0.
    /// </summary>
    internal static unsafe std.IteratorCopy* CopyLastIterator(std.ListCore* list, std.IteratorCopy* result)
    {
		*(void**)result = *(void**)((byte*)list + 4);
		return result;
	}

    internal static unsafe std.IteratorCopy* CopyBeginIterator(std.ListCore* list, std.IteratorCopy* result)
    {
		*(void**)result = *(void**)list;
		return result;
	}
}
