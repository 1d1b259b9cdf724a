/*
 * Native helper routines behind the window-level and zoom/pan tools, written as raw pointer code
 * over C++-style objects whose pointers are stored as 32-bit words at fixed byte offsets. They
 * cover several groups: string and GUID ordering for sorted containers, construction and teardown
 * of connection points, commands and event sinks, and tree, list and vector storage. They also
 * cover GCHandle slots that let native objects hold managed selector and sink objects, and dialog
 * callbacks for the zoom/pan dialogs. Constructors zero their fields before any other routine
 * reads them. Each GCHandle slot must be allocated before it is set or read, and freed last.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows;
using Valvaren.Hrs.PresentationModel;

internal partial class Module1
{
    /// <summary>
    /// Orders two zero-terminated 16-bit strings the way a map comparer needs. It returns true only
    /// when the first differing unit of pSource is smaller. Examples: "ab" vs "ac" gives true at
    /// index 1; "a" vs "ab" gives true because the terminator 0 is below 'b'; equal strings give
    /// false when both reach 0. Units are read as signed shorts, so values above 0x7FFF sort as
    /// negative.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsWideStringLess(CValvaRenEqual* self, char* pSource, char* pTarget)
    {
        short sourceChar;
        short targetChar;
        char* cursor;
        cursor = pTarget;
        sourceChar = *(short*)pSource;
        targetChar = *(short*)pTarget;
        // The loop is entered only while the current source unit is not smaller. Otherwise the
        // first unit already decides the result.
        if (sourceChar >= targetChar)
        {
            int offset;
            // The byte distance between the two strings lets a single cursor step through both:
            // the target is read at cursor and the source at cursor plus offset.
            offset = (int)((nint)pSource - (nint)pTarget);
            do
            {
                // A bigger source unit, or a source terminator reached while all units so far were
                // equal, means pSource is not less.
                if (sourceChar > targetChar || sourceChar == 0)
                {
                    return false;
                }
                cursor++;
                sourceChar = *(short*)(offset + (nint)cursor);
                targetChar = *(short*)cursor;
            } while (sourceChar >= targetChar);
        }
        return true;
    }

    /// <summary>
    /// Builds a System.Guid field by field in the native GUID layout: a 32-bit value at offset 0,
    /// two 16-bit values at offsets 4 and 6, then eight single bytes at offsets 8 to 15. Reading
    /// each part separately keeps the managed value equal to the native one without assuming the
    /// two structs share a layout.
    /// </summary>
    internal static unsafe Guid ToManagedGuid(_GUID* guid)
    {
        Guid result;
        result = new Guid((uint)*(int*)guid, *(ushort*)((nint)guid + 4), *(ushort*)((nint)guid + 6), *(byte*)((nint)guid + 8), *(byte*)((nint)guid + 9), *(byte*)((nint)guid + 10), *(byte*)((nint)guid + 11), *(byte*)((nint)guid + 12), *(byte*)((nint)guid + 13), *(byte*)((nint)guid + 14), *(byte*)((nint)guid + 15));
        return result;
    }

    internal static void InitializeWindowLevelToolIid()
    {
        lil = IID_IValvaRenWindowLevelTool;
    }

    internal static unsafe void DestroyWindowLevelConnectionPoint(ayw* self)
    {
        uic((ATL.qu*)self);
    }

    /// <summary>
    /// The string handle at offset 4 of the record is given to plz and then zeroed. A second call
    /// therefore finds 0 and does nothing.
    /// </summary>
    internal static unsafe void ReleaseLastStudySource(CValvaRenWindowLevelTool.StructLastStudySource* argument)
    {
        uint bstr;
        _bstr_t* field;
        field = (_bstr_t*)((nint)argument + 4);
        bstr = (uint)*(int*)field;
        if (bstr != 0)
        {
            plz(bstr);
            *(int*)field = 0;
        }
    }

    /// <summary>
    /// Both words of the sink array at offset 4 are zeroed, so the connection point starts with no
    /// sinks and no allocated storage.
    /// </summary>
    internal static unsafe ATL.qu* ConstructWindowLevelConnectionPoint(ATL.qu* self)
    {
        ATL.CComDynamicUnkArray* sinks;
        sinks = (ATL.CComDynamicUnkArray*)((nint)self + 4);
        *(int*)((nint)sinks + 4) = 0;
        *(int*)sinks = 0;
        return self;
    }

    /// <summary>
    /// Reports no property pages: the count is 0, the array pointer is null, and the return value
    /// is 1.
    /// </summary>
    internal static unsafe int WindowLevelToolGetPropertyPages(CValvaRenWindowLevelTool* self, int* opnCount, _GUID** oppstPropertyPagesGUIDArray)
    {
        *opnCount = 0;
        *(int*)oppstPropertyPagesGUIDArray = 0;
        return 1;
    }

    /// <summary>
    /// Same release pattern as ReleaseLastStudySource, but the handle sits at offset 0. It is
    /// released only when nonzero and zeroed afterwards, so repeated calls are harmless.
    /// </summary>
    internal static unsafe void ReleaseBstr(std.azd* self)
    {
        uint bstr;
        bstr = (uint)*(int*)self;
        if (bstr != 0)
        {
            plz(bstr);
            *(int*)self = 0;
        }
    }

    /// <summary>
    /// Always reports the tool as not permanently active and returns 0.
    /// </summary>
    internal static unsafe int WindowLevelToolIsPermanentActive(CValvaRenWindowLevelTool* self, byte* opbIsPermanentActive)
    {
        *(sbyte*)opbIsPermanentActive = 0;
        return 0;
    }

    /// <summary>
    /// Copies the two string handles at offsets 724 and 728 into the WPF application property bag
    /// under two keys, which outlives this native object. Needs Application.Current to exist when
    /// called.
    /// </summary>
    internal static unsafe void StoreLastUsedPreset(CValvaRenWindowLevelTool* self)
    {
        uint nameBstr;
        uint modalityBstr;
        IntPtr namePointer;
        string presetName;
        IntPtr modalityPointer;
        string presetModality;
        nameBstr = (uint)*(int*)((nint)self + 724);
        // A zero handle is stored as a null value rather than an empty string, so readers of the
        // property can tell "never set" apart.
        if (nameBstr == 0u)
        {
            presetName = null;
        }
        else
        {
            namePointer = new IntPtr(nameBstr);
            presetName = Marshal.PtrToStringBSTR(namePointer);
        }
        // Assigning through the indexer replaces any earlier value, so only the last stored preset
        // is kept.
        Application.Current.Properties["LastUsedPresetName"] = presetName;
        modalityBstr = (uint)*(int*)((nint)self + 728);
        if (modalityBstr == 0u)
        {
            presetModality = null;
        }
        else
        {
            modalityPointer = new IntPtr(modalityBstr);
            presetModality = Marshal.PtrToStringBSTR(modalityPointer);
        }
        Application.Current.Properties["LastUsedPresetModality"] = presetModality;
    }

    /// <summary>
    /// Tears down the command's parts in a fixed order. First pff on the member at 48, then oeh on
    /// the member at 44 using the word at 40, then orp on the member at 52 using the address of
    /// that same word. The cursor handle at 60 is destroyed last.
    /// </summary>
    internal static unsafe void DestroyWindowLevelCommand(qt* self)
    {
        qt* command;
        pff((ATL.ry*)((nint)self + 48), 0);
        command = (qt*)((nint)self + 40);
        oeh((ATL.jk*)((nint)self + 44), *(int*)command);
        orp((ATL.mx*)((nint)self + 52), (ATL.vx*)command);
        DestroyCursor(*(int*)((nint)self + 60));
    }

    /// <summary>
    /// The flag is a single byte at offset 68; any nonzero value counts as active.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsWindowLevelCommandActive(qt* self)
    {
        return *(byte*)((nint)self + 68) != 0;
    }

    internal static unsafe void DestructWindowLevelEventSink(qv* self)
    {
    }

    /// <summary>
    /// Writes the same host pointer into both slots at offsets 8 and 12. The pointer is stored as a
    /// 32-bit int, matching the 4-byte pointer layout used throughout this class.
    /// </summary>
    internal static unsafe void SetWindowLevelEventHost(qw* self, void* ipHost)
    {
        *(int*)((nint)self + 8) = (int)ipHost;
        *(int*)((nint)self + 12) = (int)ipHost;
    }

    internal static unsafe void DestructWindowLevelSelectionEventSink(qx* self)
    {
    }

    internal static unsafe void DestructWindowLevelAnchorEventSink(qy* self)
    {
    }

    internal static unsafe void DestructWindowLevelPositionEventSink(qz* self)
    {
    }

    /// <summary>
    /// Both header words are zeroed first. Then the first word receives the node returned by uhx
    /// for this tree. Any later tree call reads that node, so it must be set before the tree is
    /// used.
    /// </summary>
    internal static unsafe std.ayx* ConstructFirstTree(std.ayx* self)
    {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)self = (int)uhx((std.bai*)self);
        return self;
    }

    /// <summary>
    /// The iterator is one word wide; copying that word is the whole copy.
    /// </summary>
    internal static unsafe std.azl* CopyTreeIterator(std.azk* self, std.azl* result)
    {
        *(int*)result = *(int*)self;
        return result;
    }

    /// <summary>
    /// Same construction sequence as ConstructFirstTree, but uses uhy to create the first-word
    /// node.
    /// </summary>
    internal static unsafe std.ayy* ConstructSecondTree(std.ayy* self)
    {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)self = (int)uhy((std.bal*)self);
        return self;
    }

    /// <summary>
    /// Same construction sequence as ConstructFirstTree, but uses uhz to create the first-word
    /// node.
    /// </summary>
    internal static unsafe std.ayz* ConstructThirdTree(std.ayz* self)
    {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)self = (int)uhz((std.ban*)self);
        return self;
    }

    internal static unsafe ATL.aza* ConstructPresetPackagePointer(ATL.aza* self)
    {
        *(int*)self = 0;
        return self;
    }

    /// <summary>
    /// Reads the stored interface pointer without changing any reference count; the caller does not
    /// gain ownership.
    /// </summary>
    internal static unsafe IValvaRenPresetDataPackage* GetPresetPackage(ATL.azr* self)
    {
        return (IValvaRenPresetDataPackage*)*(int*)self;
    }

    /// <summary>
    /// Returns the slot itself so a caller can write a new interface pointer into it. Whatever
    /// pointer was there before is not released here.
    /// </summary>
    internal static unsafe IValvaRenPresetDataPackage** GetPresetPackageAddress(ATL.azr* self)
    {
        return (IValvaRenPresetDataPackage**)self;
    }

    internal static unsafe ATL.azs* AccessPresetPackage(ATL.azr* self)
    {
        return (ATL.azs*)*(int*)self;
    }

    internal static unsafe std.ays* ConstructListIterator(std.ays* self)
    {
        *(int*)self = 0;
        return self;
    }

    /// <summary>
    /// A list node keeps its value 16 bytes after the node start. The result points into the node
    /// and stays valid only while the node exists.
    /// </summary>
    internal static unsafe std.azu* GetListIteratorValue(std.ays* self)
    {
        return (std.azu*)(*(int*)self + 16);
    }

    internal static unsafe std.ays* InitializeListIterator(std.ays* self)
    {
        ugr((std.baq*)self);
        return self;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ListIteratorsEqual(std.ays* self, std.ays* _Right)
    {
        return (byte)((*(int*)self == *(int*)_Right) ? 1u : 0u) != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ListIteratorsDiffer(std.ays* self, std.ays* _Right)
    {
        // Exactly the negation of ListIteratorsEqual: both compare only the one-word node
        // pointers.
        return (byte)((((byte)((*(int*)self == *(int*)_Right) ? 1u : 0u) == 0) ? 1u : 0u)) != 0;
    }

    /// <summary>
    /// A zero stored pointer is reported through _com_issue_error with a fixed error code instead
    /// of being returned. When that call does not return, callers never receive a null collection.
    /// </summary>
    internal static unsafe IRenterixIPPCollection* GetIppCollection(azy* self)
    {
        uint collection;
        collection = (uint)*(int*)self;
        if (collection == 0)
        {
            _com_issue_error(-2147467261);
        }
        return (IRenterixIPPCollection*)collection;
    }

    /// <summary>
    /// Several event classes share the same teardown. Each is cast to qv and passed to ugb, so they
    /// must keep the qv layout at their start.
    /// </summary>
    internal static unsafe void WindowLevelDestroyDPRootEvents(CValvaRenWindowLevelTool.CDPRootEvents* events)
    {
        ugb((qv*)events);
    }

    internal static unsafe void WindowLevelDestroyActiveStudyContextEvents(CValvaRenWindowLevelTool.CActiveStudyContextEvents* events)
    {
        ugb((qv*)events);
    }

    internal static unsafe void WindowLevelDestroyActiveDPEvents(CValvaRenWindowLevelTool.CActiveDPEvents* events)
    {
        ugb((qv*)events);
    }

    internal static unsafe void WindowLevelDestroyActiveStageEvents(CValvaRenWindowLevelTool.CActiveStageEvents* events)
    {
        ugb((qv*)events);
    }

    /// <summary>
    /// Selection events use the qx layout and teardown routine ugc instead of ugb.
    /// </summary>
    internal static unsafe void WindowLevelDestroySelectionEvents(CValvaRenWindowLevelTool.CSelectionEvents* events)
    {
        ugc((qx*)events);
    }

    internal static unsafe void WindowLevelDestroySequenceViewportEvents(CValvaRenWindowLevelTool.CSequenceViewportEvents* events)
    {
        ugb((qv*)events);
    }

    /// <summary>
    /// Anchor image index events use the qy layout and teardown routine ugd.
    /// </summary>
    internal static unsafe void WindowLevelDestroyAnchorImageIndexEvents(CValvaRenWindowLevelTool.CAnchorImageIndexEvents* events)
    {
        ugd((qy*)events);
    }

    /// <summary>
    /// Viewport position events use the qz layout and teardown routine uge.
    /// </summary>
    internal static unsafe void WindowLevelDestroyViewportPositionEvents(CValvaRenWindowLevelTool.CViewportPositionEvents* events)
    {
        uge((qz*)events);
    }

    /// <summary>
    /// Passes the buffer pointer in the first word to delete. The word is not cleared, so the
    /// caller must not free it twice.
    /// </summary>
    internal static unsafe void FreeFirstNodeBuffer(std.azz* self)
    {
        delete((void*)*(int*)self);
    }

    internal static unsafe void FreeSecondNodeBuffer(std.baa* self)
    {
        delete((void*)*(int*)self);
    }

    internal static unsafe void FreeThirdNodeBuffer(std.bab* self)
    {
        delete((void*)*(int*)self);
    }

    internal static unsafe void FreeFourthNodeBuffer(std.bac* self)
    {
        delete((void*)*(int*)self);
    }

    internal static unsafe void DestructWindowLevelEventHost(qw* self)
    {
    }

    /// <summary>
    /// Deletes every node reachable from _Rootnode. For each node, it recurses into the subtree
    /// linked at offset 8, then moves on through the link at offset 0 and deletes the node it just
    /// left. A nonzero byte at offset 13 marks the node where the walk stops. That marker node
    /// itself is never deleted.
    /// </summary>
    internal static unsafe void EraseFirstTreeNodes(std.azk* self, std.bah* _Rootnode)
    {
        std.bah* node;
        node = _Rootnode;
        if (*(sbyte*)((nint)_Rootnode + 13) == 0)
        {
            do
            {
                // Recursion follows only the offset-8 links, so the stack grows with the depth
                // along that side. Offset-0 links are followed in the loop.
                EraseFirstTreeNodes(self, *(std.bah**)((nint)node + 8));
                // The next node is read before the current one is deleted, because the link lives
                // inside the memory being freed.
                node = *(std.bah**)node;
                delete((void*)_Rootnode);
                _Rootnode = node;
            } while (*(sbyte*)((nint)node + 13) == 0);
        }
    }

    /// <summary>
    /// Same walk as EraseFirstTreeNodes. In addition, it releases the string handle stored as the
    /// key at offset 16 of each node before deleting that node.
    /// </summary>
    internal static unsafe void EraseBstrMapNodes(std.azo* self, std.bam* _Rootnode)
    {
        std.bam* node;
        uint bstr;
        node = _Rootnode;
        if (*(sbyte*)((nint)_Rootnode + 13) == 0)
        {
            do
            {
                EraseBstrMapNodes(self, *(std.bam**)((nint)node + 8));
                node = *(std.bam**)node;
                std.azv* key;
                key = (std.azv*)((nint)_Rootnode + 16);
                bstr = (uint)*(int*)key;
                // A zero key is skipped, so nodes whose key was never set are deleted without a
                // release call.
                if (bstr != 0)
                {
                    plz(bstr);
                    *(int*)key = 0;
                }
                delete((void*)_Rootnode);
                _Rootnode = node;
            } while (*(sbyte*)((nint)node + 13) == 0);
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool TreeIteratorsEqual(std.ayu* self, std.ayu* _Right)
    {
        return (byte)((*(int*)self == *(int*)_Right) ? 1u : 0u) != 0;
    }

    /// <summary>
    /// _Parg and _Al are not read. Only the two header words are set: both are zeroed, then the
    /// first receives the node from uib.
    /// </summary>
    internal static unsafe std.azx* ConstructBstrTree(std.azx* self, CValvaRenEqual* _Parg, std.ayo* _Al)
    {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)self = (int)uib((std.bau*)self);
        return self;
    }

    internal static unsafe void FreeFirstTreeNode(std.bai* self, std.bah* _Pnode)
    {
        delete((void*)_Pnode);
    }

    internal static unsafe void FreeSecondTreeNode(std.bal* self, std.bak* _Pnode)
    {
        delete((void*)_Pnode);
    }

    internal static unsafe void FreeThirdTreeNode(std.ban* self, std.bam* _Pnode)
    {
        delete((void*)_Pnode);
    }

    internal static unsafe void FreeBstrTreeNode(std.bau* self, std.bat* _Pnode)
    {
        delete((void*)_Pnode);
    }

    /// <summary>
    /// These iterator constructors store only the node pointer. The container pointer argument is
    /// not recorded.
    /// </summary>
    internal static unsafe std.baw* ConstructBstrTreeIterator(std.baw* self, std.bat* _Pnode, std.bav* _Plist)
    {
        *(int*)self = (int)_Pnode;
        return self;
    }

    internal static unsafe std.bap* ConstructSecondTreeIterator(std.bap* self, std.bak* _Pnode, std.bao* _Plist)
    {
        *(int*)self = (int)_Pnode;
        return self;
    }

    internal static unsafe std.baq* ConstructFirstTreeIterator(std.baq* self, std.bah* _Pnode, std.baj* _Plist)
    {
        *(int*)self = (int)_Pnode;
        return self;
    }

    internal static unsafe std.bas* ConstructThirdTreeIterator(std.bas* self, std.bam* _Pnode, std.bar* _Plist)
    {
        *(int*)self = (int)_Pnode;
        return self;
    }

    internal static unsafe void EraseSecondTreeNodes(std.azm* self, std.bak* _Rootnode)
    {
        std.bak* node;
        node = _Rootnode;
        if (*(sbyte*)((nint)_Rootnode + 13) == 0)
        {
            do
            {
                EraseSecondTreeNodes(self, *(std.bak**)((nint)node + 8));
                node = *(std.bak**)node;
                delete((void*)_Rootnode);
                _Rootnode = node;
            } while (*(sbyte*)((nint)node + 13) == 0);
        }
    }

    /// <summary>
    /// Same walk as EraseFirstTreeNodes. Each node's string at offset 16 is freed with
    /// SysFreeString before the node is deleted.
    /// </summary>
    internal static unsafe void EraseBstrTreeNodes(std.azx* self, std.bat* _Rootnode)
    {
        std.bat* node;
        node = _Rootnode;
        if (*(sbyte*)((nint)_Rootnode + 13) == 0)
        {
            do
            {
                EraseBstrTreeNodes(self, *(std.bat**)((nint)node + 8));
                node = *(std.bat**)node;
                // The string pointer is passed without a zero check. SysFreeString accepts a null
                // pointer.
                SysFreeString((char*)*(int*)((nint)_Rootnode + 16));
                delete((void*)_Rootnode);
                _Rootnode = node;
            } while (*(sbyte*)((nint)node + 13) == 0);
        }
    }

    /// <summary>
    /// Insertion happens in two steps: uin builds a node from _Val, then uio places it using the
    /// value at node offset 16. The result is written into the caller's buffer, which is returned.
    /// </summary>
    internal static unsafe std.bay* InsertIntoSecondTree(std.azm* self, std.bay* result, std.bax* _Val)
    {
        std.bak* node;
        node = uin((std.bae*)self, _Val);
        uio(self, result, false, (std.azq*)((nint)node + 16), node);
        return result;
    }

    /// <summary>
    /// Same two-step insertion for the string-keyed map: uip builds the node and uiq inserts it.
    /// </summary>
    internal static unsafe std.baz* InsertIntoBstrMap(std.azo* self, std.baz* result, std.azd* _Val)
    {
        std.bam* node;
        node = uip((std.baf*)self, _Val);
        uiq(self, result, false, (std.azv*)((nint)node + 16), node);
        return result;
    }

    /// <summary>
    /// Allocates room for _Count nodes of 24 bytes each. A count of 0 returns null without
    /// allocating.
    /// </summary>
    internal static unsafe std.bah* AllocateFirstTreeNodes(uint _Count, std.bah* typeTag)
    {
        void* memory;
        memory = null;
        if (_Count != 0)
        {
            // The bound keeps the byte size within 32 bits: 178956970 × 24 = 4294967280, while one
            // more node would overflow. A larger count skips the allocation, so memory stays null
            // and the failure path runs.
            if (_Count <= 178956970)
            {
                memory = @new(_Count * 24);
            }
            if (memory == null)
            {
                // Both an oversized count and a failed allocation reach viz. Null is returned only
                // if viz returns.
                viz();
                return null;
            }
        }
        return (std.bah*)memory;
    }

    internal static unsafe std.bak* AllocateSecondTreeNodes(uint _Count, std.bak* typeTag)
    {
        void* memory;
        memory = null;
        if (_Count != 0)
        {
            // Nodes here are 32 bytes, computed as the shift by 5. 134217727 × 32 = 4294967264 is
            // the largest size that fits in 32 bits.
            if (_Count <= 134217727)
            {
                memory = @new(_Count << 5);
            }
            if (memory == null)
            {
                viz();
                return null;
            }
        }
        return (std.bak*)memory;
    }

    internal static unsafe std.bam* AllocateThirdTreeNodes(uint _Count, std.bam* typeTag)
    {
        void* memory;
        memory = null;
        if (_Count != 0)
        {
            // Nodes here are 40 bytes. 107374182 × 40 = 4294967280 is the largest size that fits
            // in 32 bits.
            if (_Count <= 107374182)
            {
                memory = @new(_Count * 40);
            }
            if (memory == null)
            {
                viz();
                return null;
            }
        }
        return (std.bam*)memory;
    }

    internal static unsafe std.bat* AllocateBstrTreeNodes(uint _Count, std.bat* typeTag)
    {
        void* memory;
        memory = null;
        if (_Count != 0)
        {
            // Nodes here are 20 bytes. 214748364 × 20 = 4294967280 is the largest size that fits
            // in 32 bits.
            if (_Count <= 214748364)
            {
                memory = @new(_Count * 20);
            }
            if (memory == null)
            {
                viz();
                return null;
            }
        }
        return (std.bat*)memory;
    }

    /// <summary>
    /// Returns its argument unchanged; the input is already a wide string, so no conversion or copy
    /// happens.
    /// </summary>
    internal static unsafe char* T2OLE(char* lp)
    {
        return lp;
    }

    internal static unsafe ATL.bbd* GetZoomPanDialogController(ATL.aat* self)
    {
        return (ATL.bbd*)*(int*)self;
    }

    /// <summary>
    /// Receives dialog item presses. The object pointer is adjusted by 8 bytes to the embedded
    /// dialog part, with null staying 0. That part is notified through ulg before the controller
    /// itself is called through ukw. The return value is always 1.
    /// </summary>
    internal static unsafe int OnZoomDialogItemPressed(tagEToolZoomDlgItem iePressedDlgItem, uint inScopeId, void* ipUnknownObject)
    {
        nint dialog;
        if (ipUnknownObject != null)
        {
            dialog = (nint)((byte*)ipUnknownObject + 8);
        }
        else
        {
            dialog = (nint)0;
        }
        ulg((lh*)dialog, iePressedDlgItem, inScopeId);
        ukw((CValvaRenZoomPanDialogController*)ipUnknownObject, iePressedDlgItem, inScopeId);
        return 1;
    }

    /// <summary>
    /// Same pointer adjustment as OnZoomDialogItemPressed; the raw message and its parameters are
    /// forwarded unchanged to ulh.
    /// </summary>
    internal static unsafe void OnZoomDialogMessage(uint uMsg, uint wParam, int lParam, void* ipUnknownObject)
    {
        nint dialog;
        if (ipUnknownObject != null)
        {
            dialog = (nint)((byte*)ipUnknownObject + 8);
        }
        else
        {
            dialog = (nint)0;
        }
        ulh((lh*)dialog, uMsg, wParam, lParam);
    }

    /// <summary>
    /// Runs ulb first, then repositions the window whose handle is at offset 48, passing zero
    /// coordinates and zero size. When the word at offset 88 is nonzero, it calls voo on the handle
    /// at 44 with 1. Always returns 0.
    /// </summary>
    internal static unsafe int ZoomPanDialogOnInitDialog(CValvaRenZoomPanDialogController* self)
    {
        ulb(self);
        SetWindowPos(*(int*)((nint)self + 48), -1, 0, 0, 0, 0, 16403u);
        if (*(int*)((nint)self + 88) != 0)
        {
            voo(*(int*)((nint)self + 44), 1);
        }
        return 0;
    }

    internal static unsafe void DestroyVector(std.ou* self)
    {
        TidyVector(self);
    }

    /// <summary>
    /// Vector layout is three words: begin, end and capacity end. Cleanup happens only when begin
    /// is nonzero. After vjd and delete, all three words are zeroed, so a second call does nothing.
    /// </summary>
    internal static unsafe void TidyVector(std.ou* self)
    {
        if (*(int*)self != 0)
        {
            vjd((std._Container_base0*)self);
            delete((void*)*(int*)self);
            *(int*)self = 0;
            *(int*)((nint)self + 4) = 0;
            *(int*)((nint)self + 8) = 0;
        }
    }

    /// <summary>
    /// Orders two 16-byte GUIDs as plain unsigned byte strings, from byte 0 to byte 15. This is not
    /// the same order as Guid.CompareTo. Equal GUIDs return false when the last byte is reached
    /// with remaining at 1, so the comparison is a strict less-than as sorted containers require.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsIidLess(CValvaRenZoomPanQuadrantDialogController.IIDComp* comparer, _GUID* a, _GUID* b)
    {
        byte leftByte;
        byte rightByte;
        _GUID* cursor;
        uint remaining;
        remaining = 16u;
        cursor = b;
        leftByte = *(byte*)a;
        rightByte = *(byte*)b;
        if (leftByte >= rightByte)
        {
            int offset;
            offset = (int)((nint)a - (nint)b);
            do
            {
                if (leftByte > rightByte || remaining == 1)
                {
                    return false;
                }
                remaining--;
                cursor = (_GUID*)((nint)cursor + 1);
                leftByte = *(byte*)(offset + (nint)cursor);
                rightByte = *(byte*)cursor;
            } while (leftByte >= rightByte);
        }
        return true;
    }

    /// <summary>
    /// A null object pointer is ignored, but the press is still reported as handled with 1.
    /// </summary>
    internal static unsafe int OnQuadrantDialogItemPressed(tagEToolZoomQuadrantDlgItem iePressedDlgItem, void* ipUnknownObject)
    {
        if (ipUnknownObject != null)
        {
            umm((CValvarenQZMapDlg*)ipUnknownObject, iePressedDlgItem);
        }
        return 1;
    }

    internal static unsafe void DestroyZoomPanConnectionPoint(qd* self)
    {
        vbs((ATL.qe*)self);
    }

    /// <summary>
    /// Zeroes the sink array at offset 4, the same construction as the window-level connection
    /// point.
    /// </summary>
    internal static unsafe ATL.qe* ConstructZoomPanConnectionPoint(ATL.qe* self)
    {
        ATL.CComDynamicUnkArray* sinks;
        sinks = (ATL.CComDynamicUnkArray*)((nint)self + 4);
        *(int*)((nint)sinks + 4) = 0;
        *(int*)sinks = 0;
        return self;
    }

    /// <summary>
    /// Provides no menu info: returns 0 and leaves the output pointer untouched.
    /// </summary>
    internal static unsafe int ZoomPanToolGetMenuInfo(CValvaRenZoomPanTool* self, IUnknown* ipInterfaceCommand, SValvaRenMenuInfo** ppstToolMenuInfo)
    {
        return 0;
    }

    /// <summary>
    /// The managed selector is reached through the GCHandle slot at offset 316. That slot must have
    /// been allocated and given a target first.
    /// </summary>
    internal static unsafe void ZoomPanToolSelectDragFunction(CValvaRenZoomPanTool* self)
    {
        GetZoomPanSelector((sg*)((nint)self + 316)).SelectDragFunction();
    }

    /// <summary>
    /// Asks ActiveManagedViewportFinder for the active view and returns whatever view context it
    /// produced. When bSprView is given, it is set to 1 only if a context was found and it
    /// implements IViewContextSpr; otherwise it stays 0.
    /// </summary>
    internal static unsafe IViewContext GetActiveViewContext(CValvaRenZoomPanTool* self, bool* bSprView)
    {
        IViewContext viewContext;
        bool found;
        viewContext = null;
        new ActiveManagedViewportFinder().TryGetActiveViewContext(out found, out viewContext);
        if (bSprView != null)
        {
            *(sbyte*)bSprView = 0;
            if (found && viewContext != null)
            {
                bool* target;
                int isSprView;
                target = bSprView;
                if (viewContext as IViewContextSpr == null)
                {
                    // This branch writes back the 0 stored just above, so non-SPR contexts leave
                    // the flag at 0.
                    isSprView = *(byte*)bSprView;
                }
                else
                {
                    isSprView = 1;
                }
                *(sbyte*)target = (sbyte)isSprView;
            }
        }
        return viewContext;
    }

    /// <summary>
    /// The incoming pointer refers to a part 8 bytes into the tool. Subtracting 8 recovers the
    /// tool's start before the call is forwarded to uqh.
    /// </summary>
    internal static unsafe void ZoomPanToolAdjustorThunk(CValvaRenZoomPanTool* self)
    {
        uqh((CValvaRenZoomPanTool*)((nint)self - 8));
    }

    /// <summary>
    /// Replaces the target of an already allocated handle; the handle value stored in the slot does
    /// not change. A slot that has never been allocated, or has been freed, holds 0, which is not a
    /// valid GCHandle.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe sg* SetZoomPanSelector(sg* self, InteractiveZoomPanSelector t)
    {
        IntPtr pointer;
        GCHandle gCHandle;
        pointer = new IntPtr(*(int*)self);
        gCHandle = (GCHandle)pointer;
        gCHandle.Target = t;
        return self;
    }

    /// <summary>
    /// Casts the handle target back to the selector. A null target returns null; a target of
    /// another type throws.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe InteractiveZoomPanSelector GetZoomPanSelector(sg* self)
    {
        IntPtr pointer;
        GCHandle gCHandle;
        pointer = new IntPtr(*(int*)self);
        gCHandle = (GCHandle)pointer;
        return (InteractiveZoomPanSelector)gCHandle.Target;
    }

    /// <summary>
    /// Same teardown order as DestroyWindowLevelCommand, applied to the zoom/pan command at the
    /// same offsets.
    /// </summary>
    internal static unsafe void DestroyZoomPanCommand(qc* self)
    {
        qc* command;
        pff((ATL.ry*)((nint)self + 48), 0);
        command = (qc*)((nint)self + 40);
        oeh((ATL.jk*)((nint)self + 44), *(int*)command);
        orp((ATL.mx*)((nint)self + 52), (ATL.vx*)command);
        DestroyCursor(*(int*)((nint)self + 60));
    }

    internal static unsafe void DestructZoomPanEventSink(qg* self)
    {
    }

    /// <summary>
    /// Stores one host pointer in both slots at offsets 8 and 12, as the window-level event host
    /// does.
    /// </summary>
    internal static unsafe void SetZoomPanEventHost(qh* self, void* ipHost)
    {
        *(int*)((nint)self + 8) = (int)ipHost;
        *(int*)((nint)self + 12) = (int)ipHost;
    }

    internal static unsafe void DestructZoomPanSelectionEventSink(qi* self)
    {
    }

    internal static unsafe void DestructZoomPanPositionEventSink(qj* self)
    {
    }

    internal static unsafe void DestructZoomPanAnchorEventSink(qk* self)
    {
    }

    internal static unsafe void DestructZoomPanAnchorOffsetEventSink(ql* self)
    {
    }

    internal static unsafe void DestructZoomPanQuadrantViewportEventSink(ic* self)
    {
    }

    internal static unsafe void DestructZoomPanQuadrantAnchorEventSink(ii* self)
    {
    }

    /// <summary>
    /// Allocates a handle with no target and stores it as a 32-bit word. This must run before
    /// SetZoomEventSink or GetZoomEventSink use the slot.
    /// </summary>
    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal static unsafe bbi* AllocateZoomEventSinkHandle(bbi* self)
    {
        IntPtr pointer;
        pointer = (IntPtr)GCHandle.Alloc(null);
        *(int*)self = (int)pointer.ToPointer();
        return self;
    }

    /// <summary>
    /// Frees the handle and zeroes the slot. Any later get or set on this slot fails, and the
    /// handle must not be freed twice.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeZoomEventSinkHandle(bbi* self)
    {
        IntPtr pointer;
        GCHandle gCHandle;
        pointer = new IntPtr(*(int*)self);
        gCHandle = (GCHandle)pointer;
        gCHandle.Free();
        *(int*)self = 0;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe bbi* SetZoomEventSink(bbi* self, ZoomEventSink t)
    {
        IntPtr pointer;
        GCHandle gCHandle;
        pointer = new IntPtr(*(int*)self);
        gCHandle = (GCHandle)pointer;
        gCHandle.Target = t;
        return self;
    }

    [SecuritySafeCritical]
    internal static unsafe ZoomEventSink GetZoomEventSink(bbi* self)
    {
        IntPtr pointer;
        GCHandle gCHandle;
        pointer = new IntPtr(*(int*)self);
        gCHandle = (GCHandle)pointer;
        return (ZoomEventSink)gCHandle.Target;
    }

    internal static unsafe void DestroyImageDataVector(std.aoe* self)
    {
        TidyImageDataVector(self);
    }

    /// <summary>
    /// The element count is the byte span divided by 4, the pointer size. Example: begin 0x1000,
    /// end 0x100C gives 12 bytes, which is 3 elements.
    /// </summary>
    internal static unsafe uint GetImageDataCount(std.aoe* self)
    {
        return (uint)(*(int*)((nint)self + 4) - *(int*)self >> 2);
    }

    /// <summary>
    /// Appends one pointer. _Val may point into this same vector, and growing the storage could
    /// move it. The element's index is saved first and used to find the source again after growth.
    /// </summary>
    internal static unsafe void PushBackImageData(std.aoe* self, CValvaRenAdvancedMammography.SZFAImageData** _Val)
    {
        uint last;
        CValvaRenAdvancedMammography.SZFAImageData** slot;
        CValvaRenAdvancedMammography.SZFAImageData** slotCopy;
        int insideVector;
        CValvaRenAdvancedMammography.SZFAImageData** newSlot;
        last = (uint)*(int*)((nint)self + 4);
        // Inside means begin <= _Val < end. Only then is _Val one of this vector's own elements.
        if (!((nuint)_Val >= last) && !((uint)*(int*)self > (nuint)_Val))
        {
            insideVector = 1;
        }
        else
        {
            insideVector = 0;
        }
        if (insideVector != 0)
        {
            nint index;
            CValvaRenAdvancedMammography.SZFAImageData** source;
            // Example: begin 0x1000 and _Val 0x1008 give index 2. After uzy grows the storage, the
            // source is reread at new begin + 8.
            index = (nint)_Val - *(int*)self >> 2;
            // End equal to capacity end means the storage is full, so uzy makes room for one more
            // element before anything is written.
            if ((int)last == *(int*)((nint)self + 8))
            {
                uzy(self, 1u);
            }
            source = (CValvaRenAdvancedMammography.SZFAImageData**)(index * 4 + *(int*)self);
            slot = (CValvaRenAdvancedMammography.SZFAImageData**)*(int*)((nint)self + 4);
            slotCopy = slot;
            bool constructed = false;
            try
            {
                if (slot != null)
                {
                    *(int*)slot = *(int*)source;
                }
                constructed = true;
            }
            finally
            {
                // constructed becomes true right after the write, so this delete runs only if the
                // write throws.
                if (!constructed)
                {
                    delete((void*)slotCopy, (void*)slot);
                }
            }
            *(int*)((nint)self + 4) = *(int*)((nint)self + 4) + 4;
        }
        else
        {
            if ((int)last == *(int*)((nint)self + 8))
            {
                uzy(self, 1u);
            }
            newSlot = (CValvaRenAdvancedMammography.SZFAImageData**)*(int*)((nint)self + 4);
            if (newSlot != null)
            {
                *(int*)newSlot = *(int*)_Val;
            }
            *(int*)((nint)self + 4) = *(int*)((nint)self + 4) + 4;
        }
    }

    /// <summary>
    /// Zoom/pan event classes that share the qg layout are torn down through uyk; the other classes
    /// below use their own routines.
    /// </summary>
    internal static unsafe void ZoomPanDestroyDPRootEvents(CValvaRenZoomPanTool.CDPRootEvents* events)
    {
        uyk((qg*)events);
    }

    internal static unsafe void ZoomPanDestroyActiveStudyContextEvents(CValvaRenZoomPanTool.CActiveStudyContextEvents* events)
    {
        uyk((qg*)events);
    }

    internal static unsafe void ZoomPanDestroyActiveDPEvents(CValvaRenZoomPanTool.CActiveDPEvents* events)
    {
        uyk((qg*)events);
    }

    internal static unsafe void ZoomPanDestroyActiveStageEvents(CValvaRenZoomPanTool.CActiveStageEvents* events)
    {
        uyk((qg*)events);
    }

    internal static unsafe void ZoomPanDestroySelectionEvents(CValvaRenZoomPanTool.CSelectionEvents* events)
    {
        uyl((qi*)events);
    }

    internal static unsafe void ZoomPanDestroySequenceViewportEvents(CValvaRenZoomPanTool.CSequenceViewportEvents* events)
    {
        uyk((qg*)events);
    }

    internal static unsafe void ZoomPanDestroyViewportPositionEvents(CValvaRenZoomPanTool.CViewportPositionEvents* events)
    {
        uym((qj*)events);
    }

    internal static unsafe void ZoomPanDestroySequenceViewportStyleEvents(CValvaRenZoomPanTool.CSequenceViewportStyleEvents* events)
    {
        uyk((qg*)events);
    }

    internal static unsafe void ZoomPanDestroyAnchorImageIndexEvents(CValvaRenZoomPanTool.CAnchorImageIndexEvents* events)
    {
        uyn((qk*)events);
    }

    internal static unsafe void ZoomPanDestroyAnchorImageIndexOffsetEvents(CValvaRenZoomPanTool.CAnchorImageIndexOffsetEvents* events)
    {
        uyo((ql*)events);
    }

    internal static unsafe void ZoomPanDestroyQZSequenceViewportEvents(CValvaRenZoomPanTool.CQZSequenceViewportEvents* events)
    {
        uyq((ic*)events);
    }

    internal static unsafe void ZoomPanDestroyQZAnchorImageIndexEvents(CValvaRenZoomPanTool.CQZAnchorImageIndexEvents* events)
    {
        uys((ii*)events);
    }

    internal static unsafe void DestructZoomPanEventHost(qh* self)
    {
    }

    /// <summary>
    /// Allocates a targetless handle for the selector slot. This must precede SetZoomPanSelector
    /// and GetZoomPanSelector.
    /// </summary>
    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal static unsafe sg* AllocateZoomPanSelectorHandle(sg* self)
    {
        IntPtr pointer;
        pointer = (IntPtr)GCHandle.Alloc(null);
        *(int*)self = (int)pointer.ToPointer();
        return self;
    }

    /// <summary>
    /// Frees the selector handle and zeroes the slot, so a repeated free or a later read is not
    /// valid.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeZoomPanSelectorHandle(sg* self)
    {
        IntPtr pointer;
        GCHandle gCHandle;
        pointer = new IntPtr(*(int*)self);
        gCHandle = (GCHandle)pointer;
        gCHandle.Free();
        *(int*)self = 0;
    }

    internal static unsafe std.ie* CopyFirstListIterator(std.si* self, std.ie* result)
    {
        *(int*)result = *(int*)self;
        return result;
    }

    internal static unsafe std.ij* CopySecondListIterator(std.sk* self, std.ij* result)
    {
        *(int*)result = *(int*)self;
        return result;
    }

    /// <summary>
    /// Same three-word cleanup as TidyVector, applied to the image data vector.
    /// </summary>
    internal static unsafe void TidyImageDataVector(std.aoe* self)
    {
        if (*(int*)self != 0)
        {
            vjd((std._Container_base0*)self);
            delete((void*)*(int*)self);
            *(int*)self = 0;
            *(int*)((nint)self + 4) = 0;
            *(int*)((nint)self + 8) = 0;
        }
    }

    internal static unsafe void DestroyNodeList(std.bbk* self)
    {
        vat(self);
    }

    internal static unsafe void FreeFirstListHead(std.tp* self)
    {
        delete((void*)*(int*)self);
    }

    internal static unsafe void FreeSecondListHead(std.tv* self)
    {
        delete((void*)*(int*)self);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool FirstListIteratorsEqual(std.ib* self, std.ib* _Right)
    {
        return (byte)((*(int*)self == *(int*)_Right) ? 1u : 0u) != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SecondListIteratorsEqual(std.ih* self, std.ih* _Right)
    {
        return (byte)((*(int*)self == *(int*)_Right) ? 1u : 0u) != 0;
    }

    internal static unsafe std.ub* ConstructFirstListIterator(std.ub* self, std.to* _Pnode, std.ts* _Plist)
    {
        *(int*)self = (int)_Pnode;
        return self;
    }

    internal static unsafe std.ud* ConstructSecondListIterator(std.ud* self, std.tu* _Pnode, std.ty* _Plist)
    {
        *(int*)self = (int)_Pnode;
        return self;
    }

    /// <summary>
    /// List nodes here are 32 bytes; the limit 134217727 keeps 32 × count within 32 bits. A zero
    /// count returns null.
    /// </summary>
    internal static unsafe std.to* AllocateFirstListNodes(uint _Count, std.to* typeTag)
    {
        void* memory;
        memory = null;
        if (_Count != 0)
        {
            if (_Count <= 134217727)
            {
                memory = @new(_Count << 5);
            }
            if (memory == null)
            {
                viz();
                return null;
            }
        }
        return (std.to*)memory;
    }

    /// <summary>
    /// Same size and limit as AllocateFirstListNodes, for the second list's nodes.
    /// </summary>
    internal static unsafe std.tu* AllocateSecondListNodes(uint _Count, std.tu* typeTag)
    {
        void* memory;
        memory = null;
        if (_Count != 0)
        {
            if (_Count <= 134217727)
            {
                memory = @new(_Count << 5);
            }
            if (memory == null)
            {
                viz();
                return null;
            }
        }
        return (std.tu*)memory;
    }

    internal static unsafe void DestroyPointVector(std.bbn* self)
    {
        TidyPointVector(self);
    }

    /// <summary>
    /// Elements are 16 bytes, hence the shift by 4. Example: a 48-byte span holds 3 points.
    /// </summary>
    internal static unsafe uint GetPointCount(std.bbn* self)
    {
        return (uint)(*(int*)((nint)self + 4) - *(int*)self >> 4);
    }

    internal static unsafe void DestroyDoubleVector(std.bbo* self)
    {
        TidyDoubleVector(self);
    }

    /// <summary>
    /// Same aliasing-safe append as PushBackImageData, but for 8-byte doubles. The index is the
    /// byte offset shifted by 3, and the end word advances by 8.
    /// </summary>
    internal static unsafe void PushBackDouble(std.bbo* self, double* _Val)
    {
        uint last;
        double* slot;
        double* slotCopy;
        int insideVector;
        double* newSlot;
        last = (uint)*(int*)((nint)self + 4);
        // Checks whether _Val points inside begin..end, so the value is reread from its new place
        // if vcg moves the storage.
        if (!((nuint)_Val >= last) && !((uint)*(int*)self > (nuint)_Val))
        {
            insideVector = 1;
        }
        else
        {
            insideVector = 0;
        }
        if (insideVector != 0)
        {
            nint index;
            double* source;
            index = (nint)_Val - *(int*)self >> 3;
            if ((int)last == *(int*)((nint)self + 8))
            {
                vcg(self, 1u);
            }
            source = (double*)(index * 8 + *(int*)self);
            slot = (double*)*(int*)((nint)self + 4);
            slotCopy = slot;
            bool constructed = false;
            try
            {
                if (slot != null)
                {
                    *slot = *source;
                }
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    delete((void*)slotCopy, (void*)slot);
                }
            }
            *(int*)((nint)self + 4) = *(int*)((nint)self + 4) + 8;
        }
        else
        {
            if ((int)last == *(int*)((nint)self + 8))
            {
                vcg(self, 1u);
            }
            newSlot = (double*)*(int*)((nint)self + 4);
            if (newSlot != null)
            {
                *newSlot = *_Val;
            }
            *(int*)((nint)self + 4) = *(int*)((nint)self + 4) + 8;
        }
    }

    /// <summary>
    /// Same three-word cleanup as TidyVector, for the point vector.
    /// </summary>
    internal static unsafe void TidyPointVector(std.bbn* self)
    {
        if (*(int*)self != 0)
        {
            vjd((std._Container_base0*)self);
            delete((void*)*(int*)self);
            *(int*)self = 0;
            *(int*)((nint)self + 4) = 0;
            *(int*)((nint)self + 8) = 0;
        }
    }

    /// <summary>
    /// Same three-word cleanup as TidyVector, for the double vector.
    /// </summary>
    internal static unsafe void TidyDoubleVector(std.bbo* self)
    {
        if (*(int*)self != 0)
        {
            vjd((std._Container_base0*)self);
            delete((void*)*(int*)self);
            *(int*)self = 0;
            *(int*)((nint)self + 4) = 0;
            *(int*)((nint)self + 8) = 0;
        }
    }

    /// <summary>
    /// Copies the range [_First, _Last) to _Dest with memmove, so overlapping ranges are handled.
    /// Returns the position just past the last copied element. Example: 3 pointers give 12 bytes,
    /// so the result is _Dest + 12 bytes.
    /// </summary>
    internal static unsafe CValvaRenAdvancedMammography.SZFAImageData** MoveImageDataPointers(CValvaRenAdvancedMammography.SZFAImageData** _First, CValvaRenAdvancedMammography.SZFAImageData** _Last, CValvaRenAdvancedMammography.SZFAImageData** _Dest, std.aqq* allocator, CValvaRenAdvancedMammography.SZFAImageData** valueTag, std._Scalar_ptr_iterator_tag iteratorTag)
    {
        uint byteCount;
        // Dividing by the element size and then multiplying back keeps the byte count a whole
        // number of 4-byte elements.
        byteCount = (uint)(int)(((nint)_Last - (nint)_First >> 2) * 4);
        return (CValvaRenAdvancedMammography.SZFAImageData**)((byte*)memmove(_Dest, _First, byteCount) + (int)byteCount);
    }

    /// <summary>
    /// Same move as MoveImageDataPointers with 8-byte elements. Example: 2 doubles give 16 bytes,
    /// and the result is _Dest + 16 bytes.
    /// </summary>
    internal static unsafe double* MoveDoubles(double* _First, double* _Last, double* _Dest, std.bbq* allocator, double* valueTag, std._Scalar_ptr_iterator_tag iteratorTag)
    {
        uint byteCount;
        byteCount = (uint)(int)(((nint)_Last - (nint)_First >> 3) * 8);
        return (double*)((byte*)memmove(_Dest, _First, byteCount) + (int)byteCount);
    }

    internal static unsafe ATL.bbv* ConstructAtlPointer(ATL.bbv* self)
    {
        *(int*)self = 0;
        return self;
    }

    /// <summary>
    /// Registers ves with _atexit_m so that it runs during exit cleanup; calling this more than
    /// once registers it again.
    /// </summary>
    internal static unsafe void RegisterStaticCleanup()
    {
        _atexit_m(&ves);
    }
}
