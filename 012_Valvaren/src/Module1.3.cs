/*
 * Low-level helpers for the sort, text-overlay and window-level tools work on raw memory through
 * fixed byte offsets into 32-bit layouts. Vectors keep their first, last and end-of-storage
 * pointers at offsets 0, 4 and 8. Tree teardown walks nodes until a flag byte at offset 13 is set.
 * The 24-byte std.vs string records keep length at 16 and capacity at 20. The managed methods
 * build histogram and brightness lists from a window-level data provider or a locked image,
 * compare preset lists, and read viewport state from object-array arguments. GCHandle accessors
 * link native records to managed objects, and the window-level controller uses the handle at
 * offset 444 to move its window to the presenter's pinned position.
 */
using System;
using Valvaren.Hrs.ImagePresentation.UIImpl;
using Valvaren.Hrs.ImagePresentation.Wrappers;
using System.Collections.Generic;
using Valvaren.Hrs;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.DomainObjects.IP;
using Valvaren.Hrs.PresentationModel;
using Valvaren.Hrs.UILogic;

internal partial class Module1
{
    /// <summary>
    /// Returns 1 only when all four 32-bit words of the rectangle (offsets 0, 4, 8 and 12) are
    /// zero, and 0 otherwise. The order of the checks does not change the result.
    /// </summary>
    internal static unsafe int tdo(CRect* rect)
    {
        int isEmpty;
        if (*(int*)rect == 0 && *(int*)((nint)rect + 8) == 0 && *(int*)((nint)rect + 4) == 0 && *(int*)((nint)rect + 12) == 0)
        {
            isEmpty = 1;
        }
        else
        {
            isEmpty = 0;
        }

        return isEmpty;
    }

    internal static void tea()
    {
        // Copies the interface identifier into the static field kaf so later code can read it from
        // there.
        kaf = IID_IValvaRenSortDlgController;
    }

    internal static unsafe char* tef()
    {
        return null;
    }

    /// <summary>
    /// Writes the same host pointer into both the word at offset 8 and the word at offset 12, so
    /// the two fields start out equal. thb and tpa use the same pattern for their records.
    /// </summary>
    internal static unsafe void teg(avo* self, void* ipHost)
    {
        *(int*)((nint)self + 8) = (int)ipHost;
        *(int*)((nint)self + 12) = (int)ipHost;
    }

    internal static unsafe void tei(avo* self)
    {
    }

    /// <summary>
    /// Chooses between three outcomes. A null pv forwards to tex with 0. A null ppv returns one
    /// fixed failure code without writing anything. Otherwise it clears *ppv first, so the caller
    /// never sees a stale pointer, and returns a second fixed failure code.
    /// </summary>
    internal static unsafe int tes(void* pv, _GUID* riid, void** ppv)
    {
        int result;
        if (pv == null)
        {
            result = tex(0, riid, ppv);
        }
        else if (ppv == null)
        {
            result = -2147467261;
        }
        else
        {
            *(int*)ppv = 0;
            result = -2147221232;
        }

        return result;
    }

    internal static unsafe void tev(avo* self)
    {
    }

    internal static unsafe void tgb(avs* self)
    {
        // Reinterprets the record as a CRenterixMessageSupport and hands it to pfg.
        pfg((CRenterixMessageSupport*)self);
    }

    internal static void tgg()
    {
        // Copies the interface identifier into the static field kdr.
        kdr = IID_IValvaRenSortPropertyPage;
    }

    internal static unsafe void tgy(std.avy* self)
    {
        pdj((std.vs*)self, true, 0u);
    }

    /// <summary>
    /// Releases the tree at offset 204 through thu, then clears three 12-byte vectors at offsets
    /// 212, 224 and 236. For each vector it destroys its 24-byte elements with til and then sets
    /// last back to first. The buffer is not freed, so the capacity word at offset 8 is kept.
    /// </summary>
    internal static unsafe void tgz(CValvaRenSortPropertyPage* page)
    {
        thu((std.awa*)((nint)page + 204));
        std.awc* third, second;
        std.awc* first = (std.awc*)((nint)page + 212);
        vjd((std._Container_base0*)first);
        // til only destroys the elements; the next line is what marks the vector empty by setting
        // last equal to first.
        til(first, (std.vs*)*(int*)first, (std.vs*)*(int*)((nint)first + 4));
        *(int*)((nint)first + 4) = *(int*)first;
        second = (std.awc*)((nint)page + 224);
        vjd((std._Container_base0*)second);
        til(second, (std.vs*)*(int*)second, (std.vs*)*(int*)((nint)second + 4));
        *(int*)((nint)second + 4) = *(int*)second;
        third = (std.awc*)((nint)page + 236);
        vjd((std._Container_base0*)third);
        til(third, (std.vs*)*(int*)third, (std.vs*)*(int*)((nint)third + 4));
        *(int*)((nint)third + 4) = *(int*)third;
    }

    internal static unsafe char* tha()
    {
        return null;
    }

    internal static unsafe void thb(avz* self, void* ipHost)
    {
        *(int*)((nint)self + 8) = (int)ipHost;
        *(int*)((nint)self + 12) = (int)ipHost;
    }

    internal static unsafe void thd(avz* self)
    {
    }

    /// <summary>
    /// Appends a copy of a 24-byte string record to the vector, with special handling for a value
    /// that lies inside the vector itself. Offset 0 holds first, 4 holds last and 8 holds the end
    /// of storage. The end pointer is advanced by 24 only after the new slot has been filled.
    /// </summary>
    internal static unsafe void thw(std.awc* vector, std.vs* _Val)
    {
        std.vs* outsideSlot, insideSlot;
        uint last = (uint)(*(int*)((nint)vector + 4));
        int isInside;
        // _Val is inside when first <= _Val < last. For example, with first at 1000 and last at
        // 1072, a _Val at 1048 is inside and a _Val at 1072 is not.
        if (!((nuint)(nint)_Val >= last) && !((uint)(*(int*)vector) > (nuint)(nint)_Val))
        {
            isInside = 1;
        }
        else
        {
            isInside = 0;
        }

        std.vs* outsideCopy;
        if (isInside != 0)
        {
            // Stores the element index rather than the raw pointer, because tim may run before the
            // copy. Continuing the example, (1048 - 1000) / 24 gives index 2.
            nint index = ((nint)_Val - *(int*)vector) / 24;
            if ((int)last == *(int*)((nint)vector + 8))
            {
                // When the vector is full (last equals the end-of-storage word), tim is called
                // with 1 before the slot at last is written.
                tim(vector, 1u);
            }

            std.vs* insideCopy;
            // Rebuilds the source address from the first pointer read after tim, so index 2 again
            // means first + 48 even if the buffer has changed.
            std.vs* source = (std.vs*)(index * 24 + *(int*)vector);
            insideSlot = (std.vs*)*(int*)((nint)vector + 4);
            insideCopy = insideSlot;
            bool constructed = false;
            try
            {
                // The slot is set up as an empty string (length and capacity zero, then pdj)
                // before tkl moves the source contents into it.
                if (insideSlot != null)
                {
                    *(int*)((nint)insideSlot + 16) = 0;
                    *(int*)((nint)insideSlot + 20) = 0;
                    pdj(insideSlot, false, 0u);
                    tkl(insideSlot, source);
                }

                constructed = true;
            }
            finally
            {
                // The finally block only calls delete on the slot pair when construction did not
                // complete. The end pointer is not advanced in that case.
                if (!constructed)
                {
                    delete((void*)insideCopy, (void*)insideSlot);
                }
            }

            *(int*)((nint)vector + 4) = *(int*)((nint)vector + 4) + 24;
        }
        else
        {
            // An outside value has no aliasing concern, so the same capacity check runs and the
            // string is taken directly from _Val.
            if ((int)last == *(int*)((nint)vector + 8))
            {
                tim(vector, 1u);
            }

            outsideSlot = (std.vs*)*(int*)((nint)vector + 4);
            outsideCopy = outsideSlot;
            bool constructed = false;
            try
            {
                if (outsideSlot != null)
                {
                    *(int*)((nint)outsideSlot + 16) = 0;
                    *(int*)((nint)outsideSlot + 20) = 0;
                    pdj(outsideSlot, false, 0u);
                    tkl(outsideSlot, _Val);
                }

                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    delete((void*)outsideCopy, (void*)outsideSlot);
                }
            }

            *(int*)((nint)vector + 4) = *(int*)((nint)vector + 4) + 24;
        }
    }

    /// <summary>
    /// Forwards to tin, which destroys the elements and releases the buffer.
    /// </summary>
    internal static unsafe void thx(std.awc* vector)
    {
        tin(vector);
    }

    /// <summary>
    /// Follows the same three-way pattern as tes, except that the null-pv case forwards to tiq.
    /// </summary>
    internal static unsafe int thy(void* pv, _GUID* riid, void** ppv)
    {
        int result;
        if (pv == null)
        {
            result = tiq(0, riid, ppv);
        }
        else if (ppv == null)
        {
            result = -2147467261;
        }
        else
        {
            *(int*)ppv = 0;
            result = -2147221232;
        }

        return result;
    }

    /// <summary>
    /// Appends a 4-byte pointer element to a std.amx vector, using the same first/last/end layout
    /// and the same aliasing check as thw.
    /// </summary>
    internal static unsafe void vqu(std.amx* vector, char** _Val)
    {
        char** outsideSlot, insideSlot;
        uint last = (uint)(*(int*)((nint)vector + 4));
        int isInside;
        if (!((nuint)(nint)_Val >= last) && !((uint)(*(int*)vector) > (nuint)(nint)_Val))
        {
            isInside = 1;
        }
        else
        {
            isInside = 0;
        }

        char** outsideCopy;
        if (isInside != 0)
        {
            // Converts the byte distance to an element index by shifting right 2, since each
            // element is 4 bytes. For example, 12 bytes past first is index 3. The index is
            // recomputed against first after rat.
            nint index = (nint)_Val - *(int*)vector >> 2;
            if ((int)last == *(int*)((nint)vector + 8))
            {
                // When the vector is full, rat is called with 1 before the write, just as tim is
                // in thw.
                rat(vector, 1u);
            }

            char** insideCopy;
            char** source = (char**)(index * 4 + *(int*)vector);
            insideSlot = (char**)*(int*)((nint)vector + 4);
            insideCopy = insideSlot;
            bool constructed = false;
            try
            {
                // The element is a plain pointer, so a single word copy fills the slot. Ownership
                // of the pointed-to text is not transferred.
                if (insideSlot != null)
                {
                    *(int*)insideSlot = *(int*)source;
                }

                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    delete((void*)insideCopy, (void*)insideSlot);
                }
            }

            *(int*)((nint)vector + 4) = *(int*)((nint)vector + 4) + 4;
        }
        else
        {
            if ((int)last == *(int*)((nint)vector + 8))
            {
                rat(vector, 1u);
            }

            outsideSlot = (char**)*(int*)((nint)vector + 4);
            outsideCopy = outsideSlot;
            bool constructed = false;
            try
            {
                if (outsideSlot != null)
                {
                    *(int*)outsideSlot = *(int*)_Val;
                }

                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    delete((void*)outsideCopy, (void*)outsideSlot);
                }
            }

            *(int*)((nint)vector + 4) = *(int*)((nint)vector + 4) + 4;
        }
    }

    /// <summary>
    /// Forwards to tip, which releases the pointer stored at offset 4.
    /// </summary>
    internal static unsafe void thz(util.awd* self)
    {
        tip(self);
    }

    /// <summary>
    /// Frees the memory whose address is stored in the first word of the record. The word itself is
    /// left unchanged.
    /// </summary>
    internal static unsafe void tie(std.awe* self)
    {
        delete((void*)*(int*)self);
    }

    internal static unsafe void tif(avz* self)
    {
    }

    /// <summary>
    /// Tears down a subtree rooted at _Rootnode and stops at any node whose byte at offset 13 is
    /// nonzero. For each node it recurses on the link at offset 8 and loops on the link at offset
    /// 0. This means recursion only happens along the offset-8 links, while the offset-0 chain is
    /// handled iteratively.
    /// </summary>
    internal static unsafe void tih(std.awa* tree, std.awh* _Rootnode)
    {
        std.awh* node = _Rootnode;
        if (*(sbyte*)((nint)_Rootnode + 13) == 0)
        {
            do
            {
                tih(tree, (std.awh*)*(int*)((nint)node + 8));
                node = (std.awh*)*(int*)node;
                // Destroys the value stored at offset 16 through tjw before the node memory is
                // freed. The offset-0 link was read beforehand, because the node is no longer
                // usable after delete.
                tjw((std.awk*)((nint)_Rootnode + 16));
                delete((void*)_Rootnode);
                _Rootnode = node;
            }
            while (*(sbyte*)((nint)node + 13) == 0);
        }
    }

    /// <summary>
    /// Calls pdj on each 24-byte element in the half-open range [_First, _Last). An empty range
    /// (_First equal to _Last) does nothing. The buffer itself is not released here.
    /// </summary>
    internal static unsafe void til(std.awc* vector, std.vs* _First, std.vs* _Last)
    {
        std.vs* current = _First;
        if ((nint)_First != (nint)_Last)
        {
            do
            {
                pdj(current, true, 0u);
                current = (std.vs*)((nint)current + 24);
            }
            while ((nint)current != (nint)_Last);
        }
    }

    /// <summary>
    /// Destroys all elements, frees the buffer and zeros first, last and end. A vector whose first
    /// word is already 0 is skipped, so calling tin twice is harmless.
    /// </summary>
    internal static unsafe void tin(std.awc* vector)
    {
        if (*(int*)vector != 0)
        {
            vjd((std._Container_base0*)vector);
            til(vector, (std.vs*)*(int*)vector, (std.vs*)*(int*)((nint)vector + 4));
            delete((void*)*(int*)vector);
            *(int*)vector = 0;
            *(int*)((nint)vector + 4) = 0;
            *(int*)((nint)vector + 8) = 0;
        }
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool tio(std.avr* left, std.avr* _Right)
    {
        // Treats the two iterators as equal when their first words (the element pointers they
        // hold) are equal.
        return *(int*)left == *(int*)_Right;
    }

    /// <summary>
    /// Releases the pointer at offset 4 through vin and then zeros it, so a later call finds 0 and
    /// does nothing.
    /// </summary>
    internal static unsafe void tip(util.awd* self)
    {
        uint pointer = (uint)(*(int*)((nint)self + 4));
        if (pointer != 0u)
        {
            vin(pointer);
            *(int*)((nint)self + 4) = 0;
        }
    }

    /// <summary>
    /// Zeros the two words before storing the head node returned by tjg, so the record is in a
    /// known state while tjg runs. The comparer and allocator arguments are not used.
    /// </summary>
    internal static unsafe std.awe* tis(std.awe* self, CWStrCmp* comparer, std.awg* _Al)
    {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)self = (int)tjg((std.awi*)self);
        return self;
    }

    /// <summary>
    /// Frees only the node memory. Unlike tjr, it does not destroy the value stored at offset 16.
    /// </summary>
    internal static unsafe void tit(std.awi* self, std.awh* _Pnode)
    {
        delete((void*)_Pnode);
    }

    /// <summary>
    /// Builds an iterator by storing the node pointer in its first word. The list argument is
    /// ignored.
    /// </summary>
    internal static unsafe std.awn* tjf(std.awn* self, std.awh* _Pnode, std.awj* _Plist)
    {
        *(int*)self = (int)_Pnode;
        return self;
    }

    internal static unsafe std.awh* tjk(uint _Count, std.awh* hint)
    {
        void* memory = null;
        if (_Count != 0u)
        {
            if (48806446u < _Count)
            {
                viz();
                return null;
            }

            memory = @new(_Count * 88u);
            if (memory == null)
            {
                viz();
                return null;
            }
        }

        return (std.awh*)memory;
    }

    /// <summary>
    /// Destroys the node's value at offset 16 and then frees the node.
    /// </summary>
    internal static unsafe void tjr(std.awa* tree, std.awh* _Newnode)
    {
        tjw((std.awk*)((nint)_Newnode + 16));
        delete((void*)_Newnode);
    }

    /// <summary>
    /// Moves the contents of _Right into target. When _Right's capacity is below 8, the characters
    /// are stored inline, so memmove copies length + 1 UTF-16 units (2 bytes each, including the
    /// terminator). For example, a length of 5 copies 12 bytes.
    /// </summary>
    internal static unsafe void tkl(std.vs* target, std.vs* _Right)
    {
        if ((uint)(*(int*)((nint)_Right + 20)) < 8u)
        {
            uint count = (uint)(*(int*)((nint)_Right + 16) + 1);
            if (count != 0u)
            {
                memmove((void*)target, (void*)_Right, count << 1);
            }
        }
        else
        {
            // When the capacity is 8 or more, offset 0 holds a heap pointer. The pointer is taken
            // over and _Right's pointer word is zeroed, so only target owns the buffer.
            char** buffer = (char**)target;
            bool moved = false;
            try
            {
                if (target != null)
                {
                    *(int*)target = *(int*)_Right;
                }

                moved = true;
            }
            finally
            {
                if (!moved)
                {
                    delete((void*)buffer, (void*)target);
                }
            }

            *(int*)_Right = 0;
        }

        *(int*)((nint)target + 16) = *(int*)((nint)_Right + 16);
        *(int*)((nint)target + 20) = *(int*)((nint)_Right + 20);
        // After the length and capacity have been copied, _Right is passed to pdj with false,
        // leaving it as the moved-from source.
        pdj(_Right, false, 0u);
    }

    internal static unsafe void tko(CValvaRenSortTool* tool)
    {
        // Forwards the member at offset 96 of the tool to oox.
        oox((std.ve*)((nint)tool + 96));
    }

    internal static unsafe int tku(CValvaRenSortTool* tool)
    {
        return 0;
    }

    internal static unsafe int tkv(CValvaRenSortTool* tool)
    {
        return 0;
    }

    /// <summary>
    /// Uses the same setup as tis: zero two words, then store the head node returned by tls. The
    /// comparer and allocator are ignored.
    /// </summary>
    internal static unsafe std.vg* tlr(std.vg* self, std.awt* comparer, std.awl* _Al)
    {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)self = (int)tls((std.vk*)self);
        return self;
    }

    /// <summary>
    /// Returns true only when _Left orders strictly before _Right, by running the five-argument tlw
    /// over _Left's full length against _Right's text.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool tlu(std.vs* _Left, std.vs* _Right)
    {
        char* text;
        uint length = (uint)(*(int*)((nint)_Right + 16));
        // A capacity of 8 or more means the characters are behind the pointer at offset 0. A
        // smaller capacity means they are stored inline at offset 0.
        if (8u <= (uint)(*(int*)((nint)_Right + 20)))
        {
            text = (char*)*(int*)_Right;
        }
        else
        {
            text = (char*)_Right;
        }

        return tlw(_Left, 0u, (uint)(*(int*)((nint)_Left + 16)), text, length) < 0;
    }

    /// <summary>
    /// Allocates _Count records of 40 bytes each. 107374182 is the largest count whose product
    /// stays within 32 bits, since 107374182 * 40 = 4294967280. A count of 0 returns null, and an
    /// oversized count or a failed allocation calls viz and returns null.
    /// </summary>
    internal static unsafe std.vn* tlv(uint _Count, std.vn* hint)
    {
        void* memory = null;
        if (_Count != 0u)
        {
            if (107374182u < _Count)
            {
                viz();
                return null;
            }

            memory = @new(_Count * 40u);
            if (memory == null)
            {
                viz();
                return null;
            }
        }

        return (std.vn*)memory;
    }

    /// <summary>
    /// Three-way comparison of self against _Right. It selects _Right's text by the same capacity
    /// rule as tlu and returns the sign result of the five-argument tlw unchanged.
    /// </summary>
    internal static unsafe int tlw(std.vs* self, std.vs* _Right)
    {
        char* text;
        uint length = (uint)(*(int*)((nint)_Right + 16));
        if (8u <= (uint)(*(int*)((nint)_Right + 20)))
        {
            text = (char*)*(int*)_Right;
        }
        else
        {
            text = (char*)_Right;
        }

        return tlw(self, 0u, (uint)(*(int*)((nint)self + 16)), text, length);
    }

    /// <summary>
    /// Constructs a string at _Ptr that starts empty (length and capacity zero, then pdj) and is
    /// then filled from source through prb, with start 0 and count uint.MaxValue. A null _Ptr skips
    /// construction.
    /// </summary>
    internal static unsafe void tmb(std.vr* allocator, std.vs* _Ptr, std.vs* source)
    {
        std.vs* target = _Ptr;
        bool constructed = false;
        try
        {
            if (_Ptr != null)
            {
                *(int*)((nint)_Ptr + 16) = 0;
                *(int*)((nint)_Ptr + 20) = 0;
                pdj(_Ptr, false, 0u);
                prb(_Ptr, source, 0u, uint.MaxValue);
            }

            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)target, (void*)_Ptr);
            }
        }
    }

    /// <summary>
    /// Compares _Count UTF-16 units as unsigned values and returns -1 or 1 at the first difference.
    /// It returns 0 when all units match or _Count is 0. For example, comparing "ab" with "ac" for
    /// 2 units stops at the second unit, where 'b' is less than 'c', and returns -1.
    /// </summary>
    internal static unsafe int tmc(char* _First1, char* _First2, uint _Count)
    {
        char* left, right;
        uint remaining;
        int result = 0;
        if (_Count != 0u)
        {
            remaining = _Count;
            right = _First2;
            left = _First1;
            while (0u < remaining)
            {
                if (*(ushort*)left != *(ushort*)right)
                {
                    int order = -1;
                    // The order starts at -1 and is flipped to 1 when the left unit is the larger.
                    // Equal units never reach this point, so >= behaves like >.
                    if ((uint)(*(ushort*)left) >= (uint)(*(ushort*)right))
                    {
                        order = -order;
                    }

                    result = order;
                    break;
                }

                left = (char*)((nint)left + 2);
                right = (char*)((nint)right + 2);
                remaining = remaining - 1u;
            }
        }

        return result;
    }

    /// <summary>
    /// Passes the record on to tqf as an ATL.py.
    /// </summary>
    internal static unsafe void tmi(awz* self)
    {
        tqf((ATL.py*)self);
    }

    internal static unsafe int tmo(CValvaRenTextOverlaysTool* tool)
    {
        return 0;
    }

    internal static unsafe int tmq(CValvaRenTextOverlaysTool* tool, uint inCount, _SRenterixPBNotification* ipNotification, IUnknown* ipTrigger)
    {
        return 0;
    }

    internal static unsafe int tmv(CValvaRenTextOverlaysTool* tool)
    {
        return 0;
    }

    internal static unsafe int tmw(CValvaRenTextOverlaysTool* tool)
    {
        return 0;
    }

    internal static unsafe int tmz(CValvaRenTextOverlaysTool* tool, IUnknown* ipInterfaceCommand, SValvaRenMenuInfo** ppstToolMenuInfo)
    {
        return 0;
    }

    /// <summary>
    /// Tears down the window resources in a fixed order. It calls pff on the member at 48 with 0,
    /// passes the handle word at 40 to oeh on the member at 44, and runs orp on the member at 52.
    /// Finally it destroys the cursor whose handle is stored at 60.
    /// </summary>
    internal static unsafe void tou(pz* self)
    {
        pff((ATL.ry*)((nint)self + 48), 0);
        pz* window = (pz*)((nint)self + 40);
        oeh((ATL.jk*)((nint)self + 44), *(int*)window);
        orp((ATL.mx*)((nint)self + 52), (ATL.vx*)window);
        DestroyCursor(*(int*)((nint)self + 60));
    }

    internal static unsafe void tow(qa* self)
    {
    }

    internal static unsafe void tpa(qb* self, void* ipHost)
    {
        *(int*)((nint)self + 8) = (int)ipHost;
        *(int*)((nint)self + 12) = (int)ipHost;
    }

    /// <summary>
    /// Passes the sink on to tpq as a qa record.
    /// </summary>
    internal static unsafe void tpo(CValvaRenTextOverlaysTool.CRootSink* sink)
    {
        tpq((qa*)sink);
    }

    /// <summary>
    /// Frees the block whose address is held in the first word.
    /// </summary>
    internal static unsafe void tpp(std.axf* self)
    {
        delete((void*)*(int*)self);
    }

    internal static unsafe void tpr(qb* self)
    {
    }

    /// <summary>
    /// Follows the same teardown pattern as tih, for nodes whose value at offset 16 is a string
    /// record. That value is destroyed with pdj(…, true, 0) before the node is freed.
    /// </summary>
    internal static unsafe void tpt(std.axc* tree, std.axi* _Rootnode)
    {
        std.axi* node = _Rootnode;
        if (*(sbyte*)((nint)_Rootnode + 13) == 0)
        {
            do
            {
                tpt(tree, (std.axi*)*(int*)((nint)node + 8));
                node = (std.axi*)*(int*)node;
                std.axe* value = (std.axe*)((nint)_Rootnode + 16);
                pdj((std.vs*)value, true, 0u);
                delete((void*)_Rootnode);
                _Rootnode = node;
            }
            while (*(sbyte*)((nint)node + 13) == 0);
        }
    }

    /// <summary>
    /// Stores the node pointer as the iterator's only word. The list argument is not used.
    /// </summary>
    internal static unsafe std.axl* tpz(std.axl* self, std.axi* _Pnode, std.axk* _Plist)
    {
        *(int*)self = (int)_Pnode;
        return self;
    }

    /// <summary>
    /// Zeros both words and then stores the head node created by tqd.
    /// </summary>
    internal static unsafe std.axj* tqc(std.axj* self, std.axh* allocator)
    {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)self = (int)tqd(self);
        return self;
    }

    /// <summary>
    /// Allocates _Count nodes of 44 bytes each. 97612893 is the largest count that keeps the
    /// product within 32 bits (97612893 * 44 = 4294967292). A count of 0 returns null, and an
    /// oversized count or a failed allocation calls viz and returns null.
    /// </summary>
    internal static unsafe std.axi* tqg(uint _Count, std.axi* hint)
    {
        void* memory = null;
        if (_Count != 0u)
        {
            if (97612893u < _Count)
            {
                viz();
                return null;
            }

            memory = @new(_Count * 44u);
            if (memory == null)
            {
                viz();
                return null;
            }
        }

        return (std.axi*)memory;
    }

    /// <summary>
    /// Destroys the string value at offset 16 and then frees the node.
    /// </summary>
    internal static unsafe void tqj(std.axc* tree, std.axi* _Newnode)
    {
        std.axe* value = (std.axe*)((nint)_Newnode + 16);
        pdj((std.vs*)value, true, 0u);
        delete((void*)_Newnode);
    }

    internal static void trf()
    {
        // Copies the interface identifier into the static field kse.
        kse = IID_IValvaRenWindowLevelDialogController;
    }

    /// <summary>
    /// Treats ipUnknownObject as the controller. It calls tse with the changed item and value, and
    /// then tsf with the full value set, in that order. It returns 1 on every call.
    /// </summary>
    internal static unsafe int WindowLevelCallback(tagEToolWndLevelDlgItem ieChangedDlgItem, uint inItemValue, tagSToolWndLevelValues isValues, void* ipUnknownObject)
    {
        tse((CValvaRenWindowLevelDialogController*)ipUnknownObject, ieChangedDlgItem, inItemValue);
        tsf((CValvaRenWindowLevelDialogController*)ipUnknownObject, ieChangedDlgItem, isValues, inItemValue);
        return 1;
    }

    /// <summary>
    /// The host object is located 12 bytes into ipUnknownObject. A null object passes 0 to ttt
    /// instead of computing an address from null.
    /// </summary>
    internal static unsafe void WLToolHostWindowCallback(uint uMsg, uint wParam, int lParam, void* ipUnknownObject)
    {
        nint host;
        if (ipUnknownObject != null)
        {
            host = (nint)ipUnknownObject + 12;
        }
        else
        {
            host = 0;
        }

        ttt((lz*)host, uMsg, wParam, lParam);
    }

    /// <summary>
    /// Acts only when the dialog is being hidden. If the presenter reached through the GCHandle at
    /// offset 444 reports itself pinned, the window whose handle is at offset 52 is moved to the
    /// presenter's position.
    /// </summary>
    internal static unsafe void trl(CValvaRenWindowLevelDialogController* controller, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool isVisible)
    {
        if (!isVisible)
        {
            CValvaRenWindowLevelDialogController* presenterHandle = (CValvaRenWindowLevelDialogController*)((nint)controller + 444);
            if (ttz((rd*)presenterHandle).IsPinned)
            {
                System.Windows.Point position = ttz((rd*)presenterHandle).Position;
                // Zero width and height are passed, and each coordinate is truncated toward zero
                // by the int cast. For example, 10.7 becomes 10.
                SetWindowPos(*(int*)((nint)controller + 52), -1, (int)position.X, (int)position.Y, 0, 0, 16401u);
            }
        }
    }

    /// <summary>
    /// Applies the same pinned-position move as trl, but without any visibility check.
    /// </summary>
    internal static unsafe void trm(CValvaRenWindowLevelDialogController* controller)
    {
        CValvaRenWindowLevelDialogController* presenterHandle = (CValvaRenWindowLevelDialogController*)((nint)controller + 444);
        if (ttz((rd*)presenterHandle).IsPinned)
        {
            System.Windows.Point position = ttz((rd*)presenterHandle).Position;
            SetWindowPos(*(int*)((nint)controller + 52), -1, (int)position.X, (int)position.Y, 0, 0, 16401u);
        }
    }

    /// <summary>
    /// Returns true only when both lists are non-null, have the same count and have pairwise-equal
    /// presets in the same order. Two null lists compare as false, and two empty lists compare as
    /// true.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool PresetsEqual(System.Collections.Generic.List<UIPreset> presets1, System.Collections.Generic.List<UIPreset> presets2)
    {
        if (presets1 != null && presets2 != null)
        {
            if (presets1.Count != presets2.Count)
            {
                return false;
            }

            int index = 0;
            if (0 < presets1.Count)
            {
                do
                {
                    if (!presets1[index].Equals(presets2[index]))
                    {
                        return false;
                    }

                    index = index + 1;
                }
                while (index < presets1.Count);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Builds a histogram as doubles. When the provider has a loaded volume, it asks the provider
    /// to compute it. Otherwise it reads the data distribution from the volume's reference image,
    /// and returns null if there is no image or the image data cannot be locked.
    /// </summary>
    internal static System.Collections.Generic.IList<double> ttf(int nbrValues, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool used, Valvaren.Hrs.DomainObjects.IVolume3d volume, Valvaren.Hrs.IWindowLevelDataProvider wlProvider)
    {
        IImageData imageData = null;
        int index;
        uint[] histogram;
        Pair<double> range;
        System.Collections.Generic.IList<double> result;
        IDisposable disposable;
        RescaleSlopeIntercept slopeIntercept;
        Valvaren.Hrs.DomainObjects.IImage image;
        if (wlProvider.IsVolumeLoaded())
        {
            int usedCount, offset;
            Pair<int> lowerRange;
            Pair<int> upperRange = wlProvider.UsedRange;
            lowerRange = wlProvider.UsedRange;
            // usedCount is the number of integer values in UsedRange, inclusive. For example, a
            // range of (-1024, 3071) gives 3071 + 1 + 1024 = 4096.
            offset = 1 - lowerRange.First;
            usedCount = upperRange.Second + offset;
            // When used is false, the requested bin count is clamped to that size. Asking for 5000
            // bins on a 4096-value range computes 4096 bins.
            if (!used)
            {
                int limitedCount;
                if (usedCount >= nbrValues)
                {
                    limitedCount = nbrValues;
                }
                else
                {
                    limitedCount = usedCount;
                }

                nbrValues = limitedCount;
            }

            histogram = wlProvider.ComputeVolumeHistogram(nbrValues, used);
            result = new System.Collections.Generic.List<double>(histogram.Length);
            index = 0;
            if (0 < histogram.Length)
            {
                do
                {
                    result.Add((double)histogram[index]);
                    index = index + 1;
                }
                while (index < histogram.Length);
            }
        }
        else
        {
            image = volume.RefImage;
            if (image == null)
            {
                return null;
            }

            imageData = null;
            if (!image.TryGetImageDataAndLock(out imageData))
            {
                return null;
            }

            range = default(Pair<double>);
            // When used is true, the used range is converted to Hounsfield units with the image's
            // slope and intercept before the distribution is requested. Otherwise the values range
            // is used without conversion.
            if (used)
            {
                range = imageData.UsedValuesRange;
                slopeIntercept = imageData.SlopeIntercept;
                range.First = slopeIntercept.ConvertToHounsfield(range.First);
                range.Second = slopeIntercept.ConvertToHounsfield(range.Second);
            }
            else
            {
                range = imageData.ValuesRange;
            }

            result = imageData.GetDataDistribution(range, nbrValues);
            // The locked data is disposed only if it implements IDisposable.
            disposable = imageData as IDisposable;
            if (disposable != null)
            {
                disposable.Dispose();
            }
        }

        return result;
    }

    /// <summary>
    /// Builds a list of brightness values from the LUT for a range of stored values. It also needs
    /// the full range (maxRange) as the zero point of the table index. Both ranges come from the
    /// provider when a volume is loaded, and from the locked reference image otherwise. A missing
    /// image or a failed lock returns null.
    /// </summary>
    internal static List<uint> tth(Lut lut, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool used, IVolume3d volume, IWindowLevelDataProvider wlProvider)
    {
        IImageData imageData = null;
        uint index;
        List<uint> result;
        uint count;
        IDisposable disposable;
        RescaleSlopeIntercept slopeIntercept;
        IImage image;
        Pair<double> range;
        range = default(Pair<double>);
        System.Collections.ObjectModel.ReadOnlyCollection<byte> brightnessTable;
        int offset;
        double upper, lower;
        Pair<double> maxRange;
        maxRange = default(Pair<double>);
        if (wlProvider.IsVolumeLoaded())
        {
            Pair<int> wholeUpper, wholeLower, usedUpper, usedLower;
            // When used is true, the range is taken from WholeRange; otherwise it is taken from
            // UsedRange.
            if (used)
            {
                Pair<int> rangeUpper;
                Pair<int> rangeLower = wlProvider.WholeRange;
                range.First = (double)rangeLower.First;
                rangeUpper = wlProvider.WholeRange;
                range.Second = (double)rangeUpper.Second;
            }
            else
            {
                usedLower = wlProvider.UsedRange;
                range.First = (double)usedLower.First;
                usedUpper = wlProvider.UsedRange;
                range.Second = (double)usedUpper.Second;
            }

            wholeLower = wlProvider.WholeRange;
            maxRange.First = (double)wholeLower.First;
            wholeUpper = wlProvider.WholeRange;
            maxRange.Second = (double)wholeUpper.Second;
        }
        else
        {
            image = volume.RefImage;
            if (image == null)
            {
                return null;
            }

            imageData = null;
            if (!image.TryGetImageDataAndLock(out imageData))
            {
                return null;
            }

            // In the image path, used selects the used-values range as is, while the full values
            // range is converted to stored values with the slope and intercept.
            if (used)
            {
                range = imageData.UsedValuesRange;
            }
            else
            {
                range = imageData.ValuesRange;
                slopeIntercept = imageData.SlopeIntercept;
                range.First = slopeIntercept.ConvertToStored(range.First);
                range.Second = slopeIntercept.ConvertToStored(range.Second);
            }

            maxRange = imageData.MaxValuesRange;
            disposable = imageData as IDisposable;
            if (disposable != null)
            {
                disposable.Dispose();
            }
        }

        // The range is shrunk by one at each end. The count is the distance between the new ends,
        // and the offset places the first entry within the brightness table. For example, a range
        // of (0, 255) with maxRange (-1024, 3071) becomes (1, 254), giving count 253 and table
        // entries 1025 to 1277.
        lower = range.First + 1d;
        range.First = lower;
        upper = range.Second - 1d;
        range.Second = upper;
        count = (uint)(range.Second - range.First);
        offset = (int)(range.First - maxRange.First);
        brightnessTable = lut.GetBrightnessTable(volume);
        result = new List<uint>();
        index = 0u;
        if (0u < count)
        {
            do
            {
                result.Add((uint)brightnessTable[(int)index + offset]);
                index = index + 1u;
            }
            while (index < count);
        }

        return result;
    }

    /// <summary>
    /// Returns a two-element array holding the image modality code of the viewport's sequence and
    /// the volume's rescale type as a string. It returns null when the viewport has no volume. The
    /// modality is read before that check, so the sequence state must already be set.
    /// </summary>
    internal static object tsh(object[] args)
    {
        object[] result;
        Valvaren.Hrs.DomainObjects.IVolume3d volume;
        IContextViewport viewport = (IContextViewport)args[0];
        string rescaleType;
        string modality = ((IReadOnlyState<ISequence>)(viewport as IContextSequence).Sequence).Value.ImageModality.Code;
        volume = ((IReadOnlyState<IVolume3d>)(viewport as IContextCommon).Volume3d).Value;
        if (volume == null)
        {
            return null;
        }

        rescaleType = DataHelpers.RescaleTypeString(volume.RescaleType);
        result = new object[2];
        result[0] = modality;
        result[1] = rescaleType;
        return result;
    }

    /// <summary>
    /// Returns the current LUT value from the viewport passed in args[0].
    /// </summary>
    internal static object ttk(object[] args)
    {
        return ((IReadOnlyState<Lut>)((IContextViewport)args[0] as IContextIp).Lut).Value;
    }

    /// <summary>
    /// Appends a BSTR wrapper to the vector, using the same first/last/end layout and aliasing
    /// check as vqu. tuz is called with 1 when the vector is full.
    /// </summary>
    internal static unsafe void ttr(std.axu* vector, ATL.CComBSTR* _Val)
    {
        ATL.CComBSTR* outsideSlot, insideSlot;
        uint last = (uint)(*(int*)((nint)vector + 4));
        ATL.CComBSTR* source;
        int isInside;
        if (!((nuint)(nint)_Val >= last) && !((uint)(*(int*)vector) > (nuint)(nint)_Val))
        {
            isInside = 1;
        }
        else
        {
            isInside = 0;
        }

        ATL.CComBSTR* outsideCopy;
        if (isInside != 0)
        {
            nint index = (nint)_Val - *(int*)vector >> 2;
            if ((int)last == *(int*)((nint)vector + 8))
            {
                tuz(vector, 1u);
            }

            source = (ATL.CComBSTR*)(index * 4 + *(int*)vector);
            insideSlot = (ATL.CComBSTR*)*(int*)((nint)vector + 4);
            ATL.CComBSTR* insideCopy = insideSlot;
            bool constructed = false;
            try
            {
                // The BSTR word is moved, not copied. The source word is zeroed so that only the
                // new slot owns the string and it is freed once.
                if (insideSlot != null)
                {
                    *(int*)insideSlot = *(int*)source;
                    *(int*)source = 0;
                }

                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    delete((void*)insideCopy, (void*)insideSlot);
                }
            }

            *(int*)((nint)vector + 4) = *(int*)((nint)vector + 4) + 4;
        }
        else
        {
            if ((int)last == *(int*)((nint)vector + 8))
            {
                tuz(vector, 1u);
            }

            outsideSlot = (ATL.CComBSTR*)*(int*)((nint)vector + 4);
            outsideCopy = outsideSlot;
            bool constructed = false;
            try
            {
                if (outsideSlot != null)
                {
                    *(int*)outsideSlot = *(int*)_Val;
                    *(int*)_Val = 0;
                }

                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    delete((void*)outsideCopy, (void*)outsideSlot);
                }
            }

            *(int*)((nint)vector + 4) = *(int*)((nint)vector + 4) + 4;
        }
    }

    /// <summary>
    /// Fills the iterator with the vector's first pointer, which is the begin position.
    /// </summary>
    internal static unsafe std.axv* tts(std.axu* vector, std.axv* iterator)
    {
        *(int*)iterator = *(int*)vector;
        return iterator;
    }

    /// <summary>
    /// Replaces the target of the GCHandle whose IntPtr is stored in the record's first word, and
    /// returns self. That word must hold an allocated handle, because converting IntPtr.Zero to a
    /// GCHandle throws.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe rc* ttv(rc* self, List<UIPreset> t)
    {
        nint handlePointer = new System.IntPtr(*(int*)self);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
        handle.Target = (object)t;
        return self;
    }

    /// <summary>
    /// Reads the list back through the GCHandle in the first word. The cast throws if the target
    /// holds a different type.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe List<UIPreset> ttw(rc* self)
    {
        nint handlePointer = new System.IntPtr(*(int*)self);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
        return (List<UIPreset>)handle.Target;
    }

    /// <summary>
    /// Same handle-target setter as ttv, for the window-level presenter.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe rd* ttx(rd* self, IPresenterWindowLevelUI t)
    {
        nint handlePointer = new System.IntPtr(*(int*)self);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
        handle.Target = (object)t;
        return self;
    }

    [System.Security.SecuritySafeCritical]
    internal static unsafe IPresenterWindowLevelUI tty(rd* self)
    {
        nint handlePointer = new System.IntPtr(*(int*)self);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
        return (IPresenterWindowLevelUI)handle.Target;
    }

    /// <summary>
    /// Has the same body as tty. Both trl and trm read the pinned state and position through this
    /// one.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe IPresenterWindowLevelUI ttz(rd* self)
    {
        nint handlePointer = new System.IntPtr(*(int*)self);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
        return (IPresenterWindowLevelUI)handle.Target;
    }

    /// <summary>
    /// Same handle-target setter, for the managed UI sink.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe re* tua(re* self, ManagedUISink t)
    {
        nint handlePointer = new System.IntPtr(*(int*)self);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
        handle.Target = (object)t;
        return self;
    }

    [System.Security.SecuritySafeCritical]
    internal static unsafe ManagedUISink tub(re* self)
    {
        nint handlePointer = new System.IntPtr(*(int*)self);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
        return (ManagedUISink)handle.Target;
    }

    /// <summary>
    /// Returns true when the wrapped interface pointer is zero. A nonzero nullValue raises an error
    /// through _com_issue_error before the comparison is made.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool tug(axy* self, int nullValue)
    {
        if (nullValue != 0)
        {
            _com_issue_error(-2147467261);
        }

        return *(int*)self == 0;
    }

    /// <summary>
    /// Returns the wrapped interface pointer. If it is zero, it raises an error through
    /// _com_issue_error.
    /// </summary>
    internal static unsafe IRenterixEXLUTExplicit* tuo(ayd* self)
    {
        uint pointer = (uint)(*(int*)self);
        if (pointer == 0u)
        {
            _com_issue_error(-2147467261);
        }

        return (IRenterixEXLUTExplicit*)pointer;
    }

    /// <summary>
    /// Clears the wrapped pointer so the wrapper starts out empty.
    /// </summary>
    internal static unsafe ATL.axt* tut(ATL.axt* self)
    {
        *(int*)self = 0;
        return self;
    }

    internal static unsafe IRenterixEXLUTExplicit* tuv(ATL.ayg* self)
    {
        return (IRenterixEXLUTExplicit*)*(int*)self;
    }

    /// <summary>
    /// Returns the address of the pointer slot rather than its value, so a caller can write a new
    /// interface pointer into the wrapper.
    /// </summary>
    internal static unsafe IRenterixEXLUTExplicit** tuw(ATL.ayg* self)
    {
        return (IRenterixEXLUTExplicit**)self;
    }

    /// <summary>
    /// Stores only the element pointer. The vector argument is ignored, and tvl does the same.
    /// </summary>
    internal static unsafe std.ayk* tvk(std.ayk* self, tagSModalityIUPresets** _Parg, std._Container_base0* _Pvector)
    {
        *(int*)self = (int)_Parg;
        return self;
    }

    internal static unsafe std.ayl* tvl(std.ayl* self, ATL.CComBSTR* _Parg, std._Container_base0* _Pvector)
    {
        *(int*)self = (int)_Parg;
        return self;
    }

    /// <summary>
    /// Frees each BSTR in [_First, _Last) with SysFreeString. The words are not zeroed afterwards,
    /// so the range must not be freed a second time.
    /// </summary>
    internal static unsafe void tvm(std.axu* vector, ATL.CComBSTR* _First, ATL.CComBSTR* _Last)
    {
        ATL.CComBSTR* current = _First;
        if ((nint)_First != (nint)_Last)
        {
            do
            {
                SysFreeString(*(int*)current);
                current = (ATL.CComBSTR*)((nint)current + 4);
            }
            while ((nint)current != (nint)_Last);
        }
    }

    /// <summary>
    /// Frees the string and then zeros the word. A second call passes null to SysFreeString, which
    /// does nothing.
    /// </summary>
    internal static unsafe void twp(ATL.CComBSTR* self)
    {
        SysFreeString(*(int*)self);
        *(int*)self = 0;
    }
}
