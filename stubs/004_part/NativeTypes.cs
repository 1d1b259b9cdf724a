// Stands in for the native C++ types of 004_part's DLL (the display-protocol builder's stage traits, predicates and
// layout structs, and Win32's _GUID), which can't be had: opaque declarations only, each with the size its offsets in
// DisplayProtocolBuilderModule imply (4-byte pointers; a stage's layout delegate sits at 4, its viewport count at 20).
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
internal struct AdaptedBookmarkStageTraits
{
}
[StructLayout(LayoutKind.Sequential, Size = 36)]
[NativeCppClass]
internal struct AdaptedReviewLikeStageTraits
{
}
[StructLayout(LayoutKind.Sequential, Size = 36)]
[NativeCppClass]
internal struct AdaptedSurveyLikeStageTraits
{
}
[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
internal struct AllUnviewedStageTraits
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct BareBonesStageTraits
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct BindLSZoomPan
{
}
[StructLayout(LayoutKind.Sequential, Size = 36)]
[NativeCppClass]
internal struct BlankStageTraits
{
}
[StructLayout(LayoutKind.Sequential, Size = 104)]
[NativeCppClass]
internal struct CMcKDPBuilder
{
}
[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
internal struct CineSurveyStageTraits
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct CountDisplayedStudies
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct EmptyStageTraits
{
}
[StructLayout(LayoutKind.Sequential, Size = 52)]
[NativeCppClass]
internal struct ManyDACrossModalityComparisonStageTraits
{
}
[StructLayout(LayoutKind.Sequential, Size = 56)]
[NativeCppClass]
internal struct OneDACrossModalityComparisonStageTraits
{
}
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct OptionalAddons
{
}
[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
internal struct ReviewStageTraits
{
}
[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
internal struct SameModalityComparisonStageTraits
{
}
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct ScreenLayoutDelegate
{
}
[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
internal struct SimpleStageTraits
{
}
[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
internal struct StillSurveyStageTraits
{
}
[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
internal struct SurveyStageTraits
{
}
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct _GUID
{
}
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct _SRenterixDPSequenceViewportLayoutTAG
{
}
[StructLayout(LayoutKind.Sequential, Size = 20)]
[NativeCppClass]
internal struct _SRenterixDPViewportPositionTAG
{
}
// The native viewport-type enum: the members the code names (their native values are not known here).
internal enum ESeqViewportType
{
    kESVP_MainViewport,
    kESVP_Still,
}
