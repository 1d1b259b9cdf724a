// Stands in for the native C++ types of 034_Valvaren's DLL (STL, ATL and the DLL's own classes), which can't be had:
// opaque declarations only, each with the size its offsets in the recovered code imply (4-byte pointers).
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ATL
{
    /// <summary>
    /// ATL's ATLSTRINGRESOURCEIMAGE starts with a WORD length followed by the characters, so its
    /// fixed part is 2 bytes, against the 1 byte declared here.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct ATLSTRINGRESOURCEIMAGE
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct BstrHolder
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct BstrReference
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    internal struct BufferPair
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct ByteBuffer
    {
    }
    /// <summary>
    /// ATL's CAtlStringMgr implements IAtlStringMgr, so it carries at least a vtable pointer plus
    /// its memory-manager pointer and a nil string block. The single byte declared here holds none
    /// of that.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct CAtlStringMgr
    {
    }
    /// <summary>
    /// In ATL this class wraps a CRITICAL_SECTION member, 24 bytes on 32-bit Windows, while the
    /// stub declares 1 byte.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct CComCriticalSection
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct CComDynamicUnkArray
    {
    }
    /// <summary>
    /// ATL's CComObjectRootBase holds a union of the reference count and the outer IUnknown
    /// pointer, 4 bytes on 32-bit, against the 1 byte here.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct CComObjectRootBase
    {
    }
    /// <summary>
    /// Declared as 12 bytes, whereas ATL's CComVariant derives from VARIANT with no extra data and
    /// so takes 16, like tagVARIANT in this file.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    internal struct CComVariant
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    internal struct CExpansionVector
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 20)]
    [NativeCppClass]
    internal struct CNilStringData
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    internal struct CRegKey
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal struct CRegObject
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct CRegParser
    {
        [StructLayout(LayoutKind.Sequential, Size = 12)]
        [NativeCppClass]
        internal struct CParseBuffer
        {
        }
    }
    /// <summary>
    /// ATL's CStringData holds the string-manager pointer, data length, allocated length and
    /// reference count, 16 bytes on 32-bit. The stub gives 1, although CNilStringData, which adds a
    /// two-character buffer to it, is sized at the full 20.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct CStringData
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct CWin32Heap
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct CharBuffer
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct ConfigHelperRecord
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct ContainerRef
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct CursorAdapter
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 20)]
    [NativeCppClass]
    internal struct CursorRecord
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct EnumeratorRecord
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 20)]
    [NativeCppClass]
    internal struct ForwardIterator
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct HandleCore
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct HandleValue
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct HandleWrapper
    {
    }
    /// <summary>
    /// As a C++ interface, IAtlStringMgr is a vtable pointer, 4 bytes on 32-bit; the stub declares
    /// 1.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct IAtlStringMgr
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct LockRecord
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct LxHandle
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct MapHandle
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct OwnerHandle
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct OwnerWrapper
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct PairValue
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct PointerHolder
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 28)]
    [NativeCppClass]
    internal struct RefCountedRecord
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct RiRecord
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct SequenceHandle
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct StringHandle
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 28)]
    [NativeCppClass]
    internal struct UseCountedRecord
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct ValueLink
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct ValueRecord
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct WideBuffer
    {
    }
    /// <summary>
    /// ATL's _ATL_CATMAP_ENTRY pairs an int entry type with a pointer to a category GUID, 8 bytes
    /// on 32-bit, where the stub declares 1.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct _ATL_CATMAP_ENTRY
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct abz
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct acb
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct ace
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct acj
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct adc
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct adg
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct adj
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct eo
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct et
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct eu
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct ev
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct ey
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct fa
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct ff
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct fg
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct fj
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct fk
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct fm
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct fn
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct fo
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct fz
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct gg
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct gm
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct gn
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct go
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct hc
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct hd
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct he
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct hj
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct hn
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct ht
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct hu
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct hw
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct hy
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct hz
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct lr
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct ls
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct lt
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct lx
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct mm
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct mp
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct nq
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct ot
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct ou
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct ox
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct pb
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct pf
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct pm
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct po
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct qb
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct qo
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct qr
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct qs
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct qx
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct qy
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct qz
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct ro
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct rp
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct rq
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct rr
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct rs
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct rv
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct sa
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct sb
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct sd
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct sh
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct sj
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct sl
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct sn
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct td
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct te
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct tf
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct th
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct tl
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct tr
    {
    }
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct AiaNode
{
}
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct CConfigSupportHelperBase
{
}
/// <summary>
/// Same 16 bytes as ATL's CRect, which is a RECT, but without its left, top, right and bottom
/// fields.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct CRect
{
}
[StructLayout(LayoutKind.Sequential, Size = 56)]
[NativeCppClass]
internal struct CRenterixLayoutAndDDropBase
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct CValvaRenCineTool
{
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct CActiveStageSink
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct CDPSink
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct CRootSink
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct CStudyCtxSink
    {
    }
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct CValvaRenFloatWndTool
{
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct CActiveDPEvents
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct CActiveStageEvents
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct CActiveStudyContextEvents
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct CDPRootEvents
    {
    }
}
[StructLayout(LayoutKind.Sequential, Size = 468)]
[NativeCppClass]
internal struct CValvaRenLayoutAndDDropTool
{
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct CAutoFreeSValvaRenStudyIdentifier
    {
    }
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct CValvaRenTraceHelper
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct CompareBareSeqVTabInx
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct CompareDATabInx
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct CursorState
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct DOMAIN_OBJECTS
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct ScopedHashCode
    {
    }
}
namespace DP_NAVIGATION
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct CompareStudyIdentity
    {
    }
}
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct DisplayAreaPack
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct FromPEToTabInxSeqVPair
{
}
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct HINSTANCE__
{
}
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct HKEY__
{
}
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct HRSRC__
{
}
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct HWND__
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct IMcKDPSequenceIdentifierExplicit
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct IMcKDPSequenceRef
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct IMcKEXCineController
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct IRenterixDPDisplayArea
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct IRenterixDPSequenceViewport
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct IRenterixDPSequenceViewportStyle
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct IRenterixDPViewportPosition
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct IRenterixEXDPBooleanExplicit
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct IRenterixEXDPViewportPositionExplicit
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct IRenterixGERandomEnumX
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct IRenterixPEPresentationElement
{
}
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct IUnknown
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct IValvarenCommand
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct IValvarenSystemCommand
{
}
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct NodeTreeAllocator
{
}
[StructLayout(LayoutKind.Sequential, Size = 64)]
[NativeCppClass]
internal struct SValvaRenMenuInfo
{
}
[StructLayout(LayoutKind.Sequential, Size = 12)]
[NativeCppClass]
internal struct SValvaRenStudyIdentifierTAG
{
}
[StructLayout(LayoutKind.Sequential, Size = 28)]
[NativeCppClass]
internal struct SeqVOrderInfo
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct SeqVTabInxComp
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct ShortStringResult
{
}
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct StringEntry
{
}
[StructLayout(LayoutKind.Sequential, Size = 12)]
[NativeCppClass]
internal struct StudyIdentifier
{
}
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct StudyMapping
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct TreeAllocator
{
}
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct ViewportPositionHandle
{
}
/// <summary>
/// Sized like the real 16-byte GUID, but none of its Data1 to Data4 fields are declared, so no part
/// of an identifier can be read through this stub.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct _GUID
{
}
[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
internal struct _RTL_CRITICAL_SECTION
{
}
[StructLayout(LayoutKind.Sequential, Size = 36)]
[NativeCppClass]
internal struct _SRenterixPBNotification
{
}
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct _bstr_t
{
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    internal struct Data_t
    {
    }
}
namespace a
{
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct rc
    {
    }
}
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct abn
{
}
[StructLayout(LayoutKind.Sequential, Size = 64)]
[NativeCppClass]
internal struct ack
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct acl
{
}
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct acm
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct adi
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct afv
{
}
namespace msclr
{
    namespace interop
    {
        namespace details
        {
            [StructLayout(LayoutKind.Sequential, Size = 4)]
            [NativeCppClass]
            internal struct hp
            {
            }
        }
    }
}
namespace std
{
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct ContainerHandle
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct CursorCopy
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct DisplayAreaSpan
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct DisplayList
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct EntryBuffer
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct EntryIterator
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct EntryList
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct EntryMap
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct EntryNode
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct EntryOwner
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct IteratorCopy
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    internal struct ListCore
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct ListCursor
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 32)]
    [NativeCppClass]
    internal struct NodeBlock
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct NodeHandle
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct NodeIterator
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct NodeKey
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal struct NodeLink
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct NodeList
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct NodeListIterator
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct NodeOwner
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct PairSlot
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct SeqOrderSpan
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    [NativeCppClass]
    internal struct StringBuffer
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct _Container_base0
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    internal struct adn
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct afw
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct agy
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct eq
    {
    }
    /// <summary>
    /// MSVC's std::exception has a virtual destructor and a virtual what(), so it carries at least
    /// a vtable pointer plus message data. That is more than the 1 byte declared here.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct exception
    {
    }
    /// <summary>
    /// std::invalid_argument derives from logic_error, and through it from std::exception, so it is
    /// at least as large as that class, not 1 byte.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct invalid_argument
    {
    }
    /// <summary>
    /// std::logic_error derives from std::exception and so is at least as large as that class, not
    /// the 1 byte given here.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct logic_error
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    [NativeCppClass]
    internal struct qg
    {
    }
    /// <summary>
    /// std::runtime_error derives from std::exception and so is at least as large as that class,
    /// not the 1 byte given here.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct runtime_error
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct sp
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct tu
    {
    }
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct sx
{
}
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct sy
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct tagEValvaRenInvokedBy
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct tagSValvaRenMappingEntry
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct tagSValvaRenToolMenuEntry
{
}
/// <summary>
/// Matches VARIANT's 16 bytes on 32-bit but declares neither the vt type tag nor the value union.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct tagVARIANT
{
}
internal enum tag_EValvarenCycleCommand
{
    eValvarenCycleNext,
    eValvarenCyclePrevious,
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct tag_SValvaRenMenuItemInfo
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct to
{
}
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct tp
{
}
namespace util
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct CCritSection
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct EntryHolder
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct HeaderHandle
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct MappingHolder
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct ResourceHolder
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct ScopedMenu
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct ScopedMenuItem
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct adq
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct invalid_argumenth
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct ll
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct pj
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct pw
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct py
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct runtime_errorh
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct tq
    {
    }
}
