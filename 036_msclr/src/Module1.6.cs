/*
 * Low-level helpers that work on raw 32-bit memory layouts. They cover checked comparisons of
 * two-word iterators, accessors that return field addresses at fixed offsets in tree nodes and
 * containers, and recursive teardown of node trees. They also copy and move 4-byte element ranges,
 * count references with interlocked operations and self-delete, and forward calls for ATL entries
 * and COM-style presentation elements. Every pointer is cast to uint and shifted by byte counts,
 * so the code assumes 4-byte pointers and the exact layouts those offsets encode. All the iterator
 * helpers share one layout: word 0 holds the owning container and word 1 the current position.
 * CopyIteratorState and ResetIterator write that layout, and the equality checks read it.
 */
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
    /// <summary>
    /// Compares two iterators laid out as two 32-bit words: word 0 is the container and word 1 is
    /// the position. The comparison is meaningful only when both refer to the same non-null
    /// container.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool CheckedIteratorsNotEqual(std.ajq* left, std.ajq* right)
    {
        uint container;

        // Word 0 is the owning container; zero means the iterator is not attached to any
        // container.
        container = *(uint*)left;
        // A zero container, or iterators from different containers, goes to the CRT
        // invalid-parameter handler. If that handler returns, the position comparison below still
        // runs.
        if (container == 0 || container != *(uint*)right)
            _invalid_parameter_noinfo();
        // Only the position words at offset 4 decide the result; the container word has already
        // been checked for equality.
        return *(uint*)((uint)left + 4) != *(uint*)((uint)right + 4);
    }

    /// <summary>
    /// Passes the address of the int at byte offset 16 to jjc and returns its result unchanged as a
    /// uint.
    /// </summary>
    internal static uint GetReferenceCount(all* montage)
    {
        return jjc((int*)((uint)montage + 16));
    }

    /// <summary>
    /// Atomically increments the 32-bit counter stored 2208 bytes into the object, so concurrent
    /// AddReference and ReleaseReference calls never lose an update.
    /// </summary>
    internal static void AddReference(all* montage)
    {
        InterlockedIncrement((int*)((uint)montage + 2208));
    }

    /// <summary>
    /// Decrements the same counter at offset 2208 that AddReference increments. The object is
    /// destroyed on the transition to zero only, so it must not be used after the last release.
    /// </summary>
    internal static void ReleaseReference(all* montage)
    {
        all* instance;

        // InterlockedDecrement returns the new value, so exactly one caller sees zero and performs
        // the teardown, even under concurrent releases.
        if (InterlockedDecrement((int*)((uint)montage + 2208)) == 0)
        {
            // The passed pointer sits 12 bytes into the full object, so the start of the
            // allocation is recovered before it is torn down and freed.
            instance = (all*)((uint)montage - 12);
            if (instance != null)
            {
                // hno runs on the whole object before its memory is returned with operator_delete;
                // this order must stay, because freeing first would hand hno released memory.
                hno(instance);
                operator_delete(instance);
            }
        }
    }

    /// <summary>
    /// Forwards to hnw after reinterpreting the pointer as a CValvaRenMontage; no adjustment is
    /// applied to the address.
    /// </summary>
    internal static void ReleaseMontage(alr* montage)
    {
        hnw((CValvaRenMontage*)montage);
    }

    /// <summary>
    /// Returns the address 20 bytes into the node. DestroyNodeTree reads the byte right after this
    /// field, at offset 21, as its stop flag.
    /// </summary>
    internal static sbyte* GetNodeValuePointer(std.alh._Node* node)
    {
        return (sbyte*)((uint)node + 20);
    }

    /// <summary>
    /// Reads the pointer stored at offset 24 of the tree object and returns the address 4 bytes
    /// into the object it points to. This is a field address, not the field value.
    /// </summary>
    internal static std.alh._Node** GetNodeHeadPointer(std.ajo* tree)
    {
        return (std.alh._Node**)(*(uint*)((uint)tree + 24) + 4);
    }

    /// <summary>
    /// Offset 45 is the same byte DestroyMapTree tests to end its walk; a nonzero value there stops
    /// the loop.
    /// </summary>
    internal static sbyte* GetNodeFlagPointer(std.renterix._Node* node)
    {
        return (sbyte*)((uint)node + 45);
    }

    /// <summary>
    /// Same two-step lookup as GetNodeHeadPointer: dereference offset 24 of the tree, then add 4
    /// bytes.
    /// </summary>
    internal static std.renterix._Node** GetTreeHeadPointer(std.ajs* tree)
    {
        return (std.renterix._Node**)(*(uint*)((uint)tree + 24) + 4);
    }

    /// <summary>
    /// Returns the address 24 bytes into the node. DestroySetTree uses the byte at offset 25 as its
    /// stop flag.
    /// </summary>
    internal static sbyte* GetNodeDataPointer(std.alj._Node* node)
    {
        return (sbyte*)((uint)node + 24);
    }

    /// <summary>
    /// Dereferences offset 24 of the tree and returns that address plus 4, matching the other head
    /// accessors.
    /// </summary>
    internal static std.alj._Node** GetRootHeadPointer(std.ajp* tree)
    {
        return (std.alj._Node**)(*(uint*)((uint)tree + 24) + 4);
    }

    /// <summary>
    /// Iterator equality with the same container check as CheckedIteratorsNotEqual. Iterators
    /// produced by CopyIteratorState from the same tree compare equal here.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IteratorsEqual(std.ajs.const_iterator* left, std.ajs.const_iterator* right)
    {
        uint container;

        container = *(uint*)left;
        // Mismatched or detached iterators go to the invalid-parameter handler before the
        // positions are compared.
        if (container == 0 || container != *(uint*)right)
            _invalid_parameter_noinfo();
        return *(uint*)((uint)left + 4) == *(uint*)((uint)right + 4);
    }

    /// <summary>
    /// Exact complement of IteratorsEqual for the same iterator layout, including the same
    /// container validation.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IteratorsNotEqual(std.ajs.const_iterator* left, std.ajs.const_iterator* right)
    {
        uint container;

        container = *(uint*)left;
        if (container == 0 || container != *(uint*)right)
            _invalid_parameter_noinfo();
        return *(uint*)((uint)left + 4) != *(uint*)((uint)right + 4);
    }

    /// <summary>
    /// Frees a node and every node reachable from it. It recurses into the pointer at offset 8 and
    /// then loops along the pointer at offset 0, so recursion depth grows with one branch only
    /// while the other is handled iteratively. A node whose byte at offset 21 is nonzero is never
    /// freed and ends the walk.
    /// </summary>
    internal static void DestroyNodeTree(std.ajo* tree, std.alh._Node* rootNode)
    {
        std.alh._Node* node;

        node = rootNode;
        // If the starting node already carries a nonzero flag at offset 21, nothing is freed.
        if (*((sbyte*)rootNode + 21) == 0)
        {
            do
            {
                // The offset-8 branch is freed completely before this node is deleted, because its
                // pointer is read from the node that is about to be freed.
                DestroyNodeTree(tree, *(std.alh._Node**)((uint)node + 8));
                // The next node is read from offset 0 before the delete below, because after
                // operator_delete the node's memory may no longer be read.
                node = *(std.alh._Node**)node;
                operator_delete(rootNode);
                // rootNode trails node by one step, so each loop pass deletes the node that was
                // just left.
                rootNode = node;
            }
            while (*((sbyte*)node + 21) == 0);
        }
    }

    /// <summary>
    /// Offset 44 is the byte just before the stop flag at 45 that DestroyMapTree tests; this
    /// accessor only returns its address.
    /// </summary>
    internal static sbyte* GetTreeNilFlagPointer(std.renterix._Node* node)
    {
        return (sbyte*)((uint)node + 44);
    }

    /// <summary>
    /// Same teardown shape as DestroyNodeTree, with the stop flag at offset 45. Before each node is
    /// freed, jle also runs on the value stored 12 bytes into it.
    /// </summary>
    internal static void DestroyMapTree(std.ajs* tree, std.renterix._Node* rootNode)
    {
        std.renterix._Node* node;
        std.als* entryLock;

        node = rootNode;
        if (*((sbyte*)rootNode + 45) == 0)
        {
            do
            {
                DestroyMapTree(tree, *(std.renterix._Node**)((uint)node + 8));
                node = *(std.renterix._Node**)node;
                // The per-node value at offset 12 is handed to jle exactly as DestroyMapNodeLock
                // does. It must run before operator_delete, because it reads memory inside the
                // node.
                entryLock = (std.als*)((uint)rootNode + 12);
                jle((std.lk*)entryLock);
                operator_delete(rootNode);
                rootNode = node;
            }
            while (*((sbyte*)node + 45) == 0);
        }
    }

    /// <summary>
    /// Runs the same jle call on offset 12 of a single node that DestroyMapTree applies before each
    /// free. The allocator argument is not read.
    /// </summary>
    internal static void DestroyMapNodeLock(std.alo* allocator, std.renterix._Node* node)
    {
        std.als* entryLock;

        entryLock = (std.als*)((uint)node + 12);
        jle((std.lk*)entryLock);
    }

    /// <summary>
    /// Same teardown shape again, with the stop flag at offset 25. Each node's value starts at
    /// offset 12, and jjq runs on the field 4 bytes into that value, byte 16 of the node.
    /// </summary>
    internal static void DestroySetTree(std.ajp* tree, std.alj._Node* rootNode)
    {
        std.alj._Node* node;
        std.aks* value;
        std.akc* entryLock;

        node = rootNode;
        if (*((sbyte*)rootNode + 25) == 0)
        {
            do
            {
                DestroySetTree(tree, *(std.alj._Node**)((uint)node + 8));
                node = *(std.alj._Node**)node;
                // The value at offset 12 plus 4 gives the same field that DestroySetNodeLock
                // reaches, so both paths call jjq on identical addresses.
                value = (std.aks*)((uint)rootNode + 12);
                entryLock = (std.akc*)((uint)value + 4);
                jjq((ATL.mp*)entryLock);
                operator_delete(rootNode);
                rootNode = node;
            }
            while (*((sbyte*)node + 25) == 0);
        }
    }

    /// <summary>
    /// Ignores the allocator and delegates to DestroySetNodeLock, which does not free the node
    /// itself.
    /// </summary>
    internal static void DestroySetNode(std.alq* allocator, std.alj._Node* node)
    {
        DestroySetNodeLock(node);
    }

    /// <summary>
    /// Copies 4-byte elements from [first, last) to destination in forward order through jxl, and
    /// returns the end of the written range. For first 0x1000, last 0x100C and destination 0x2000,
    /// three elements go to 0x2000, 0x2004 and 0x2008, and the result is 0x200C.
    /// </summary>
    internal static ATL.yp* CopyRangeForwardYp(ATL.yp* first, ATL.yp* last, ATL.yp* destination)
    {
        ATL.yp* current;
        ATL.yp* offset;
        ATL.yp* result;

        // The byte span is shifted right by 2 and multiplied back by 4, which rounds it down to
        // whole elements before adding it to destination.
        result = (ATL.yp*)(((uint)last - (uint)first >> 2) * 4 + (uint)destination);
        current = first;
        if (first != last)
        {
            // offset is the constant distance between destination and source, so offset plus
            // current is always the target slot that matches current.
            offset = (ATL.yp*)((uint)destination - (uint)first);
            do
            {
                jxl((ATL.hb*)((uint)offset + (uint)current), (ATL.hb*)current);
                current = (ATL.yp*)((uint)current + 4);
            }
            while (current != last);
        }
        return result;
    }

    /// <summary>
    /// Forward copy with the same 4-byte stepping as CopyRangeForwardYp, but each element goes
    /// through kaf. An empty range returns destination unchanged.
    /// </summary>
    internal static ATL.akg* CopyRangeForwardIc(ATL.akg* first, ATL.akg* last, ATL.akg* destination)
    {
        ATL.akg* current;
        ATL.akg* offset;
        ATL.akg* result;

        result = (ATL.akg*)(((uint)last - (uint)first >> 2) * 4 + (uint)destination);
        current = first;
        if (first != last)
        {
            offset = (ATL.akg*)((uint)destination - (uint)first);
            do
            {
                kaf((ATL.ic*)((uint)offset + (uint)current), (ATL.ic*)current);
                current = (ATL.akg*)((uint)current + 4);
            }
            while (current != last);
        }
        return result;
    }

    /// <summary>
    /// Copies [first, last) so that its last element lands just before destination, working from
    /// the back. This suits a target range that overlaps the source higher in memory. The result is
    /// the start of the written range; for a span of 8 bytes and destination 0x3000, slots 0x2FFC
    /// and 0x2FF8 are written, and 0x2FF8 is returned.
    /// </summary>
    internal static ATL.akg* CopyRangeBackward(ATL.akg* first, ATL.akg* last, ATL.akg* destination)
    {
        ATL.akg* offset;
        ATL.akg* current;
        ATL.akg* result;

        result = (ATL.akg*)((uint)destination - (((uint)last - (uint)first >> 2) * 4));
        current = last;
        if (first != last)
        {
            // The offset is measured from last, so stepping current down by one element moves the
            // target down in lockstep.
            offset = (ATL.akg*)((uint)destination - (uint)last);
            do
            {
                // The cursor is decremented before use because last is one past the final source
                // element.
                current = (ATL.akg*)((uint)current - 4);
                kaf((ATL.ic*)((uint)offset + (uint)current), (ATL.ic*)current);
            }
            while (current != first);
        }
        return result;
    }

    /// <summary>
    /// Moves whole ints from [first, last) to destination with memmove_s and returns destination
    /// plus the bytes moved. memmove semantics keep overlapping ranges correct. The allocator
    /// argument is not read.
    /// </summary>
    internal static int* MoveIntRangeForward(std.akw* allocator, int* first, int* last, int* destination)
    {
        uint count;
        int byteCount;
        int* result;

        // The pointer difference is taken as a signed int, shifted to a count of 4-byte elements,
        // and then viewed as unsigned.
        count = (uint)((int)last - (int)first >> 2);
        byteCount = (int)count * 4;
        result = (int*)((uint)destination + (uint)byteCount);
        // For an empty range memmove_s is skipped, and the result equals destination.
        if (count > 0u)
            memmove_s((void*)destination, (uint)byteCount, (void*)first, (uint)byteCount);
        return result;
    }

    /// <summary>
    /// Here destination is the end of the target range. The ints are moved to the block that ends
    /// there, and the block's start is returned. For 3 ints and destination 0x400C, bytes go to
    /// 0x4000 through 0x400B, and 0x4000 is returned.
    /// </summary>
    internal static int* MoveIntRangeBackward(int* first, int* last, int* destination)
    {
        int count;
        int byteCount;
        int* result;

        count = (int)last - (int)first >> 2;
        byteCount = count * 4;
        result = (int*)((uint)destination - (uint)byteCount);
        // Nothing is moved when count is zero or negative, but result is still destination minus
        // the computed byte count.
        if (count > 0)
            memmove_s((void*)result, (uint)byteCount, (void*)first, (uint)byteCount);
        return result;
    }

    /// <summary>
    /// The value lives at offset 12 of the node, and its field at offset 4 is passed to jjq. This
    /// is the same address DestroySetTree uses.
    /// </summary>
    internal static void DestroySetNodeLock(std.alj._Node* node)
    {
        std.akc* entryLock;
        std.aks* value;

        value = (std.aks*)((uint)node + 12);
        entryLock = (std.akc*)((uint)value + 4);
        jjq((ATL.mp*)entryLock);
    }

    internal static void DestroyLock(std.als* entryLock)
    {
        jle((std.lk*)entryLock);
    }

    /// <summary>
    /// Builds an element in place with jzx. The flag makes the finally block call the placement
    /// form of operator_delete if jzx throws. A null pointer skips construction and is still
    /// treated as success.
    /// </summary>
    internal static void ConstructElementAt(std.ale* allocator, ATL.akg* pointer, ATL.akg* value)
    {
        void* memory;
        ATL.akg* element;
        bool constructed;

        memory = (void*)pointer;
        element = pointer;
        constructed = false;
        try
        {
            if (pointer != null)
                jzx(pointer, value);
            // This line runs only after jzx returns normally, so an exception leaves constructed
            // false and triggers the cleanup below.
            constructed = true;
        }
        finally
        {
            if (!constructed)
                operator_delete(element, memory);
        }
    }

    /// <summary>
    /// Ignores the allocator and passes the element, viewed as ATL.oh, to jkd.
    /// </summary>
    internal static void DestroyElement(std.ale* allocator, ATL.akg* pointer)
    {
        jkd((ATL.oh*)pointer);
    }

    /// <summary>
    /// Thin casting wrappers, each forwarding one entry to a single routine. Several pairs share a
    /// target: ReleaseAmaEntry and ReleaseAmbEntry both call kah, and ReleaseAmcEntry and
    /// ReleaseAmdEntry both call kam.
    /// </summary>
    internal static void ReleaseAmaEntry(ATL.ama* entry)
    {
        kah((ATL.ame*)entry);
    }

    internal static void ReleaseAmbEntry(ATL.amb* entry)
    {
        kah((ATL.ame*)entry);
    }

    internal static void ReleaseAmcEntry(ATL.amc* entry)
    {
        kam((ATL.amg*)entry);
    }

    internal static void ReleaseAmdEntry(ATL.amd* entry)
    {
        kam((ATL.amg*)entry);
    }

    /// <summary>
    /// Reports a fixed filter value through the out parameter. It returns a negative HRESULT
    /// failure code when the pointer is null and 0 on success. The montage argument is not read.
    /// </summary>
    internal static int GetDefaultFilter(CValvaRenMontage* montage, long* opnFilter)
    {
        if (opnFilter == null)
            return -2147467261;
        *opnFilter = 1564L;
        return 0;
    }

    /// <summary>
    /// Passes the wrapper to VariantClear, which releases what the VARIANT holds and leaves it
    /// empty.
    /// </summary>
    internal static void ClearVariant(_variant_t* variant)
    {
        VariantClear((tagVARIANT*)variant);
    }

    /// <summary>
    /// ReleaseIwEntry, ReleaseIxEntry and ReleaseAmsEntry all go through kay, the same routine
    /// DestroyAmrRange and DestroyAouElement use on each element.
    /// </summary>
    internal static void ReleaseIwEntry(ATL.iw* entry)
    {
        kay((ATL.pa*)entry);
    }

    internal static void ReleaseIxEntry(ATL.ix* entry)
    {
        kay((ATL.pa*)entry);
    }

    internal static void ReleaseAjyEntry(ATL.ajy* entry)
    {
        kbf((ATL.akl*)entry);
    }

    internal static void ReleaseAjzEntry(ATL.ajz* entry)
    {
        kbk((ATL.ako*)entry);
    }

    internal static void ReleaseAkaEntry(ATL.aka* entry)
    {
        kbp((ATL.akq*)entry);
    }

    internal static void ReleaseAmsEntry(ATL.ams* entry)
    {
        kay((ATL.pa*)entry);
    }

    /// <summary>
    /// ReleaseAmtEntry and ReleaseAmxEntry both forward to kbx; the following pairs also share
    /// targets: kcc, kcj and kcr.
    /// </summary>
    internal static void ReleaseAmtEntry(ATL.amt* entry)
    {
        kbx((ATL.ans*)entry);
    }

    internal static void ReleaseAmuEntry(ATL.amu* entry)
    {
        kcc((ATL.ant*)entry);
    }

    internal static void ReleaseAmvEntry(ATL.amv* entry)
    {
        kcj((ATL.anv*)entry);
    }

    internal static void ReleaseAmwEntry(ATL.amw* entry)
    {
        kcr((ATL.anx*)entry);
    }

    internal static void ReleaseAmxEntry(ATL.amx* entry)
    {
        kbx((ATL.ans*)entry);
    }

    internal static void ReleaseAmyEntry(ATL.amy* entry)
    {
        kcc((ATL.ant*)entry);
    }

    internal static void ReleaseAmzEntry(ATL.amz* entry)
    {
        kcj((ATL.anv*)entry);
    }

    internal static void ReleaseAnaEntry(ATL.ana* entry)
    {
        kcr((ATL.anx*)entry);
    }

    /// <summary>
    /// From here to ReleaseAnpEntry, each wrapper has its own target, except ReleaseAnnEntry and
    /// ReleaseAnoEntry, which both call ker.
    /// </summary>
    internal static void ReleaseAnbEntry(ATL.anb* entry)
    {
        kcw((ATL.anz*)entry);
    }

    internal static void ReleaseAncEntry(ATL.anc* entry)
    {
        kdb((ATL.aob*)entry);
    }

    internal static void ReleaseAneEntry(ATL.ane* entry)
    {
        kdi((ATL.aod*)entry);
    }

    internal static void ReleaseAnfEntry(ATL.anf* entry)
    {
        kdn((ATL.aof*)entry);
    }

    internal static void ReleaseAngEntry(ATL.ang* entry)
    {
        kds((ATL.aoh*)entry);
    }

    internal static void ReleaseAnhEntry(ATL.anh* entry)
    {
        kdx((ATL.aoj*)entry);
    }

    internal static void ReleaseAniEntry(ATL.ani* entry)
    {
        kec((ATL.aol*)entry);
    }

    internal static void ReleaseAnjEntry(ATL.anj* entry)
    {
        kek((ATL.aoo*)entry);
    }

    internal static void ReleaseAnkEntry(ATL.ank* entry)
    {
        jmf((ATL.mc*)entry);
    }

    internal static void ReleaseAnlEntry(ATL.anl* entry)
    {
        jmp((ATL.mf*)entry);
    }

    internal static void ReleaseAnnEntry(ATL.ann* entry)
    {
        ker((ATL.aoq*)entry);
    }

    internal static void ReleaseAnoEntry(ATL.ano* entry)
    {
        ker((ATL.aoq*)entry);
    }

    internal static void ReleaseAnpEntry(ATL.anp* entry)
    {
        kev((ATL.aos*)entry);
    }

    /// <summary>
    /// Builds an iterator from the tree: position word at offset 4 first, then container word at
    /// offset 0. The result has the same layout IteratorsEqual checks. The iterator pointer is
    /// returned so the call can be chained.
    /// </summary>
    internal static std.ajs.const_iterator* CopyIteratorState(std.ajs* tree, std.ajs.const_iterator* iterator)
    {
        *(uint*)((uint)iterator + 4) = *(uint*)((uint)tree + 24);
        *(uint*)iterator = *(uint*)tree;
        return iterator;
    }

    /// <summary>
    /// Same checked equality as IteratorsEqual, applied to std.amp iterators that use the identical
    /// two-word layout.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IteratorsEqualAmp(std.amp* left, std.amp* right)
    {
        uint container;

        container = *(uint*)left;
        if (container == 0 || container != *(uint*)right)
            _invalid_parameter_noinfo();
        return *(uint*)((uint)left + 4) == *(uint*)((uint)right + 4);
    }

    /// <summary>
    /// Zeroes both words. Passing a reset iterator to any of the equality checks hits the
    /// zero-container branch and calls the invalid-parameter handler.
    /// </summary>
    internal static std.ajs.const_iterator* ResetIterator(std.ajs.const_iterator* iterator)
    {
        *(uint*)iterator = 0;
        *(uint*)((uint)iterator + 4) = 0;
        return iterator;
    }

    /// <summary>
    /// Frees the block whose address is stored in the holder's first word. The holder itself is
    /// neither freed nor cleared, so that word is left dangling.
    /// </summary>
    internal static void DeleteAovPointer(std.aov* holder)
    {
        operator_delete(*(void**)holder);
    }

    internal static void DeleteAowPointer(std.aow* holder)
    {
        operator_delete(*(void**)holder);
    }

    /// <summary>
    /// In std.aox nodes, offset 0 and offset 8 are the two links that DestroyAmqTree follows, and
    /// byte 17 is its stop flag. The accessors below return addresses of these fields.
    /// </summary>
    internal static sbyte* GetNodeColorPointer(std.aox._Node* node)
    {
        return (sbyte*)((uint)node + 17);
    }

    internal static std.aox._Node** GetNodeLeftPointer(std.aox._Node* node)
    {
        return (std.aox._Node**)node;
    }

    internal static std.aox._Node** GetNodeRightPointer(std.aox._Node* node)
    {
        return (std.aox._Node**)((uint)node + 8);
    }

    /// <summary>
    /// Same head lookup as the other trees: dereference offset 24 of the container, then add 4.
    /// </summary>
    internal static std.aox._Node** GetAmqHeadPointer(std.amq* tree)
    {
        return (std.aox._Node**)(*(uint*)((uint)tree + 24) + 4);
    }

    /// <summary>
    /// Checked iterator equality for std.amq, with the same container validation and position
    /// comparison as the other variants.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool AmqIteratorsEqual(std.amq.const_iterator* left, std.amq.const_iterator* right)
    {
        uint container;

        container = *(uint*)left;
        if (container == 0 || container != *(uint*)right)
            _invalid_parameter_noinfo();
        return *(uint*)((uint)left + 4) == *(uint*)((uint)right + 4);
    }

    /// <summary>
    /// Calls kay on each 4-byte slot from first up to, but not including, last. An empty range does
    /// nothing. The allocator argument is not read.
    /// </summary>
    internal static void DestroyAmrRange(std.amr* allocator, ATL.ams* first, ATL.ams* last)
    {
        ATL.ams* current;

        current = first;
        if (first != last)
        {
            do
            {
                kay((ATL.pa*)current);
                current = (ATL.ams*)((uint)current + 4);
            }
            while (current != last);
        }
    }

    /// <summary>
    /// Returns the block to operator_delete; the count and allocator arguments do not affect the
    /// free.
    /// </summary>
    internal static void FreeAouElement(std.aou* allocator, ATL.ams* pointer, uint count)
    {
        operator_delete((void*)pointer);
    }

    /// <summary>
    /// Offset 16 is exposed as a byte pointer, just before the byte at 17 that GetNodeColorPointer
    /// returns and DestroyAmqTree tests.
    /// </summary>
    internal static sbyte* GetNodeParentPointer(std.aox._Node* node)
    {
        return (sbyte*)((uint)node + 16);
    }

    internal static std.aox._Node** GetNodeChildPointer(std.aox._Node* node)
    {
        return (std.aox._Node**)((uint)node + 4);
    }

    internal static void FreeAoyElement(std.aoy* allocator, std.aox._Node* pointer, uint count)
    {
        operator_delete((void*)pointer);
    }

    /// <summary>
    /// Same teardown shape as DestroyNodeTree: recurse on offset 8, advance through offset 0, and
    /// free the node left behind, stopping at a node whose byte 17 is nonzero.
    /// </summary>
    internal static void DestroyAmqTree(std.amq* tree, std.aox._Node* rootNode)
    {
        std.aox._Node* node;

        node = rootNode;
        if (*((sbyte*)rootNode + 17) == 0)
        {
            do
            {
                DestroyAmqTree(tree, *(std.aox._Node**)((uint)node + 8));
                node = *(std.aox._Node**)node;
                operator_delete(rootNode);
                rootNode = node;
            }
            while (*((sbyte*)node + 17) == 0);
        }
    }

    /// <summary>
    /// Forward 4-byte copy like CopyRangeForwardYp, with each element handled by jxo; it returns
    /// destination plus the copied byte count.
    /// </summary>
    internal static ATL.afo* CopyRangeForwardAfo(ATL.afo* first, ATL.afo* last, ATL.afo* destination)
    {
        ATL.afo* current;
        ATL.afo* offset;
        ATL.afo* result;

        result = (ATL.afo*)(((uint)last - (uint)first >> 2) * 4 + (uint)destination);
        current = first;
        if (first != last)
        {
            offset = (ATL.afo*)((uint)destination - (uint)first);
            do
            {
                jxo((ATL.ib*)((uint)offset + (uint)current), (ATL.ib*)current);
                current = (ATL.afo*)((uint)current + 4);
            }
            while (current != last);
        }
        return result;
    }

    /// <summary>
    /// Backward copy like CopyRangeBackward, with kfe writing each element; it returns destination
    /// minus the copied byte count.
    /// </summary>
    internal static ATL.ams* CopyRangeBackwardAms(ATL.ams* first, ATL.ams* last, ATL.ams* destination)
    {
        ATL.ams* offset;
        ATL.ams* current;
        ATL.ams* result;

        result = (ATL.ams*)((uint)destination - (((uint)last - (uint)first >> 2) * 4));
        current = last;
        if (first != last)
        {
            offset = (ATL.ams*)((uint)destination - (uint)last);
            do
            {
                current = (ATL.ams*)((uint)current - 4);
                kfe((ATL.iw*)((uint)offset + (uint)current), (ATL.iw*)current);
            }
            while (current != first);
        }
        return result;
    }

    /// <summary>
    /// In-place construction with kbt and the same rollback pattern as ConstructElementAt: if kbt
    /// throws, the placement operator_delete runs, and a null pointer counts as success.
    /// </summary>
    internal static void ConstructAouElementAt(std.aou* allocator, ATL.ams* pointer, ATL.ams* value)
    {
        void* memory;
        ATL.ams* element;
        bool constructed;

        memory = (void*)pointer;
        element = pointer;
        constructed = false;
        try
        {
            if (pointer != null)
                kbt(pointer, value);
            constructed = true;
        }
        finally
        {
            if (!constructed)
                operator_delete(element, memory);
        }
    }

    /// <summary>
    /// Element destroy uses kay, the same call DestroyAmrRange applies across a whole range.
    /// </summary>
    internal static void DestroyAouElement(std.aou* allocator, ATL.ams* pointer)
    {
        kay((ATL.pa*)pointer);
    }

    /// <summary>
    /// Stores the host pointer in the word at offset 4 of the embedded object without releasing any
    /// value already there.
    /// </summary>
    internal static void SetEmbedHostPointer(CMcKSCStudyContextRoot.CPEIDummyEmbObj* embeddedObject, void* ipHost)
    {
        *(void**)((uint)embeddedObject + 4) = ipHost;
    }

    /// <summary>
    /// These stubs do nothing or return a constant, ignoring the object: NoOpEmbedMethod,
    /// NoOpEmbedMethodW and NoOpEmbedMethodX are empty, ReturnZeroEmbed returns 0, and both
    /// ReturnOne variants return 1.
    /// </summary>
    internal static void NoOpEmbedMethod(CMcKSCStudyContextRoot.CPEIDummyEmbObj* embeddedObject)
    {
    }

    internal static void NoOpEmbedMethodW(CMcKSCStudyContextRoot.CPEIDummyEmbObj* embeddedObject)
    {
    }

    internal static void NoOpEmbedMethodX(CMcKSCStudyContextRoot.CPEIDummyEmbObj* embeddedObject)
    {
    }

    internal static int ReturnZeroEmbed(CMcKSCStudyContextRoot.CPEIDummyEmbObj* embeddedObject)
    {
        return 0;
    }

    internal static uint ReturnOneEmbed(CMcKSCStudyContextRoot.CPEIDummyEmbObj* embeddedObject)
    {
        return 1;
    }

    internal static uint ReturnOneEmbedA(CMcKSCStudyContextRoot.CPEIDummyEmbObj* embeddedObject)
    {
        return 1;
    }

    /// <summary>
    /// Each of the following forwards the root, viewed as CPresentationElementImplNOENUM with no
    /// address adjustment, to one routine and returns that routine's HRESULT unchanged.
    /// </summary>
    internal static int GetPresentationElementFlags(CMcKSCStudyContextRoot* root, _GUID* opGUID)
    {
        return ixp((CPresentationElementImplNOENUM*)root, opGUID);
    }

    internal static int GetPresentationElementRole(CMcKSCStudyContextRoot* root, _GUID* iRole, _GUID* iRiid, IUnknown** oppResult)
    {
        return ixu((CPresentationElementImplNOENUM*)root, iRole, iRiid, oppResult);
    }

    internal static int GetPresentationElementAddon(CMcKSCStudyContextRoot* root, _GUID* iRole, _GUID* iRiid, IUnknown** oppAddon, uint* opFlags)
    {
        return ixq((CPresentationElementImplNOENUM*)root, iRole, iRiid, oppAddon, opFlags);
    }

    internal static int GetPresentationElementParent(CMcKSCStudyContextRoot* root, _GUID* iRiid, IUnknown** oppParent)
    {
        return ixv((CPresentationElementImplNOENUM*)root, iRiid, oppParent);
    }

    internal static int ReplacePresentationElement(CMcKSCStudyContextRoot* root, IAltaRenPresentationElement* ipReplacement)
    {
        return ixz((CPresentationElementImplNOENUM*)root, ipReplacement);
    }

    internal static int GetPresentationElementCreationTime(CMcKSCStudyContextRoot* root, _FILETIME* opCreationTime)
    {
        return iza((CPresentationElementImplNOENUM*)root, opCreationTime);
    }

    internal static int ComparePresentationElement(CMcKSCStudyContextRoot* root, IAltaRenPresentationElement* ipTarget, byte* opbIsEqual)
    {
        return ixn((CPresentationElementImplNOENUM*)root, ipTarget, opbIsEqual);
    }

    internal static int GetPresentationElementContext(CMcKSCStudyContextRoot* root, IAltaRenPresentationElement* ipContext, _GUID* iRiid, IUnknown** oppResult)
    {
        return ixm((CPresentationElementImplNOENUM*)root, ipContext, iRiid, oppResult);
    }

    /// <summary>
    /// Returns a null char pointer with no other effect.
    /// </summary>
    internal static char* GetNullCharPointer()
    {
        return null;
    }

    /// <summary>
    /// With a null pv, it delegates to hys with 0 in place of pv. With a non-null pv and a null
    /// ppv, it returns a negative failure code without writing anything. With both non-null, it
    /// zeroes the first 4 bytes of *ppv and returns a different negative failure code.
    /// </summary>
    internal static int CreateInstanceOrFail(void* pv, _GUID* riid, void** ppv)
    {
        int result;

        if (pv == null)
        {
            result = hys(0, riid, ppv);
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
    /// Checked iterator equality for std.apa.apb, with the same two-word layout and container
    /// validation as the rest.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ApbIteratorsEqual(std.apa.apb* left, std.apa.apb* right)
    {
        uint container;

        container = *(uint*)left;
        if (container == 0 || container != *(uint*)right)
            _invalid_parameter_noinfo();
        return *(uint*)((uint)left + 4) == *(uint*)((uint)right + 4);
    }

    internal static void DeleteAplPointer(std.apl* holder)
    {
        operator_delete(*(void**)holder);
    }

    internal static void DeleteApmPointer(std.apm* holder)
    {
        operator_delete(*(void**)holder);
    }

    internal static void DeleteAproPointer(std.apo* holder)
    {
        operator_delete(*(void**)holder);
    }

    /// <summary>
    /// Allocates a 4-byte block, stores the owner pointer in it, and then stores the block's
    /// address in the owner's first word, which links the two. If operator_new returns null, the
    /// owner's first word becomes null. DeleteAproPointer frees the block this stores.
    /// </summary>
    internal static std.apo* AllocateAuxContainer(std.apo* owner, std.apn* allocator)
    {
        void* memory;
        std._Aux_cont* container;
        std._Aux_cont* allocated;
        bool constructed;

        memory = operator_new(4u);
        allocated = (std._Aux_cont*)memory;
        container = null;
        constructed = false;
        try
        {
            if (memory != null)
            {
                *(std.apo**)memory = owner;
                container = (std._Aux_cont*)memory;
            }
            constructed = true;
        }
        finally
        {
            // The placement delete runs only if the try block exits abnormally; in normal flow
            // constructed is set and the block is kept.
            if (!constructed)
                operator_delete(allocated, memory);
        }
        *(std._Aux_cont**)owner = container;
        return owner;
    }

    internal static void FreeAprElement(std.aps* allocator, std.apr._Node* pointer, uint count)
    {
        operator_delete((void*)pointer);
    }

    /// <summary>
    /// For std.app nodes, the three link fields sit at offsets 0, 4 and 8; these accessors return
    /// their addresses.
    /// </summary>
    internal static std.app._Node** GetAppNodeHeadPointer(std.app._Node* node)
    {
        return (std.app._Node**)node;
    }

    internal static std.app._Node** GetAppNodeLeftPointer(std.app._Node* node)
    {
        return (std.app._Node**)((uint)node + 4);
    }

    internal static std.app._Node** GetAppNodeRightPointer(std.app._Node* node)
    {
        return (std.app._Node**)((uint)node + 8);
    }

    /// <summary>
    /// Same construction as CopyIteratorState: the word at offset 24 of the tree goes to the
    /// position word and the tree's first word to the container word.
    /// </summary>
    internal static std.apd.iterator* CopyIteratorStateApd(std.apd* tree, std.apd.iterator* iterator)
    {
        *(uint*)((uint)iterator + 4) = *(uint*)((uint)tree + 24);
        *(uint*)iterator = *(uint*)tree;
        return iterator;
    }

    /// <summary>
    /// Both accessors dereference offset 24 of the container; the head is 8 bytes into that object
    /// and the tail 4 bytes in.
    /// </summary>
    internal static std.app._Node** GetApdNodeHeadPointer(std.apd* tree)
    {
        return (std.app._Node**)(*(uint*)((uint)tree + 24) + 8);
    }

    internal static std.app._Node** GetApdNodeTailPointer(std.apd* tree)
    {
        return (std.app._Node**)(*(uint*)((uint)tree + 24) + 4);
    }

    internal static void FreeAppElement(std.apu* allocator, std.app._Node* pointer, uint count)
    {
        operator_delete((void*)pointer);
    }

    /// <summary>
    /// std.apq nodes use offsets 0, 4 and 8 for links. DestroyApeTree follows offsets 0 and 8 and
    /// stops on byte 17.
    /// </summary>
    internal static std.apq._Node** GetApqNodeHeadPointer(std.apq._Node* node)
    {
        return (std.apq._Node**)node;
    }

    internal static std.apq._Node** GetApqNodeLeftPointer(std.apq._Node* node)
    {
        return (std.apq._Node**)((uint)node + 4);
    }

    internal static std.apq._Node** GetApqNodeRightPointer(std.apq._Node* node)
    {
        return (std.apq._Node**)((uint)node + 8);
    }

    /// <summary>
    /// Same teardown as DestroyAmqTree, with recursion on offset 8, iteration on offset 0 and byte
    /// 17 as the stop flag.
    /// </summary>
    internal static void DestroyApeTree(std.ape* tree, std.apq._Node* rootNode)
    {
        std.apq._Node* node;

        node = rootNode;
        if (*((sbyte*)rootNode + 17) == 0)
        {
            do
            {
                DestroyApeTree(tree, *(std.apq._Node**)((uint)node + 8));
                node = *(std.apq._Node**)node;
                operator_delete(rootNode);
                rootNode = node;
            }
            while (*((sbyte*)node + 17) == 0);
        }
    }

    internal static std.apq._Node** GetApeHeadPointer(std.ape* tree)
    {
        return (std.apq._Node**)(*(uint*)((uint)tree + 24) + 4);
    }

    internal static void FreeApvElement(std.apv* allocator, std.apq._Node* pointer, uint count)
    {
        operator_delete((void*)pointer);
    }

    /// <summary>
    /// Passes the int at offset 8 to jjc and returns its result.
    /// </summary>
    internal static uint GetAptRefCount(apt* instance)
    {
        return jjc((int*)((uint)instance + 8));
    }

    /// <summary>
    /// Atomic increment of the counter at offset 1092; ReleaseAptReference decrements the same
    /// field.
    /// </summary>
    internal static void AddAptReference(apt* instance)
    {
        InterlockedIncrement((int*)((uint)instance + 1092));
    }

    internal static void ReleaseAptReference(apt* instance)
    {
        apt* owner;

        // The object is torn down only when the decrement reaches zero. The full object starts 4
        // bytes before the passed pointer, and hzl runs on it before operator_delete frees it.
        if (InterlockedDecrement((int*)((uint)instance + 1092)) == 0)
        {
            owner = (apt*)((uint)instance - 4);
            if (owner != null)
            {
                hzl(owner);
                operator_delete((void*)owner);
            }
        }
    }

    /// <summary>
    /// Passes the int at offset 8 to jjc and returns its result, the same as GetAptRefCount.
    /// </summary>
    internal static uint GetApwRefCount(apw* instance)
    {
        return jjc((int*)((uint)instance + 8));
    }

    /// <summary>
    /// Atomic increment of the counter at offset 1088, paired with ReleaseApwReference.
    /// </summary>
    internal static void AddApwReference(apw* instance)
    {
        InterlockedIncrement((int*)((uint)instance + 1088));
    }

    internal static void ReleaseApwReference(apw* instance)
    {
        apw* owner;

        // On reaching zero, the object start, 4 bytes back, goes to hzy with 1. Unlike
        // ReleaseAptReference, no operator_delete is called here directly.
        if (InterlockedDecrement((int*)((uint)instance + 1088)) == 0)
        {
            owner = (apw*)((uint)instance - 4);
            if (owner != null)
                hzy(owner, 1u);
        }
    }

    /// <summary>
    /// Byte 49 of an app node sits just after byte 48, which GetAppNodeColorPointer returns. Bytes
    /// 16 and 17 of an apq node match the offsets DestroyApeTree reads.
    /// </summary>
    internal static sbyte* GetAppNodeFlagPointer(std.app._Node* node)
    {
        return (sbyte*)((uint)node + 49);
    }

    internal static sbyte* GetApqNodeFlagPointer(std.apq._Node* node)
    {
        return (sbyte*)((uint)node + 17);
    }

    /// <summary>
    /// Checked equality and inequality for std.apd iterators, whose position word is the one
    /// GetApdIteratorNode reads.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ApdIteratorsEqual(std.apd.const_iterator* left, std.apd.const_iterator* right)
    {
        uint container;

        container = *(uint*)left;
        if (container == 0 || container != *(uint*)right)
            _invalid_parameter_noinfo();
        return *(uint*)((uint)left + 4) == *(uint*)((uint)right + 4);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ApdIteratorsNotEqual(std.apd.const_iterator* left, std.apd.const_iterator* right)
    {
        uint container;

        container = *(uint*)left;
        if (container == 0 || container != *(uint*)right)
            _invalid_parameter_noinfo();
        return *(uint*)((uint)left + 4) != *(uint*)((uint)right + 4);
    }

    /// <summary>
    /// Checked iterator equality for std.ape, using the same container validation.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ApeIteratorsEqual(std.ape.const_iterator* left, std.ape.const_iterator* right)
    {
        uint container;

        container = *(uint*)left;
        if (container == 0 || container != *(uint*)right)
            _invalid_parameter_noinfo();
        return *(uint*)((uint)left + 4) == *(uint*)((uint)right + 4);
    }

    /// <summary>
    /// Forwards the entry, viewed as CMcKSCStudyContextRoot, to iaj.
    /// </summary>
    internal static void ReleaseApxEntry(apx* entry)
    {
        iaj((CMcKSCStudyContextRoot*)entry);
    }

    internal static sbyte* GetAppNodeColorPointer(std.app._Node* node)
    {
        return (sbyte*)((uint)node + 48);
    }

    internal static sbyte* GetApqNodeColorPointer(std.apq._Node* node)
    {
        return (sbyte*)((uint)node + 16);
    }

    /// <summary>
    /// Calls iaw on the iterator in place and returns the same pointer so the call can be chained.
    /// </summary>
    internal static std.apd.const_iterator* AdvanceApdIterator(std.apd.const_iterator* iterator)
    {
        iaw(iterator);
        return iterator;
    }

    /// <summary>
    /// Reads the position word at offset 4, which the equality checks compare and
    /// CopyIteratorStateApd fills.
    /// </summary>
    internal static std.app._Node* GetApdIteratorNode(std.apd.const_iterator* iterator)
    {
        return *(std.app._Node**)((uint)iterator + 4);
    }

    /// <summary>
    /// Increments the int at offset 28 between jis and jit on the CComCriticalSection stored 4
    /// bytes into the registry. The call returns 0.
    /// </summary>
    internal static int IncrementApiClients(api* clientRegistry)
    {
        api* criticalSection;

        criticalSection = (api*)((uint)clientRegistry + 4);
        jis((ATL.CComCriticalSection*)criticalSection);
        *(int*)((uint)clientRegistry + 28) = *(int*)((uint)clientRegistry + 28) + 1;
        jit((ATL.CComCriticalSection*)criticalSection);
        return 0;
    }

    /// <summary>
    /// Reads the int at offset 64 under the same jis and jit pair and writes it to opnClients,
    /// which must not be null. It returns 0.
    /// </summary>
    internal static int GetApiClientCount(api* clientRegistry, uint* opnClients)
    {
        api* criticalSection;

        criticalSection = (api*)((uint)clientRegistry + 4);
        jis((ATL.CComCriticalSection*)criticalSection);
        *(int*)opnClients = *(int*)((uint)clientRegistry + 64);
        jit((ATL.CComCriticalSection*)criticalSection);
        return 0;
    }

    /// <summary>
    /// Returns the address of the word at offset 16 of an app node, viewed as uint.
    /// </summary>
    internal static uint* GetNodeSizePointer(std.app._Node* node)
    {
        return (uint*)((uint)node + 16);
    }

    /// <summary>
    /// Reinterprets the pointer with no offset.
    /// </summary>
    internal static uint* CastToUintPointer(std.apy* value)
    {
        return (uint*)value;
    }

    /// <summary>
    /// Calls icq on the iterator in place and returns the same pointer.
    /// </summary>
    internal static std.apd.const_iterator* AdvanceApdIteratorCopy(std.apd.const_iterator* iterator)
    {
        icq(iterator);
        return iterator;
    }

    /// <summary>
    /// Overwrites target from source: the int at 0, the string at 4 and the int at 8. The old
    /// string is released with SysFreeString first, and a fresh copy is then allocated with
    /// SysAllocString, so target owns its own string afterward.
    /// </summary>
    internal static StudyIdentifier* AssignStudyIdentifier(StudyIdentifier* target, SValvaRenStudyIdentifierTAG* source)
    {
        char** text;

        text = (char**)((uint)target + 4);
        // The existing string is freed before the new copy is made, so target never keeps two
        // strings.
        SysFreeString(*text);
        *text = null;
        *(int*)target = *(int*)source;
        *text = SysAllocString(*(char**)((uint)source + 4));
        *(int*)((uint)target + 8) = *(int*)((uint)source + 8);
        return target;
    }

    /// <summary>
    /// Copies the two ints and a new SysAllocString copy of the string into target. Whatever string
    /// target held before is overwritten without being freed, and the caller owns the new one.
    /// </summary>
    internal static SValvaRenStudyIdentifierTAG* CopyStudyIdentifierOut(StudyIdentifier* source, SValvaRenStudyIdentifierTAG* target)
    {
        *(int*)target = *(int*)source;
        *(char**)((uint)target + 4) = SysAllocString(*(char**)((uint)source + 4));
        *(int*)((uint)target + 8) = *(int*)((uint)source + 8);
        return target;
    }

    /// <summary>
    /// ReleaseIeEntry and ReleaseIhEntry both call kfu, and ReleaseIgEntry and ReleaseIiEntry both
    /// call kfz.
    /// </summary>
    internal static void ReleaseIeEntry(ATL.ie* entry)
    {
        kfu((ATL.oj*)entry);
    }

    internal static void ReleaseIgEntry(ATL.ig* entry)
    {
        kfz((ATL.ol*)entry);
    }

    internal static void ReleaseIhEntry(ATL.ih* entry)
    {
        kfu((ATL.oj*)entry);
    }

    internal static void ReleaseIiEntry(ATL.ii* entry)
    {
        kfz((ATL.ol*)entry);
    }

    /// <summary>
    /// Forwards the entry, viewed as ATL.gf, to jja.
    /// </summary>
    internal static void ReleaseIkEntry(ATL.ik* entry)
    {
        jja((ATL.gf*)entry);
    }

    /// <summary>
    /// ReleaseJqEntry and ReleaseJrEntry share kgg, and ReleaseKcEntry and ReleaseKfEntry share
    /// kgm.
    /// </summary>
    internal static void ReleaseJqEntry(ATL.jq* entry)
    {
        kgg((ATL.pq*)entry);
    }

    internal static void ReleaseJrEntry(ATL.jr* entry)
    {
        kgg((ATL.pq*)entry);
    }

    internal static void ReleaseKcEntry(ATL.kc* entry)
    {
        kgm((ATL.qc*)entry);
    }

    internal static void ReleaseKfEntry(ATL.kf* entry)
    {
        kgm((ATL.qc*)entry);
    }
}
