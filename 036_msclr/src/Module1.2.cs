/*
 * Gives raw, offset-based access to the nodes, head pointers and iterators of several native tree
 * containers, and frees their single nodes and whole trees. All of it works through 32-bit pointer
 * arithmetic rather than typed fields. A container keeps its head node pointer in its seventh word
 * (byte 24). Each node holds a left link at byte 0, another link at byte 4, a right link at byte
 * 8, and a pair of marker bytes whose offset depends on the node type. Iterators are two words: an
 * owner word that comparisons require to match, then the current node. A few helpers read or
 * atomically increment counters at fixed offsets in native objects.
 */
using System.Runtime.InteropServices;
using System.Security;
using System.Runtime.CompilerServices;
using StdRuntime;
partial class Module1
{
  /// <summary>
  /// GetTableCount, GetOwnerCount and GetCounterValue pass this an address at a fixed offset inside
  /// a native object and return its unsigned result as is.
  /// </summary>
  [SuppressUnmanagedCodeSecurity]
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  public static extern unsafe uint jjc(int* p0);

  /// <summary>
  /// Every free in this file, single node or whole tree, releases memory only through this C
  /// runtime export, so the freed pointers must come from the matching C++ allocation.
  /// </summary>
  [SuppressUnmanagedCodeSecurity]
  [DllImport("msvcrt.dll", EntryPoint = "delete", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern unsafe void delete(void* p0);

  /// <summary>
  /// Called by the iterator comparisons when the owner check fails; it takes no arguments and
  /// returns nothing, so if it returns the caller goes on to compare the nodes.
  /// </summary>
  [SuppressUnmanagedCodeSecurity]
  [DllImport("msvcrt.dll", EntryPoint = "_invalid_parameter_noinfo", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern void _invalid_parameter_noinfo();

  /// <summary>
  /// Atomic 32-bit increment; IncrementOwnerCount and IncrementCounter rely on it so that
  /// concurrent increments are not lost.
  /// </summary>
  [SuppressUnmanagedCodeSecurity]
  [DllImport("kernel32.dll", EntryPoint = "InterlockedIncrement", CallingConvention = CallingConvention.StdCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern unsafe int InterlockedIncrement(int* p0);

  /// <summary>
  /// Returns the address of the link 8 bytes into an sm node, the right-link offset used by every
  /// tree free here; writing through it relinks the node. The address passes through int, so this
  /// assumes 32-bit pointers.
  /// </summary>
  internal static unsafe StdRuntime.sm._Node** GetRightChildSlot(StdRuntime.sm._Node* _Pnode)
  {
    return (StdRuntime.sm._Node**)((int)_Pnode + 8);
  }

  /// <summary>
  /// Fills a two-word iterator. The map's first word becomes the owner word, which the comparison
  /// helpers require to be non-zero and equal on both sides. The head node pointer at byte 24 of
  /// the map becomes the current node. Returns _Result so the call can be used as an expression;
  /// the caller owns the iterator's storage.
  /// </summary>
  internal static unsafe StdRuntime.IntMap.iterator* InitIteratorFromIntMap(StdRuntime.IntMap* _Map, StdRuntime.IntMap.iterator* _Result)
  {
    *((int*)_Result + 1) = *((int*)_Map + 6);
    *(int*)_Result = *(int*)_Map;
    return _Result;
  }

  /// <summary>
  /// Dereferences the head pointer at word 6 of the map and returns the address 8 bytes into that
  /// node, so the head must already be set.
  /// </summary>
  internal static unsafe StdRuntime.sm._Node** GetHeadRightSlot(StdRuntime.IntMap* _Map)
  {
    return (StdRuntime.sm._Node**)(*((int*)_Map + 6) + 8);
  }

  /// <summary>
  /// Same dereference of the head pointer as GetHeadRightSlot, but returns the slot 4 bytes into
  /// the head node.
  /// </summary>
  internal static unsafe StdRuntime.sm._Node** GetHeadLeftSlot(StdRuntime.IntMap* _Map)
  {
    return (StdRuntime.sm._Node**)(*((int*)_Map + 6) + 4);
  }

  /// <summary>
  /// Frees exactly one node; the allocator and count arguments are never read, so any count passed
  /// still releases a single node.
  /// </summary>
  internal static unsafe void FreeIntMapNode(StdRuntime.IntMapAllocator* _Alloc, StdRuntime.sm._Node* _Ptr, uint  __unnamed001)
  {
    delete((void*)_Ptr);
  }

  /// <summary>
  /// The left link is an sn node's first word, so the node address itself is the slot address;
  /// FreeStringMapTree follows this link to step left.
  /// </summary>
  internal static unsafe StdRuntime.sn._Node** GetLeftChildSlot(StdRuntime.sn._Node* _Pnode)
  {
    return (StdRuntime.sn._Node**)_Pnode;
  }

  /// <summary>
  /// Link at byte 4 of an sn node; the tree free never reads it, so it plays no part in teardown.
  /// </summary>
  internal static unsafe StdRuntime.sn._Node** GetParentChildSlot(StdRuntime.sn._Node* _Pnode)
  {
    return (StdRuntime.sn._Node**)((int)_Pnode + 4);
  }

  /// <summary>
  /// Right link at byte 8; FreeStringMapTree recurses into this subtree before stepping left.
  /// </summary>
  internal static unsafe StdRuntime.sn._Node** GetRightChildSlotOfStringMap(StdRuntime.sn._Node* _Pnode)
  {
    return (StdRuntime.sn._Node**)((int)_Pnode + 8);
  }

  /// <summary>
  /// Frees an sn tree from _Rootnode down, stopping at any node whose byte at 0x11 is non-zero, and
  /// leaving that node alive. Example: root A has left child B, B's left is sentinel S, and both
  /// right subtrees are empty. A's right subtree is freed, P becomes B and A is deleted. Then B's
  /// right subtree is freed, P becomes S and B is deleted. S's byte is set, so the loop ends with S
  /// intact. _Tree is passed down but never read.
  /// </summary>
  internal static unsafe void FreeStringMapTree(StdRuntime.StringMap* _Tree, StdRuntime.sn._Node* _Rootnode)
  {
    var _Pnode = _Rootnode;
    // If the starting node already has its stop byte set, nothing is freed, so passing the
    // sentinel of an empty tree does nothing.
    if (*((sbyte*)_Rootnode + 0x11) == 0)
    {
      do
      {
        // Right subtrees are handled by recursion and left steps by the loop, so stack depth grows
        // only with the number of right steps along a path.
        FreeStringMapTree(_Tree, (StdRuntime.sn._Node*)*((int*)_Pnode + 2));
        // The left link is read before the delete below; reading it afterwards would touch freed
        // memory.
        _Pnode = *((StdRuntime.sn._Node**)_Pnode);
        // _Rootnode still holds the node whose links were just read, so this deletes the current
        // node and never the node that ends the loop.
        delete((void*)_Rootnode);
        _Rootnode = _Pnode;
      } while (*((sbyte*)_Pnode + 0x11) == 0);
    }

  }

  /// <summary>
  /// Reads the head node pointer from word 6 of the map and returns the address 4 bytes into that
  /// node.
  /// </summary>
  internal static unsafe StdRuntime.sn._Node** GetHeadSlotOfStringMap(StdRuntime.StringMap* _Map)
  {
    return (StdRuntime.sn._Node**)(*((int*)_Map + 6) + 4);
  }

  /// <summary>
  /// Deletes one sn node; the allocator and count are ignored.
  /// </summary>
  internal static unsafe void FreeStringMapNode(StdRuntime.StringMapAllocator* _Alloc, StdRuntime.sn._Node* _Ptr, uint  __unnamed001)
  {
    delete((void*)_Ptr);
  }

  /// <summary>
  /// so nodes use the same link layout as sn nodes, with the left link as the first word.
  /// </summary>
  internal static unsafe StdRuntime.so._Node** GetLeftSlotWide(StdRuntime.so._Node* _Pnode)
  {
    return (StdRuntime.so._Node**)_Pnode;
  }

  /// <summary>
  /// Byte 4 of an so node.
  /// </summary>
  internal static unsafe StdRuntime.so._Node** GetParentSlotWide(StdRuntime.so._Node* _Pnode)
  {
    return (StdRuntime.so._Node**)((int)_Pnode + 4);
  }

  /// <summary>
  /// Byte 8 of an so node, the right-link offset the tree frees recurse into.
  /// </summary>
  internal static unsafe StdRuntime.so._Node** GetRightSlotWide(StdRuntime.so._Node* _Pnode)
  {
    return (StdRuntime.so._Node**)((int)_Pnode + 8);
  }

  /// <summary>
  /// Same two-word fill as InitIteratorFromIntMap. The node word is written before the owner word,
  /// and the order has no effect because both values come from the map.
  /// </summary>
  internal static unsafe StdRuntime.WideMap.iterator* InitIteratorFromWideMap(StdRuntime.WideMap* _Map, StdRuntime.WideMap.iterator* _Result)
  {
    *((int*)_Result + 1) = *((int*)_Map + 6);
    *(int*)_Result = *(int*)_Map;
    return _Result;
  }

  /// <summary>
  /// Deletes one so node regardless of the count argument.
  /// </summary>
  internal static unsafe void FreeWideMapNode(StdRuntime.WideMapAllocator* _Alloc, StdRuntime.so._Node* _Ptr, uint  __unnamed001)
  {
    delete((void*)_Ptr);
  }

  /// <summary>
  /// Left link of an sp node, at byte 0; FreeDoubleMapTree steps left through this word.
  /// </summary>
  internal static unsafe StdRuntime.sp._Node** GetLeftSlotDouble(StdRuntime.sp._Node* _Pnode)
  {
    return (StdRuntime.sp._Node**)_Pnode;
  }

  /// <summary>
  /// Byte 4 of an sp node.
  /// </summary>
  internal static unsafe StdRuntime.sp._Node** GetParentSlotDouble(StdRuntime.sp._Node* _Pnode)
  {
    return (StdRuntime.sp._Node**)((int)_Pnode + 4);
  }

  /// <summary>
  /// Byte 8 of an sp node, the subtree FreeDoubleMapTree recurses into.
  /// </summary>
  internal static unsafe StdRuntime.sp._Node** GetRightSlotDouble(StdRuntime.sp._Node* _Pnode)
  {
    return (StdRuntime.sp._Node**)((int)_Pnode + 8);
  }

  /// <summary>
  /// Same owner-word and head-node fill as the other iterator initialisers, applied to a DoubleMap.
  /// </summary>
  internal static unsafe StdRuntime.DoubleMap.iterator* InitIteratorFromDoubleMap(StdRuntime.DoubleMap* _Map, StdRuntime.DoubleMap.iterator* _Result)
  {
    *((int*)_Result + 1) = *((int*)_Map + 6);
    *(int*)_Result = *(int*)_Map;
    return _Result;
  }

  /// <summary>
  /// Deletes one sp node; the allocator and count are not used.
  /// </summary>
  internal static unsafe void FreeDoubleMapNode(StdRuntime.DoubleMapAllocator* _Alloc, StdRuntime.sp._Node* _Ptr, uint  __unnamed001)
  {
    delete((void*)_Ptr);
  }

  /// <summary>
  /// Adding 0x21 to an int pointer steps 33 ints, so jjc receives the address 132 bytes into the
  /// table.
  /// </summary>
  internal static unsafe uint GetTableCount(AtlInterop.NativeTableTt* table)
  {
    return jjc((int*)table + 0x21);
  }

  /// <summary>
  /// jjc receives the address 16 bytes (four ints) into the counter object.
  /// </summary>
  internal static unsafe uint GetOwnerCount(NativeCounterTu* counter)
  {
    return jjc((int*)counter + 4);
  }

  /// <summary>
  /// Adding 0x137 ints is 1244 bytes into the object. The increment is atomic, but its new value is
  /// discarded.
  /// </summary>
  internal static unsafe void IncrementOwnerCount(NativeCounterTu* counter)
  {
    InterlockedIncrement((int*)counter + 0x137);
  }

  /// <summary>
  /// Same 16-byte offset as GetOwnerCount, applied to a Tv counter.
  /// </summary>
  internal static unsafe uint GetCounterValue(NativeCounterTv* counter)
  {
    return jjc((int*)counter + 4);
  }

  /// <summary>
  /// Adding 0x136 ints is 1240 bytes into the object; the incremented value is not returned.
  /// </summary>
  internal static unsafe void IncrementCounter(NativeCounterTv* counter)
  {
    InterlockedIncrement((int*)counter + 0x136);
  }

  /// <summary>
  /// Same teardown as FreeStringMapTree, for ru nodes: right recursion through word 2, left step
  /// through word 0, and a stop byte at 0x11 that is never freed.
  /// </summary>
  internal static unsafe void FreeListTree(StdRuntime.ListOwner* _Tree, StdRuntime.ru._Node* _Rootnode)
  {
    var _Pnode = _Rootnode;
    if (*((sbyte*)_Rootnode + 0x11) == 0)
    {
      do
      {
        FreeListTree(_Tree, (StdRuntime.ru._Node*)*((int*)_Pnode + 2));
        _Pnode = *((StdRuntime.ru._Node**)_Pnode);
        delete((void*)_Rootnode);
        _Rootnode = _Pnode;
      } while (*((sbyte*)_Pnode + 0x11) == 0);
    }

  }

  /// <summary>
  /// Returns the address rather than the value, so callers can both test and set the byte at 0x31
  /// of an rx node; GetFlagRxNil gives the byte just before it.
  /// </summary>
  internal static unsafe sbyte* GetListNodeIsNilFlag(StdRuntime.rx._Node* _Pnode)
  {
    return (sbyte*)((int)_Pnode + 0x31);
  }

  /// <summary>
  /// Byte 0x11 of an ry node; GetFlagRyNil returns its neighbour at 0x10.
  /// </summary>
  internal static unsafe sbyte* GetBoolMapFlagA(StdRuntime.ry._Node* _Pnode)
  {
    return (sbyte*)((int)_Pnode + 0x11);
  }

  /// <summary>
  /// Byte 0x31 of an rz node, paired with GetFlagRzNil at 0x30.
  /// </summary>
  internal static unsafe sbyte* GetBoolMapFlagB(StdRuntime.rz._Node* _Pnode)
  {
    return (sbyte*)((int)_Pnode + 0x31);
  }

  /// <summary>
  /// Byte 0x11 of an sa node, paired with GetFlagSaNil at 0x10.
  /// </summary>
  internal static unsafe sbyte* GetBoolMapFlagC(StdRuntime.sa._Node* _Pnode)
  {
    return (sbyte*)((int)_Pnode + 0x11);
  }

  /// <summary>
  /// Byte 0x31 of an sb node, paired with 0x30.
  /// </summary>
  internal static unsafe sbyte* GetBoolMapFlagD(StdRuntime.sb._Node* _Pnode)
  {
    return (sbyte*)((int)_Pnode + 0x31);
  }

  /// <summary>
  /// Byte 0x11 of an sc node, paired with 0x10.
  /// </summary>
  internal static unsafe sbyte* GetBoolMapFlagE(StdRuntime.sc._Node* _Pnode)
  {
    return (sbyte*)((int)_Pnode + 0x11);
  }

  /// <summary>
  /// Byte 0x31 of an sd node, paired with 0x30.
  /// </summary>
  internal static unsafe sbyte* GetBoolMapFlagF(StdRuntime.sd._Node* _Pnode)
  {
    return (sbyte*)((int)_Pnode + 0x31);
  }

  /// <summary>
  /// Byte 0x11 of an se node, paired with 0x10.
  /// </summary>
  internal static unsafe sbyte* GetBoolMapFlagG(StdRuntime.se._Node* _Pnode)
  {
    return (sbyte*)((int)_Pnode + 0x11);
  }

  /// <summary>
  /// Before comparing, checks that the first word of _Left is non-zero and equal to the first word
  /// of _Right. With left {5, 100} and right {5, 100} the check passes and the result is true. With
  /// right {6, 100}, _invalid_parameter_noinfo is called first, and if it returns the nodes are
  /// still compared.
  /// </summary>
  internal static unsafe bool IntMapConstIteratorEquals(StdRuntime.BoolMapOwner.const_iterator* _Left, StdRuntime.BoolMapOwner.const_iterator* _Right)
  {
    uint __makefailok0 = (uint)*(int*)_Left;
    sbyte __isvalidarg0 = (sbyte)(__makefailok0 != 0 ? 1 : 0);
    // The non-short-circuit | evaluates both tests; either a zero owner word or a mismatch leads
    // to the report.
    if ((int)__isvalidarg0 == 0 | (byte)((int)__makefailok0 == *(int*)_Right ? 1 : 0) == 0)
    {
      _invalid_parameter_noinfo();
    }
    // Equality depends only on the second word, the current node.
    return (*((int*)_Left + 1) == *((int*)_Right + 1));
  }

  /// <summary>
  /// Same owner check as IntMapConstIteratorEquals, then the node comparison negated.
  /// </summary>
  internal static unsafe bool IntMapConstIteratorNotEquals(StdRuntime.BoolMapOwner.const_iterator* _Left, StdRuntime.BoolMapOwner.const_iterator* _Right)
  {
    uint __makefailok0 = (uint)*(int*)_Left;
    sbyte __isvalidarg0 = (sbyte)(__makefailok0 != 0 ? 1 : 0);
    if ((int)__isvalidarg0 == 0 | (byte)((int)__makefailok0 == *(int*)_Right ? 1 : 0) == 0)
    {
      _invalid_parameter_noinfo();
    }
    // Casting the comparison to a byte and testing it against zero is a logical not: equal nodes
    // give false.
    return ((byte)((*((int*)_Left + 1) == *((int*)_Right + 1)) ? 1 : 0) == 0);
  }

  /// <summary>
  /// Frees an sj tree in the same right-recursive, left-iterative order, stopping at a node whose
  /// byte 0x11 is set.
  /// </summary>
  internal static unsafe void FreeSetTreeSj(StdRuntime.FlagMapL* _Tree, StdRuntime.sj._Node* _Rootnode)
  {
    var _Pnode = _Rootnode;
    if (*((sbyte*)_Rootnode + 0x11) == 0)
    {
      do
      {
        FreeSetTreeSj(_Tree, (StdRuntime.sj._Node*)*((int*)_Pnode + 2));
        _Pnode = *((StdRuntime.sj._Node**)_Pnode);
        delete((void*)_Rootnode);
        _Rootnode = _Pnode;
      } while (*((sbyte*)_Pnode + 0x11) == 0);
    }

  }

  /// <summary>
  /// Byte 0x31 of an sm node; GetSetFlagSmNil returns byte 0x30.
  /// </summary>
  internal static unsafe sbyte* GetSetFlagSm(StdRuntime.sm._Node* _Pnode)
  {
    return (sbyte*)((int)_Pnode + 0x31);
  }

  /// <summary>
  /// Byte 0x11 of an sn node, the byte FreeStringMapTree tests; setting it through this pointer
  /// makes the free treat the node as the end of a branch.
  /// </summary>
  internal static unsafe sbyte* GetStringMapFlag(StdRuntime.sn._Node* _Pnode)
  {
    return (sbyte*)((int)_Pnode + 0x11);
  }

  /// <summary>
  /// Deletes the given SNotificationImpl pointer; the allocator and count are not used.
  /// </summary>
  internal static unsafe void FreeFlagMapAllocator(StdRuntime.FlagMapAllocator* _Alloc, SNotificationImpl* _Ptr, uint  __unnamed001)
  {
    delete((void*)_Ptr);
  }

  /// <summary>
  /// Owner check on the first words, then equality of the second words, for FlagMapA iterators.
  /// </summary>
  internal static unsafe bool FlagMapAConstIteratorEquals(StdRuntime.FlagMapA.const_iterator* _Left, StdRuntime.FlagMapA.const_iterator* _Right)
  {
    uint __makefailok0 = (uint)*(int*)_Left;
    sbyte __isvalidarg0 = (sbyte)(__makefailok0 != 0 ? 1 : 0);
    if ((int)__isvalidarg0 == 0 | (byte)((int)__makefailok0 == *(int*)_Right ? 1 : 0) == 0)
    {
      _invalid_parameter_noinfo();
    }
    return (*((int*)_Left + 1) == *((int*)_Right + 1));
  }

  /// <summary>
  /// FlagMapA inequality: same owner check, with the node comparison negated.
  /// </summary>
  internal static unsafe bool FlagMapAConstIteratorNotEquals(StdRuntime.FlagMapA.const_iterator* _Left, StdRuntime.FlagMapA.const_iterator* _Right)
  {
    uint __makefailok0 = (uint)*(int*)_Left;
    sbyte __isvalidarg0 = (sbyte)(__makefailok0 != 0 ? 1 : 0);
    if ((int)__isvalidarg0 == 0 | (byte)((int)__makefailok0 == *(int*)_Right ? 1 : 0) == 0)
    {
      _invalid_parameter_noinfo();
    }
    return ((byte)((*((int*)_Left + 1) == *((int*)_Right + 1)) ? 1 : 0) == 0);
  }

  /// <summary>
  /// FlagMapB equality with the same owner check.
  /// </summary>
  internal static unsafe bool FlagMapBConstIteratorEquals(StdRuntime.FlagMapB.const_iterator* _Left, StdRuntime.FlagMapB.const_iterator* _Right)
  {
    uint __makefailok0 = (uint)*(int*)_Left;
    sbyte __isvalidarg0 = (sbyte)(__makefailok0 != 0 ? 1 : 0);
    if ((int)__isvalidarg0 == 0 | (byte)((int)__makefailok0 == *(int*)_Right ? 1 : 0) == 0)
    {
      _invalid_parameter_noinfo();
    }
    return (*((int*)_Left + 1) == *((int*)_Right + 1));
  }

  /// <summary>
  /// FlagMapC equality, same owner check and node comparison.
  /// </summary>
  internal static unsafe bool FlagMapCConstIteratorEquals(StdRuntime.FlagMapC.const_iterator* _Left, StdRuntime.FlagMapC.const_iterator* _Right)
  {
    uint __makefailok0 = (uint)*(int*)_Left;
    sbyte __isvalidarg0 = (sbyte)(__makefailok0 != 0 ? 1 : 0);
    if ((int)__isvalidarg0 == 0 | (byte)((int)__makefailok0 == *(int*)_Right ? 1 : 0) == 0)
    {
      _invalid_parameter_noinfo();
    }
    return (*((int*)_Left + 1) == *((int*)_Right + 1));
  }

  /// <summary>
  /// FlagMapC inequality; a failed owner check is reported before the negated comparison.
  /// </summary>
  internal static unsafe bool FlagMapCConstIteratorNotEquals(StdRuntime.FlagMapC.const_iterator* _Left, StdRuntime.FlagMapC.const_iterator* _Right)
  {
    uint __makefailok0 = (uint)*(int*)_Left;
    sbyte __isvalidarg0 = (sbyte)(__makefailok0 != 0 ? 1 : 0);
    if ((int)__isvalidarg0 == 0 | (byte)((int)__makefailok0 == *(int*)_Right ? 1 : 0) == 0)
    {
      _invalid_parameter_noinfo();
    }
    return ((byte)((*((int*)_Left + 1) == *((int*)_Right + 1)) ? 1 : 0) == 0);
  }

  /// <summary>
  /// FlagMapD equality.
  /// </summary>
  internal static unsafe bool FlagMapDConstIteratorEquals(StdRuntime.FlagMapD.const_iterator* _Left, StdRuntime.FlagMapD.const_iterator* _Right)
  {
    uint __makefailok0 = (uint)*(int*)_Left;
    sbyte __isvalidarg0 = (sbyte)(__makefailok0 != 0 ? 1 : 0);
    if ((int)__isvalidarg0 == 0 | (byte)((int)__makefailok0 == *(int*)_Right ? 1 : 0) == 0)
    {
      _invalid_parameter_noinfo();
    }
    return (*((int*)_Left + 1) == *((int*)_Right + 1));
  }

  /// <summary>
  /// FlagMapE equality.
  /// </summary>
  internal static unsafe bool FlagMapEConstIteratorEquals(StdRuntime.FlagMapE.const_iterator* _Left, StdRuntime.FlagMapE.const_iterator* _Right)
  {
    uint __makefailok0 = (uint)*(int*)_Left;
    sbyte __isvalidarg0 = (sbyte)(__makefailok0 != 0 ? 1 : 0);
    if ((int)__isvalidarg0 == 0 | (byte)((int)__makefailok0 == *(int*)_Right ? 1 : 0) == 0)
    {
      _invalid_parameter_noinfo();
    }
    return (*((int*)_Left + 1) == *((int*)_Right + 1));
  }

  /// <summary>
  /// FlagMapE inequality.
  /// </summary>
  internal static unsafe bool FlagMapEConstIteratorNotEquals(StdRuntime.FlagMapE.const_iterator* _Left, StdRuntime.FlagMapE.const_iterator* _Right)
  {
    uint __makefailok0 = (uint)*(int*)_Left;
    sbyte __isvalidarg0 = (sbyte)(__makefailok0 != 0 ? 1 : 0);
    if ((int)__isvalidarg0 == 0 | (byte)((int)__makefailok0 == *(int*)_Right ? 1 : 0) == 0)
    {
      _invalid_parameter_noinfo();
    }
    return ((byte)((*((int*)_Left + 1) == *((int*)_Right + 1)) ? 1 : 0) == 0);
  }

  /// <summary>
  /// FlagMapF equality.
  /// </summary>
  internal static unsafe bool FlagMapFConstIteratorEquals(StdRuntime.FlagMapF.const_iterator* _Left, StdRuntime.FlagMapF.const_iterator* _Right)
  {
    uint __makefailok0 = (uint)*(int*)_Left;
    sbyte __isvalidarg0 = (sbyte)(__makefailok0 != 0 ? 1 : 0);
    if ((int)__isvalidarg0 == 0 | (byte)((int)__makefailok0 == *(int*)_Right ? 1 : 0) == 0)
    {
      _invalid_parameter_noinfo();
    }
    return (*((int*)_Left + 1) == *((int*)_Right + 1));
  }

  /// <summary>
  /// FlagMapG equality.
  /// </summary>
  internal static unsafe bool FlagMapGConstIteratorEquals(StdRuntime.FlagMapG.const_iterator* _Left, StdRuntime.FlagMapG.const_iterator* _Right)
  {
    uint __makefailok0 = (uint)*(int*)_Left;
    sbyte __isvalidarg0 = (sbyte)(__makefailok0 != 0 ? 1 : 0);
    if ((int)__isvalidarg0 == 0 | (byte)((int)__makefailok0 == *(int*)_Right ? 1 : 0) == 0)
    {
      _invalid_parameter_noinfo();
    }
    return (*((int*)_Left + 1) == *((int*)_Right + 1));
  }

  /// <summary>
  /// FlagMapG inequality.
  /// </summary>
  internal static unsafe bool FlagMapGConstIteratorNotEquals(StdRuntime.FlagMapG.const_iterator* _Left, StdRuntime.FlagMapG.const_iterator* _Right)
  {
    uint __makefailok0 = (uint)*(int*)_Left;
    sbyte __isvalidarg0 = (sbyte)(__makefailok0 != 0 ? 1 : 0);
    if ((int)__isvalidarg0 == 0 | (byte)((int)__makefailok0 == *(int*)_Right ? 1 : 0) == 0)
    {
      _invalid_parameter_noinfo();
    }
    return ((byte)((*((int*)_Left + 1) == *((int*)_Right + 1)) ? 1 : 0) == 0);
  }

  /// <summary>
  /// FlagMapH equality.
  /// </summary>
  internal static unsafe bool FlagMapHConstIteratorEquals(StdRuntime.FlagMapH.const_iterator* _Left, StdRuntime.FlagMapH.const_iterator* _Right)
  {
    uint __makefailok0 = (uint)*(int*)_Left;
    sbyte __isvalidarg0 = (sbyte)(__makefailok0 != 0 ? 1 : 0);
    if ((int)__isvalidarg0 == 0 | (byte)((int)__makefailok0 == *(int*)_Right ? 1 : 0) == 0)
    {
      _invalid_parameter_noinfo();
    }
    return (*((int*)_Left + 1) == *((int*)_Right + 1));
  }

  /// <summary>
  /// Equality for ByteMapOwner iterators, with the same owner check.
  /// </summary>
  internal static unsafe bool FlagMapIConstIteratorEquals(StdRuntime.ByteMapOwner.const_iterator* _Left, StdRuntime.ByteMapOwner.const_iterator* _Right)
  {
    uint __makefailok0 = (uint)*(int*)_Left;
    sbyte __isvalidarg0 = (sbyte)(__makefailok0 != 0 ? 1 : 0);
    if ((int)__isvalidarg0 == 0 | (byte)((int)__makefailok0 == *(int*)_Right ? 1 : 0) == 0)
    {
      _invalid_parameter_noinfo();
    }
    return (*((int*)_Left + 1) == *((int*)_Right + 1));
  }

  /// <summary>
  /// FlagMapJ equality.
  /// </summary>
  internal static unsafe bool FlagMapJConstIteratorEquals(StdRuntime.FlagMapJ.const_iterator* _Left, StdRuntime.FlagMapJ.const_iterator* _Right)
  {
    uint __makefailok0 = (uint)*(int*)_Left;
    sbyte __isvalidarg0 = (sbyte)(__makefailok0 != 0 ? 1 : 0);
    if ((int)__isvalidarg0 == 0 | (byte)((int)__makefailok0 == *(int*)_Right ? 1 : 0) == 0)
    {
      _invalid_parameter_noinfo();
    }
    return (*((int*)_Left + 1) == *((int*)_Right + 1));
  }

  /// <summary>
  /// FlagMapJ inequality.
  /// </summary>
  internal static unsafe bool FlagMapJConstIteratorNotEquals(StdRuntime.FlagMapJ.const_iterator* _Left, StdRuntime.FlagMapJ.const_iterator* _Right)
  {
    uint __makefailok0 = (uint)*(int*)_Left;
    sbyte __isvalidarg0 = (sbyte)(__makefailok0 != 0 ? 1 : 0);
    if ((int)__isvalidarg0 == 0 | (byte)((int)__makefailok0 == *(int*)_Right ? 1 : 0) == 0)
    {
      _invalid_parameter_noinfo();
    }
    return ((byte)((*((int*)_Left + 1) == *((int*)_Right + 1)) ? 1 : 0) == 0);
  }

  /// <summary>
  /// FlagMapK equality.
  /// </summary>
  internal static unsafe bool FlagMapKConstIteratorEquals(StdRuntime.FlagMapK.const_iterator* _Left, StdRuntime.FlagMapK.const_iterator* _Right)
  {
    uint __makefailok0 = (uint)*(int*)_Left;
    sbyte __isvalidarg0 = (sbyte)(__makefailok0 != 0 ? 1 : 0);
    if ((int)__isvalidarg0 == 0 | (byte)((int)__makefailok0 == *(int*)_Right ? 1 : 0) == 0)
    {
      _invalid_parameter_noinfo();
    }
    return (*((int*)_Left + 1) == *((int*)_Right + 1));
  }

  /// <summary>
  /// FlagMapK inequality.
  /// </summary>
  internal static unsafe bool FlagMapKConstIteratorNotEquals(StdRuntime.FlagMapK.const_iterator* _Left, StdRuntime.FlagMapK.const_iterator* _Right)
  {
    uint __makefailok0 = (uint)*(int*)_Left;
    sbyte __isvalidarg0 = (sbyte)(__makefailok0 != 0 ? 1 : 0);
    if ((int)__isvalidarg0 == 0 | (byte)((int)__makefailok0 == *(int*)_Right ? 1 : 0) == 0)
    {
      _invalid_parameter_noinfo();
    }
    return ((byte)((*((int*)_Left + 1) == *((int*)_Right + 1)) ? 1 : 0) == 0);
  }

  /// <summary>
  /// IntMap equality; iterators built by InitIteratorFromIntMap from the same map pass the owner
  /// check.
  /// </summary>
  internal static unsafe bool IntMapConstIteratorEqualsK(StdRuntime.IntMap.const_iterator* _Left, StdRuntime.IntMap.const_iterator* _Right)
  {
    uint __makefailok0 = (uint)*(int*)_Left;
    sbyte __isvalidarg0 = (sbyte)(__makefailok0 != 0 ? 1 : 0);
    if ((int)__isvalidarg0 == 0 | (byte)((int)__makefailok0 == *(int*)_Right ? 1 : 0) == 0)
    {
      _invalid_parameter_noinfo();
    }
    return (*((int*)_Left + 1) == *((int*)_Right + 1));
  }

  /// <summary>
  /// IntMap inequality with the same owner check.
  /// </summary>
  internal static unsafe bool IntMapConstIteratorNotEqualsK(StdRuntime.IntMap.const_iterator* _Left, StdRuntime.IntMap.const_iterator* _Right)
  {
    uint __makefailok0 = (uint)*(int*)_Left;
    sbyte __isvalidarg0 = (sbyte)(__makefailok0 != 0 ? 1 : 0);
    if ((int)__isvalidarg0 == 0 | (byte)((int)__makefailok0 == *(int*)_Right ? 1 : 0) == 0)
    {
      _invalid_parameter_noinfo();
    }
    return ((byte)((*((int*)_Left + 1) == *((int*)_Right + 1)) ? 1 : 0) == 0);
  }

  /// <summary>
  /// StringMap inequality; a zero owner word on the left always triggers the report.
  /// </summary>
  internal static unsafe bool StringMapConstIteratorNotEquals(StdRuntime.StringMap.const_iterator* _Left, StdRuntime.StringMap.const_iterator* _Right)
  {
    uint __makefailok0 = (uint)*(int*)_Left;
    sbyte __isvalidarg0 = (sbyte)(__makefailok0 != 0 ? 1 : 0);
    if ((int)__isvalidarg0 == 0 | (byte)((int)__makefailok0 == *(int*)_Right ? 1 : 0) == 0)
    {
      _invalid_parameter_noinfo();
    }
    return ((byte)((*((int*)_Left + 1) == *((int*)_Right + 1)) ? 1 : 0) == 0);
  }

  /// <summary>
  /// WideMap equality, checking the owner word copied in by InitIteratorFromWideMap.
  /// </summary>
  internal static unsafe bool WideMapConstIteratorEquals(StdRuntime.WideMap.const_iterator* _Left, StdRuntime.WideMap.const_iterator* _Right)
  {
    uint __makefailok0 = (uint)*(int*)_Left;
    sbyte __isvalidarg0 = (sbyte)(__makefailok0 != 0 ? 1 : 0);
    if ((int)__isvalidarg0 == 0 | (byte)((int)__makefailok0 == *(int*)_Right ? 1 : 0) == 0)
    {
      _invalid_parameter_noinfo();
    }
    return (*((int*)_Left + 1) == *((int*)_Right + 1));
  }

  /// <summary>
  /// WideMap inequality.
  /// </summary>
  internal static unsafe bool WideMapConstIteratorNotEquals(StdRuntime.WideMap.const_iterator* _Left, StdRuntime.WideMap.const_iterator* _Right)
  {
    uint __makefailok0 = (uint)*(int*)_Left;
    sbyte __isvalidarg0 = (sbyte)(__makefailok0 != 0 ? 1 : 0);
    if ((int)__isvalidarg0 == 0 | (byte)((int)__makefailok0 == *(int*)_Right ? 1 : 0) == 0)
    {
      _invalid_parameter_noinfo();
    }
    return ((byte)((*((int*)_Left + 1) == *((int*)_Right + 1)) ? 1 : 0) == 0);
  }

  /// <summary>
  /// DoubleMap equality.
  /// </summary>
  internal static unsafe bool DoubleMapConstIteratorEquals(StdRuntime.DoubleMap.const_iterator* _Left, StdRuntime.DoubleMap.const_iterator* _Right)
  {
    uint __makefailok0 = (uint)*(int*)_Left;
    sbyte __isvalidarg0 = (sbyte)(__makefailok0 != 0 ? 1 : 0);
    if ((int)__isvalidarg0 == 0 | (byte)((int)__makefailok0 == *(int*)_Right ? 1 : 0) == 0)
    {
      _invalid_parameter_noinfo();
    }
    return (*((int*)_Left + 1) == *((int*)_Right + 1));
  }

  /// <summary>
  /// DoubleMap inequality.
  /// </summary>
  internal static unsafe bool DoubleMapConstIteratorNotEquals(StdRuntime.DoubleMap.const_iterator* _Left, StdRuntime.DoubleMap.const_iterator* _Right)
  {
    uint __makefailok0 = (uint)*(int*)_Left;
    sbyte __isvalidarg0 = (sbyte)(__makefailok0 != 0 ? 1 : 0);
    if ((int)__isvalidarg0 == 0 | (byte)((int)__makefailok0 == *(int*)_Right ? 1 : 0) == 0)
    {
      _invalid_parameter_noinfo();
    }
    return ((byte)((*((int*)_Left + 1) == *((int*)_Right + 1)) ? 1 : 0) == 0);
  }

  /// <summary>
  /// Byte 0x14 of an rw node; the neighbouring byte 0x15 is the one FreeSetTreeRw tests.
  /// </summary>
  internal static unsafe sbyte* GetSetFlagRw(StdRuntime.rw._Node* _Pnode)
  {
    return (sbyte*)((int)_Pnode + 0x14);
  }

  /// <summary>
  /// Byte 0x15, the stop byte FreeSetTreeRw tests before freeing each rw node.
  /// </summary>
  internal static unsafe sbyte* GetSetFlagRwB(StdRuntime.rw._Node* _Pnode)
  {
    return (sbyte*)((int)_Pnode + 0x15);
  }

  /// <summary>
  /// Frees an rw tree right-recursively and left-iteratively, leaving untouched any node whose byte
  /// 0x15 is non-zero.
  /// </summary>
  internal static unsafe void FreeSetTreeRw(StdRuntime.BoolMapOwner* _Tree, StdRuntime.rw._Node* _Rootnode)
  {
    var _Pnode = _Rootnode;
    if (*((sbyte*)_Rootnode + 0x15) == 0)
    {
      do
      {
        FreeSetTreeRw(_Tree, (StdRuntime.rw._Node*)*((int*)_Pnode + 2));
        _Pnode = *((StdRuntime.rw._Node**)_Pnode);
        delete((void*)_Rootnode);
        _Rootnode = _Pnode;
      } while (*((sbyte*)_Pnode + 0x15) == 0);
    }

  }

  /// <summary>
  /// Address 8 bytes into the head node stored at word 6 of the owner.
  /// </summary>
  internal static unsafe StdRuntime.rw._Node** GetBoolOwnerHeadRight(StdRuntime.BoolMapOwner* _Map)
  {
    return (StdRuntime.rw._Node**)(*((int*)_Map + 6) + 8);
  }

  /// <summary>
  /// Address 4 bytes into the same head node.
  /// </summary>
  internal static unsafe StdRuntime.rw._Node** GetBoolOwnerHeadLeft(StdRuntime.BoolMapOwner* _Map)
  {
    return (StdRuntime.rw._Node**)(*((int*)_Map + 6) + 4);
  }

  /// <summary>
  /// Byte 0x30 of an rx node.
  /// </summary>
  internal static unsafe sbyte* GetFlagRxNil(StdRuntime.rx._Node* _Pnode)
  {
    return (sbyte*)((int)_Pnode + 0x30);
  }

  /// <summary>
  /// Byte 0x10 of an ry node.
  /// </summary>
  internal static unsafe sbyte* GetFlagRyNil(StdRuntime.ry._Node* _Pnode)
  {
    return (sbyte*)((int)_Pnode + 0x10);
  }

  /// <summary>
  /// Byte 0x30 of an rz node.
  /// </summary>
  internal static unsafe sbyte* GetFlagRzNil(StdRuntime.rz._Node* _Pnode)
  {
    return (sbyte*)((int)_Pnode + 0x30);
  }

  /// <summary>
  /// Byte 0x10 of an sa node.
  /// </summary>
  internal static unsafe sbyte* GetFlagSaNil(StdRuntime.sa._Node* _Pnode)
  {
    return (sbyte*)((int)_Pnode + 0x10);
  }

  /// <summary>
  /// Byte 0x30 of an sb node.
  /// </summary>
  internal static unsafe sbyte* GetFlagSbNil(StdRuntime.sb._Node* _Pnode)
  {
    return (sbyte*)((int)_Pnode + 0x30);
  }

  /// <summary>
  /// Byte 0x10 of an sc node.
  /// </summary>
  internal static unsafe sbyte* GetFlagScNil(StdRuntime.sc._Node* _Pnode)
  {
    return (sbyte*)((int)_Pnode + 0x10);
  }

  /// <summary>
  /// Byte 0x30 of an sd node.
  /// </summary>
  internal static unsafe sbyte* GetFlagSdNil(StdRuntime.sd._Node* _Pnode)
  {
    return (sbyte*)((int)_Pnode + 0x30);
  }

  /// <summary>
  /// Byte 0x10 of an se node.
  /// </summary>
  internal static unsafe sbyte* GetFlagSeNil(StdRuntime.se._Node* _Pnode)
  {
    return (sbyte*)((int)_Pnode + 0x10);
  }

  /// <summary>
  /// Byte 0x14 of an sf node.
  /// </summary>
  internal static unsafe sbyte* GetByteMapFlagSf(StdRuntime.sf._Node* _Pnode)
  {
    return (sbyte*)((int)_Pnode + 0x14);
  }

  /// <summary>
  /// Byte 0x15 of an sf node, the byte FreeByteMapTree tests to stop.
  /// </summary>
  internal static unsafe sbyte* GetByteMapFlagSfB(StdRuntime.sf._Node* _Pnode)
  {
    return (sbyte*)((int)_Pnode + 0x15);
  }

  /// <summary>
  /// Frees an sf tree, recursing right and looping left, and stops at any node whose byte 0x15 is
  /// set.
  /// </summary>
  internal static unsafe void FreeByteMapTree(StdRuntime.ByteMapOwner* _Tree, StdRuntime.sf._Node* _Rootnode)
  {
    var _Pnode = _Rootnode;
    if (*((sbyte*)_Rootnode + 0x15) == 0)
    {
      do
      {
        FreeByteMapTree(_Tree, (StdRuntime.sf._Node*)*((int*)_Pnode + 2));
        _Pnode = *((StdRuntime.sf._Node**)_Pnode);
        delete((void*)_Rootnode);
        _Rootnode = _Pnode;
      } while (*((sbyte*)_Pnode + 0x15) == 0);
    }

  }

  /// <summary>
  /// Address 4 bytes into the head node read from word 6 of the owner.
  /// </summary>
  internal static unsafe StdRuntime.sf._Node** GetByteOwnerHeadLeft(StdRuntime.ByteMapOwner* _Map)
  {
    return (StdRuntime.sf._Node**)(*((int*)_Map + 6) + 4);
  }

  /// <summary>
  /// Byte 0x20 of an sg node.
  /// </summary>
  internal static unsafe sbyte* GetFlagSgA(StdRuntime.sg._Node* _Pnode)
  {
    return (sbyte*)((int)_Pnode + 0x20);
  }

  /// <summary>
  /// Byte 0x21 of an sg node, the stop byte of FreeFlagSgTree.
  /// </summary>
  internal static unsafe sbyte* GetFlagSgB(StdRuntime.sg._Node* _Pnode)
  {
    return (sbyte*)((int)_Pnode + 0x21);
  }

  /// <summary>
  /// Frees an sg tree in the same order, stopping where byte 0x21 is non-zero.
  /// </summary>
  internal static unsafe void FreeFlagSgTree(StdRuntime.FlagMapJ* _Tree, StdRuntime.sg._Node* _Rootnode)
  {
    var _Pnode = _Rootnode;
    if (*((sbyte*)_Rootnode + 0x21) == 0)
    {
      do
      {
        FreeFlagSgTree(_Tree, (StdRuntime.sg._Node*)*((int*)_Pnode + 2));
        _Pnode = *((StdRuntime.sg._Node**)_Pnode);
        delete((void*)_Rootnode);
        _Rootnode = _Pnode;
      } while (*((sbyte*)_Pnode + 0x21) == 0);
    }

  }

  /// <summary>
  /// Address 4 bytes into the FlagMapJ head node.
  /// </summary>
  internal static unsafe StdRuntime.sg._Node** GetFlagSgHeadLeft(StdRuntime.FlagMapJ* _Map)
  {
    return (StdRuntime.sg._Node**)(*((int*)_Map + 6) + 4);
  }

  /// <summary>
  /// Byte 0x34 of an sh node.
  /// </summary>
  internal static unsafe sbyte* GetFlagShA(StdRuntime.sh._Node* _Pnode)
  {
    return (sbyte*)((int)_Pnode + 0x34);
  }

  /// <summary>
  /// Byte 0x35 of an sh node, the stop byte of FreeFlagShTree.
  /// </summary>
  internal static unsafe sbyte* GetFlagShB(StdRuntime.sh._Node* _Pnode)
  {
    return (sbyte*)((int)_Pnode + 0x35);
  }

  /// <summary>
  /// Frees an sh tree, stopping where byte 0x35 is non-zero; links sit at bytes 0 and 8 as in the
  /// other node types.
  /// </summary>
  internal static unsafe void FreeFlagShTree(StdRuntime.FlagMapK* _Tree, StdRuntime.sh._Node* _Rootnode)
  {
    var _Pnode = _Rootnode;
    if (*((sbyte*)_Rootnode + 0x35) == 0)
    {
      do
      {
        FreeFlagShTree(_Tree, (StdRuntime.sh._Node*)*((int*)_Pnode + 2));
        _Pnode = *((StdRuntime.sh._Node**)_Pnode);
        delete((void*)_Rootnode);
        _Rootnode = _Pnode;
      } while (*((sbyte*)_Pnode + 0x35) == 0);
    }

  }

  /// <summary>
  /// Address 4 bytes into the FlagMapK head node.
  /// </summary>
  internal static unsafe StdRuntime.sh._Node** GetFlagShHeadLeft(StdRuntime.FlagMapK* _Map)
  {
    return (StdRuntime.sh._Node**)(*((int*)_Map + 6) + 4);
  }

  /// <summary>
  /// Hands the iterator to fme and returns the same pointer, not a copy, so the call can be
  /// chained.
  /// </summary>
  internal static unsafe StdRuntime.BoolMapOwner.const_iterator* AdvanceBoolConstIterator(StdRuntime.BoolMapOwner.const_iterator* _Where)
  {
    fme(_Where);
    return _Where;
  }

  /// <summary>
  /// Reads the iterator's second word, the node the equality helpers compare; no owner check is
  /// made here.
  /// </summary>
  internal static unsafe StdRuntime.rw._Node* GetBoolConstIteratorNode(StdRuntime.BoolMapOwner.const_iterator* _Where)
  {
    return (StdRuntime.rw._Node*)*((int*)_Where + 1);
  }

  /// <summary>
  /// Byte 0x30 of an sm node, beside the 0x31 byte from GetSetFlagSm.
  /// </summary>
  internal static unsafe sbyte* GetSetFlagSmNil(StdRuntime.sm._Node* _Pnode)
  {
    return (sbyte*)((int)_Pnode + 0x30);
  }

  /// <summary>
  /// Byte 0x10 of an sn node, beside the stop byte at 0x11.
  /// </summary>
  internal static unsafe sbyte* GetStringMapNil(StdRuntime.sn._Node* _Pnode)
  {
    return (sbyte*)((int)_Pnode + 0x10);
  }

  /// <summary>
  /// Byte 0x20 of an so node.
  /// </summary>
  internal static unsafe sbyte* GetWideMapFlagA(StdRuntime.so._Node* _Pnode)
  {
    return (sbyte*)((int)_Pnode + 0x20);
  }

  /// <summary>
  /// Byte 0x21 of an so node.
  /// </summary>
  internal static unsafe sbyte* GetWideMapFlagB(StdRuntime.so._Node* _Pnode)
  {
    return (sbyte*)((int)_Pnode + 0x21);
  }

  /// <summary>
  /// Address 8 bytes into the WideMap head node.
  /// </summary>
  internal static unsafe StdRuntime.so._Node** GetWideOwnerHeadRight(StdRuntime.WideMap* _Map)
  {
    return (StdRuntime.so._Node**)(*((int*)_Map + 6) + 8);
  }

  /// <summary>
  /// Address 4 bytes into the WideMap head node.
  /// </summary>
  internal static unsafe StdRuntime.so._Node** GetWideOwnerHeadLeft(StdRuntime.WideMap* _Map)
  {
    return (StdRuntime.so._Node**)(*((int*)_Map + 6) + 4);
  }

  /// <summary>
  /// Byte 0x10 of an sp node.
  /// </summary>
  internal static unsafe sbyte* GetDoubleMapFlagA(StdRuntime.sp._Node* _Pnode)
  {
    return (sbyte*)((int)_Pnode + 0x10);
  }

  /// <summary>
  /// Byte 0x11 of an sp node, the stop byte FreeDoubleMapTree tests.
  /// </summary>
  internal static unsafe sbyte* GetDoubleMapFlagB(StdRuntime.sp._Node* _Pnode)
  {
    return (sbyte*)((int)_Pnode + 0x11);
  }

  /// <summary>
  /// Frees an sp tree right-recursively and left-iteratively, leaving any node whose byte 0x11 is
  /// set.
  /// </summary>
  internal static unsafe void FreeDoubleMapTree(StdRuntime.DoubleMap* _Tree, StdRuntime.sp._Node* _Rootnode)
  {
    var _Pnode = _Rootnode;
    if (*((sbyte*)_Rootnode + 0x11) == 0)
    {
      do
      {
        FreeDoubleMapTree(_Tree, (StdRuntime.sp._Node*)*((int*)_Pnode + 2));
        _Pnode = *((StdRuntime.sp._Node**)_Pnode);
        delete((void*)_Rootnode);
        _Rootnode = _Pnode;
      } while (*((sbyte*)_Pnode + 0x11) == 0);
    }

  }

  /// <summary>
  /// Address 4 bytes into the DoubleMap head node.
  /// </summary>
  internal static unsafe StdRuntime.sp._Node** GetDoubleOwnerHeadLeft(StdRuntime.DoubleMap* _Map)
  {
    return (StdRuntime.sp._Node**)(*((int*)_Map + 6) + 4);
  }

  /// <summary>
  /// Passes the iterator to fmf and returns the same pointer.
  /// </summary>
  internal static unsafe StdRuntime.FlagMapA.const_iterator* AdvanceFlagMapAConstIterator(StdRuntime.FlagMapA.const_iterator* _Where)
  {
    fmf(_Where);
    return _Where;
  }

  /// <summary>
  /// Second word of a FlagMapA iterator, taken as an rx node.
  /// </summary>
  internal static unsafe StdRuntime.rx._Node* GetFlagMapAConstIteratorNode(StdRuntime.FlagMapA.const_iterator* _Where)
  {
    return (StdRuntime.rx._Node*)*((int*)_Where + 1);
  }

  /// <summary>
  /// Passes the iterator to fmh and returns the same pointer.
  /// </summary>
  internal static unsafe StdRuntime.FlagMapC.const_iterator* AdvanceFlagMapCConstIterator(StdRuntime.FlagMapC.const_iterator* _Where)
  {
    fmh(_Where);
    return _Where;
  }

  /// <summary>
  /// Second word of a FlagMapC iterator, taken as an rz node.
  /// </summary>
  internal static unsafe StdRuntime.rz._Node* GetFlagMapCConstIteratorNode(StdRuntime.FlagMapC.const_iterator* _Where)
  {
    return (StdRuntime.rz._Node*)*((int*)_Where + 1);
  }

  /// <summary>
  /// Passes the iterator to fmj and returns the same pointer.
  /// </summary>
  internal static unsafe StdRuntime.FlagMapE.const_iterator* AdvanceFlagMapEConstIterator(StdRuntime.FlagMapE.const_iterator* _Where)
  {
    fmj(_Where);
    return _Where;
  }

  /// <summary>
  /// Second word of a FlagMapE iterator, taken as an sb node.
  /// </summary>
  internal static unsafe StdRuntime.sb._Node* GetFlagMapEConstIteratorNode(StdRuntime.FlagMapE.const_iterator* _Where)
  {
    return (StdRuntime.sb._Node*)*((int*)_Where + 1);
  }

  /// <summary>
  /// Passes the iterator to fml and returns the same pointer.
  /// </summary>
  internal static unsafe StdRuntime.FlagMapG.const_iterator* AdvanceFlagMapGConstIterator(StdRuntime.FlagMapG.const_iterator* _Where)
  {
    fml(_Where);
    return _Where;
  }

  /// <summary>
  /// Second word of a FlagMapG iterator, taken as an sd node.
  /// </summary>
  internal static unsafe StdRuntime.sd._Node* GetFlagMapGConstIteratorNode(StdRuntime.FlagMapG.const_iterator* _Where)
  {
    return (StdRuntime.sd._Node*)*((int*)_Where + 1);
  }

  /// <summary>
  /// Passes the iterator to fmq and returns the same pointer.
  /// </summary>
  internal static unsafe StdRuntime.IntMap.const_iterator* AdvanceIntMapConstIterator(StdRuntime.IntMap.const_iterator* _Where)
  {
    fmq(_Where);
    return _Where;
  }

  /// <summary>
  /// Second word of an IntMap iterator; after InitIteratorFromIntMap this is the map's head node.
  /// </summary>
  internal static unsafe StdRuntime.sm._Node* GetIntMapConstIteratorNode(StdRuntime.IntMap.const_iterator* _Where)
  {
    return (StdRuntime.sm._Node*)*((int*)_Where + 1);
  }

  /// <summary>
  /// Passes the iterator to fms and returns the same pointer.
  /// </summary>
  internal static unsafe StdRuntime.WideMap.const_iterator* AdvanceWideMapConstIterator(StdRuntime.WideMap.const_iterator* _Where)
  {
    fms(_Where);
    return _Where;
  }

  /// <summary>
  /// Second word of a WideMap iterator, taken as an so node; after InitIteratorFromWideMap it is
  /// the head node.
  /// </summary>
  internal static unsafe StdRuntime.so._Node* GetWideMapConstIteratorNode(StdRuntime.WideMap.const_iterator* _Where)
  {
    return (StdRuntime.so._Node*)*((int*)_Where + 1);
  }

} // Module1
