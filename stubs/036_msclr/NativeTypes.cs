// Stands in for the native C++ types of 036_msclr's DLL (not in the repo):
// opaque declarations with the size their offsets in the code imply (4-byte pointers).

using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal unsafe struct AnchorApplicabilityHolder
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal unsafe struct BookmarkHolder
{
}

[StructLayout(LayoutKind.Sequential, Size = 28)]
[NativeCppClass]
internal unsafe struct BoolMapOwner
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal unsafe struct iterator
    {
    }
}

[StructLayout(LayoutKind.Sequential, Size = 28)]
[NativeCppClass]
internal unsafe struct ByteMapOwner
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal unsafe struct iterator
    {
    }
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct CAltaRenAddonEventInfo
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct CAltaRenChildEventInfo
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct CConfigSupportHelperBase
{
    [StructLayout(LayoutKind.Sequential, Size = 20)]
    [NativeCppClass]
    internal unsafe struct CLangTypeImpl
    {
        /// <summary>
        /// The three uint fields fill offsets 0, 4 and 8 of the 20 declared bytes; the last 8 bytes
        /// have no named field.
        /// </summary>
        public uint snSysParaName;
        public uint snLanguageName;
        public uint snChartName;
    }
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct CEnumXBase
{
}

[StructLayout(LayoutKind.Sequential, Size = 72)]
[NativeCppClass]
internal unsafe struct CEnumXHostBase
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct CEnumXHostFake
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct CEventSourceBase
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct CMcKDPMonitor
{
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct CActiveDPEvents
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct CActiveStageEvents
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct CActiveStudyContextEvents
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal unsafe struct CPEIDummyEmbObj
    {
    }
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal unsafe struct CMcKDPWalker
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct CMcKSCStudyContextRoot
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal unsafe struct CPEIDummyEmbObj
    {
    }
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct CPresentationElementImpl
{
}

[StructLayout(LayoutKind.Sequential, Size = 632)]
[NativeCppClass]
internal unsafe struct CPresentationElementImplNOENUM
{
}

[StructLayout(LayoutKind.Sequential, Size = 1056)]
[NativeCppClass]
internal unsafe struct CRenterixSCStudyContext
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal unsafe struct CPEIDummyEmbObj
    {
    }
}

[StructLayout(LayoutKind.Sequential, Size = 636)]
[NativeCppClass]
internal unsafe struct CTorleViaStudyContext
{
}

[StructLayout(LayoutKind.Sequential, Size = 636)]
[NativeCppClass]
internal unsafe struct CValvaRenMontage
{
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct CActiveDPEvents
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct CActiveStageEvents
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal unsafe struct CPEIDummyEmbObj
    {
    }
}

[StructLayout(LayoutKind.Sequential, Size = 112)]
[NativeCppClass]
internal unsafe struct ClientCounterHost
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct CompareDATabInx
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct DOMAIN_OBJECTS
{
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct ScopedHashCode
    {
        /// <summary>
        /// The two int fields override Size = 1, so this struct takes 8 bytes.
        /// </summary>
        public int _Resource;
        public int _Released;
    }
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct DP_BUILDER
{
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct DETAIL
    {
        [StructLayout(LayoutKind.Sequential, Size = 16)]
        [NativeCppClass]
        internal unsafe struct DpPPSurveyOptions
        {
        }
        [StructLayout(LayoutKind.Sequential, Size = 1)]
        [NativeCppClass]
        internal unsafe struct ShowSurveyOnOpenStudy_Config
        {
        }
    }
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct DisplayAreaBuffer
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal unsafe struct DisplayAreaPack
{
    public int bA;
    public int iIDOld;
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal unsafe struct DisplayProtocolHolder
{
}

// Native enum: the members the code names, numbered in that order (the header's values are not in the repo).
internal enum EInvalidationMode
{
    InvalidationModeAllIterators,
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct ElementBase
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal unsafe struct EnumXHolder
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal unsafe struct ExplicitObjectHolder
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal unsafe struct FamilyInfoHolder
{
}

[StructLayout(LayoutKind.Sequential, Size = 28)]
[NativeCppClass]
internal unsafe struct FlagMapA
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal unsafe struct iterator
    {
    }
}

[StructLayout(LayoutKind.Sequential, Size = 28)]
[NativeCppClass]
internal unsafe struct FlagMapB
{
}

[StructLayout(LayoutKind.Sequential, Size = 28)]
[NativeCppClass]
internal unsafe struct FlagMapC
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal unsafe struct iterator
    {
    }
}

[StructLayout(LayoutKind.Sequential, Size = 28)]
[NativeCppClass]
internal unsafe struct FlagMapD
{
}

[StructLayout(LayoutKind.Sequential, Size = 28)]
[NativeCppClass]
internal unsafe struct FlagMapE
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal unsafe struct iterator
    {
    }
}

[StructLayout(LayoutKind.Sequential, Size = 28)]
[NativeCppClass]
internal unsafe struct FlagMapF
{
}

[StructLayout(LayoutKind.Sequential, Size = 28)]
[NativeCppClass]
internal unsafe struct FlagMapG
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal unsafe struct iterator
    {
    }
}

[StructLayout(LayoutKind.Sequential, Size = 28)]
[NativeCppClass]
internal unsafe struct FlagMapH
{
}

[StructLayout(LayoutKind.Sequential, Size = 28)]
[NativeCppClass]
internal unsafe struct FlagMapJ
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal unsafe struct iterator
    {
    }
}

[StructLayout(LayoutKind.Sequential, Size = 28)]
[NativeCppClass]
internal unsafe struct FlagMapK
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal unsafe struct iterator
    {
    }
}

[StructLayout(LayoutKind.Sequential, Size = 28)]
[NativeCppClass]
internal unsafe struct FlagMapL
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal unsafe struct const_iterator
    {
    }
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal unsafe struct IAltaRenPresentationElement
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal unsafe struct IMcKDOStudy
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal unsafe struct IMcKDPFAnchorApplicability
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal unsafe struct IMcKDPFDisplayProtocolFamily
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal unsafe struct IMcKDPFManager
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal unsafe struct IMcKDPObjectRef
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal unsafe struct IMcKEXDOStudyByID
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal unsafe struct IRenterixDPDisplayProtocol
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal unsafe struct IRenterixDPStage
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal unsafe struct IRenterixEXObjectExplicit
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal unsafe struct IRenterixGEEnumX
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal unsafe struct IRenterixPEPresentationElement
{
}

/// <summary>
/// This is only a 4-byte block. The COM IUnknown is a pointer to a vtable holding QueryInterface,
/// AddRef and Release. The stub declares none of these, so nothing can call through it.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal unsafe struct IUnknown
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal unsafe struct IValvaRenBookmark
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal unsafe struct IValvaRenPersistEngine
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal unsafe struct IValvaRenSalServer
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal unsafe struct IValvaRenSalSingleUserProxy
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal unsafe struct IValvaRenSalStudy
{
}

[StructLayout(LayoutKind.Sequential, Size = 172)]
[NativeCppClass]
internal unsafe struct InvalidationHost
{
}

[StructLayout(LayoutKind.Sequential, Size = 28)]
[NativeCppClass]
internal unsafe struct ListOwner
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal unsafe struct const_iterator
    {
    }
}

[StructLayout(LayoutKind.Sequential, Size = 1248)]
[NativeCppClass]
internal unsafe struct NativeCounterTu
{
}

[StructLayout(LayoutKind.Sequential, Size = 1244)]
[NativeCppClass]
internal unsafe struct NativeCounterTv
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal unsafe struct NativeHandle
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal unsafe struct ObjectRefHolder
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal unsafe struct OwnedPointer
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct OwnedStudyArray
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal unsafe struct OwnerHandle
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal unsafe struct ProtocolFamilyHolder
{
}

[StructLayout(LayoutKind.Sequential, Size = 32)]
[NativeCppClass]
internal unsafe struct SNotificationImpl
{
}

[StructLayout(LayoutKind.Sequential, Size = 12)]
[NativeCppClass]
internal unsafe struct SValvaRenStudyIdentifierTAG
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal unsafe struct SalStudyHolder
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal unsafe struct SalUserHolder
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct SelectionHelper
{
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct CompareIUnk
    {
    }
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal unsafe struct ServerHolder
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal unsafe struct ServerLinkHolder
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal unsafe struct StageArray
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct StageArrayOwner
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal unsafe struct StudyArray
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal unsafe struct StudyHandle
{
}

[StructLayout(LayoutKind.Sequential, Size = 12)]
[NativeCppClass]
internal unsafe struct StudyIdentifier
{
    /// <summary>
    /// Only offset 0 of the 12 declared bytes is named; the remaining 8 bytes have no field.
    /// </summary>
    public uint sPositionKey;
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct StudyMapping
{
    /// <summary>
    /// The uint field overrides Size = 1, so this struct takes 4 bytes.
    /// </summary>
    public uint sID;
}

[StructLayout(LayoutKind.Sequential, Size = 172)]
[NativeCppClass]
internal unsafe struct SyncHost
{
}

/// <summary>
/// The 8-byte size matches the Windows FILETIME, but the stub leaves out its two 32-bit fields, the
/// low and high halves of the count.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal unsafe struct _FILETIME
{
}

/// <summary>
/// The 16-byte size matches the Windows GUID, but none of its parts (a 32-bit value, two 16-bit
/// values and 8 bytes) are declared.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal unsafe struct _GUID
{
}

/// <summary>
/// The size is fixed at 24 bytes, which is the Windows critical section size with 4-byte pointers;
/// on 64-bit Windows it is 40 bytes. Its fields are not declared.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
internal unsafe struct _RTL_CRITICAL_SECTION
{
}

[StructLayout(LayoutKind.Sequential, Size = 20)]
[NativeCppClass]
internal unsafe struct _SRenterixDPViewportPositionTAG
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal unsafe struct _bstr_t
{
    /// <summary>
    /// This type is opaque here. In comutil, Data_t holds a BSTR, a char* copy and a reference
    /// count, 12 bytes with 4-byte pointers, and this stub names none of them.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    internal unsafe struct Data_t
    {
    }
}

/// <summary>
/// Size = 1 here, while the comutil _variant_t derives from VARIANT and so spans at least the 16
/// bytes of tagVARIANT.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct _variant_t
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct aig
{
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal unsafe struct aih
{
}

[StructLayout(LayoutKind.Sequential, Size = 1192)]
[NativeCppClass]
internal unsafe struct aim
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct aio
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct akj
{
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal unsafe struct akk
{
}

[StructLayout(LayoutKind.Sequential, Size = 2212)]
[NativeCppClass]
internal unsafe struct all
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct alr
{
}

[StructLayout(LayoutKind.Sequential, Size = 112)]
[NativeCppClass]
internal unsafe struct api
{
}

[StructLayout(LayoutKind.Sequential, Size = 1096)]
[NativeCppClass]
internal unsafe struct apt
{
}

[StructLayout(LayoutKind.Sequential, Size = 1092)]
[NativeCppClass]
internal unsafe struct apw
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct apx
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct kq
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct kr
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct ks
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct kt
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct kz
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct la
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct ld
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct lessIID
{
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal unsafe struct lr
{
}

[StructLayout(LayoutKind.Sequential, Size = 1272)]
[NativeCppClass]
internal unsafe struct qm
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct rt
{
}

// Native enum: the members the code names, numbered in that order (the header's values are not in the repo).
internal enum tagEPersistMode
{
}

/// <summary>
/// The size is fixed at 16 bytes, the VARIANT size with 4-byte pointers; on 64-bit Windows it is 24
/// bytes. None of its fields are declared, including the vt type tag.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal unsafe struct tagVARIANT
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct tagValvaRenDisplayProtocolFamilyId
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct tagValvaRenDisplayProtocolFamilyInfo
{
}
