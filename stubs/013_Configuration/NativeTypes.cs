// Stand-in for the native C++ types of part 013_Configuration (opaque structs, sized by the offsets the code reads and
// writes; 4-byte pointers), which exist only in the original native DLL. Enums list only the members the code names; their values
// are not known here.
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Security;

/// <summary>
/// Empty, fixed-size value types mirror native Windows, COM, ATL, C++ standard library and
/// application classes, nested where the native class nests them, so managed code can name them,
/// hold pointers to them and step over them by size. No struct declares a field or method, so each
/// type carries only its declared byte size. The enums name a few members, and only one member is
/// given an explicit value.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct CBrowsersArray
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct CConfigSupportHelper
{
}
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal unsafe struct CConfigSupportHelperBase
{
    [StructLayout(LayoutKind.Sequential, Size = 20)]
    [NativeCppClass]
    internal unsafe struct CLangTypeImpl
    {
    }
}
[StructLayout(LayoutKind.Sequential, Size = 36)]
[NativeCppClass]
internal unsafe struct CMcKDVStudyListDialogController
{
}
[StructLayout(LayoutKind.Sequential, Size = 417)]
[NativeCppClass]
internal unsafe struct CMcKDVStudyListTool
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
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct CDPRootEvents
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct CSelectionEvents
    {
    }
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct CPatientInfo
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct CRenterixMessageSupport
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct CSequencingInProcessMgr
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct CSortStudyInfo
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct CValvaRenCloseStudyToolbarController
{
}
[StructLayout(LayoutKind.Sequential, Size = 137)]
[NativeCppClass]
internal unsafe struct CValvaRenContextOfficerDialogController
{
}
[StructLayout(LayoutKind.Sequential, Size = 2060)]
[NativeCppClass]
internal unsafe struct CValvaRenContextOfficerTool
{
}
[StructLayout(LayoutKind.Sequential, Size = 20)]
[NativeCppClass]
internal unsafe struct CValvaRenEmElapsedTime
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct CValvaRenOafCsfTool
{
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    internal unsafe struct CActiveStageMonitor
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    internal unsafe struct CActiveStudyMonitor
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct CMcKGUIDCompare
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 20)]
    [NativeCppClass]
    internal unsafe struct CValvaRenMappingStudyInfo
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 20)]
    [NativeCppClass]
    internal unsafe struct SValvaRenNameAndAppGuid
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal unsafe struct S_OAFServiceMessageInfo
    {
    }
}
[StructLayout(LayoutKind.Sequential, Size = 52)]
[NativeCppClass]
internal unsafe struct CValvaRenOpenDeArchivedStudyParam
{
}
[StructLayout(LayoutKind.Sequential, Size = 696)]
[NativeCppClass]
internal unsafe struct CValvaRenPatientIDToolbarController
{
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct CActiveDPEvents
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct CActivePatientResultEvents
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct CActiveStudyContextEvents
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    internal unsafe struct CActiveStudyMonitor
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct CDPRootEvents
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct CPCtxPatientCmp
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct CPCtxPatientTimingCmp
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct CPatientEvents
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct CRepositoryEvents
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 7)]
    [NativeCppClass]
    internal unsafe struct SHMIWebTools
    {
    }
}
[StructLayout(LayoutKind.Sequential, Size = 448)]
[NativeCppClass]
internal unsafe struct CValvaRenStudyInfoToolbarController
{
}
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal unsafe struct HINSTANCE__
{
}
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal unsafe struct HKEY__
{
}
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal unsafe struct HRSRC__
{
}
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal unsafe struct HWND__
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct ICSFCtx
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct IMcKDOStudy
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct IRenterixGEEnumX
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct IRenterixPEPresentationElement
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct IRenterixSCStudyContext
{
}
/// <summary>
/// The COM IUnknown is an interface whose objects begin with a vtable pointer to QueryInterface,
/// AddRef and Release. This stub keeps only the 4-byte size and has none of those three methods, so
/// nothing can be called through it.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal unsafe struct IUnknown
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct IValvaRenSalSession
{
}
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal unsafe struct SValvaRenMenuInfo
{
}
internal enum StudyOpenStatusEnum
{
    STUDY_OPEN_POSTPROCESSING_FAILED,
    STUDY_OPEN_STALE_DATA,
    STUDY_OPEN_STALE_DATA_POSTPROCESS_FAILED,
}
internal enum StudyStateEnum
{
    Undefined,
    Prelim,
    Preview,
    Final,
    Finalized,
}
/// <summary>
/// The Windows FILETIME holds two 32-bit halves, dwLowDateTime and dwHighDateTime. This stub has
/// the same 8 bytes but neither field, so the halves can only be read by offset (low word at 0,
/// high word at 4).
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal unsafe struct _FILETIME
{
}
/// <summary>
/// The Windows GUID is 16 bytes laid out as Data1 (32-bit), Data2 and Data3 (16-bit each) and Data4
/// (8 bytes). The stub matches the size but declares none of these fields, so a GUID's parts can
/// only be reached by byte offset.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal unsafe struct _GUID
{
}
/// <summary>
/// The Windows LARGE_INTEGER is a union that exposes one 64-bit QuadPart alongside LowPart and
/// HighPart. The stub has the 8 bytes but none of those members.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal unsafe struct _LARGE_INTEGER
{
}
[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
internal unsafe struct _RTL_CRITICAL_SECTION
{
}
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal unsafe struct _SRenterixPBNotification
{
}
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal unsafe struct _bstr_t
{
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    internal unsafe struct Data_t
    {
    }
}
[StructLayout(LayoutKind.Sequential, Size = 32)]
[NativeCppClass]
internal unsafe struct _iobuf
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct aiz
{
}
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal unsafe struct ajk
{
}
[StructLayout(LayoutKind.Sequential, Size = 36)]
[NativeCppClass]
internal unsafe struct ajs
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct akl
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct akv
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct akw
{
}
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal unsafe struct akx
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct akz
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct ala
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct amh
{
}
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal unsafe struct amk
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct anw
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct aoo
{
}
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal unsafe struct aor
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct apa
{
}
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal unsafe struct apc
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct apj
{
}
[StructLayout(LayoutKind.Sequential, Size = 64)]
[NativeCppClass]
internal unsafe struct apk
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct apu
{
}
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal unsafe struct apv
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct apw
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct arb
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct are
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct art
{
}
[StructLayout(LayoutKind.Sequential, Size = 64)]
[NativeCppClass]
internal unsafe struct aru
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct asl
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct asm
{
}
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal unsafe struct asn
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct bba
{
}
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal unsafe struct bbf
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct kp
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct lj
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct logCrashHistory
{
}
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal unsafe struct qu
{
}
[StructLayout(LayoutKind.Sequential, Size = 92)]
[NativeCppClass]
internal unsafe struct tagCtxPatient
{
}
internal enum tagEValvaRenSalSessionType
{
    eSalSessionType_COB,
}
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal unsafe struct tagSAssignStudyInfo
{
}
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal unsafe struct tagSChangeStudyInfo
{
}
[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
internal unsafe struct tagSConfirmationInfo
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct tagSConfirmationPrefInfo
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct tagSValvaRenMappingEntry
{
}
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal unsafe struct tagVARIANT
{
}

namespace ATL
{
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct ATLSTRINGRESOURCEIMAGE
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    internal unsafe struct CAtlBaseModule
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct CAtlStringMgr
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct CComBSTR
    {
    }
    /// <summary>
    /// The ATL CComCriticalSection wraps a CRITICAL_SECTION member, which takes 24 bytes on a
    /// 32-bit build, and provides Lock, Unlock, Init and Term. The stub is 1 byte and has none of
    /// that storage or behaviour.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct CComCriticalSection
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal unsafe struct CComDynamicUnkArray
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 25)]
    [NativeCppClass]
    internal unsafe struct CComSafeDeleteCriticalSection
    {
    }
    /// <summary>
    /// The ATL CComVariant derives from VARIANT, which is 16 bytes on a 32-bit build. The stub
    /// declares only 12 bytes and adds no VARIANT fields, no conversions and no clearing on
    /// destruction.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    internal unsafe struct CComVariant
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    internal unsafe struct CExpansionVector
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 20)]
    [NativeCppClass]
    internal unsafe struct CNilStringData
    {
    }
    /// <summary>
    /// The ATL COleDateTime holds a DATE (a double) followed by a status value, 16 bytes with
    /// alignment. The stub's 8 bytes cover the DATE alone, with no status and no date arithmetic.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal unsafe struct COleDateTime
    {
    }
    /// <summary>
    /// The ATL COleDateTimeSpan holds a double span and a status value, 16 bytes with alignment.
    /// The stub declares 12 bytes and has no members.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    internal unsafe struct COleDateTimeSpan
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    internal unsafe struct CRegKey
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal unsafe struct CRegObject
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct CRegParser
    {
        [StructLayout(LayoutKind.Sequential, Size = 12)]
        [NativeCppClass]
        internal unsafe struct CParseBuffer
        {
        }
    }
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal unsafe struct CStringData
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal unsafe struct CWin32Heap
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct IAtlStringMgr
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct abm
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct acc
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct afo
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct afq
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct afz
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct ags
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    internal unsafe struct ahd
    {
        [StructLayout(LayoutKind.Sequential, Size = 4)]
        [NativeCppClass]
        internal unsafe struct ahe
        {
        }
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct ahg
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct ahh
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct ahk
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct ahl
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct ahy
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct aic
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct aid
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct aie
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct aif
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct aig
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct aih
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct aij
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct akt
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct aku
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct alu
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct amq
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct ams
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct amu
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct anc
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct aof
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct aog
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct apr
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct aqe
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct asc
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct asd
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct ase
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    internal unsafe struct ask
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct aso
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct asp
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct att
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    internal unsafe struct ba
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 49)]
    [NativeCppClass]
    internal unsafe struct bag
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct bai
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct baq
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal unsafe struct bbj
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct hy
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct ju
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct jx
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct kc
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct ke
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    internal unsafe struct lg
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct lh
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct lt
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct md
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct nf
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct nl
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct nm
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct pc
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct pe
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct pf
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct pk
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 5)]
    [NativeCppClass]
    internal unsafe struct qd
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct su
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct td
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct xf
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct xn
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct xo
    {
    }
}

namespace COSupport
{
    [StructLayout(LayoutKind.Sequential, Size = 20)]
    [NativeCppClass]
    internal unsafe struct BatchChangeStudyStatusAudit
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 44)]
    [NativeCppClass]
    internal unsafe struct CachedSaveSP_Policy
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct ChangeStudyStatusAudit
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct ChangeStudyStatusFullAudit
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 64)]
    [NativeCppClass]
    internal unsafe struct ChangeStudyStatusOptions
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct CloseStudyWorkflowAudit
    {
    }
    internal enum ESaveOption
    {
        eDontSave,
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct RootHelper
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct SCOMenuItem
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct SaveMontageAudit
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct SaveMontageOnForcedClose_Policy
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal unsafe struct SaveMontageOnStudyContextCloseASAndChangeStatus_Policy
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal unsafe struct SaveMontageOnStudyContextClose_Policy
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal unsafe struct SaveMontageOnStudyStatusChange_Policy
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal unsafe struct SaveMontageOnSweep_Policy
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct SaveSPAudit
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct SaveSPOnStudyCloseASAndChangeStatus_Policy
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal unsafe struct SaveSPOnStudyClose_Policy
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct SaveSPOnStudyStatusChange_Policy
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct SaveSP_Policy
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    internal unsafe struct SelectedLRStudies
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct StudyCloseAudit
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct StudyContextHelper
    {
        [StructLayout(LayoutKind.Sequential, Size = 1)]
        [NativeCppClass]
        internal unsafe struct VoidUICloseControl
        {
        }
    }
}

namespace DP_BUILDER.DETAIL
{
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct ShowFlaggedOnOpenStudy_Config
    {
    }
}

namespace MSXML
{
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct IXMLDOMNodeList
    {
    }
}

namespace std
{
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct _Container_base0
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct _Scalar_ptr_iterator_tag
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal unsafe struct abw
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    internal unsafe struct afk
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct age
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct ahu
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct ajc
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    internal unsafe struct ajn
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 64)]
    [NativeCppClass]
    internal unsafe struct ajp
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    internal unsafe struct alb
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct alc
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct amp
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    internal unsafe struct amv
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct amw
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct ang
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal unsafe struct ank
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct anl
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct ann
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct ano
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct anp
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    internal unsafe struct anq
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct ans
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct anv
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct aqk
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct aqm
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct arp
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal unsafe struct asf
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal unsafe struct asg
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal unsafe struct ash
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal unsafe struct asi
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal unsafe struct asj
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct asr
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal unsafe struct ast
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct asw
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 36)]
    [NativeCppClass]
    internal unsafe struct asz
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct at
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal unsafe struct atd
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal unsafe struct atg
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal unsafe struct atp
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    internal unsafe struct atv
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct atw
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct aua
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct auc
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct aud
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct auf
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct aug
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct aur
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct av
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct ava
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct avb
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct avc
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct awi
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct awn
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct awp
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct axa
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct axc
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    [NativeCppClass]
    internal unsafe struct az
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct baj
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal unsafe struct bak
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct bau
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    internal unsafe struct bav
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct bax
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct bay
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct codecvt_base
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct error_category
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal unsafe struct error_code
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal unsafe struct error_condition
    {
    }
    /// <summary>
    /// The MSVC std::exception is polymorphic: a vtable pointer plus a what-string pointer and an
    /// ownership flag, 12 bytes on a 32-bit build. The stub is 1 byte, with no virtual what().
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct exception
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct fq
    {
    }
    /// <summary>
    /// The standard invalid_argument derives from logic_error and so from exception, making it at
    /// least 12 bytes with a message. The stub is a standalone 1-byte struct with no base and no
    /// message.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct invalid_argument
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    internal unsafe struct jy
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct kf
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct kj
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    [NativeCppClass]
    internal unsafe struct kk
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct kl
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct locale
    {
    }
    /// <summary>
    /// The standard logic_error derives from exception and carries a message string. The stub is 1
    /// byte, has no base type and stores no message.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct logic_error
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    internal unsafe struct ng
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct od
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    internal unsafe struct ow
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct ox
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct ph
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal unsafe struct pi
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct px
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 84)]
    [NativeCppClass]
    internal unsafe struct qa
    {
        internal enum _Initfl
        {
            _Openfl = 1,
        }
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct qc
    {
    }
    /// <summary>
    /// The standard runtime_error derives from exception and carries a message string. The stub is
    /// 1 byte, has no base type and stores no message.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct runtime_error
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct sv
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct ti
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct tn
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct tp
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 14)]
    [NativeCppClass]
    internal unsafe struct vw
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct vx
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct xs
    {
    }
}

namespace util
{
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct ScopedMenu
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct ScopedMenuItem
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct ajh
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct ajo
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct ani
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct anj
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct avg
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal unsafe struct invalid_argumenth
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct pw
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct py
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal unsafe struct runtime_errorh
    {
    }
}
