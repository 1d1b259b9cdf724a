// Stands in for the native C++ types of 014_Valvaren's DLL (STL, ATL and the DLL's own classes), which can't be had:
// opaque declarations only, each with the size its offsets in the recovered code imply (4-byte pointers).
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ATL
{
    /// <summary>
    /// ATL's CComBSTR holds one BSTR pointer, m_str. This stub keeps the 4-byte size but declares
    /// no field, no constructors and no destructor, so nothing here allocates, reads or frees the
    /// string.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct CComBSTR
    {
    }
    /// <summary>
    /// ATL's CComCriticalSection wraps a CRITICAL_SECTION, which is 24 bytes with 4-byte pointers,
    /// and has Init, Lock, Unlock and Term. This stub is 1 byte with no members, so it neither
    /// matches that storage nor locks anything.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct CComCriticalSection
    {
    }
    /// <summary>
    /// ATL's CComObjectRootBase holds a union of the long reference count and an outer IUnknown
    /// pointer, which is 4 bytes with 4-byte pointers. This stub is 1 byte and keeps no count.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct CComObjectRootBase
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    internal struct CExpansionVector
    {
    }
    /// <summary>
    /// ATL's CRegKey is also 12 bytes, but it holds m_hKey and closes that key in its destructor.
    /// This stub has no fields or methods, so no registry handle is held or released.
    /// </summary>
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
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct _ATL_CATMAP_ENTRY
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct gu
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    internal struct he
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct hg
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct hh
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct hi
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct hj
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct lv
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct pq
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct qp
    {
    }
}
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct CConfigSupportHelperBase
{
    [StructLayout(LayoutKind.Sequential, Size = 20)]
    [NativeCppClass]
    internal struct CLangTypeImpl
    {
    }
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct CEnumXBase
{
}
[StructLayout(LayoutKind.Sequential, Size = 48)]
[NativeCppClass]
internal struct CEnumXHostBase
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct CEnumXHostFake
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct CEventSourceBase
{
}
[StructLayout(LayoutKind.Sequential, Size = 424)]
[NativeCppClass]
internal struct CMcKDPLinkOffsetBaseExplicit
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct CPEIDummyEmbObj
    {
    }
}
[StructLayout(LayoutKind.Sequential, Size = 424)]
[NativeCppClass]
internal struct CMcKDPLinkOffsetExplicit
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct CPEIDummyEmbObj
    {
    }
}
[StructLayout(LayoutKind.Sequential, Size = 424)]
[NativeCppClass]
internal struct CMcKDPLinkerExplicit
{
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct CAnchorIndexEventsSink
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct CFiduciaryPointInfo
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct CPEIDummyEmbObj
    {
    }
}
[StructLayout(LayoutKind.Sequential, Size = 208)]
[NativeCppClass]
internal struct CMcKDPScrollStrategy
{
}
[StructLayout(LayoutKind.Sequential, Size = 44)]
[NativeCppClass]
internal struct CMcKDPScrollToPointStrategy
{
}
[StructLayout(LayoutKind.Sequential, Size = 64)]
[NativeCppClass]
internal struct CMcKDPScrollToPointTarget
{
}
[StructLayout(LayoutKind.Sequential, Size = 48)]
[NativeCppClass]
internal struct CMcKMPRTargetEventInfo
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct CPresentationElementImpl
{
}
[StructLayout(LayoutKind.Sequential, Size = 416)]
[NativeCppClass]
internal struct CPresentationElementImplNOENUM
{
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct CAddonEventsSink
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct CChildHookSink
    {
    }
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct CRenterixPEAddonEventInfo
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct CRenterixPEChildEventInfo
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct CValvaRenEm3DPoint
{
}
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct CValvaRenEmVector
{
}
internal enum EInvalidationMode
{
    eInvalidateAll,
    eInvalidateIterator,
}
/// <summary>
/// In the Windows headers HKEY__ has a single int field. This stub keeps the 4 bytes but declares
/// that field nowhere.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct HKEY__
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct IMcKDOFrameOfReference
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct IMcKDOImage
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct IMcKDOSequence
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct IMcKDPIndex32
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct IMcKDPIndex32Mapping
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct IMcKDPLinkOffset
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct IMcKDPObjectRef
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct IMcKDPScrollStrategy
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct IMcKEXDPIndex32Explicit
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct IRenterixANElementInfo
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct IRenterixAnnotationConfig
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct IRenterixDPImageViewport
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
internal struct IRenterixDPStage
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct IRenterixDPViewportPosition
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct IRenterixEXObjectExplicit
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct IRenterixGEEnumX
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct IRenterixPEPresentationElement
{
}
/// <summary>
/// The 4 bytes match IUnknown's vtable pointer. Unlike the real interface, this stub offers no
/// QueryInterface, AddRef or Release to call.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct IUnknown
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct IValvaRenObjectDescription
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct IValvaRenPersistEngine
{
}
[StructLayout(LayoutKind.Sequential, Size = 32)]
[NativeCppClass]
internal struct SNotificationImpl
{
}
[StructLayout(LayoutKind.Sequential, Size = 28)]
[NativeCppClass]
internal struct SValvaRenEmMathLibExceptions
{
}
/// <summary>
/// The Windows FILETIME has the DWORD fields dwLowDateTime and dwHighDateTime. This stub is the
/// same 8 bytes but exposes neither half.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct _FILETIME
{
}
/// <summary>
/// The Windows GUID is also 16 bytes, made of Data1, Data2, Data3 and the 8-byte Data4. This stub
/// declares none of them, so GUIDs cannot be built or compared field by field through it.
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
/// <summary>
/// _bstr_t is likewise a single pointer to its shared Data_t. The real class reference-counts that
/// data on copy and destruction, while this stub has no members at all.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct _bstr_t
{
    /// <summary>
    /// The 12 bytes match Data_t's wide string pointer, narrow string pointer and reference count.
    /// None of these is declared here.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    internal struct Data_t
    {
    }
}
[StructLayout(LayoutKind.Sequential, Size = 56)]
[NativeCppClass]
internal struct aal
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct aaz
{
}
[StructLayout(LayoutKind.Sequential, Size = 56)]
[NativeCppClass]
internal struct acc
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct acq
{
}
namespace c
{
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct vk
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct zx
    {
    }
}
[StructLayout(LayoutKind.Sequential, Size = 100)]
[NativeCppClass]
internal struct fq
{
}
[StructLayout(LayoutKind.Sequential, Size = 56)]
[NativeCppClass]
internal struct fs
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct gc
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct gd
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct ge
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct gf
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct gl
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct gm
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct gp
{
}
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct hl
{
}
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct hp
{
}
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct hw
{
}
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct ir
{
}
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct iu
{
}
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct ix
{
}
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct iy
{
}
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct ja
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
            internal struct yh
            {
            }
        }
    }
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct my
{
}
namespace std
{
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct _Container_base0
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct _Nonscalar_ptr_iterator_tag
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct aao
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct aap
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct aaq
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct aar
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct aas
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct aat
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 20)]
    [NativeCppClass]
    internal struct aaw
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 20)]
    [NativeCppClass]
    internal struct aax
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct aba
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct abb
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct abc
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct abd
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct abf
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct acf
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct acg
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct ach
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct aci
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct acj
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct ack
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 20)]
    [NativeCppClass]
    internal struct acn
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 20)]
    [NativeCppClass]
    internal struct aco
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct acr
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct acs
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct act
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct acu
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct acw
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    internal struct adu
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct ady
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct adz
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct aea
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct aeb
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct dl
    {
    }
    /// <summary>
    /// std::error_category has virtual members, so the real object holds at least a vtable pointer.
    /// This stub is 1 byte with no name() or message().
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct error_category
    {
    }
    /// <summary>
    /// MSVC's std::error_code holds an int value and a pointer to its error_category, which makes 8
    /// bytes with 4-byte pointers. This stub matches that size but has neither field, nor value()
    /// or category().
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct error_code
    {
    }
    /// <summary>
    /// std::error_condition is laid out like error_code, with an int value and a category pointer.
    /// This stub keeps the 8 bytes without either member.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct error_condition
    {
    }
    /// <summary>
    /// In MSVC's library std::exception holds a vtable pointer plus its message data, 12 bytes with
    /// 4-byte pointers, and offers what(). This stub is 1 byte with no members, so no message can
    /// be read.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct exception
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    [NativeCppClass]
    internal struct fj
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    [NativeCppClass]
    internal struct fr
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct hn
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct ht
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct hy
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct hz
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct ia
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct ib
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct ic
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct ie
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct ig
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct ih
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct ii
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct ij
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct ik
    {
    }
    /// <summary>
    /// std::invalid_argument derives from logic_error and so carries std::exception's 12 bytes with
    /// 4-byte pointers. This stub is 1 byte.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct invalid_argument
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct io
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct ip
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct iv
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct iw
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    internal struct iz
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct jb
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct jd
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    internal struct je
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct jf
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct jg
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct jh
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct ji
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct jj
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct jk
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct jl
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct jm
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct jn
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct jo
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct jp
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct jq
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct jr
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct js
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct jt
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct jv
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct jz
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct kf
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct kj
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct kk
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct kl
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct km
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct kn
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct kv
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct kw
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal struct kx
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct lg
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct lh
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct li
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct lj
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct lm
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct ln
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct lo
    {
    }
    /// <summary>
    /// std::logic_error derives from std::exception and is at least its 12 bytes with 4-byte
    /// pointers. This stub is 1 byte with no what().
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct logic_error
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct lq
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct lt
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal struct ly
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 20)]
    [NativeCppClass]
    internal struct ma
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal struct mb
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 20)]
    [NativeCppClass]
    internal struct mc
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal struct md
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 20)]
    [NativeCppClass]
    internal struct me
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal struct mf
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 20)]
    [NativeCppClass]
    internal struct mg
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal struct mh
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal struct mj
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal struct ml
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal struct mn
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 20)]
    [NativeCppClass]
    internal struct mo
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal struct mp
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 20)]
    [NativeCppClass]
    internal struct mr
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal struct mt
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 20)]
    [NativeCppClass]
    internal struct mu
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct mz
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct ne
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct nf
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct ng
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct ni
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct nj
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct nm
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct nn
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct nq
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct nr
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct ns
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct nu
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct nw
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct ny
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct nz
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct oa
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct ob
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct oc
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct od
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct oe
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct of
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct og
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct oh
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct oi
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct oj
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct ov
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct ox
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct oz
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct pb
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct pd
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct pf
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct ph
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct pi
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct pj
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct pk
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct pm
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct pn
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct po
    {
    }
    /// <summary>
    /// std::runtime_error derives from std::exception and is at least its 12 bytes with 4-byte
    /// pointers. This stub is 1 byte.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct runtime_error
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct xk
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    internal struct xm
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    internal struct xn
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 120)]
    [NativeCppClass]
    internal struct xo
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct yj
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct zi
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct zj
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct zk
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct zl
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal struct zm
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct zn
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct zo
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct zp
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct zq
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct zr
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct zs
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct zt
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct zu
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct zv
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct zw
    {
    }
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct tagEPersistMode
{
}
[StructLayout(LayoutKind.Sequential, Size = 28)]
[NativeCppClass]
internal struct tagFiduciaryPoint
{
}
[StructLayout(LayoutKind.Sequential, Size = 40)]
[NativeCppClass]
internal struct tagValvaRenLinkerImageInfo
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct tagValvarenS3DPoint
{
}
namespace util
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct CCritSection
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct invalid_argumenth
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct runtime_errorh
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct yu
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct zb
    {
    }
}
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct yb
{
}
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct yd
{
}
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct ye
{
}
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct yf
{
}
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct yi
{
}
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct yo
{
}
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct yp
{
}
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct yr
{
}
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct ys
{
}
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct yt
{
}
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct yv
{
}
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct yw
{
}
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct yz
{
}
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct za
{
}
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct zd
{
}
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct zh
{
}
