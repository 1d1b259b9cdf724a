// Stands in for the native C++ types of 037_PresentationResource's DLL (not in the repo):
// opaque declarations with the size their offsets in the code imply (4-byte pointers).

using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// Native enum: the members the code names, numbered in that order (the header's values are not in the repo).
internal enum AnnotationTypeEnum
{
}

[StructLayout(LayoutKind.Sequential, Size = 40)]
[NativeCppClass]
internal unsafe struct CConfigSupportHelperBase
{
    [StructLayout(LayoutKind.Sequential, Size = 60)]
    [NativeCppClass]
    internal unsafe struct CLangTypeImpl
    {
    }
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct CRenterixMessageSupport
{
}

[StructLayout(LayoutKind.Sequential, Size = 524)]
[NativeCppClass]
internal unsafe struct CValvaRenCompressionTool
{
    [StructLayout(LayoutKind.Sequential, Size = 20)]
    [NativeCppClass]
    internal unsafe struct CValvaRenCompressionMenuItem
    {
    }
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct CValvaRenCustomPrintDialogController
{
}

[StructLayout(LayoutKind.Sequential, Size = 20)]
[NativeCppClass]
internal unsafe struct CValvaRenEmElapsedTime
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct CValvaRenLoadBookmarkDialogController
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct CValvaRenLoadBookmarkTool
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct CValvaRenLoadStudyPresentationDialogController
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct CValvaRenPrintTool
{
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct CImageIdentityCmp
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1588)]
    [NativeCppClass]
    internal unsafe struct CModifiedImage
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal unsafe struct CViewportImage
    {
    }
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct CValvaRenSaveBookmarkTool
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct CValvaRenSaveStudyPresentationDialogController
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct CValvarenSaveStudyPresentationTool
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
internal unsafe struct IRenterixDPDisplayArea
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal unsafe struct IRenterixDPDisplayProtocol
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal unsafe struct IRenterixDPSequenceViewport
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal unsafe struct IRenterixDPStage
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

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal unsafe struct IRenterixSCStudyContext
{
}

/// <summary>
/// No vtable with QueryInterface, AddRef and Release is declared here, unlike COM's IUnknown; the
/// 4-byte size matches only the vtable pointer.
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
internal unsafe struct IValvaRenLoadBkOptions
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal unsafe struct IValvarenCommand
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal unsafe struct IValvarenSystemCommand
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct SValvaRenMenuInfo
{
}

// Native enum: the members the code names, numbered in that order (the header's values are not in the repo).
internal enum StyleTypeEnum
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct ValvaRenImgIdentiyByFileUidTag
{
}

/// <summary>
/// The 16-byte size matches the Windows GUID, but the Data1, Data2, Data3 and Data4 fields that it
/// holds are not declared here.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal unsafe struct _GUID
{
}

/// <summary>
/// Size 1 here, unlike the Windows LARGE_INTEGER, which is 8 bytes; QueryPerformanceCounter and
/// QueryPerformanceFrequency write all 8 bytes through the pointer they get.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct _LARGE_INTEGER
{
}

/// <summary>
/// The 24-byte size matches the Windows CRITICAL_SECTION with 4-byte pointers, but none of its
/// fields are declared here.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
internal unsafe struct _RTL_CRITICAL_SECTION
{
}

[StructLayout(LayoutKind.Sequential, Size = 292)]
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

[StructLayout(LayoutKind.Sequential, Size = 384)]
[NativeCppClass]
internal unsafe struct cm
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct co
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal unsafe struct cu
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal unsafe struct cy
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal unsafe struct da
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal unsafe struct dk
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal unsafe struct dm
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal unsafe struct dn
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal unsafe struct dp
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal unsafe struct dr
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal unsafe struct ds
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal unsafe struct dt
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal unsafe struct du
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal unsafe struct dv
{
}

// Native enum: the members the code names, numbered in that order (the header's values are not in the repo).
internal enum eSpChangeStatus
{
    eSpNoChange,
    eSpAnnotationChanged,
    eSpStyleChanged,
    eSpAnnotationAndStyleChanged,
    eSpChangeUndefined,
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal unsafe struct om
{
}

[StructLayout(LayoutKind.Sequential, Size = 384)]
[NativeCppClass]
internal unsafe struct pg
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct sw
{
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal unsafe struct sy
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct tagBookmarkAttributes
{
}

// Native enum: the members the code names, numbered in that order (the header's values are not in the repo).
internal enum tagECustomPrintNotifications
{
}

// Native enum: the members the code names, numbered in that order (the header's values are not in the repo).
internal enum tagEGeneralDlgItem
{
}

// Native enum: the members the code names, numbered in that order (the header's values are not in the repo).
internal enum tagEValvaRenSalSessionType
{
    eValvaRenSalSessionTypeClient,
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct tagSBookmarkLoadSavedItem
{
}

[StructLayout(LayoutKind.Sequential, Size = 36)]
[NativeCppClass]
internal unsafe struct tagSCompressionPrefInfo
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct tagSStudyPresentLoadSavedItem
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct tagSValvaRenMappingEntry
{
}

[StructLayout(LayoutKind.Sequential, Size = 92)]
[NativeCppClass]
internal unsafe struct tagStudyPresentationInfo
{
}

/// <summary>
/// The 16-byte size matches the Windows VARIANT with 4-byte pointers, but the vt type tag and the
/// value union are not declared here.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal unsafe struct tagVARIANT
{
}

[StructLayout(LayoutKind.Sequential, Size = 36)]
[NativeCppClass]
internal unsafe struct tb
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct tl
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct to
{
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal unsafe struct tv
{
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal unsafe struct ty
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct ur
{
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal unsafe struct ux
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct vv
{
}

[StructLayout(LayoutKind.Sequential, Size = 64)]
[NativeCppClass]
internal unsafe struct vw
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct xs
{
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal unsafe struct xv
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct yf
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct yw
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct zh
{
}
