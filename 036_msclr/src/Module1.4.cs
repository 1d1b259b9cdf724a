/*
 * Low-level helpers that work directly on native record layouts through pointers. They free BSTR
 * fields and per-element members across ranges, partition DisplayAreaPack arrays by iIDOld into
 * smaller, equal and larger bands after a median-of-three or ninther pivot choice, move records
 * backward within a buffer, build and compare checked iterators, reserve and release a
 * three-pointer buffer, and tear down binary-tree nodes. SortDisplayAreas relies on
 * ChooseSortPivot and SortThreeDisplayAreas, ReleaseAdpStorage runs DestroyYpRange before freeing
 * storage, and the tree teardown methods read node fields through the GetXxxNode accessors.
 */
using Microsoft.VisualC;

// ReSharper disable InconsistentNaming
// ReSharper disable PossibleNullReferenceException
internal partial class Module1
{
    /// <summary>
    /// Walks the half-open range [_First, _Last) and passes each non-zero BSTR field
    /// (snSysParaName, snLanguageName, snChartName) to SysFreeString. An empty range does nothing.
    /// The fields keep their old values afterwards, so a second pass over the same records would
    /// hand the same strings to SysFreeString again.
    /// </summary>
    internal static unsafe void DestroyBstrRange(CConfigSupportHelperBase.CLangTypeImpl* _First, CConfigSupportHelperBase.CLangTypeImpl* _Last, StdRuntime.rc* _Al, StdRuntime._Nonscalar_ptr_iterator_tag __unnamed003)
    {
        if (_First != _Last)
        {
            do
            {
                // Zero fields are skipped, so records with only some strings set are handled field
                // by field.
                if (_First->snSysParaName != 0)
                {
                    SysFreeString(_First->snSysParaName);
                }
                if (_First->snLanguageName != 0)
                {
                    SysFreeString(_First->snLanguageName);
                }

                var snChartName = _First->snChartName;
                if (snChartName != 0)
                {
                    SysFreeString(snChartName);
                }

                ++_First;
            }
            while (_First != _Last);
        }
    }

    /// <summary>
    /// For each DisplayAreaPack in [_First, _Last), hands the address of its bA member to jjs, and
    /// iIDOld is left as it is. An empty range does nothing.
    /// </summary>
    internal static unsafe void DestroyDisplayAreaRange(DisplayAreaPack* _First, DisplayAreaPack* _Last, StdRuntime.re* _Al, StdRuntime._Nonscalar_ptr_iterator_tag __unnamed003)
    {
        if (_First != _Last)
        {
            do
            {
                var _ToBeDestroyed = &_First->bA;
                jjs((AtlInterop.mr *)_ToBeDestroyed);

                ++_First;
            }
            while (_First != _Last);
        }
    }

    /// <summary>
    /// Copies one DisplayAreaPack into the slot at _Ptr. iIDOld is copied by plain assignment, and
    /// bA goes through jjr with the destination first. A null _Ptr makes this a no-op, and _Val is
    /// then not read.
    /// </summary>
    internal static unsafe void AssignDisplayArea(StdRuntime.re* a, DisplayAreaPack* _Ptr, DisplayAreaPack* _Val)
    {
        if (_Ptr != null)
        {
            _Ptr->iIDOld = _Val->iIDOld;
            jjr(&_Ptr->bA, &_Val->bA);
        }
    }

    /// <summary>
    /// Single-element counterpart of DestroyDisplayAreaRange. Unlike AssignDisplayArea it has no
    /// null check, so _Ptr must point at a record.
    /// </summary>
    internal static unsafe void DestroyDisplayArea(StdRuntime.re* a, DisplayAreaPack* _Ptr)
    {
        var _ToBeDestroyed = &_Ptr->bA;
        jjs((AtlInterop.mr *)_ToBeDestroyed);
    }

    /// <summary>
    /// Runs jqn(_Ptr, _Val) on the slot at _Ptr. If that call throws, the finally block passes the
    /// same memory to delete. _Constructed is set on both normal exits, so the delete runs only on
    /// the exception path.
    /// </summary>
    internal static unsafe void ConstructWithCleanup(StdRuntime.acd* a, AtlInterop.abh* _Ptr, AtlInterop.abh* _Val)
    {
        AtlInterop.abh* _Memory = _Ptr;
        var _Constructed = false;
        try
        {
            // A null slot counts as done: nothing is built and nothing is freed.
            if (_Ptr == null)
            {
                _Constructed = true;
                return;
            }
            jqn(_Ptr, _Val);
            _Constructed = true;
        }
        finally
        {
            if (!_Constructed)
            {
                delete((void*)_Memory, (void*)_Memory);
            }
        }
    }

    /// <summary>
    /// Three-way partition of [_First, _Last) by iIDOld. ChooseSortPivot first places a pivot at
    /// _Mid. The loop then grows a band [_Cans1, _Cans2) of records whose iIDOld equals the
    /// pivot's, with smaller values before it and larger ones after, and writes the band bounds
    /// into the pair at a. Assumes a non-empty range, since _Last - 1 is passed as the last
    /// element. Example: iIDOld 1 4 4 2 9 ends as 1 2 4 4 9, with the pair pointing at indexes 2
    /// and 4.
    /// </summary>
    internal static unsafe StdRuntime.vn* SortDisplayAreas
        (
        StdRuntime.vn* a,
        DisplayAreaPack* _First,
        DisplayAreaPack* _Last,
        CompareDATabInx _Pred
        )
    {
        DisplayAreaPack* _First1;
        DisplayAreaPack* _First21;

        // _Mid is the middle record, so for ten records it is _First + 5. The last record itself,
        // not _Last, is passed as the end for the pivot choice.
        DisplayAreaPack* _Mid = _First + (_Last - _First) / 2;
        ChooseSortPivot(_First, _Mid, _Last - 1, _Pred);

        DisplayAreaPack* _Cans1 = _Mid;
        DisplayAreaPack* _Cans2 = _Mid + 1;
        // Extends the equal band leftward from _Mid while neighbours share the iIDOld of the
        // record at _Cans1. Only < is used, so the pair of tests means "differs".
        if (_First < _Cans1)
        {
            do
            {
                var _Val1 = _Cans1[-1].iIDOld;
                var _Val2 = _Cans1->iIDOld;
                if (_Val1 < _Val2 || _Val2 < _Val1)
                {
                    break;
                }
                --_Cans1;
            }
            while (_First < _Cans1);
        }

        // Extends the band rightward past records equal to the pivot value, which is read once
        // into _Val1. _Cans2 stays one past the band.
        if (_Cans2 < _Last)
        {
            var _Val1 = _Cans1->iIDOld;
            do
            {
                var _Val2 = _Cans2->iIDOld;
                if (_Val2 < _Val1 || _Val1 < _Val2)
                {
                    break;
                }
                ++_Cans2;
            }
            while (_Cans2 < _Last);
        }

        _First1 = _Cans2;
        _First21 = _Cans1;
        // Each round scans outward from the band on both sides and pulls equal records into it. It
        // then repairs whichever side stopped on a misplaced record.
        while (true)
        {
            int _Val1, _Val2;
            // Right scan. Larger records are skipped, equal ones are moved to _Cans2 so the band
            // grows right, and the scan stops with _First1 on the first smaller record or at
            // _Last.
            if (_First1 < _Last)
            {
                do
                {
                    _Val1 = _Cans1->iIDOld;
                    _Val2 = _First1->iIDOld;
                    if (!(_Val1 < _Val2))
                    {
                        if (_Val2 < _Val1)
                        {
                            break;
                        }
                        var _Tmp = _Cans2;
                        ++_Cans2;
                        SwapDisplayAreas(_Tmp, _First1);
                    }
                    ++_First1;
                }
                while (_First1 < _Last);
            }

            // Left scan, the mirror case. Smaller records are skipped, and equal ones join the
            // band by moving _Cans1 down. The scan stops with _First21 - 1 on the first larger
            // record, or with _First21 at _First.
            if (_First < _First21)
            {
                do
                {
                    _Val1 = _First21[-1].iIDOld;
                    _Val2 = _Cans1->iIDOld;
                    if (!(_Val1 < _Val2))
                    {
                        if (_Val2 < _Val1)
                        {
                            break;
                        }
                        --_Cans1;
                        SwapDisplayAreas(_Cans1, _First21 - 1);
                    }

                    --_First21;
                }
                while (_First < _First21);
            }

            // The left side has no misplaced record. If the right side has none either, the
            // partition is complete; otherwise the small record at _First1 must end up left of the
            // band.
            if (_First21 == _First)
            {
                if (_First1 == _Last)
                {
                    break;
                }
                // The band shifts right by one slot. Its first record moves to the old _Cans2
                // position when larger records sit in between, and then the small record takes
                // _Cans1's old place. When _Cans2 equals _First1, the single exchange below does
                // both jobs.
                if (_Cans2 != _First1)
                {
                    SwapDisplayAreas(_Cans1, _Cans2);
                }

                ++_Cans2;
                SwapDisplayAreas(_First1, _Cans1);
                ++_Cans1;
                ++_First1;
                continue;
            }

            // Mirror of the case above. A larger record sits at _First21 - 1 with no small record
            // to pair it with, so the band shifts left by one and the larger record lands just
            // after it.
            if (_First1 == _Last)
            {
                --_First21;
                --_Cans1;
                if (_First21 != _Cans1)
                {
                    SwapDisplayAreas(_First21, _Cans1);
                }

                --_Cans2;
                SwapDisplayAreas(_Cans1, _Cans2);
            }
            else
            {
                // Both scans stopped on misplaced records. The small one at _First1 is exchanged
                // with the larger one at _First21 - 1, and both cursors move past them.
                --_First21;
                SwapDisplayAreas(_First1, _First21);
                ++_First1;
            }
        }

        // The result buffer at a is treated as two DisplayAreaPack pointers: the first equal
        // record and one past the last.
        var _Pair = (DisplayAreaPack**)a;
        _Pair[0] = _Cans1;
        _Pair[1] = _Cans2;
        return a;
    }

    /// <summary>
    /// Places a pivot candidate at _Mid. _Last here is the last record itself, so _Count is one
    /// less than the number of records.
    /// </summary>
    internal static unsafe void ChooseSortPivot
        (
        DisplayAreaPack* _First,
        DisplayAreaPack* _Mid,
        DisplayAreaPack* _Last,
        CompareDATabInx _Pred
        )
    {
        var _Count = (int)(_Last - _First);
        // When _Count exceeds 40, a ninther is used: three median-of-three groups spaced _Step
        // apart, then the median of their middles. Example: _Count 80 gives _Step 81 / 8 = 10 and
        // _Offset 20. The groups are First, +10, +20; Mid-10, Mid, Mid+10; and Last-20, Last-10,
        // Last. The final step takes the median of First+10, Mid and Last-10.
        if (40 < _Count)
        {
            DisplayAreaPack* _Mid2;
            var _Step = (uint)((_Count + 1) / 8);
            var _Offset = (int)_Step * 2;
            DisplayAreaPack* _Mid1 = _First + (int)_Step;
            SortThreeDisplayAreas(_First, _Mid1, _First + _Offset, _Pred);
            SortThreeDisplayAreas(_Mid - (int)_Step, _Mid, _Mid + (int)_Step, _Pred);
            _Mid2 = _Last - (int)_Step;
            SortThreeDisplayAreas(_Last - _Offset, _Mid2, _Last, _Pred);
            SortThreeDisplayAreas(_Mid1, _Mid, _Mid2, _Pred);
        }
        else
        {
            // Smaller ranges take the median of the first, middle and last records.
            SortThreeDisplayAreas(_First, _Mid, _Last, _Pred);
        }
    }

    /// <summary>
    /// Passes both records to giw; SortDisplayAreas routes every exchange through here.
    /// </summary>
    internal static unsafe void SwapDisplayAreas
        (
        DisplayAreaPack* _Left,
        DisplayAreaPack* _Right
        )
    {
        giw(_Left, _Right);
    }

    /// <summary>
    /// Compares iIDOld of three records and hands out-of-order pairs to giw in the order first/mid,
    /// mid/last, then first/mid again. This is the comparison sequence of a three-element sort and
    /// leaves the median at _Mid. Equal values never trigger a call, because only strict &lt; is
    /// tested.
    /// </summary>
    internal static unsafe void SortThreeDisplayAreas
        (
        DisplayAreaPack* _First,
        DisplayAreaPack* _Mid,
        DisplayAreaPack* _Last,
        CompareDATabInx _Pred
        )
    {
        if (_Mid->iIDOld < _First->iIDOld)
        {
            giw(_Mid, _First);
        }

        if (_Last->iIDOld < _Mid->iIDOld)
        {
            giw(_Last, _Mid);
        }

        if (_Mid->iIDOld < _First->iIDOld)
        {
            giw(_Mid, _First);
        }
    }

    /// <summary>
    /// Copies [_First, _Last) so that it ends at _Dest, working from the last record back to the
    /// first. Each step writes iIDOld directly and passes the destination and source bA to jqq.
    /// Because of the reverse order, when the destination overlaps the source further right, each
    /// source record is read before its slot is written. Returns _Dest minus the count: moving
    /// three records with _Dest = _Last + 2 returns _First + 2.
    /// </summary>
    internal static unsafe DisplayAreaPack* MoveDisplayAreasBackward(DisplayAreaPack* _First, DisplayAreaPack* _Last, DisplayAreaPack* _Dest)
    {
        var _First1 = _Dest - (_Last - _First);
        var _Cand = _Last;
        // ReSharper disable once InvertIf
        if (_First != _Last)
        {
            // Distance from source to destination in records; indexing _Cand by it reaches the
            // matching destination slot.
            var _Offset = _Dest - _Last;
            do
            {
                --_Cand;
                _Cand[_Offset].iIDOld = _Cand->iIDOld;
                var _CandA = &_Cand->bA;
                var _OffsetA = &_Cand[_Offset].bA;
                jqq((AtlInterop.gv*)_OffsetA, (AtlInterop.gv*)_CandA);
            }
            while (_Cand != _First);
        }
        return _First1;
    }

    /// <summary>
    /// Passes 16384 to jra for this stream and returns the same pointer, so calls can be chained.
    /// </summary>
    internal static unsafe StdRuntime.ios_base* SetFixedFloatFlag(StdRuntime.ios_base* _Iosbase)
    {
        jra(_Iosbase, 16384);
        return _Iosbase;
    }

    /// <summary>
    /// Passes 2048 together with 3584 to jra. 2048 is one of the three bits that sum to 3584 (2048
    /// + 1024 + 512). Returns the stream for chaining.
    /// </summary>
    internal static unsafe StdRuntime.ios_base* SetFloatFormatMask(StdRuntime.ios_base* _Iosbase)
    {
        jra(_Iosbase, 2048, 3584);
        return _Iosbase;
    }

    /// <summary>
    /// Frees the block in _Resource with CoTaskMemFree, which accepts null. It then zeroes
    /// _Resource and _Released, so a repeated call only frees null.
    /// </summary>
    internal static unsafe void ReleaseScopedHashCode(DOMAIN_OBJECTS.ScopedHashCode* a)
    {
        CoTaskMemFree((void*)a->_Resource);
        a->_Resource = 0;
        a->_Released = 0;
    }

    /// <summary>
    /// Compares the 16 bytes of both GUIDs as unsigned values from the first byte on. Returns true
    /// at the first byte where l is smaller, and false at the first byte where l is larger or when
    /// all 16 match. Example: first bytes 0x10 and 0x20 return true at once; swapped, they return
    /// false.
    /// </summary>
    internal static unsafe bool GuidBytesEqual(lessIID* a, _GUID *l, _GUID* r)
    {
        var lp = (byte*)l;
        var rp = (byte*)r;
        var _Count = 16u;
        var _Val1 = *lp;
        var _Val2 = *rp;
        // The loop goes on only while the bytes are equal. _Count reaching 1 on an equal byte
        // means the last byte matched too.
        while (_Val1 >= _Val2)
        {
            if (_Val1 > _Val2 || _Count == 1u)
            {
                return false;
            }

            --_Count;
            ++lp;
            ++rp;
            _Val1 = *lp;
            _Val2 = *rp;
        }

        return true;
    }

    /// <summary>
    /// Forwards to jrm after reinterpreting the pointer type. The Destroy...Buffer methods below
    /// share this shape, each pairing one wrapper type with one call.
    /// </summary>
    internal static unsafe void DestroyHdBuffer(AtlInterop.hd* a)
    {
        jrm((AtlInterop.mx*)a);
    }

    internal static unsafe void DestroyHeBuffer(AtlInterop.he* a)
    {
        jrm((AtlInterop.mx*)a);
    }

    internal static unsafe void DestroyNsBuffer(AtlInterop.hx* a)
    {
        jsa((AtlInterop.ns*)a);
    }

    internal static unsafe void DestroyNsBufferAlt(AtlInterop.hy* a)
    {
        jsa((AtlInterop.ns*)a);
    }

    internal static unsafe void DestroyNuBuffer(AtlInterop.hz* a)
    {
        jjz((AtlInterop.nu*)a);
    }

    /// <summary>
    /// Frees the BSTR in sID and clears the field, so a later release passes zero to SysFreeString,
    /// which ignores it.
    /// </summary>
    internal static unsafe void ReleaseStudyMapping(StudyMapping *a)
    {
        SysFreeString(a->sID);
        a->sID = 0;
    }

    /// <summary>
    /// Same free-then-clear pattern for sPositionKey.
    /// </summary>
    internal static unsafe void ReleaseStudyIdentifier(StudyIdentifier* a)
    {
        SysFreeString(a->sPositionKey);
        a->sPositionKey = 0;
    }

    internal static unsafe void DestroyOhBuffer(AtlInterop.ic* a)
    {
        jkd((AtlInterop.oh*)a);
    }

    internal static unsafe void DestroyOoBuffer(AtlInterop.ij* a)
    {
        jst((AtlInterop.oo*)a);
    }

    internal static unsafe void DestroyOdBuffer(AtlInterop.ir* a)
    {
        jkb((AtlInterop.od*)a);
    }

    internal static unsafe void DestroyOxBuffer(AtlInterop.iu* a)
    {
        jsy((AtlInterop.ox*)a);
    }

    internal static unsafe void DestroyOxBufferAlt(AtlInterop.iv* a)
    {
        jsy((AtlInterop.ox*)a);
    }

    internal static unsafe void DestroyPeBuffer(AtlInterop.ja* a)
    {
        jte((AtlInterop.pe*)a);
    }

    internal static unsafe void DestroyPeBufferAlt(AtlInterop.jb* a)
    {
        jte((AtlInterop.pe*)a);
    }

    /// <summary>
    /// Forwards the address of the Unnamed member rather than the record itself; the
    /// DestroyPiFromJe and DestroyMpFrom methods do the same.
    /// </summary>
    internal static unsafe void DestroyPiFromJd(StdRuntime.jg* a)
    {
        var _ToBeDestroyed = &a->Unnamed;
        jkg((AtlInterop.pi*)_ToBeDestroyed);
    }

    internal static unsafe void DestroyPiFromJe(StdRuntime.jh* a)
    {
        var _ToBeDestroyed = &a->Unnamed;
        jkg((AtlInterop.pi*)_ToBeDestroyed);
    }

    internal static unsafe void DestroyPlBuffer(AtlInterop.jl* a)
    {
        jtj((AtlInterop.pl*)a);
    }

    internal static unsafe void DestroyPlBufferAlt(AtlInterop.jm* a)
    {
        jtj((AtlInterop.pl*)a);
    }

    internal static unsafe void DestroyQeBuffer(AtlInterop.kd* a)
    {
        jtn((AtlInterop.qe*)a);
    }

    internal static unsafe void DestroyQgBuffer(AtlInterop.ke* a)
    {
        jts((AtlInterop.qg*)a);
    }

    internal static unsafe void DestroyQeBufferAlt(AtlInterop.kg* a)
    {
        jtn((AtlInterop.qe*)a);
    }

    internal static unsafe void DestroyQgBufferAlt(AtlInterop.kh* a)
    {
        jts((AtlInterop.qg*)a);
    }

    internal static unsafe void DestroyMnBuffer(AtlInterop.ado* a)
    {
        jjo((AtlInterop.LinkSeqBase*)a);
    }

    internal static unsafe void DestroyMpFromHb(StdRuntime.adr* a)
    {
        var _ToBeDestroyed = &a->Unnamed;
        jjq((AtlInterop.mp*)_ToBeDestroyed);
    }

    internal static unsafe void DestroyMpFromYp(StdRuntime.ads* a)
    {
        var _ToBeDestroyed = &a->Unnamed;
        jjq((AtlInterop.mp*)_ToBeDestroyed);
    }

    internal static unsafe void DestroyMpBuffer(AtlInterop.yp* a)
    {
        jjq((AtlInterop.mp*)a);
    }

    internal static unsafe void DestroyMvBuffer(AtlInterop.adv* a)
    {
        jnq((AtlInterop.mv*)a);
    }

    internal static unsafe void DestroyAftBuffer(AtlInterop.adw* a)
    {
        jty((AtlInterop.aft*)a);
    }

    internal static unsafe void DestroyAgaBuffer(AtlInterop.adx* a)
    {
        jul((AtlInterop.aga*)a);
    }

    internal static unsafe void DestroyAgbBuffer(AtlInterop.ady* a)
    {
        jup((AtlInterop.agb*)a);
    }

    internal static unsafe void DestroyAftBufferAlt(AtlInterop.aea* a)
    {
        jty((AtlInterop.aft*)a);
    }

    internal static unsafe void DestroyAgaBufferAlt(AtlInterop.aeb* a)
    {
        jul((AtlInterop.aga*)a);
    }

    internal static unsafe void DestroyAgbBufferAlt(AtlInterop.aec* a)
    {
        jup((AtlInterop.agb*)a);
    }

    internal static unsafe void DestroyAfvBuffer(AtlInterop.aed* a)
    {
        jue((AtlInterop.afv*)a);
    }

    internal static unsafe void DestroyAfvBufferAlt(AtlInterop.aee* a)
    {
        jue((AtlInterop.afv*)a);
    }

    internal static unsafe void DestroyAgcBuffer(AtlInterop.aef* a)
    {
        jut((AtlInterop.agc*)a);
    }

    internal static unsafe void DestroyAgcBufferAlt(AtlInterop.aeg* a)
    {
        jut((AtlInterop.agc*)a);
    }

    internal static unsafe void DestroyAgeBuffer(AtlInterop.aeh* a)
    {
        jux((AtlInterop.age*)a);
    }

    internal static unsafe void DestroyAgeBufferAlt(AtlInterop.aei* a)
    {
        jux((AtlInterop.age*)a);
    }

    internal static unsafe void DestroyAgfBuffer(AtlInterop.aej* a)
    {
        jva((AtlInterop.agf*)a);
    }

    internal static unsafe void DestroyAgfBufferAlt(AtlInterop.aek* a)
    {
        jva((AtlInterop.agf*)a);
    }

    internal static unsafe void DestroyAghBuffer(AtlInterop.ael* a)
    {
        jvf((AtlInterop.agh*)a);
    }

    internal static unsafe void DestroyAghBufferAlt(AtlInterop.aem* a)
    {
        jvf((AtlInterop.agh*)a);
    }

    internal static unsafe void DestroyAgiBuffer(AtlInterop.aen* a)
    {
        jvj((AtlInterop.agi*)a);
    }

    internal static unsafe void DestroyAgkBuffer(AtlInterop.aeo* a)
    {
        jvn((AtlInterop.agk*)a);
    }

    internal static unsafe void DestroyAgiBufferAlt(AtlInterop.aep* a)
    {
        jvj((AtlInterop.agi*)a);
    }

    internal static unsafe void DestroyAgkBufferAlt(AtlInterop.aeq* a)
    {
        jvn((AtlInterop.agk*)a);
    }

    /// <summary>
    /// Calls juf on spXmlAddon only when jtz on spXmlDoc returns non-null. The return value is
    /// false on both paths, so callers cannot learn from it whether the call happened.
    /// </summary>
    internal static unsafe bool ReleaseAddonIfDocLoaded(AtlInterop.adw* spXmlDoc, AtlInterop.aed* spXmlAddon, IAltaRenPresentationElement* pCtx, IAltaRenPresentationElement* pAddon)
    {
        if (jtz((AtlInterop.aft*)spXmlDoc) != null)
        {
            juf((AtlInterop.afv*)spXmlAddon);
        }

        return false;
    }

    internal static unsafe void DestroyAglBuffer(AtlInterop.aer* a)
    {
        jvq((AtlInterop.agl*)a);
    }

    internal static unsafe void DestroyAglBufferAlt(AtlInterop.aes* a)
    {
        jvq((AtlInterop.agl*)a);
    }

    internal static unsafe void DestroyAgnBuffer(AtlInterop.aet* a)
    {
        jvv((AtlInterop.agn*)a);
    }

    internal static unsafe void DestroyAgnBufferAlt(AtlInterop.aeu* a)
    {
        jvv((AtlInterop.agn*)a);
    }

    internal static unsafe void DestroyAgpBuffer(AtlInterop.aev* a)
    {
        jwa((AtlInterop.agp*)a);
    }

    internal static unsafe void DestroyAgpBufferAlt(AtlInterop.aew* a)
    {
        jwa((AtlInterop.agp*)a);
    }

    internal static unsafe void DestroyOoBufferAlt(AtlInterop.aex* a)
    {
        jst((AtlInterop.oo*)a);
    }

    internal static unsafe void DestroyAgrBuffer(AtlInterop.aey* a)
    {
        jwg((AtlInterop.agr*)a);
    }

    internal static unsafe void DestroyAgsBuffer(AtlInterop.aez* a)
    {
        jwj((AtlInterop.ags*)a);
    }

    internal static unsafe void DestroyAgtBuffer(AtlInterop.afa* a)
    {
        jwm((AtlInterop.agt*)a);
    }

    internal static unsafe void DestroyAguBuffer(AtlInterop.afb* a)
    {
        jwp((AtlInterop.agu*)a);
    }

    internal static unsafe void DestroyAgrBufferAlt(AtlInterop.afc* a)
    {
        jwg((AtlInterop.agr*)a);
    }

    internal static unsafe void DestroyAgsBufferAlt(AtlInterop.afd* a)
    {
        jwj((AtlInterop.ags*)a);
    }

    internal static unsafe void DestroyAgtBufferAlt(AtlInterop.afe* a)
    {
        jwm((AtlInterop.agt*)a);
    }

    internal static unsafe void DestroyAguBufferAlt(AtlInterop.aff* a)
    {
        jwp((AtlInterop.agu*)a);
    }

    internal static unsafe void DestroyAgvBuffer(AtlInterop.afg* a)
    {
        jws((AtlInterop.agv*)a);
    }

    internal static unsafe void DestroyAgwBuffer(AtlInterop.afh* a)
    {
        jwv((AtlInterop.agw*)a);
    }

    internal static unsafe void DestroyAgxBuffer(AtlInterop.afi* a)
    {
        jwy((AtlInterop.agx*)a);
    }

    internal static unsafe void DestroyAgvBufferAlt(AtlInterop.afj* a)
    {
        jws((AtlInterop.agv*)a);
    }

    internal static unsafe void DestroyAgwBufferAlt(AtlInterop.afk* a)
    {
        jwv((AtlInterop.agw*)a);
    }

    internal static unsafe void DestroyAgxBufferAlt(AtlInterop.afl* a)
    {
        jwy((AtlInterop.agx*)a);
    }

    internal static unsafe void DestroyAgyBuffer(AtlInterop.afm* a)
    {
        jxb((AtlInterop.agy*)a);
    }

    internal static unsafe void DestroyAgyBufferAlt(AtlInterop.afn* a)
    {
        jxb((AtlInterop.agy*)a);
    }

    internal static unsafe void DestroyNwBuffer(AtlInterop.afo* a)
    {
        jka((AtlInterop.nw*)a);
    }

    /// <summary>
    /// The Destroy...Record methods pass the record pointer unchanged to one call each.
    /// </summary>
    internal static unsafe void DestroyNgRecord(UtilityTypes.ng* a)
    {
        gqy(a);
    }

    internal static unsafe void DestroyNyRecord(UtilityTypes.ny* a)
    {
        gqz(a);
    }

    internal static unsafe void DestroyOzRecord(UtilityTypes.oz* a)
    {
        gra(a);
    }

    internal static unsafe void DestroyPgRecord(UtilityTypes.pg* a)
    {
        grb(a);
    }

    internal static unsafe void DestroyPkRecord(UtilityTypes.pk* a)
    {
        grm(a);
    }

    internal static unsafe void DestroyAgzRecord(UtilityTypes.agz* a)
    {
        gso(a);
    }

    /// <summary>
    /// Both iterators must carry the same non-zero msvcClient, or _invalid_parameter_noinfo is
    /// invoked before the pointers are compared. The result is true when the two _Ptr values
    /// differ, the opposite sense of AreEmIteratorsEqual.
    /// </summary>
    internal static unsafe bool AreSameAdjPair(StdRuntime.adj* a, StdRuntime.adj* _Right)
    {
        if (a->msvcClient == 0 || a->msvcClient != _Right->msvcClient)
        {
            _invalid_parameter_noinfo();
        }

        return a->_Ptr != _Right->_Ptr;
    }

    /// <summary>
    /// Each Release method here frees the block at _Ptr with delete, and the owning struct keeps
    /// its pointer value.
    /// </summary>
    internal static unsafe void ReleaseRm(StdRuntime.rm* a)
    {
        delete(a->_Ptr);
    }

    internal static unsafe void ReleaseRn(StdRuntime.rn* a)
    {
        delete(a->_Ptr);
    }

    internal static unsafe void ReleaseAhc(StdRuntime.ahc* a)
    {
        delete(a->_Ptr);
    }

    internal static unsafe void ReleaseAhe(StdRuntime.ahe* a)
    {
        delete(a->_Ptr);
    }

    internal static unsafe void ReleaseAhg(StdRuntime.ahg* a)
    {
        delete(a->_Ptr);
    }

    internal static unsafe void ReleaseAhh(StdRuntime.ahh* a)
    {
        delete(a->_Ptr);
    }

    internal static unsafe void ReleaseAhj(StdRuntime.ahj* a)
    {
        delete(a->_Ptr);
    }

    internal static unsafe void ReleaseAhl(StdRuntime.ahl* a)
    {
        delete(a->_Ptr);
    }

    internal static unsafe void ReleaseAhn(StdRuntime.ahn* a)
    {
        delete(a->_Ptr);
    }

    /// <summary>
    /// In sk nodes, pointer slots 0, 1 and 2 are what GetSkNodeLeftPtr, GetSkNodeParentPtr and
    /// GetSkNodeRightPtr return, and the value starts at byte 12. The byte at offset 33 is read by
    /// DestroySkTree, which treats non-zero as the end of a branch.
    /// </summary>
    internal static unsafe sbyte* GetSkNodeValuePtrA(StdRuntime.sk._Node* _Pnode)
    {
        return (sbyte*)_Pnode + 33;
    }

    internal static unsafe StdRuntime.sk._Node** GetSkNodeLeftPtr(StdRuntime.sk._Node* _Pnode)
    {
        return (StdRuntime.sk._Node**)_Pnode;
    }

    internal static unsafe StdRuntime.sk._Node** GetSkNodeRightPtr(StdRuntime.sk._Node* _Pnode)
    {
        return (StdRuntime.sk._Node**)_Pnode + 2;
    }

    /// <summary>
    /// Reads the head-node pointer stored at byte 24 of the container and returns the address of
    /// its pointer slot 1, the same slot GetSkNodeParentPtr yields for a node.
    /// </summary>
    internal static unsafe StdRuntime.sk._Node** GetEmHeadNode(StdRuntime.em* a)
    {
        var _Myhead = *(StdRuntime.sk._Node**)((byte*)a + 24);
        return (StdRuntime.sk._Node**)_Myhead + 1;
    }

    /// <summary>
    /// Both iterators must share a non-zero msvcClient, or _invalid_parameter_noinfo is invoked.
    /// The result is true when they point at the same node.
    /// </summary>
    internal static unsafe bool AreEmIteratorsEqual(StdRuntime.em.const_iterator* a, StdRuntime.em.const_iterator* _Right)
    {
        if (a->msvcClient == 0 || a->msvcClient != _Right->msvcClient)
        {
            _invalid_parameter_noinfo();
        }

        return a->_Ptr == _Right->_Ptr;
    }

    /// <summary>
    /// aho nodes use the same offsets as sk nodes: links in slots 0 to 2 and the flag byte at 33.
    /// </summary>
    internal static unsafe sbyte* GetAhoNodeValuePtrA(StdRuntime.aho._Node* _Pnode)
    {
        return (sbyte*)_Pnode + 33;
    }

    internal static unsafe StdRuntime.aho._Node** GetAhoNodeLeftPtr(StdRuntime.aho._Node* _Pnode)
    {
        return (StdRuntime.aho._Node**)_Pnode;
    }

    internal static unsafe StdRuntime.aho._Node** GetAhoNodeRightPtr(StdRuntime.aho._Node* _Pnode)
    {
        return (StdRuntime.aho._Node**)_Pnode + 2;
    }

    internal static unsafe StdRuntime.aho._Node** GetAdkHeadNode(StdRuntime.adk* a)
    {
        var _Myhead = *(StdRuntime.aho._Node**)((byte*)a + 24);
        return (StdRuntime.aho._Node**)_Myhead + 1;
    }

    internal static unsafe bool AreAdkIteratorsEqual(StdRuntime.adk.const_iterator* a, StdRuntime.adk.const_iterator* _Right)
    {
        if (a->msvcClient == 0 || a->msvcClient != _Right->msvcClient)
        {
            _invalid_parameter_noinfo();
        }

        return a->_Ptr == _Right->_Ptr;
    }

    /// <summary>
    /// Builds an iterator at b positioned on _Myfirst. The first int of b is zeroed, and
    /// _invalid_parameter_noinfo is invoked if _Myfirst lies beyond _Mylast. The container's first
    /// int is then copied into b and the element pointer into b's second pointer slot, and b is
    /// returned.
    /// </summary>
    internal static unsafe StdRuntime.adg* MakeAdgFromFront(StdRuntime.adp* a, StdRuntime.adg* b)
    {
        AtlInterop.yp* _Ptr = a->_Myfirst;
        *(int*)b = 0;
        if (! (_Ptr <= a->_Mylast))
        {
            _invalid_parameter_noinfo();
        }

        *(int*)b = *(int*)a;
        ((AtlInterop.yp**)b)[1] = _Ptr;
        return b;
    }

    /// <summary>
    /// Same as MakeAdgFromFront but positioned on _Mylast, which is one past the last record; the
    /// check requires _Myfirst &lt;= _Mylast.
    /// </summary>
    internal static unsafe StdRuntime.adg* MakeAdgFromBack(StdRuntime.adp* a, StdRuntime.adg* b)
    {
        AtlInterop.yp* _Ptr = a->_Mylast;
        *(int*)b = 0;
        if (! (a->_Myfirst <= _Ptr))
        {
            _invalid_parameter_noinfo();
        }

        *(int*)b = *(int*)a;
        ((AtlInterop.yp**)b)[1] = _Ptr;
        return b;
    }

    /// <summary>
    /// Sets up empty storage for _Capacity records. All three pointers are cleared first, so the
    /// struct is consistent even on the early return. A zero capacity returns false with no
    /// allocation.
    /// </summary>
    internal static unsafe bool ReserveAdpCapacity(StdRuntime.adp* a, uint _Capacity)
    {
        a->_Myfirst = null;
        a->_Mylast = null;
        a->_Myend = null;
        if (_Capacity == 0u)
        {
            return false;
        }

        // Capacities above 1073741823 reach gtv before gtx is called.
        if (1073741823u < _Capacity)
        {
            gtv();
        }

        // gtx supplies the block. _Mylast starts equal to _Myfirst because no records exist yet,
        // and _Myend marks the capacity; a capacity of 8 puts _Myend 8 records past _Myfirst.
        var _First = gtx((StdRuntime.ahf*)&a->_Alval, _Capacity);
        a->_Myfirst = _First;
        a->_Mylast = _First;
        a->_Myend = _First + _Capacity;
        return true;
    }

    /// <summary>
    /// Destroys the records in [_Myfirst, _Mylast) through DestroyYpRange, then frees the block.
    /// This order matters because the records live in that block. All pointers end null, so a
    /// second call finds _Myfirst null and frees nothing.
    /// </summary>
    internal static unsafe void ReleaseAdpStorage(StdRuntime.adp* a)
    {
        var _First = a->_Myfirst;
        // ReSharper disable once InvertIf
        if (_First != null)
        {
            DestroyYpRange(a, _First, a->_Mylast);
            delete(a->_Myfirst);
        }

        a->_Myfirst = null;
        a->_Mylast = null;
        a->_Myend = null;
    }

    /// <summary>
    /// ahp nodes keep the same link slots but put the flag byte checked by DestroyAhpTree at offset
    /// 21, and the B variant at 20, against 33 and 32 for sk and aho nodes.
    /// </summary>
    internal static unsafe sbyte* GetAhpNodeValuePtrA(StdRuntime.ahp._Node* _Pnode)
    {
        return (sbyte*)_Pnode + 21;
    }

    internal static unsafe StdRuntime.ahp._Node** GetAhpNodeLeftPtr(StdRuntime.ahp._Node* _Pnode)
    {
        return (StdRuntime.ahp._Node**)_Pnode;
    }

    internal static unsafe StdRuntime.ahp._Node** GetAhpNodeRightPtr(StdRuntime.ahp._Node* _Pnode)
    {
        return (StdRuntime.ahp._Node**)_Pnode + 2;
    }

    /// <summary>
    /// Same head-slot lookup as GetEmHeadNode, for adl containers.
    /// </summary>
    internal static unsafe StdRuntime.ahp._Node** GetAdlHeadNode(StdRuntime.adl* a)
    {
        var _Myhead = *(StdRuntime.ahp._Node**)((byte*)a + 24);
        return (StdRuntime.ahp._Node**)_Myhead + 1;
    }

    internal static unsafe bool AreAdlIteratorsEqual(StdRuntime.adl.const_iterator* a, StdRuntime.adl.const_iterator* _Right)
    {
        if (a->msvcClient == 0 || a->msvcClient != _Right->msvcClient)
        {
            _invalid_parameter_noinfo();
        }

        return a->_Ptr == _Right->_Ptr;
    }

    /// <summary>
    /// Calls jkg on each element of [_First, _Last) in order, and an empty range does nothing.
    /// DestroyAdoRange, DestroyYpRange, DestroyHvRange, DestroyAdvRange and DestroyAfoRange repeat
    /// this with their own calls.
    /// </summary>
    internal static unsafe void DestroyJeRange(StdRuntime.jc* a, AtlInterop.je* _First, AtlInterop.je* _Last)
    {
        var _Cand = _First;
        if (_First != _Last)
        {
            do
            {
                jkg((AtlInterop.pi *)_Cand);
                ++_Cand;
            }
            while (_Cand != _Last);
        }
    }

    /// <summary>
    /// Frees the element block at _Ptr with delete; the Release methods taking (a, _Ptr, count)
    /// below share this form.
    /// </summary>
    internal static unsafe void ReleaseRl(StdRuntime.rl* a, AtlInterop.je* _Ptr, uint __unnamed001)
    {
        delete(_Ptr);
    }

    /// <summary>
    /// Byte at offset 32 of an sk node, one before the flag byte tested by DestroySkTree.
    /// </summary>
    internal static unsafe sbyte* GetSkNodeValuePtrB(StdRuntime.sk._Node* _Pnode)
    {
        return (sbyte*)_Pnode + 32;
    }

    internal static unsafe StdRuntime.sk._Node** GetSkNodeParentPtr(StdRuntime.sk._Node* _Pnode)
    {
        return (StdRuntime.sk._Node**)_Pnode + 1;
    }

    internal static unsafe void ReleaseTn(StdRuntime.tn* a, StdRuntime.sk._Node* _Ptr, uint __unnamed001)
    {
        delete(_Ptr);
    }

    internal static unsafe sbyte* GetAhoNodeValuePtrB(StdRuntime.aho._Node* _Pnode)
    {
        return (sbyte*)_Pnode + 32;
    }

    internal static unsafe StdRuntime.aho._Node** GetAhoNodeParentPtr(StdRuntime.aho._Node* _Pnode)
    {
        return (StdRuntime.aho._Node**)_Pnode + 1;
    }

    internal static unsafe void ReleaseAhs(StdRuntime.ahs* a, StdRuntime.aho._Node* _Ptr, uint __unnamed001)
    {
        delete(_Ptr);
    }

    internal static unsafe void DestroyAdoRange(StdRuntime.adn* a, AtlInterop.ado* _First, AtlInterop.ado* _Last)
    {
        var _Cand = _First;
        if (_First != _Last)
        {
            do
            {
                jjo((AtlInterop.LinkSeqBase *)_Cand);
                ++_Cand;
            }
            while (_Cand != _Last);
        }
    }

    internal static unsafe void ReleaseAhd(StdRuntime.ahd* a, AtlInterop.ado* _Ptr, uint __unnamed001)
    {
        delete(_Ptr);
    }

    /// <summary>
    /// ReleaseAdpStorage uses this to tear down each record before the block holding them is freed.
    /// </summary>
    internal static unsafe void DestroyYpRange(StdRuntime.adp* a, AtlInterop.yp* _First, AtlInterop.yp* _Last)
    {
        var _Cand = _First;
        if (_First != _Last)
        {
            do
            {
                jjq((AtlInterop.mp *)_Cand);
                ++_Cand;
            }
            while (_Cand != _Last);
        }
    }

    internal static unsafe void ReleaseAhf(StdRuntime.ahf* a, AtlInterop.yp* _Ptr, uint __unnamed001)
    {
        delete(_Ptr);
    }

    internal static unsafe sbyte* GetAhpNodeValuePtrB(StdRuntime.ahp._Node* _Pnode)
    {
        return (sbyte*)_Pnode + 20;
    }

    internal static unsafe StdRuntime.ahp._Node** GetAhpNodeParentPtr(StdRuntime.ahp._Node* _Pnode)
    {
        return (StdRuntime.ahp._Node**)_Pnode + 1;
    }

    internal static unsafe void ReleaseAht(StdRuntime.aht* a, StdRuntime.ahp._Node* _Ptr, uint __unnamed001)
    {
        delete(_Ptr);
    }

    internal static unsafe void DestroyHvRange(StdRuntime.adt* a, AtlInterop.hv* _First, AtlInterop.hv* _Last)
    {
        var _Cand = _First;
        if (_First != _Last)
        {
            do
            {
                jjw((AtlInterop.no*)_Cand);
                ++_Cand;
            }
            while (_Cand != _Last);
        }
    }

    internal static unsafe void ReleaseAhi(StdRuntime.ahi* a, AtlInterop.hv* _Ptr, uint __unnamed001)
    {
        delete(_Ptr);
    }

    internal static unsafe void DestroyAdvRange(StdRuntime.adu* a, AtlInterop.adv* _First, AtlInterop.adv* _Last)
    {
        var _Cand = _First;
        if (_First != _Last)
        {
            do
            {
                jnq((AtlInterop.mv *)_Cand);
                ++_Cand;
            }
            while (_Cand != _Last);
        }
    }

    internal static unsafe void ReleaseAhk(StdRuntime.ahk* a, AtlInterop.adv* _Ptr, uint __unnamed001)
    {
        delete(_Ptr);
    }

    internal static unsafe void DestroyAfoRange(StdRuntime.aha* a, AtlInterop.afo* _First, AtlInterop.afo* _Last)
    {
        var _Cand = _First;
        if (_First != _Last)
        {
            do
            {
                jka((AtlInterop.nw *)_Cand);
                ++_Cand;
            }
            while (_Cand != _Last);
        }
    }

    internal static unsafe void ReleaseAhm(StdRuntime.ahm* a, AtlInterop.afo* _Ptr, uint __unnamed001)
    {
        delete(_Ptr);
    }

    /// <summary>
    /// Frees an sk subtree. The right subtree is handled by recursion and the left chain by the
    /// loop, so recursion depth grows only with right links along a path. A node whose byte at
    /// offset 33 is non-zero stops the walk, so passing such a node frees nothing.
    /// </summary>
    internal static unsafe void DestroySkTree(StdRuntime.em* a, StdRuntime.sk._Node* _Rootnode)
    {
        var sn = _Rootnode;
        if (*GetSkNodeValuePtrA(_Rootnode) == 0)
        {
            do
            {
                // Recurses right and reads the left link before this node is freed, since the link
                // lives inside the node released below.
                DestroySkTree(a, *GetSkNodeRightPtr(sn));
                sn = *GetSkNodeLeftPtr(sn);
                // The value at byte 12 goes through jkg before delete releases the node.
                var _ToBeDestroyed = &((StdRuntime.jh*)((byte*)_Rootnode + 12))->Unnamed;
                jkg((AtlInterop.pi *)_ToBeDestroyed);
                delete(_Rootnode);
                _Rootnode = sn;
            }
            while (*GetSkNodeValuePtrA(sn) == 0);
        }
    }

    /// <summary>
    /// Makes the same jkg call on the value at byte 12 that DestroySkTree makes, but leaves the
    /// node's memory in place.
    /// </summary>
    internal static unsafe void ReleaseTnNode(StdRuntime.tn* a, StdRuntime.sk._Node* _Ptr)
    {
        var _ToBeDestroyed = &((StdRuntime.jh*)((byte*)_Ptr + 12))->Unnamed;
        jkg((AtlInterop.pi *)_ToBeDestroyed);
    }

    /// <summary>
    /// Same walk as DestroySkTree, but aho nodes are only passed to delete, with no per-value call.
    /// </summary>
    internal static unsafe void DestroyAhoTree(StdRuntime.adk* a, StdRuntime.aho._Node* _Rootnode)
    {
        var sn = _Rootnode;
        if (*GetAhoNodeValuePtrA(_Rootnode) == 0)
        {
            do
            {
                DestroyAhoTree(a, *GetAhoNodeRightPtr(sn));
                sn = *GetAhoNodeLeftPtr(sn);
                delete(_Rootnode);
                _Rootnode = sn;
            }
            while (*GetAhoNodeValuePtrA(sn) == 0);
        }
    }

    /// <summary>
    /// Same walk as DestroySkTree over ahp nodes. It uses the offset-21 flag byte and passes the
    /// value at byte 12 to jjq before each delete.
    /// </summary>
    internal static unsafe void DestroyAhpTree(StdRuntime.adl* a, StdRuntime.ahp._Node* _Rootnode)
    {
        var sn = _Rootnode;
        if (*GetAhpNodeValuePtrA(_Rootnode) == 0)
        {
            do
            {
                DestroyAhpTree(a, *GetAhpNodeRightPtr(sn));
                sn = *GetAhpNodeLeftPtr(sn);
                var _ToBeDestroyed = &((StdRuntime.ads*)((byte*)_Rootnode + 12))->Unnamed;
                jjq((AtlInterop.mp *)_ToBeDestroyed);
                delete(_Rootnode);
                _Rootnode = sn;
            }
            while (*GetAhpNodeValuePtrA(sn) == 0);
        }
    }
}
