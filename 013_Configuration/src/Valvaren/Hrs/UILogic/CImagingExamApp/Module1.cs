/*
 * Helpers that work on native objects by reading and writing 4-byte fields at fixed byte offsets,
 * as pointers and counts. They fall into a few groups. COM creation and construction stubs.
 * Vectors of 4-byte elements laid out as first, last and end-of-storage pointers, with push-back,
 * clear, tidy and copy routines. Sorting building blocks for BSTR arrays and patient arrays,
 * namely partition, median choice and heap sift, which compare through VarBstrCmp or the named
 * comparers. Wide-string and string-array helpers. Failures are raised by passing a code to kty
 * rather than by returning it.
 */
using System;
using System.Runtime.InteropServices;

namespace Valvaren.Hrs.UILogic.CImagingExamApp
{
    internal unsafe partial class Module1
    {
    /// <summary>
    /// Writes the status at byte offset 48 of the parameter block and always returns 0, so callers
    /// cannot detect a failure here.
    /// </summary>
    internal static unsafe int PutPrevOpenStatus(CValvaRenOpenDeArchivedStudyParam* param, StudyOpenStatusEnum ePrevOpenStatus)
    {
        *(int*)((nint)param + 48) = (int)ePrevOpenStatus;
        return 0;
    }

    internal static unsafe char* GetObjectDescription()
    {
        return null;
    }

    /// <summary>
    /// Chooses the construction path by whether an outer object pointer is given: a null pv goes to
    /// qqc and any other value to qqd, and the HRESULT from that call is returned unchanged.
    /// </summary>
    internal static unsafe int CreateInstance(void* pv, _GUID* riid, void** ppv)
    {
        int hr;
        if (pv == null)
        {
            hr = qqc(null, riid, ppv);
        }
        else
        {
            hr = qqd(pv, riid, ppv);
        }
        return hr;
    }

    /// <summary>
    /// Initializes the critical section embedded at offset 24 of the object through msc. The byte
    /// at offset 24 inside that section is set to 1 only when initialization succeeds, so it
    /// records that the section is live. A negative HRESULT is returned as is, and any non-negative
    /// result is normalized to 0.
    /// </summary>
    internal static unsafe int InitialConstruct(ATL.bag* self)
    {
        int result, hr;
        ATL.CComSafeDeleteCriticalSection* section = (ATL.CComSafeDeleteCriticalSection*)((nint)self + 24);
        hr = msc((ATL.CComCriticalSection*)section);
        if (hr >= 0)
        {
            *(sbyte*)((nint)section + 24) = 1;
        }
        result = hr;
        int checkedResult;
        if (hr < 0)
        {
            checkedResult = result;
        }
        else
        {
            checkedResult = 0;
        }
        result = checkedResult;
        return result;
    }

    internal static unsafe void FinalRelease(ATL.bai* self)
    {
    }

    /// <summary>
    /// The window handle is kept at offset 132. ShowWindow with 0 hides the window and is called
    /// only for a nonzero handle that IsWindow still accepts, so a destroyed or never-created
    /// window is skipped. sac on the member at offset 136 runs in every case.
    /// </summary>
    internal static unsafe void HideDialog(CValvaRenContextOfficerDialogController* controller)
    {
        uint window = (uint)(*(int*)((nint)controller + 132));
        if (window != 0u && IsWindow(window) != 0)
        {
            ShowWindow(*(int*)((nint)controller + 132), 0);
        }
        sac((CSequencingInProcessMgr*)((nint)controller + 136));
    }

    /// <summary>
    /// Appends a BSTR by moving it: the pointer is copied into the new last slot and the source
    /// slot is zeroed, so the vector takes ownership and the caller's CComBSTR ends up empty.
    /// Vector fields are first at +0, last at +4 and end of storage at +8.
    /// </summary>
    internal static unsafe void PushBackBstr(std.ow* vec, ATL.CComBSTR* _Val)
    {
        ATL.CComBSTR* target;
        uint last = (uint)(*(int*)((nint)vec + 4));
        ATL.CComBSTR* source;
        int inside;
        // Tests whether _Val points inside the vector's own live range [first, last). If it does,
        // its position must survive a reallocation by mar.
        if (!((nuint)(nint)_Val >= last) && !((uint)(*(int*)vec) > (nuint)(nint)_Val))
        {
            inside = 1;
        }
        else
        {
            inside = 0;
        }
        if ((byte)inside != 0)
        {
            // Stores the element index instead of the address, because growing may move the
            // buffer. For example, with first at 0x1000 and _Val at 0x1008 the index is 2, and
            // after growth the source is re-derived as the new first plus 8.
            nint index = (nint)_Val - *(int*)vec >> 2;
            // Storage is full when last equals end of storage, and then mar grows it by at least
            // one slot before anything is written.
            if ((int)last == *(int*)((nint)vec + 8))
            {
                mar(vec, 1u);
            }
            source = (ATL.CComBSTR*)(index * 4 + *(int*)vec);
            target = (ATL.CComBSTR*)(*(int*)((nint)vec + 4));
            if (target != null)
            {
                *(int*)target = *(int*)source;
                *(int*)source = 0;
            }
            *(int*)((nint)vec + 4) = *(int*)((nint)vec + 4) + 4;
        }
        else
        {
            if ((int)last == *(int*)((nint)vec + 8))
            {
                mar(vec, 1u);
            }
            target = (ATL.CComBSTR*)(*(int*)((nint)vec + 4));
            if (target != null)
            {
                *(int*)target = *(int*)_Val;
                *(int*)_Val = 0;
            }
            *(int*)((nint)vec + 4) = *(int*)((nint)vec + 4) + 4;
        }
    }

    /// <summary>
    /// Returns a writable pointer to the characters, which sit 16 bytes after the CStringData
    /// header. When the header field at offset 12 is above 1, niy is called with the length field
    /// at offset 4 first. The character pointer is then read again, so a buffer that niy replaces
    /// is the one returned.
    /// </summary>
    internal static unsafe char* GetBuffer(ATL.su* str)
    {
        ATL.CStringData* data = (ATL.CStringData*)(*(int*)str - 16);
        if ((byte)(*(int*)((nint)data + 12) > 1 ? 1 : 0) != 0)
        {
            niy(str, *(int*)((nint)data + 4));
        }
        return (char*)(*(int*)str);
    }

    /// <summary>
    /// Partitions [_First, _Last) around a pivot chosen by GuessBstrMedian into three zones:
    /// strings that sort below the pivot, then those equal to it, then those above it. The bounds
    /// of the equal run are written into result as two 4-byte pointers. A VarBstrCmp result of 0
    /// means the first string sorts before the second. Two strings count as equal when neither
    /// sorts before the other.
    /// </summary>
    internal static unsafe std.bak* PartitionBstrsByMedian(std.bak* result, ATL.CComBSTR* _First, ATL.CComBSTR* _Last, std.baj _Pred)
    {
        ATL.CComBSTR* pivotFirst, pivotLast, greaterScan, lessScan, lessPrev;
        // Picks the middle element. For 7 elements the element count is 7, 7/2 = 3, so mid is
        // _First plus 12 bytes.
        ATL.CComBSTR* mid = (ATL.CComBSTR*)(((nint)_Last - (nint)_First >> 2) / 2 * 4 + (nint)_First);
        // Passes _Last minus 4 because GuessBstrMedian works on an inclusive last element.
        GuessBstrMedian(_First, mid, (ATL.CComBSTR*)((nint)_Last - 4), _Pred);
        pivotFirst = mid;
        pivotLast = (ATL.CComBSTR*)((nint)mid + 4);
        // Widens the equal run leftward over neighbours that compare equal to the pivot, stopping
        // at _First.
        if ((nuint)(nint)_First < (nuint)(nint)mid)
        {
            while ((byte)(VarBstrCmp(*(int*)((nint)pivotFirst - 4), *(int*)pivotFirst, 1024u, 0u) == 0 ? 1 : 0) == 0 && (byte)(VarBstrCmp(*(int*)pivotFirst, *(int*)((nint)pivotFirst - 4), 1024u, 0u) == 0 ? 1 : 0) == 0)
            {
                pivotFirst = (ATL.CComBSTR*)((nint)pivotFirst - 4);
                if ((nuint)(nint)_First >= (nuint)(nint)pivotFirst)
                {
                    break;
                }
            }
        }
        // Widens the equal run rightward the same way, stopping before _Last.
        if ((nuint)(nint)pivotLast < (nuint)(nint)_Last)
        {
            while ((byte)(VarBstrCmp(*(int*)pivotLast, *(int*)pivotFirst, 1024u, 0u) == 0 ? 1 : 0) == 0 && (byte)(VarBstrCmp(*(int*)pivotFirst, *(int*)pivotLast, 1024u, 0u) == 0 ? 1 : 0) == 0)
            {
                pivotLast = (ATL.CComBSTR*)((nint)pivotLast + 4);
                if ((nuint)(nint)pivotLast >= (nuint)(nint)_Last)
                {
                    break;
                }
            }
        }
        greaterScan = pivotLast;
        lessScan = pivotFirst;
        // Each pass scans right from greaterScan past larger elements and left from lessScan past
        // smaller ones. Equal elements found on either side are swapped onto the edge of the pivot
        // run, which grows by one. A scan stops at an element on the wrong side.
        while (true)
        {
            ATL.CComBSTR* greaterItem;
            if ((nuint)(nint)greaterScan < (nuint)(nint)_Last)
            {
                do
                {
                    // The pivot sorting before the item means the item belongs on the right, so
                    // the scan moves on. An item sorting before the pivot is misplaced and ends
                    // this scan.
                    if ((byte)(VarBstrCmp(*(int*)pivotFirst, *(int*)greaterScan, 1024u, 0u) == 0 ? 1 : 0) == 0)
                    {
                        if ((byte)(VarBstrCmp(*(int*)greaterScan, *(int*)pivotFirst, 1024u, 0u) == 0 ? 1 : 0) != 0)
                        {
                            break;
                        }
                        ATL.CComBSTR* pivotLastBefore = pivotLast;
                        ATL.CComBSTR* greaterCurrent = greaterScan;
                        pivotLast = (ATL.CComBSTR*)((nint)pivotLast + 4);
                        if ((nint)pivotLastBefore != (nint)greaterCurrent)
                        {
                            qsq((ATL.CComBSTR*)((nint)pivotLast - 4), greaterScan);
                        }
                    }
                    greaterScan = (ATL.CComBSTR*)((nint)greaterScan + 4);
                }
                while ((nuint)(nint)greaterScan < (nuint)(nint)_Last);
            }
            if ((nuint)(nint)_First < (nuint)(nint)lessScan)
            {
                lessPrev = (ATL.CComBSTR*)((nint)lessScan - 4);
                do
                {
                    // This mirrors the right-hand scan. An element that does not sort below the
                    // pivot and is not equal to it stops the left scan.
                    if ((byte)(VarBstrCmp(*(int*)lessPrev, *(int*)pivotFirst, 1024u, 0u) == 0 ? 1 : 0) == 0)
                    {
                        if ((byte)(VarBstrCmp(*(int*)pivotFirst, *(int*)lessPrev, 1024u, 0u) == 0 ? 1 : 0) != 0)
                        {
                            break;
                        }
                        pivotFirst = (ATL.CComBSTR*)((nint)pivotFirst - 4);
                        if ((nint)pivotFirst != (nint)lessPrev)
                        {
                            qsq(pivotFirst, lessPrev);
                        }
                    }
                    lessScan = (ATL.CComBSTR*)((nint)lessScan - 4);
                    lessPrev = (ATL.CComBSTR*)((nint)lessPrev - 4);
                }
                while ((nuint)(nint)_First < (nuint)(nint)lessScan);
            }
            // When the left side is exhausted and the right side is too, partitioning is done. If
            // only the left side is exhausted, a small element was found on the right. The pivot
            // run is shifted one slot right, and that element is swapped into the slot the run
            // vacated at its left end.
            if ((nint)lessScan == (nint)_First)
            {
                if ((nint)greaterScan == (nint)_Last)
                {
                    break;
                }
                if ((nint)pivotLast != (nint)greaterScan)
                {
                    qsq(pivotFirst, pivotLast);
                }
                pivotLast = (ATL.CComBSTR*)((nint)pivotLast + 4);
                greaterItem = greaterScan;
                ATL.CComBSTR* pivotFirstBefore = pivotFirst;
                pivotFirst = (ATL.CComBSTR*)((nint)pivotFirst + 4);
                greaterScan = (ATL.CComBSTR*)((nint)greaterScan + 4);
                qsq(pivotFirstBefore, greaterItem);
            }
            else if ((nint)greaterScan == (nint)_Last)
            {
                lessScan = (ATL.CComBSTR*)((nint)lessScan - 4);
                pivotFirst = (ATL.CComBSTR*)((nint)pivotFirst - 4);
                if ((nint)lessScan != (nint)pivotFirst)
                {
                    qsq(lessScan, pivotFirst);
                }
                pivotLast = (ATL.CComBSTR*)((nint)pivotLast - 4);
                qsq(pivotFirst, pivotLast);
            }
            else
            {
                // Both scans stopped on misplaced elements, so they are swapped directly and the
                // right scan resumes after the swapped slot.
                lessScan = (ATL.CComBSTR*)((nint)lessScan - 4);
                qsq(greaterScan, lessScan);
                greaterScan = (ATL.CComBSTR*)((nint)greaterScan + 4);
            }
        }
        *(int*)result = (int)pivotFirst;
        *(int*)((nint)result + 4) = (int)pivotLast;
        return result;
    }

    /// <summary>
    /// Moves a good pivot candidate into _Mid, with _Last pointing at the final element, not one
    /// past it. Ranges with more than 40 steps use a median of three medians sampled across the
    /// range. Smaller ranges use a single median of three.
    /// </summary>
    internal static unsafe void GuessBstrMedian(ATL.CComBSTR* _First, ATL.CComBSTR* _Mid, ATL.CComBSTR* _Last, std.baj _Pred)
    {
        uint step;
        ATL.CComBSTR* upper, lower;
        int count = (int)((nint)_Last - (nint)_First >> 2);
        if (40 < count)
        {
            // For example, with count 80 the step is 81/8 = 10. Triples are taken at offsets
            // 0/10/20, mid-10/mid/mid+10 and 60/70/80 from _First. Then the median of the three
            // middles is taken.
            step = (uint)((count + 1) / 8);
            lower = (ATL.CComBSTR*)((nint)_First + (int)(step * 4u));
            MedianOfThreeBstrs(_First, lower, (ATL.CComBSTR*)((int)(step * 8u) + (nint)_First), _Pred);
            MedianOfThreeBstrs((ATL.CComBSTR*)((nint)_Mid - (int)(step * 4u)), _Mid, (ATL.CComBSTR*)((int)(step * 4u) + (nint)_Mid), _Pred);
            upper = (ATL.CComBSTR*)((nint)_Last - (int)(step * 4u));
            MedianOfThreeBstrs((ATL.CComBSTR*)((nint)_Last - (int)(step * 8u)), upper, _Last, _Pred);
            MedianOfThreeBstrs(lower, _Mid, upper, _Pred);
        }
        else
        {
            MedianOfThreeBstrs(_First, _Mid, _Last, _Pred);
        }
    }

    /// <summary>
    /// Orders the three slots by swapping whole BSTR pointers, so that afterwards _First ≤ _Mid ≤
    /// _Last and _Mid holds the median. Equal strings are never swapped.
    /// </summary>
    internal static unsafe void MedianOfThreeBstrs(ATL.CComBSTR* _First, ATL.CComBSTR* _Mid, ATL.CComBSTR* _Last, std.baj _Pred)
    {
        if ((byte)(VarBstrCmp(*(int*)_Mid, *(int*)_First, 1024u, 0u) == 0 ? 1 : 0) != 0)
        {
            qsq(_Mid, _First);
        }
        if ((byte)(VarBstrCmp(*(int*)_Last, *(int*)_Mid, 1024u, 0u) == 0 ? 1 : 0) != 0)
        {
            qsq(_Last, _Mid);
            if ((byte)(VarBstrCmp(*(int*)_Mid, *(int*)_First, 1024u, 0u) == 0 ? 1 : 0) != 0)
            {
                qsq(_Mid, _First);
            }
        }
    }

    /// <summary>
    /// Sifts a hole at _Hole down to the bottom of a heap of _Bottom elements, each time moving the
    /// larger child up into it. It then calls PushBstrHeap to sift _Val back up, but no higher than
    /// the starting index. Children of index i are at 2i+1 and 2i+2.
    /// </summary>
    internal static unsafe void AdjustBstrHeap(ATL.CComBSTR* _First, int _Hole, int _Bottom, ATL.CComBSTR* _Val, std.baj _Pred)
    {
        int child;
        uint lastHoleValue, holeValue;
        int top = _Hole;
        child = _Hole * 2 + 2;
        if (child < _Bottom)
        {
            do
            {
                // When the right child sorts before the left child, the left child is taken, so
                // the larger one moves up.
                if ((byte)(VarBstrCmp(*(int*)(child * 4 + (nint)_First), *(int*)(child * 4 + (nint)_First - 4), 1024u, 0u) == 0 ? 1 : 0) != 0)
                {
                    child = child - 1;
                }
                holeValue = (uint)(*(int*)(_Hole * 4 + (nint)_First));
                // Moving a child up frees the string already in the hole and zeroes the child
                // slot, so each BSTR has exactly one owning slot. The free is skipped when both
                // slots hold the same pointer, so a string is not freed while still in use.
                if ((int)holeValue != *(int*)(child * 4 + (nint)_First))
                {
                    SysFreeString(holeValue);
                    *(int*)(_Hole * 4 + (nint)_First) = *(int*)(child * 4 + (nint)_First);
                    *(int*)(child * 4 + (nint)_First) = 0;
                }
                _Hole = child;
                child = child * 2 + 2;
            }
            while (child < _Bottom);
        }
        // With an even _Bottom, the last internal node has only a left child at _Bottom-1. That
        // child is moved up in a separate step. For example, _Bottom 4 with the hole at 1 gives
        // child 4, so slot 3 moves into slot 1.
        if (child == _Bottom)
        {
            lastHoleValue = (uint)(*(int*)(_Hole * 4 + (nint)_First));
            if ((int)lastHoleValue != *(int*)(_Bottom * 4 + (nint)_First - 4))
            {
                SysFreeString(lastHoleValue);
                *(int*)(_Hole * 4 + (nint)_First) = *(int*)(_Bottom * 4 + (nint)_First - 4);
                *(int*)(_Bottom * 4 + (nint)_First - 4) = 0;
            }
            _Hole = _Bottom - 1;
        }
        PushBstrHeap(_First, _Hole, top, _Val, _Pred);
    }

    /// <summary>
    /// Sifts _Hole up toward _Top while the parent sorts before _Val, moving each parent down into
    /// the hole with the same free-and-zero transfer. The parent of i is (i-1)/2.
    /// </summary>
    internal static unsafe void PushBstrHeap(ATL.CComBSTR* _First, int _Hole, int _Top, ATL.CComBSTR* _Val, std.baj _Pred)
    {
        int parent = (_Hole - 1) / 2;
        ATL.CComBSTR* parentSlot;
        uint holeValue;
        if (_Top < _Hole)
        {
            while ((byte)(VarBstrCmp(*(int*)(parent * 4 + (nint)_First), *(int*)_Val, 1024u, 0u) == 0 ? 1 : 0) != 0)
            {
                parentSlot = (ATL.CComBSTR*)(parent * 4 + (nint)_First);
                uint currentValue = (uint)(*(int*)(_Hole * 4 + (nint)_First));
                if ((int)currentValue != *(int*)parentSlot)
                {
                    SysFreeString(currentValue);
                    *(int*)(_Hole * 4 + (nint)_First) = *(int*)parentSlot;
                    *(int*)parentSlot = 0;
                }
                _Hole = parent;
                parent = (parent - 1) / 2;
                if (_Top >= _Hole)
                {
                    break;
                }
            }
        }
        // Finally moves _Val into the hole, freeing what was there and zeroing *_Val, so the
        // caller's value is consumed.
        holeValue = (uint)(*(int*)(_Hole * 4 + (nint)_First));
        if ((int)holeValue != *(int*)_Val)
        {
            SysFreeString(holeValue);
            *(int*)(_Hole * 4 + (nint)_First) = *(int*)_Val;
            *(int*)_Val = 0;
        }
    }

    /// <summary>
    /// Resets the toolbar in a fixed order. qva and qts act on the controller, and the members at
    /// offsets 640 and 676 are reset through qvy and qvg.
    /// </summary>
    internal static unsafe void ClearPatientState(CValvaRenPatientIDToolbarController* controller)
    {
        qva(controller);
        qvy((ATL.aku*)((nint)controller + 640), 0);
        qts(controller);
        qvg((CPatientInfo*)((nint)controller + 676));
    }

    /// <summary>
    /// Releases the five BSTR fields at offsets 8, 12, 16, 24 and 88 of the patient record. The
    /// fields keep their old values afterwards, so the record should not be freed again through
    /// this method.
    /// </summary>
    internal static unsafe void FreeCtxPatientStrings(CValvaRenPatientIDToolbarController* controller, tagCtxPatient* ioCtxPatient)
    {
        SysFreeString(*(int*)((nint)ioCtxPatient + 8));
        SysFreeString(*(int*)((nint)ioCtxPatient + 12));
        SysFreeString(*(int*)((nint)ioCtxPatient + 16));
        SysFreeString(*(int*)((nint)ioCtxPatient + 24));
        SysFreeString(*(int*)((nint)ioCtxPatient + 88));
    }

    /// <summary>
    /// The mode flag at offset 692 picks the handler: the value 1 goes to qvs, and any other value
    /// goes to qvr. Both get the same arguments, and the HRESULT is passed through.
    /// </summary>
    internal static unsafe int HandleStudy(CValvaRenPatientIDToolbarController* controller, IMcKDOStudy* pStudy, [MarshalAs(UnmanagedType.U1)] bool ibIsActiveCtx, _FILETIME ftDisplayedTime, _FILETIME ftCreationTime)
    {
        int hr;
        if (*(int*)((nint)controller + 692) == 1)
        {
            hr = qvs(controller, pStudy, ibIsActiveCtx, ftDisplayedTime, ftCreationTime);
        }
        else
        {
            hr = qvr(controller, pStudy, ibIsActiveCtx, ftDisplayedTime, ftCreationTime);
        }
        return hr;
    }

    /// <summary>
    /// Walks inCount notification records spaced 32 bytes apart, reading an 8-byte kind at the
    /// start of each. qux runs once per record whose kind is 64 or 128, so a batch may trigger it
    /// several times. A count of 0 does nothing, and the result is always 0.
    /// </summary>
    internal static unsafe int OnPatientBrowserNotify(CValvaRenPatientIDToolbarController* controller, uint inCount, _SRenterixPBNotification* ipNotification, IUnknown* ipTrigger)
    {
        if (0u < inCount)
        {
            uint remaining;
            _SRenterixPBNotification* notification = ipNotification;
            remaining = inCount;
            do
            {
                long kind = *(long*)notification;
                if (kind == 64L || kind == 128L)
                {
                    qux(controller);
                }
                notification = (_SRenterixPBNotification*)((nint)notification + 32);
                remaining = remaining - 1u;
            }
            while (remaining > 0u);
        }
        return 0;
    }

    /// <summary>
    /// Works like PushBackBstr, including the index kept across a qwd reallocation when _Val points
    /// into the vector. Here the elements are plain pointers, so the source is copied, not cleared.
    /// </summary>
    internal static unsafe void PushBackCtxPatient(std.alb* vec, tagCtxPatient** _Val)
    {
        tagCtxPatient** target;
        uint last = (uint)(*(int*)((nint)vec + 4));
        tagCtxPatient** end;
        int inside;
        if (!((nuint)(nint)_Val >= last) && !((uint)(*(int*)vec) > (nuint)(nint)_Val))
        {
            inside = 1;
        }
        else
        {
            inside = 0;
        }
        if ((byte)inside != 0)
        {
            nint index = (nint)_Val - *(int*)vec >> 2;
            if ((int)last == *(int*)((nint)vec + 8))
            {
                qwd(vec, 1u);
            }
            tagCtxPatient** source = (tagCtxPatient**)(index * 4 + *(int*)vec);
            target = (tagCtxPatient**)(*(int*)((nint)vec + 4));
            if (target != null)
            {
                *(int*)target = *(int*)source;
            }
            *(int*)((nint)vec + 4) = *(int*)((nint)vec + 4) + 4;
        }
        else
        {
            if ((int)last == *(int*)((nint)vec + 8))
            {
                qwd(vec, 1u);
            }
            end = (tagCtxPatient**)(*(int*)((nint)vec + 4));
            if (end != null)
            {
                *(int*)end = *(int*)_Val;
            }
            *(int*)((nint)vec + 4) = *(int*)((nint)vec + 4) + 4;
        }
    }

    /// <summary>
    /// Empties the vector by setting last back to first after sfa. The storage and the
    /// end-of-storage pointer are kept for reuse.
    /// </summary>
    internal static unsafe void ClearCtxPatients(std.alb* vec)
    {
        sfa((std._Container_base0*)vec);
        *(int*)((nint)vec + 4) = *(int*)vec;
    }

    /// <summary>
    /// Finds the start of the final run of whitespace in a single left-to-right pass. A non-space
    /// character resets the candidate. For "ab  " the candidate becomes index 2, and qwf is called
    /// with 2. An empty string, or one that does not end in whitespace, is left untouched.
    /// </summary>
    internal static unsafe ATL.hy* TrimRight(ATL.hy* str)
    {
        char* trailingStart;
        char* current = (char*)(*(int*)str);
        trailingStart = null;
        ushort ch = *(ushort*)current;
        if (ch != 0)
        {
            do
            {
                char character = (char)ch;
                if (iswspace(character) != 0)
                {
                    if (trailingStart == null)
                    {
                        trailingStart = current;
                    }
                }
                else
                {
                    trailingStart = null;
                }
                current = (char*)((nint)current + 2);
                ch = *(ushort*)current;
            }
            while (ch != 0);
            if (trailingStart != null)
            {
                // The byte distance is halved to get a character count, since each character is 2
                // bytes.
                qwf((ATL.su*)str, (int)((nint)trailingStart - *(int*)str >> 1));
            }
        }
        return str;
    }

    internal static unsafe ATL.baq* ConstructEmpty(ATL.baq* self)
    {
        *(int*)self = 0;
        return self;
    }

    /// <summary>
    /// This is the same ninther-or-median-of-three choice as GuessBstrMedian, applied to patient
    /// pointers with the timing comparer through qws.
    /// </summary>
    internal static unsafe void GuessCtxPatientMedianByTiming(tagCtxPatient** _First, tagCtxPatient** _Mid, tagCtxPatient** _Last, CValvaRenPatientIDToolbarController.CPCtxPatientTimingCmp _Pred)
    {
        uint step;
        tagCtxPatient** upper, lower;
        int count = (int)((nint)_Last - (nint)_First >> 2);
        if (40 < count)
        {
            step = (uint)((count + 1) / 8);
            lower = (tagCtxPatient**)((nint)_First + (int)(step * 4u));
            qws(_First, lower, (tagCtxPatient**)((int)(step * 8u) + (nint)_First), _Pred);
            qws((tagCtxPatient**)((nint)_Mid - (int)(step * 4u)), _Mid, (tagCtxPatient**)((int)(step * 4u) + (nint)_Mid), _Pred);
            upper = (tagCtxPatient**)((nint)_Last - (int)(step * 4u));
            qws((tagCtxPatient**)((nint)_Last - (int)(step * 8u)), upper, _Last, _Pred);
            qws(lower, _Mid, upper, _Pred);
        }
        else
        {
            qws(_First, _Mid, _Last, _Pred);
        }
    }

    /// <summary>
    /// This is the same median choice again, using the default patient comparer through qww.
    /// </summary>
    internal static unsafe void GuessCtxPatientMedian(tagCtxPatient** _First, tagCtxPatient** _Mid, tagCtxPatient** _Last, CValvaRenPatientIDToolbarController.CPCtxPatientCmp _Pred)
    {
        uint step;
        tagCtxPatient** upper, lower;
        int count = (int)((nint)_Last - (nint)_First >> 2);
        if (40 < count)
        {
            step = (uint)((count + 1) / 8);
            lower = (tagCtxPatient**)((nint)_First + (int)(step * 4u));
            qww(_First, lower, (tagCtxPatient**)((int)(step * 8u) + (nint)_First), _Pred);
            qww((tagCtxPatient**)((nint)_Mid - (int)(step * 4u)), _Mid, (tagCtxPatient**)((int)(step * 4u) + (nint)_Mid), _Pred);
            upper = (tagCtxPatient**)((nint)_Last - (int)(step * 4u));
            qww((tagCtxPatient**)((nint)_Last - (int)(step * 8u)), upper, _Last, _Pred);
            qww(lower, _Mid, upper, _Pred);
        }
        else
        {
            qww(_First, _Mid, _Last, _Pred);
        }
    }

    /// <summary>
    /// Copies the pointer range bytewise with memmove, which allows overlapping ranges, and returns
    /// the address just past the last written slot. An empty range copies nothing and returns
    /// _Dest.
    /// </summary>
    internal static unsafe tagCtxPatient** CopyCtxPatients(tagCtxPatient** _First, tagCtxPatient** _Last, tagCtxPatient** _Dest, std.alc* allocator, tagCtxPatient** valueTag, std._Scalar_ptr_iterator_tag iteratorTag)
    {
        uint byteCount = (uint)(int)(((nint)_Last - (nint)_First >> 2) * 4);
        return (tagCtxPatient**)((nint)memmove((void*)_Dest, (void*)_First, byteCount) + (int)byteCount);
    }

    internal static unsafe void SwapCtxPatients(tagCtxPatient** _Left, tagCtxPatient** _Right)
    {
        tagCtxPatient* saved = (tagCtxPatient*)(*(int*)_Left);
        *(int*)_Left = *(int*)_Right;
        *(int*)_Right = (int)saved;
    }

    /// <summary>
    /// A negative size raises through kty. Zero leaves the BSTR null. Any positive size gets a
    /// fresh string of nSize characters whose content is not initialized. A failed allocation
    /// raises through kty with a different code.
    /// </summary>
    internal static unsafe ATL.CComBSTR* ConstructBstr(ATL.CComBSTR* self, int nSize)
    {
        if (nSize < 0)
        {
            kty(-2147024809);
        }
        if (nSize == 0)
        {
            *(int*)self = 0;
        }
        else
        {
            char* allocated = SysAllocStringLen(null, (uint)nSize);
            *(int*)self = (int)allocated;
            if ((byte)((nint)allocated == 0 ? 1 : 0) != 0)
            {
                kty(-2147024882);
            }
        }
        return self;
    }

    /// <summary>
    /// Frees a menu tree bottom-up. The entry count is at offset 0, and the entries are 4668 bytes
    /// apart, each with a submenu pointer 56 bytes into it, starting at offset 60. For example,
    /// entry 2's submenu is at 60 + 2*4668. Each non-null submenu is freed recursively and its slot
    /// zeroed before the block itself is released with CoTaskMemFree. A null pointer is ignored.
    /// </summary>
    internal static unsafe void FreeMenuInfo(SValvaRenMenuInfo* pMenuInfo)
    {
        if (pMenuInfo != null)
        {
            SValvaRenMenuInfo* subMenuSlot;
            uint index = 0u;
            if (0 != *(int*)pMenuInfo)
            {
                subMenuSlot = (SValvaRenMenuInfo*)((nint)pMenuInfo + 60);
                do
                {
                    if ((nint)subMenuSlot - 56 != 0)
                    {
                        uint subMenu = (uint)(*(int*)subMenuSlot);
                        if (subMenu != 0u)
                        {
                            FreeMenuInfo((SValvaRenMenuInfo*)subMenu);
                            *(int*)subMenuSlot = 0;
                        }
                    }
                    index = index + 1u;
                    subMenuSlot = (SValvaRenMenuInfo*)((nint)subMenuSlot + 4668);
                }
                while ((int)index != *(int*)pMenuInfo);
            }
            CoTaskMemFree((void*)pMenuInfo);
        }
    }

    /// <summary>
    /// Runs the configuration load only once. A nonzero helper pointer at offset 444 returns 0
    /// immediately, without reading the setting again.
    /// </summary>
    internal static unsafe int LoadConfiguration(CValvaRenStudyInfoToolbarController* controller)
    {
        if (*(int*)((nint)controller + 444) != 0)
        {
            return 0;
        }
        CConfigSupportHelper* helper = null;
        // If the constructor call nmn throws, the raw 28-byte block is deleted before rethrowing,
        // so it is not leaked. If the allocation returns null, a null helper is stored.
        CConfigSupportHelper* memory = (CConfigSupportHelper*)@new(28u);
        if (memory != null)
        {
            try
            {
                helper = nmn(memory, OPEN_STUDY_CONTEXT_IS_CONTAINED_IN, 0);
            }
            catch
            {
                delete((void*)memory);
                throw;
            }
        }
        *(int*)((nint)controller + 444) = (int)helper;
        int hr;
        CValvaRenStudyInfoToolbarController* ignoreGrouped = (CValvaRenStudyInfoToolbarController*)((nint)controller + 448);
        // Reads the ignore-grouped-studies setting into the int at offset 448. On a failed read
        // that flag is forced to 1, but the failing HRESULT is still returned.
        hr = nli((CConfigSupportHelperBase*)helper, STUDY_IGNORE_GROUPED_STUDIES, (int*)ignoreGrouped, 1);
        if (hr < 0)
        {
            *(int*)ignoreGrouped = 1;
        }
        return hr;
    }

    internal static unsafe void DestroySortStudyInfos(std.bav* vec)
    {
        TidySortStudyInfos(vec);
    }

    /// <summary>
    /// The element count is (last - first) / 4. For example, pointers 0x2000 and 0x2010 give 4.
    /// </summary>
    internal static unsafe uint CountSortStudyInfos(std.bav* vec)
    {
        return (uint)(*(int*)((nint)vec + 4) - *(int*)vec >> 2);
    }

    /// <summary>
    /// Works like PushBackCtxPatient for study-info pointers, growing through ral when last reaches
    /// end of storage.
    /// </summary>
    internal static unsafe void PushBackSortStudyInfo(std.bav* vec, CSortStudyInfo** _Val)
    {
        CSortStudyInfo** target;
        uint last = (uint)(*(int*)((nint)vec + 4));
        CSortStudyInfo** end;
        int inside;
        if (!((nuint)(nint)_Val >= last) && !((uint)(*(int*)vec) > (nuint)(nint)_Val))
        {
            inside = 1;
        }
        else
        {
            inside = 0;
        }
        if ((byte)inside != 0)
        {
            nint index = (nint)_Val - *(int*)vec >> 2;
            if ((int)last == *(int*)((nint)vec + 8))
            {
                ral(vec, 1u);
            }
            CSortStudyInfo** source = (CSortStudyInfo**)(index * 4 + *(int*)vec);
            target = (CSortStudyInfo**)(*(int*)((nint)vec + 4));
            if (target != null)
            {
                *(int*)target = *(int*)source;
            }
            *(int*)((nint)vec + 4) = *(int*)((nint)vec + 4) + 4;
        }
        else
        {
            if ((int)last == *(int*)((nint)vec + 8))
            {
                ral(vec, 1u);
            }
            end = (CSortStudyInfo**)(*(int*)((nint)vec + 4));
            if (end != null)
            {
                *(int*)end = *(int*)_Val;
            }
            *(int*)((nint)vec + 4) = *(int*)((nint)vec + 4) + 4;
        }
    }

    /// <summary>
    /// Delegates to ran with a count of 1, and the result iterator is filled in by that call.
    /// </summary>
    internal static unsafe std.bax* InsertSortStudyInfo(std.bav* vec, std.bax* result, std.bau _Where, CSortStudyInfo** _Val)
    {
        ran(vec, result, _Where, 1u, _Val);
        return result;
    }

    internal static unsafe void ClearSortStudyInfos(std.bav* vec)
    {
        sfa((std._Container_base0*)vec);
        *(int*)((nint)vec + 4) = *(int*)vec;
    }

    /// <summary>
    /// Releases the buffer and zeroes all three vector pointers, leaving an empty vector with no
    /// storage. A vector whose first pointer is already 0 is skipped.
    /// </summary>
    internal static unsafe void TidySortStudyInfos(std.bav* vec)
    {
        if (*(int*)vec != 0)
        {
            sfa((std._Container_base0*)vec);
            delete((void*)(*(int*)vec));
            *(int*)vec = 0;
            *(int*)((nint)vec + 4) = 0;
            *(int*)((nint)vec + 8) = 0;
        }
    }

    internal static unsafe std.bau* ConstructSortStudyIterator(std.bau* iterator, CSortStudyInfo** _Parg, std._Container_base0* _Pvector)
    {
        *(int*)iterator = (int)_Parg;
        return iterator;
    }

    /// <summary>
    /// The overflow check applies only when tLeft is positive. The sum is raised through kty when
    /// tRight exceeds int.MaxValue - tLeft. For example, tLeft = int.MaxValue - 1 and tRight = 2
    /// give a headroom of 1, which is less than 2, so it raises.
    /// </summary>
    internal static int CheckedAdd(int tLeft, int tRight)
    {
        int sum = default;
        if (tLeft <= 0 || int.MaxValue - tLeft >= tRight)
        {
            sum = tLeft + tRight;
        }
        else
        {
            kty(-2147024362);
        }
        return sum;
    }

    internal static unsafe CSortStudyInfo** MoveSortStudyInfos(CSortStudyInfo** _First, CSortStudyInfo** _Last, CSortStudyInfo** _Dest, std.bay* _Al)
    {
        uint byteCount = (uint)(int)(((nint)_Last - (nint)_First >> 2) * 4);
        return (CSortStudyInfo**)((nint)memmove((void*)_Dest, (void*)_First, byteCount) + (int)byteCount);
    }

    /// <summary>
    /// Writes the same pointer into _Count consecutive slots and returns the slot after the last
    /// one. A zero count writes nothing.
    /// </summary>
    internal static unsafe CSortStudyInfo** FillSortStudyInfos(CSortStudyInfo** _Dest, uint _Count, CSortStudyInfo** _Val)
    {
        if (0u < _Count)
        {
            do
            {
                *(int*)_Dest = *(int*)_Val;
                _Count = _Count - 1u;
                _Dest = (CSortStudyInfo**)((nint)_Dest + 4);
            }
            while (_Count > 0u);
        }
        return _Dest;
    }

    internal static unsafe CSortStudyInfo** CopySortStudyInfos(CSortStudyInfo** _First, CSortStudyInfo** _Last, CSortStudyInfo** _Dest, std.bay* allocator, CSortStudyInfo** valueTag, std._Scalar_ptr_iterator_tag iteratorTag)
    {
        uint byteCount = (uint)(int)(((nint)_Last - (nint)_First >> 2) * 4);
        return (CSortStudyInfo**)((nint)memmove((void*)_Dest, (void*)_First, byteCount) + (int)byteCount);
    }

    internal static unsafe void DestroyMessageSupport(bba* self)
    {
        neb((CRenterixMessageSupport*)self);
    }

    internal static void InitStudyListPropertyPageIid()
    {
        jjo = IID_IValvaRenStudyListPropertyPage;
    }

    internal static unsafe char* GetPropertyPageObjectDescription()
    {
        return null;
    }

    /// <summary>
    /// The same host pointer is stored in both fields, at offsets 8 and 12.
    /// </summary>
    internal static unsafe void SetHost(bbf* page, void* ipHost)
    {
        *(int*)((nint)page + 8) = (int)ipHost;
        *(int*)((nint)page + 12) = (int)ipHost;
    }

    internal static unsafe void PropertyPageDestruct(bbf* page)
    {
    }

    /// <summary>
    /// Aggregation is refused. A non-null pv returns an error code, after clearing *ppv when ppv is
    /// valid. A null ppv returns a different error code. Only a null pv creates the object through
    /// rdh.
    /// </summary>
    internal static unsafe int CreateNonAggregatedInstance(void* pv, _GUID* riid, void** ppv)
    {
        int hr;
        if (pv == null)
        {
            hr = rdh(null, riid, ppv);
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

    internal static unsafe void PropertyPageFinalRelease(bbf* page)
    {
    }

    /// <summary>
    /// Appends a copy of element and returns its index. The size is at +4 and the capacity at +8.
    /// When the array is full it grows to hold index+1 elements. For example, size 3 with capacity
    /// 3 resizes to 4 before mad constructs the string in slot 3.
    /// </summary>
    internal static unsafe uint AddString(ATL.bbj* array, char* element)
    {
        uint index;
        ATL.hy* slot;
        ATL.bbj* sizeField = (ATL.bbj*)((nint)array + 4);
        index = (uint)(*(int*)sizeField);
        if (index >= (uint)(*(int*)((nint)array + 8)))
        {
            bool resized = ResizeStringArray(array, index + 1u);
            if (!resized)
            {
                kty(-2147024882);
            }
        }
        slot = (ATL.hy*)((int)(index * 4u) + *(int*)array);
        // mad constructs the new string in place in the zeroed slot. The size is incremented
        // afterwards in every case.
        if (slot != null)
        {
            mad(slot, element);
        }
        *(int*)sizeField = *(int*)sizeField + 1;
        return index;
    }

    /// <summary>
    /// Moves nElements 4-byte string handles bitwise with memmove_s, so the objects are relocated,
    /// not copied. Results 0 and 80 return normally, and every other result is raised through kty
    /// with a code chosen by the error value.
    /// </summary>
    internal static unsafe void MoveStringElements(ATL.hy* pDest, ATL.hy* pSrc, uint nElements)
    {
        uint byteCount = nElements * 4u;
        int error = memmove_s((void*)pDest, byteCount, (void*)pSrc, byteCount);
        if (error == 0 || error == 80)
        {
            return;
        }
        if (error == 12)
        {
            kty(-2147024882);
        }
        if (error == 12 || error == 22 || error == 34)
        {
            kty(-2147024809);
        }
        kty(-2147467259);
    }

    /// <summary>
    /// Only grows: a size at or below the current capacity returns true unchanged. Returns false
    /// when calloc fails, and the old buffer is then left in place.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ResizeStringArray(ATL.bbj* array, uint nNewSize)
    {
        uint growBy;
        uint capacity = (uint)(*(int*)((nint)array + 8));
        if (nNewSize > capacity)
        {
            ATL.hy* newData;
            uint newCapacity, grown, needed;
            void* data;
            uint initialCapacity, configuredGrowBy;
            uint oldData = (uint)(*(int*)array);
            // For the first allocation, the capacity is the larger of nNewSize and the grow-by
            // field at +12. For example, a grow-by of 16 with a request of 1 allocates 16 zeroed
            // slots.
            if (oldData == 0u)
            {
                configuredGrowBy = (uint)(*(int*)((nint)array + 12));
                uint initialChoice;
                if (configuredGrowBy <= nNewSize)
                {
                    initialChoice = nNewSize;
                }
                else
                {
                    initialChoice = configuredGrowBy;
                }
                initialCapacity = initialChoice;
                data = calloc(initialCapacity, 4u);
                *(int*)array = (int)data;
                if (data == null)
                {
                    return false;
                }
                *(int*)((nint)array + 8) = (int)initialCapacity;
            }
            else
            {
                growBy = (uint)(*(int*)((nint)array + 12));
                // A grow-by of 0 means grow by half the current capacity, or by the shortfall if
                // that is larger. For example, capacity 8 with a request of 9 gives max(4, 1) = 4,
                // so the new capacity is max(9, 12) = 12.
                if (growBy == 0u)
                {
                    growBy = capacity >> 1;
                    needed = nNewSize - capacity;
                    uint growChoice;
                    if (needed <= growBy)
                    {
                        growChoice = growBy;
                    }
                    else
                    {
                        growChoice = needed;
                    }
                    growBy = growChoice;
                }
                grown = growBy + capacity;
                uint capacityChoice;
                if (nNewSize >= grown)
                {
                    capacityChoice = nNewSize;
                }
                else
                {
                    capacityChoice = grown;
                }
                newCapacity = capacityChoice;
                newData = (ATL.hy*)calloc(newCapacity, 4u);
                if (newData == null)
                {
                    return false;
                }
                // Only the live elements, as counted by the size at +4, are moved. The rest of the
                // new block stays zeroed from calloc. The old block is then freed and replaced.
                MoveStringElements(newData, (ATL.hy*)oldData, (uint)(*(int*)((nint)array + 4)));
                free((void*)(*(int*)array));
                *(int*)array = (int)newData;
                *(int*)((nint)array + 8) = (int)newCapacity;
            }
        }
        return true;
    }
    }

}
