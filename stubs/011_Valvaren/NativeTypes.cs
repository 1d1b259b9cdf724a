// Stand-in for the native C++ types of part 011_Valvaren (opaque structs, sized by the offsets the code reads and
// writes; 4-byte pointers), which exist only in the original native DLL. Enums list only the members the code names; their values
// are not known here.
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Security;

/// <summary>
/// Declares opaque value types marked as native C++ classes, each with only a fixed byte size and
/// no fields. Managed code can therefore reserve storage of the right size and pass pointers to
/// these types, but cannot read any member through them. CUserPreferencesW is the only struct with
/// members: four extern instance methods bound as unmanaged calls, which have no managed body. The
/// nested and namespaced structs mirror the C++ scope of the native types, so a type of the same
/// name in two scopes, such as StringBuffer or EntryBuffer, is a distinct type.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct CAvailableSet
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct CDisplayedList
{
}
[StructLayout(LayoutKind.Sequential, Size = 48)]
[NativeCppClass]
internal unsafe struct CLocalizationCommonWrapper
{
}
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal unsafe struct CRWLock
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct CRenterixMessageSupport
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct CShortPanel
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct CUserPreferencesW
{
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    internal extern int get_SaveSettingOnDialogClose();

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    internal extern int get_DialogWindow();

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    internal extern int get_PanelContainerWindow();

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    internal extern void AddManagedPanelEntry(char* p0, int p1);
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct CValvaRenAdvancedMammography
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct CValvaRenBreastDensityBiomarkersTool
{
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct CActiveDPEvents
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct CActiveRepositoryEvents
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
    internal unsafe struct CRepositoryEvents
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct CSSCNIAStudyEvents
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct CSingleActiveDPEvents
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct CStudyContextEvents
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 128)]
    [NativeCppClass]
    internal unsafe struct CValvarenStudyInfoEx
    {
    }
}
[StructLayout(LayoutKind.Sequential, Size = 32)]
[NativeCppClass]
internal unsafe struct CValvaRenDicomHeaderViewerDialogController
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct CValvaRenDicomHeaderViewerTool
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
[StructLayout(LayoutKind.Sequential, Size = 36)]
[NativeCppClass]
internal unsafe struct CValvaRenDisplayProtocolEditorDialogController
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct CValvaRenDisplayProtocolEditorTool
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct CValvaRenDisplayProtocolExplorerTool
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct CValvaRenDisplayProtocolFamilyDialogController
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct CValvaRenDisplayProtocolToolbarController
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
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    internal unsafe struct CDPFEvents
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct CDPRootEvents
    {
    }
}
[StructLayout(LayoutKind.Sequential, Size = 17)]
[NativeCppClass]
internal unsafe struct CValvaRenEmElapsedTime
{
}
[StructLayout(LayoutKind.Sequential, Size = 40)]
[NativeCppClass]
internal unsafe struct CValvaRenLanguagePropertyPage
{
}
[StructLayout(LayoutKind.Sequential, Size = 233)]
[NativeCppClass]
internal unsafe struct CValvaRenMenuConfigurationPropertyPage
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct CValvaRenSiteShortcutsPropertyPage
{
}
[StructLayout(LayoutKind.Sequential, Size = 172)]
[NativeCppClass]
internal unsafe struct CValvaRenUserPreferencesDialogController
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct CValvaRenUserPreferencesTool
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct CValvaRenUserShortcutsPropertyPage
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct CValvarenSiteShortcutsTool
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct CValvarenUserShortcutsTool
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct DPEProperty
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct EditorMessageSupport
{
}
[StructLayout(LayoutKind.Sequential, Size = 12)]
[NativeCppClass]
internal unsafe struct EntryBuffer
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct EventSinkBase
{
}
[StructLayout(LayoutKind.Sequential, Size = 36)]
[NativeCppClass]
internal unsafe struct FamilyComObject
{
}
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal unsafe struct FamilyHostSink
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct FamilyMessageSupport
{
}
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal unsafe struct HostSink
{
}
/// <summary>
/// IDispatch is given one byte here, while the Windows COM interface of that name begins with a
/// virtual table pointer, which takes four bytes when pointers are four bytes wide.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct IDispatch
{
}
/// <summary>
/// IFontDisp is also one byte here, while the COM interface derives from IDispatch and so begins
/// with the same four-byte virtual table pointer.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct IFontDisp
{
}
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal unsafe struct IUnknown
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct IValvarenCommand
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct MessageSupportA
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct MessageSupportB
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct MessageSupportC
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct MessageSupportD
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct MessageSupportE
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct MessageSupportF
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct MessageSupportG
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct MessageSupportH
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct MessageSupportHolder
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct MessageSupportI
{
}
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal unsafe struct PageHostSink
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct PageMessageSupport
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct PreferencesBase
{
}
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal unsafe struct PreferencesHostBinding
{
}
[StructLayout(LayoutKind.Sequential, Size = 64)]
[NativeCppClass]
internal unsafe struct PreferencesWindowState
{
}
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal unsafe struct PresenterHandle
{
}
[StructLayout(LayoutKind.Sequential, Size = 40)]
[NativeCppClass]
internal unsafe struct PropertyComObject
{
}
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal unsafe struct PropertyHostSink
{
}
[StructLayout(LayoutKind.Sequential, Size = 40)]
[NativeCppClass]
internal unsafe struct RefCountedA
{
}
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal unsafe struct SValvaRenMenuInfo
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct SelectionSink
{
}
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal unsafe struct SeqVGroupUnionId
{
}
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal unsafe struct ShortcutHostBinding
{
}
[StructLayout(LayoutKind.Sequential, Size = 64)]
[NativeCppClass]
internal unsafe struct ShortcutWindowState
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct SiteEventsA
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct SiteEventsB
{
}
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal unsafe struct SiteHostA
{
}
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal unsafe struct SiteHostB
{
}
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal unsafe struct SiteHostC
{
}
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal unsafe struct SiteHostD
{
}
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal unsafe struct SiteHostE
{
}
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal unsafe struct SiteHostF
{
}
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal unsafe struct SiteHostG
{
}
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal unsafe struct SiteHostH
{
}
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal unsafe struct SiteHostI
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct SiteShortcutsBase
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct StageInfo
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct StringBuffer
{
}
[StructLayout(LayoutKind.Sequential, Size = 36)]
[NativeCppClass]
internal unsafe struct ToolComObject
{
}
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal unsafe struct ToolHostSink
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct ToolMessageSupport
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct ToolbarEventSink
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct ToolbarEventsHolder
{
}
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal unsafe struct ToolbarHostSink
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct ToolbarMessageSupport
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct TorviLix
{
}
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal unsafe struct TrimmableString
{
}
[StructLayout(LayoutKind.Sequential, Size = 64)]
[NativeCppClass]
internal unsafe struct UserShortcutsWindowState
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct ViewState
{
}
/// <summary>
/// The 16 bytes match the size of the Windows GUID structure, but the Data1 to Data4 fields of that
/// structure are not declared, so its parts can only be reached by raw offsets.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal unsafe struct _GUID
{
}
/// <summary>
/// The 8 bytes match the Windows LARGE_INTEGER union, but its QuadPart, LowPart and HighPart
/// members are not declared here.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal unsafe struct _LARGE_INTEGER
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct _SRenterixPBNotification
{
}
internal enum __MIDL___MIDL_itf_GenericTool_0000_0000_0001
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
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct agd
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct ahl
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct ahp
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct ahv
{
}
[StructLayout(LayoutKind.Sequential, Size = 64)]
[NativeCppClass]
internal unsafe struct aid
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct aie
{
}
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal unsafe struct aif
{
}
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal unsafe struct aig
{
}
[StructLayout(LayoutKind.Sequential, Size = 36)]
[NativeCppClass]
internal unsafe struct ajt
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct alu
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct ani
{
}
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal unsafe struct anm
{
}
[StructLayout(LayoutKind.Sequential, Size = 36)]
[NativeCppClass]
internal unsafe struct ano
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct anw
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct anx
{
}
internal enum tab_EValvaRenTabFromManagedPanelItem
{
    FOCUS_NEXT_ITEM,
    FOCUS_PREVIOUS_ITEM,
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct tagBookmarkAttributes
{
}
internal enum tagEDPEOrientationOptions
{
    eDPEOrientationDefault,
    eDPEOrientationVolume,
}
internal enum tagEDPEProjectionOptions
{
    eDPEProjectionNone,
    eDPEProjectionMIP,
    eDPEProjectionMinIP,
    eDPEProjectionAverage,
}
internal enum tagEDPESlabThicknessOptions
{
    eDPESlabThicknessNone,
    eDPESlabThicknessCustom,
}
internal enum tagEDPEVRBBVisibilityOptions
{
    eDPEVRBBHidden,
    eDPEVRBBVisible,
}
internal enum tagEDPEVROrientationOptions
{
    EDPE_VRORIENTATION_NONE,
    C_EDPEVROrientationUnknown,
    C_EDPEVROrientationTopToBottomFrontLeft,
    C_EDPEVROrientationTopToBottomFrontRight,
    C_EDPEVROrientationTopToBottomRightFront,
    C_EDPEVROOrientationTopToBottomLeftBack,
    C_EDPEVROOrientationTopToBottomRearLeft,
    C_EDPEVROOrientationTopToBottomRearRight,
}
internal enum tagEDisplayProtocolEditorMCriteriaType
{
}
internal enum tagEGeneralDlgItem
{
}
internal enum tagEShortcutPanelCopyShortcuts
{
    eEShortcutPanelCopyShortcutsOK,
    eEShortcutPanelCopyShortcutsCancel,
    C_ESCPSiteToUser,
    C_ESCPUserToSite,
}
internal enum tagEValvaRenInvokedBy
{
}
internal enum tagE_DPEViewType
{
    eDPEViewType2D,
    eDPEViewTypeMPR,
    eDPEViewTypeVR,
}
[StructLayout(LayoutKind.Sequential, Size = 21)]
[NativeCppClass]
internal unsafe struct tagSDPEAppearanceData
{
}
[StructLayout(LayoutKind.Sequential, Size = 5)]
[NativeCppClass]
internal unsafe struct tagSDPEGeneralData
{
}
[StructLayout(LayoutKind.Sequential, Size = 12)]
[NativeCppClass]
internal unsafe struct tagSDPEWLInfo
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct tagSDPFMatchTypeInfo
{
}
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal unsafe struct tagSNotifPrefStatStudy
{
}
[StructLayout(LayoutKind.Sequential, Size = 5)]
[NativeCppClass]
internal unsafe struct tagSToolItems
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct tagSValvaRenFullMappingEntry
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct tagSValvaRenMappingEntry
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct tagSValvaRenToolMenuEntry
{
}
[StructLayout(LayoutKind.Sequential, Size = 88)]
[NativeCppClass]
internal unsafe struct tag_SValvaRenBreastDensityBioMarkersRow
{
}
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal unsafe struct tag_SValvaRenDicomHeaderRow
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct tag_SValvaRenMenuItemInfo
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal unsafe struct tag_SValvarenCommandDescriptionObject
{
}

namespace ATL
{
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct BitmapHandle
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct BrushHandle
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 160)]
    [NativeCppClass]
    internal unsafe struct CAxHostWindow
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct CComBSTR
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal unsafe struct CStringData
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal unsafe struct CWndProcThunk
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct CharBuffer
    {
        [StructLayout(LayoutKind.Sequential, Size = 2)]
        [NativeCppClass]
        internal unsafe struct Wrapper
        {
        }
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct ComPointerA
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct ComPointerB
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct ComPointerC
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct ComPointerD
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct ComPointerE
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct ComPointerF
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct ComPointerHolder
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct DispatchHolder
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct FontHandle
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct FontHolder
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct FontOwner
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    internal unsafe struct FullMappingList
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct GuidArray
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    internal unsafe struct GuidMappingList
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct HandleSlot
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct HostWindowBase
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct MappingListRef
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct MatchTypeList
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    [NativeCppClass]
    internal unsafe struct NestedThunkedWindow
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct OwnedHandle
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    internal unsafe struct PanelPointerList
    {
        [StructLayout(LayoutKind.Sequential, Size = 4)]
        [NativeCppClass]
        internal unsafe struct Wrapper
        {
        }
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct PreferencesWindowBase
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal unsafe struct RefCounted
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct ResourceOwner
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct ResourceSlot
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct SeqIdReadPtr
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct SiteShortcutsWindowBase
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct StringBuffer
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    [NativeCppClass]
    internal unsafe struct ThunkedWindow
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct ToolItemArray
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct TrimmableString
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct aic
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct alw
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct anl
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct aod
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct ek
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct fh
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct fo
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct fp
    {
    }
}

namespace BreastDensityBiomarkers
{
    [StructLayout(LayoutKind.Sequential, Size = 104)]
    [NativeCppClass]
    internal unsafe struct CadSRAssesment
    {
    }
}

namespace CValvaRenStudyToolToolbarController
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
    internal unsafe struct CStudyInformationEvents
    {
    }
}

namespace CValvaRenToolAreaToolbarController
{
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct StGUIDCompare
    {
    }
}

namespace c
{
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct aml
    {
    }
}

namespace std
{
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct EntryBuffer
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal unsafe struct EntryMap
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct EntryMapAllocator
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct EntryMapBase
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct EntryMapIterator
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct EntryMapNodeHolder
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct EntryMapTree
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct GuidKey
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    internal unsafe struct IntBuffer
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct InterfaceAllocator
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal unsafe struct KeyMap
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct KeyMapAllocator
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct KeyMapBase
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct KeyMapIterator
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    internal unsafe struct KeyMapNode
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct KeyMapNodeHolder
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct KeyMapTree
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct ListIterator
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct ListNode
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct ListNodeAllocator
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct MatchTypeIterator
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 17)]
    [NativeCppClass]
    internal unsafe struct MatchTypeNode
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct MatchTypeNodeAllocator
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct MatchTypeNodeHolder
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct MatchTypePair
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct MatchTypeTree
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct MatchTypeTreeBase
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal unsafe struct NameSet
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct NameSetAllocator
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct NameSetBase
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct NameSetIterator
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    internal unsafe struct NameSetNode
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct NameSetNodeHolder
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct NameSetTree
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct NodeHolder
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal unsafe struct NodeList
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct NodeListAllocator
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct NodeListBase
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct PointerAllocator
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    internal unsafe struct PointerVector
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct PointerVectorIterator
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    internal unsafe struct StageVector
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct ValueCopy
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct ValueSource
    {
    }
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
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct adu
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct afy
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal unsafe struct agc
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    internal unsafe struct age
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct agf
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal unsafe struct agg
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct agh
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct agj
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct agk
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct agl
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 17)]
    [NativeCppClass]
    internal unsafe struct agm
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct agn
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct ago
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct agp
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct ahk
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct ahm
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct aho
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct ahq
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct ahz
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 14)]
    [NativeCppClass]
    internal unsafe struct aik
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct ail
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct aim
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct aiq
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct ais
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct ait
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct aiu
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct aiw
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct aiz
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 14)]
    [NativeCppClass]
    internal unsafe struct ajb
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct ajc
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct aje
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct ajf
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct aji
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct ajk
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct ajl
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct ajo
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct ajp
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct ajr
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct ajv
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct akb
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal unsafe struct akh
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct alh
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    internal unsafe struct alx
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    internal unsafe struct alz
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct amf
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct ami
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct amk
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct amm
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
}

namespace util
{
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct ToolbarResource
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct VectorHolder
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct amh
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct amu
    {
    }
}
