/*
 * Connects native display-protocol builder structures to managed code. Managed objects (a log4net
 * logger and DataContractSerializer instances) are kept alive behind GCHandles whose integer
 * values sit in slots inside native memory. Per-stage-type layout queries are answered by reading
 * fixed byte offsets in raw trait structures. DisplayProtocol objects are saved and loaded on the
 * WPF dispatcher thread. A slot goes through Allocate, then Set, then any number of Get calls,
 * then Free; Save and Load each build and cache their own serializer in a separate slot of the
 * builder, using known types from a Spring XML file plus a fixed list of state generics.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Security;
using System.Windows;
using System.Windows.Threading;
using log4net;
using Valvaren.Hrs;
using Valvaren.Hrs.PresentationModel;
using Spring.Context.Support;

internal static unsafe partial class DisplayProtocolBuilderModule
{
    /// <summary>
    /// Allocates a normal GCHandle with no target and stores its handle value, narrowed to 32 bits,
    /// in the native slot. The object is attached later by SetLogger, so GetLogger returns null
    /// until then. The slot pointer is returned unchanged so the call can be chained.
    /// </summary>
    [SecuritySafeCritical, DebuggerStepThrough]
    internal static int* AllocateLoggerHandle(int* handleSlot)
    {
        *handleSlot = GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToInt32();
        return handleSlot;
    }

    /// <summary>
    /// Rebuilds the GCHandle from the integer in the slot and frees it, which lets the logger be
    /// collected. The slot is then zeroed, so a later Get or Set on it reads handle value zero,
    /// which GCHandle.FromIntPtr rejects.
    /// </summary>
    [DebuggerStepThrough, SecurityCritical]
    internal static void FreeLoggerHandle(int* handleSlot)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*handleSlot));
        handle.Free();
        *handleSlot = 0;
    }

    /// <summary>
    /// Same scheme as AllocateLoggerHandle, but for the serializer slots that SaveDisplayProtocol
    /// and LoadDisplayProtocol use at byte offsets 96 and 100 of the builder.
    /// </summary>
    [DebuggerStepThrough, SecuritySafeCritical]
    internal static int* AllocateSerializerHandle(int* handleSlot)
    {
        *handleSlot = GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToInt32();
        return handleSlot;
    }

    /// <summary>
    /// Frees the serializer handle and zeroes the slot, mirroring FreeLoggerHandle.
    /// </summary>
    [DebuggerStepThrough, SecurityCritical]
    internal static void FreeSerializerHandle(int* handleSlot)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*handleSlot));
        handle.Free();
        *handleSlot = 0;
    }

    /// <summary>
    /// Replaces the target of a handle that already exists, so the slot must first have been filled
    /// by AllocateLoggerHandle. Setting a new logger drops the handle's hold on the previous one.
    /// </summary>
    [SecurityCritical, DebuggerStepThrough]
    internal static int* SetLogger(int* handleSlot, ILog logger)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*handleSlot));
        handle.Target = logger;
        return handleSlot;
    }

    /// <summary>
    /// Returns the handle's target cast to ILog. The result is null while nothing has been set,
    /// because the handle was allocated with a null target.
    /// </summary>
    [SecuritySafeCritical]
    internal static ILog GetLogger(int* handleSlot)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*handleSlot));
        return (ILog) handle.Target;
    }

    /// <summary>
    /// Stores the serializer as the target of an already allocated handle, so it stays reachable
    /// from native memory between calls.
    /// </summary>
    [SecurityCritical, DebuggerStepThrough]
    internal static int* SetSerializer(int* handleSlot, DataContractSerializer serializer)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*handleSlot));
        handle.Target = serializer;
        return handleSlot;
    }

    /// <summary>
    /// A null result here is what Save and Load test to decide whether they still have to build
    /// their serializer.
    /// </summary>
    [SecuritySafeCritical]
    internal static DataContractSerializer GetSerializer(int* handleSlot)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*handleSlot));
        return (DataContractSerializer) handle.Target;
    }

    /// <summary>
    /// Writes the flag into the first byte and zeroes the 32-bit field at byte offset 4. No other
    /// bytes of the structure are touched.
    /// </summary>
    internal static OptionalAddons* InitOptionalAddons(OptionalAddons* addons, [MarshalAs(UnmanagedType.U1)] bool linker)
    {
        *((bool*) addons) = linker;
        *((int*) ((byte*) addons + 4)) = 0;
        return addons;
    }

    /// <summary>
    /// Matches every input: the arguments are not read.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool BindLSZoomPanMatches(BindLSZoomPan* predicate, void* module, void* collections)
    {
        return true;
    }

    /// <summary>
    /// Recurses before logging, so the innermost cause is written first. For A wrapping B wrapping
    /// C, the log order is C, B, A, each at Fatal level with its source, message and stack trace.
    /// </summary>
    internal static void LogException(ILog log, Exception e)
    {
        if (e.InnerException != null)
        {
            LogException(log, e.InnerException);
        }
        log.FatalFormat("{0}:{1}\r\nStack Trace:\r\n{2}\r\n", e.Source, e.Message, e.StackTrace);
    }

    /// <summary>
    /// Reads 16 bytes in the Windows GUID layout: a 32-bit field at offset 0, 16-bit fields at 4
    /// and 6, and single bytes 8 to 15. The multi-byte fields are read in the machine's byte order.
    /// </summary>
    internal static Guid ToGuid(_GUID* guid)
    {
        byte* bytes = (byte*) guid;
        Guid result = new Guid((uint) *((int*) bytes), *((ushort*) (bytes + 4)), *((ushort*) (bytes + 6)), bytes[8], bytes[9], bytes[10], bytes[11], bytes[12], bytes[13], bytes[14], bytes[15]);
        return result;
    }

    /// <summary>
    /// The count is the int at byte offset 20 of the traits, cast to uint, so a negative stored
    /// value turns into a large count. displayAreaInx is ignored, so every display area reports the
    /// same count.
    /// </summary>
    internal static uint BlankSeqVCount(BlankStageTraits* traits, uint displayAreaInx)
    {
        return (uint) *((int*) ((byte*) traits + 20));
    }

    /// <summary>
    /// Passes the ScreenLayoutDelegate stored at byte offset 4 to bli, together with the caller's
    /// position buffer and seqVInx, and returns that same buffer. displayAreaInx plays no part.
    /// </summary>
    internal static _SRenterixDPViewportPositionTAG* BlankSeqVPosition(BlankStageTraits* traits, _SRenterixDPViewportPositionTAG* position, uint displayAreaInx, uint seqVInx)
    {
        bli((ScreenLayoutDelegate*) ((byte*) traits + 4), position, seqVInx);
        return position;
    }

    /// <summary>
    /// The viewport type is the int at byte offset 32, the same for every area and viewport index.
    /// </summary>
    internal static ESeqViewportType BlankSeqVType(BlankStageTraits* traits, uint displayAreaInx, uint seqVInx)
    {
        return (ESeqViewportType) (*((int*) ((byte*) traits + 32)));
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool BlankIsStandardStage(BlankStageTraits* traits)
    {
        return true;
    }

    /// <summary>
    /// Reports no viewports for any display area.
    /// </summary>
    internal static uint EmptySeqVCount(EmptyStageTraits* traits, uint displayAreaInx)
    {
        return 0;
    }

    /// <summary>
    /// Zeroes the 20-byte position: four floats at offsets 0, 4, 8 and 12 and an int at offset 16.
    /// </summary>
    internal static _SRenterixDPViewportPositionTAG* EmptySeqVPosition(EmptyStageTraits* traits, _SRenterixDPViewportPositionTAG* position, uint displayAreaInx, uint seqVInx)
    {
        byte* bytes = (byte*) position;
        *((float*) bytes) = 0f;
        *((float*) (bytes + 4)) = 0f;
        *((float*) (bytes + 8)) = 0f;
        *((float*) (bytes + 12)) = 0f;
        *((int*) (bytes + 16)) = 0;
        return position;
    }

    /// <summary>
    /// Always the main viewport type, whatever indexes are passed.
    /// </summary>
    internal static ESeqViewportType EmptySeqVType(EmptyStageTraits* traits, uint displayAreaInx, uint seqVInx)
    {
        return ESeqViewportType.kESVP_MainViewport;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool EmptyIsStandardStage(EmptyStageTraits* traits)
    {
        return true;
    }

    /// <summary>
    /// Reads its count, position and type from the same offsets 20, 4 and 32 as the blank stage.
    /// </summary>
    internal static uint AdaptedSurveyLikeSeqVCount(AdaptedSurveyLikeStageTraits* traits, uint displayAreaInx)
    {
        return (uint) *((int*) ((byte*) traits + 20));
    }

    internal static _SRenterixDPViewportPositionTAG* AdaptedSurveyLikeSeqVPosition(AdaptedSurveyLikeStageTraits* traits, _SRenterixDPViewportPositionTAG* position, uint displayAreaInx, uint seqVInx)
    {
        bli((ScreenLayoutDelegate*) ((byte*) traits + 4), position, seqVInx);
        return position;
    }

    internal static ESeqViewportType AdaptedSurveyLikeSeqVType(AdaptedSurveyLikeStageTraits* traits, uint displayAreaInx, uint seqVInx)
    {
        return (ESeqViewportType) (*((int*) ((byte*) traits + 32)));
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool AdaptedSurveyLikeIsStandardStage(AdaptedSurveyLikeStageTraits* traits)
    {
        return true;
    }

    /// <summary>
    /// Uses the same offsets 20, 4 and 32 as the blank and adapted survey-like stages.
    /// </summary>
    internal static uint AdaptedReviewLikeSeqVCount(AdaptedReviewLikeStageTraits* traits, uint displayAreaInx)
    {
        return (uint) *((int*) ((byte*) traits + 20));
    }

    internal static _SRenterixDPViewportPositionTAG* AdaptedReviewLikeSeqVPosition(AdaptedReviewLikeStageTraits* traits, _SRenterixDPViewportPositionTAG* position, uint displayAreaInx, uint seqVInx)
    {
        bli((ScreenLayoutDelegate*) ((byte*) traits + 4), position, seqVInx);
        return position;
    }

    internal static ESeqViewportType AdaptedReviewLikeSeqVType(AdaptedReviewLikeStageTraits* traits, uint displayAreaInx, uint seqVInx)
    {
        return (ESeqViewportType) (*((int*) ((byte*) traits + 32)));
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool AdaptedReviewLikeIsStandardStage(AdaptedReviewLikeStageTraits* traits)
    {
        return true;
    }

    /// <summary>
    /// Count and position come from offsets 20 and 4, as for the blank stage, but the type below is
    /// fixed rather than read from offset 32.
    /// </summary>
    internal static uint AdaptedBookmarkSeqVCount(AdaptedBookmarkStageTraits* traits, uint displayAreaInx)
    {
        return (uint) *((int*) ((byte*) traits + 20));
    }

    internal static _SRenterixDPViewportPositionTAG* AdaptedBookmarkSeqVPosition(AdaptedBookmarkStageTraits* traits, _SRenterixDPViewportPositionTAG* position, uint displayAreaInx, uint seqVInx)
    {
        bli((ScreenLayoutDelegate*) ((byte*) traits + 4), position, seqVInx);
        return position;
    }

    internal static ESeqViewportType AdaptedBookmarkSeqVType(AdaptedBookmarkStageTraits* traits, uint displayAreaInx, uint seqVInx)
    {
        return ESeqViewportType.kESVP_MainViewport;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool AdaptedBookmarkIsStandardStage(AdaptedBookmarkStageTraits* traits)
    {
        return true;
    }

    /// <summary>
    /// Count and position follow the same offset 20 and 4 scheme; the type is fixed to the main
    /// viewport.
    /// </summary>
    internal static uint SurveySeqVCount(SurveyStageTraits* traits, uint displayAreaInx)
    {
        return (uint) *((int*) ((byte*) traits + 20));
    }

    internal static _SRenterixDPViewportPositionTAG* SurveySeqVPosition(SurveyStageTraits* traits, _SRenterixDPViewportPositionTAG* position, uint displayAreaInx, uint seqVInx)
    {
        bli((ScreenLayoutDelegate*) ((byte*) traits + 4), position, seqVInx);
        return position;
    }

    internal static ESeqViewportType SurveySeqVType(SurveyStageTraits* traits, uint displayAreaInx, uint seqVInx)
    {
        return ESeqViewportType.kESVP_MainViewport;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool SurveyIsStandardStage(SurveyStageTraits* traits)
    {
        return true;
    }

    internal static uint StillSurveySeqVCount(StillSurveyStageTraits* traits, uint displayAreaInx)
    {
        return (uint) *((int*) ((byte*) traits + 20));
    }

    internal static _SRenterixDPViewportPositionTAG* StillSurveySeqVPosition(StillSurveyStageTraits* traits, _SRenterixDPViewportPositionTAG* position, uint displayAreaInx, uint seqVInx)
    {
        bli((ScreenLayoutDelegate*) ((byte*) traits + 4), position, seqVInx);
        return position;
    }

    /// <summary>
    /// Only display area 0 gets the main viewport; every other area gets the still type. For
    /// example, displayAreaInx 0 gives kESVP_MainViewport and displayAreaInx 2 gives kESVP_Still.
    /// seqVInx is ignored.
    /// </summary>
    internal static ESeqViewportType StillSurveySeqVType(StillSurveyStageTraits* traits, uint displayAreaInx, uint seqVInx)
    {
        ESeqViewportType num = ESeqViewportType.kESVP_Still;
        if (0 != displayAreaInx)
        {
            return num;
        }
        return ESeqViewportType.kESVP_MainViewport;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool StillSurveyIsStandardStage(StillSurveyStageTraits* traits)
    {
        return true;
    }

    /// <summary>
    /// Count and position use offsets 20 and 4; the type is always the main viewport.
    /// </summary>
    internal static uint CineSurveySeqVCount(CineSurveyStageTraits* traits, uint displayAreaInx)
    {
        return (uint) *((int*) ((byte*) traits + 20));
    }

    internal static _SRenterixDPViewportPositionTAG* CineSurveySeqVPosition(CineSurveyStageTraits* traits, _SRenterixDPViewportPositionTAG* position, uint displayAreaInx, uint seqVInx)
    {
        bli((ScreenLayoutDelegate*) ((byte*) traits + 4), position, seqVInx);
        return position;
    }

    internal static ESeqViewportType CineSurveySeqVType(CineSurveyStageTraits* traits, uint displayAreaInx, uint seqVInx)
    {
        return ESeqViewportType.kESVP_MainViewport;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool CineSurveyIsStandardStage(CineSurveyStageTraits* traits)
    {
        return true;
    }

    /// <summary>
    /// Same offset 20 and 4 scheme as the other survey stages, with a fixed main viewport type.
    /// </summary>
    internal static uint SameModalityComparisonSeqVCount(SameModalityComparisonStageTraits* traits, uint displayAreaInx)
    {
        return (uint) *((int*) ((byte*) traits + 20));
    }

    internal static _SRenterixDPViewportPositionTAG* SameModalityComparisonSeqVPosition(SameModalityComparisonStageTraits* traits, _SRenterixDPViewportPositionTAG* position, uint displayAreaInx, uint seqVInx)
    {
        bli((ScreenLayoutDelegate*) ((byte*) traits + 4), position, seqVInx);
        return position;
    }

    internal static ESeqViewportType SameModalityComparisonSeqVType(SameModalityComparisonStageTraits* traits, uint displayAreaInx, uint seqVInx)
    {
        return ESeqViewportType.kESVP_MainViewport;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool SameModalityComparisonIsStandardStage(SameModalityComparisonStageTraits* traits)
    {
        return true;
    }

    /// <summary>
    /// Takes the count from the int at offset 48 for areas in the first half and from the int at
    /// offset 28 for areas in the second half, as decided by
    /// ManyDACrossModalityComparisonIsSecondHalf.
    /// </summary>
    internal static uint ManyDACrossModalityComparisonSeqVCount(ManyDACrossModalityComparisonStageTraits* traits, uint displayAreaInx)
    {
        int num = *((int*) ((byte*) traits + 48));
        if (ManyDACrossModalityComparisonIsSecondHalf(traits, displayAreaInx))
        {
            num = *((int*) ((byte*) traits + 28));
        }
        return (uint) num;
    }

    internal static ESeqViewportType ManyDACrossModalityComparisonSeqVType(ManyDACrossModalityComparisonStageTraits* traits, uint displayAreaInx, uint seqVInx)
    {
        return ESeqViewportType.kESVP_MainViewport;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ManyDACrossModalityComparisonIsStandardStage(ManyDACrossModalityComparisonStageTraits* traits)
    {
        return true;
    }

    /// <summary>
    /// Halves the int at byte offset 8 and rounds up to get the split point; an index at or above
    /// that point is in the second half. With 5, ceil(2.5) is 3, so indexes 0 to 2 are first half
    /// and 3 to 4 are second half. With 4, the split is 2, so indexes 2 and 3 are second half.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ManyDACrossModalityComparisonIsSecondHalf(ManyDACrossModalityComparisonStageTraits* traits, uint displayAreaInx)
    {
        float num2 = ((float) (uint) *((int*) ((byte*) traits + 8))) * 0.5f;
        float num = (float) Math.Ceiling((double) num2);
        if (!(((float) displayAreaInx) < num))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Subtracts the int at offset 48 from the int at offset 52 and divides by 24, truncating. For
    /// example, values 1000 and 1072 give 72 / 24 = 3.
    /// </summary>
    internal static uint OneDACrossModalityComparisonSeqVCount(OneDACrossModalityComparisonStageTraits* traits, uint displayAreaInx)
    {
        uint num = (uint) ((*((int*) ((byte*) traits + 52)) - *((int*) ((byte*) traits + 48))) / 24);
        return num;
    }

    internal static ESeqViewportType OneDACrossModalityComparisonSeqVType(OneDACrossModalityComparisonStageTraits* traits, uint displayAreaInx, uint seqVInx)
    {
        return ESeqViewportType.kESVP_MainViewport;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool OneDACrossModalityComparisonIsStandardStage(OneDACrossModalityComparisonStageTraits* traits)
    {
        return true;
    }

    /// <summary>
    /// Count and position use offsets 20 and 4; the type splits by display area in the same way as
    /// the still survey stage.
    /// </summary>
    internal static uint ReviewSeqVCount(ReviewStageTraits* traits, uint displayAreaInx)
    {
        return (uint) *((int*) ((byte*) traits + 20));
    }

    internal static _SRenterixDPViewportPositionTAG* ReviewSeqVPosition(ReviewStageTraits* traits, _SRenterixDPViewportPositionTAG* position, uint displayAreaInx, uint seqVInx)
    {
        bli((ScreenLayoutDelegate*) ((byte*) traits + 4), position, seqVInx);
        return position;
    }

    /// <summary>
    /// Area 0 is the main viewport and any other area is still, regardless of seqVInx.
    /// </summary>
    internal static ESeqViewportType ReviewSeqVType(ReviewStageTraits* traits, uint displayAreaInx, uint seqVInx)
    {
        ESeqViewportType num = ESeqViewportType.kESVP_Still;
        if (0 != displayAreaInx)
        {
            return num;
        }
        return ESeqViewportType.kESVP_MainViewport;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ReviewIsStandardStage(ReviewStageTraits* traits)
    {
        return true;
    }

    /// <summary>
    /// Same offsets and the same split of types by area as the review stage.
    /// </summary>
    internal static uint AllUnviewedSeqVCount(AllUnviewedStageTraits* traits, uint displayAreaInx)
    {
        return (uint) *((int*) ((byte*) traits + 20));
    }

    internal static _SRenterixDPViewportPositionTAG* AllUnviewedSeqVPosition(AllUnviewedStageTraits* traits, _SRenterixDPViewportPositionTAG* position, uint displayAreaInx, uint seqVInx)
    {
        bli((ScreenLayoutDelegate*) ((byte*) traits + 4), position, seqVInx);
        return position;
    }

    /// <summary>
    /// Area 0 gives the main viewport type; every other area gives the still type.
    /// </summary>
    internal static ESeqViewportType AllUnviewedSeqVType(AllUnviewedStageTraits* traits, uint displayAreaInx, uint seqVInx)
    {
        ESeqViewportType num = ESeqViewportType.kESVP_Still;
        if (0 != displayAreaInx)
        {
            return num;
        }
        return ESeqViewportType.kESVP_MainViewport;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool AllUnviewedIsStandardStage(AllUnviewedStageTraits* traits)
    {
        return true;
    }

    /// <summary>
    /// Same count and position scheme as the other stages, but SimpleIsStandardStage reports false.
    /// </summary>
    internal static uint SimpleSeqVCount(SimpleStageTraits* traits, uint displayAreaInx)
    {
        return (uint) *((int*) ((byte*) traits + 20));
    }

    internal static _SRenterixDPViewportPositionTAG* SimpleSeqVPosition(SimpleStageTraits* traits, _SRenterixDPViewportPositionTAG* position, uint displayAreaInx, uint seqVInx)
    {
        bli((ScreenLayoutDelegate*) ((byte*) traits + 4), position, seqVInx);
        return position;
    }

    internal static ESeqViewportType SimpleSeqVType(SimpleStageTraits* traits, uint displayAreaInx, uint seqVInx)
    {
        return ESeqViewportType.kESVP_MainViewport;
    }

    /// <summary>
    /// One of only two stage kinds in this class that report false; the other is BareBones.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool SimpleIsStandardStage(SimpleStageTraits* traits)
    {
        return false;
    }

    /// <summary>
    /// Reports no viewports. The layout query below also returns an all-zero result.
    /// </summary>
    internal static uint BareBonesSeqVCount(BareBonesStageTraits* traits, uint displayAreaInx)
    {
        return 0;
    }

    /// <summary>
    /// Zeroes the two ints at offsets 0 and 4 of the layout and returns the same pointer.
    /// </summary>
    internal static _SRenterixDPSequenceViewportLayoutTAG* BareBonesSeqVLayout(BareBonesStageTraits* traits, _SRenterixDPSequenceViewportLayoutTAG* layout, uint displayAreaInx, uint seqVInx)
    {
        *((int*) layout) = 0;
        *((int*) ((byte*) layout + 4)) = 0;
        return layout;
    }

    internal static ESeqViewportType BareBonesSeqVType(BareBonesStageTraits* traits, uint displayAreaInx, uint seqVInx)
    {
        return ESeqViewportType.kESVP_MainViewport;
    }

    /// <summary>
    /// Reports false, like SimpleIsStandardStage.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool BareBonesIsStandardStage(BareBonesStageTraits* traits)
    {
        return false;
    }

    /// <summary>
    /// Matches every input without reading the arguments.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool CountDisplayedStudiesMatches(CountDisplayedStudies* predicate, void* module, void* collections)
    {
        return true;
    }

    /// <summary>
    /// Builds a Spring XmlApplicationContext from ClinicalCollections.xml in the directory of the
    /// executing assembly, then adds the type of each named object definition to the list. A new
    /// context is built on every call. If the file is missing or invalid, the resulting exception
    /// reaches the catch in Save or Load.
    /// </summary>
    internal static void AddConfiguredTypes(CMcKDPBuilder* e, List<Type> types)
    {
        string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\ClinicalCollections.xml";
        string[] configurationLocations = new string[] { path };
        XmlApplicationContext context = new XmlApplicationContext(true, configurationLocations);
        string[] objectDefinitionNames = context.GetObjectDefinitionNames();
        for (int i = 0; i < objectDefinitionNames.Length; i++)
        {
            string str2 = objectDefinitionNames[i];
            types.Add(context.GetType(str2));
        }
    }

    /// <summary>
    /// savedBuffer is cleared first, so any failure (a logged exception or a false result from bub)
    /// leaves the caller with null. The serializer is built once per builder and cached through the
    /// GCHandle in the slot at offset 96.
    /// </summary>
    internal static void SaveDisplayProtocol(CMcKDPBuilder* e, DisplayProtocol displayProtocol, ref byte[] savedBuffer)
    {
        savedBuffer = null;
        try
        {
                MemoryStream stream = new MemoryStream();
                bool flag2;
                // Save and Load use different slots (96 and 100), so each keeps its own serializer
                // with its own settings.
                int* serializerSlot = (int*) ((byte*) e + 96);
                if (GetSerializer(serializerSlot) == null)
                {
                    // The known types are the configured types plus the PrimaryState and
                    // ReadWriteState generics that DisplayProtocol graphs may hold. A closed
                    // generic left out of this list cannot be serialized.
                    List<Type> types = new List<Type>();
                    AddConfiguredTypes(e, types);
                    types.Add(typeof(PrimaryState<bool>));
                    types.Add(typeof(PrimaryState<double>));
                    types.Add(typeof(PrimaryState<Valvaren.Hrs.WindowLevel>));
                    types.Add(typeof(PrimaryState<Valvaren.Hrs.DomainObjects.Lut>));
                    types.Add(typeof(PrimaryState<Valvaren.Hrs.ProjectionMode>));
                    types.Add(typeof(PrimaryState<Valvaren.Hrs.Vector3>));
                    types.Add(typeof(PrimaryState<Valvaren.Hrs.Matrix44>));
                    types.Add(typeof(PrimaryState<Valvaren.Hrs.CrosshairLength?>));
                    types.Add(typeof(PrimaryState<Valvaren.Hrs.Orientation>));
                    types.Add(typeof(PrimaryState<Valvaren.Hrs.Zoom>));
                    types.Add(typeof(ReadWriteState<Valvaren.Hrs.CrosshairLength>));
                    types.Add(typeof(ReadWriteState<Valvaren.Hrs.Vector3>));
                    types.Add(typeof(ReadWriteState<Valvaren.Hrs.Matrix44>));
                    types.Add(typeof(ReadWriteState<bool>));
                    types.Add(typeof(ReadWriteState<double>));
                    types.Add(typeof(ReadWriteState<Valvaren.Hrs.Orientation>));
                    types.Add(typeof(ReadWriteState<Valvaren.Hrs.WindowLevel>));
                    types.Add(typeof(ReadWriteState<Valvaren.Hrs.DomainObjects.Lut>));
                    types.Add(typeof(ReadWriteState<Valvaren.Hrs.ProjectionMode>));
                    types.Add(typeof(ReadWriteState<Valvaren.Hrs.Zoom>));
                    types.Add(typeof(PrimaryState<Valvaren.Hrs.IntensityTransform>));
                    types.Add(typeof(ReadWriteState<Valvaren.Hrs.IntensityTransform>));
                    // Allows up to int.MaxValue objects in the graph, keeps extension data
                    // (ignoreExtensionDataObject is false) and preserves object references. With
                    // references preserved, a shared object is written once and later uses refer
                    // to it by id.
                    SetSerializer(serializerSlot, new DataContractSerializer(typeof(DisplayProtocol), types, int.MaxValue, false, true, null));
                }
                object[] objArray1 = new object[] { GetSerializer(serializerSlot), stream, displayProtocol };
                // Runs the work on the application's dispatcher thread: it is called directly when
                // already there, and otherwise sent there through a synchronous Invoke at Normal
                // priority, which blocks until bub returns its bool.
                if (Application.Current.Dispatcher.CheckAccess())
                {
                    flag2 = bub(objArray1);
                }
                else
                {
                    flag2 = (bool) Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Serialize(bub), (object) objArray1);
                }
                // The stream's bytes are copied out only when bub reports true.
                if (flag2)
                {
                    savedBuffer = stream.ToArray();
                }
        }
        catch (Exception exception)
        {
            // The logger lives behind the GCHandle in the slot at byte offset 40 of the builder.
            LogException(GetLogger((int*) ((byte*) e + 40)), exception);
        }
    }

    /// <summary>
    /// Returns null when anything throws, including a null managedBuffer, a bad configuration file
    /// or an unreadable stream. The exception is logged first.
    /// </summary>
    internal static DisplayProtocol LoadDisplayProtocol(CMcKDPBuilder* e, byte[] managedBuffer)
    {
        DisplayProtocol protocol;
        try
        {
                MemoryStream stream = new MemoryStream(managedBuffer);
                // Uses its own cached serializer in the slot at offset 100, separate from the one
                // Save uses.
                int* serializerSlot = (int*) ((byte*) e + 100);
                if (GetSerializer(serializerSlot) == null)
                {
                    List<Type> types = new List<Type>();
                    AddConfiguredTypes(e, types);
                    types.Add(typeof(PrimaryState<bool>));
                    types.Add(typeof(PrimaryState<double>));
                    types.Add(typeof(PrimaryState<Valvaren.Hrs.WindowLevel>));
                    types.Add(typeof(PrimaryState<Valvaren.Hrs.DomainObjects.Lut>));
                    types.Add(typeof(PrimaryState<Valvaren.Hrs.ProjectionMode>));
                    types.Add(typeof(PrimaryState<Valvaren.Hrs.Vector3>));
                    types.Add(typeof(PrimaryState<Valvaren.Hrs.Matrix44>));
                    types.Add(typeof(PrimaryState<Valvaren.Hrs.CrosshairLength?>));
                    types.Add(typeof(PrimaryState<Valvaren.Hrs.Orientation>));
                    types.Add(typeof(PrimaryState<Valvaren.Hrs.Zoom>));
                    types.Add(typeof(ReadWriteState<Valvaren.Hrs.CrosshairLength>));
                    types.Add(typeof(ReadWriteState<Valvaren.Hrs.Vector3>));
                    types.Add(typeof(ReadWriteState<Valvaren.Hrs.Matrix44>));
                    types.Add(typeof(ReadWriteState<bool>));
                    types.Add(typeof(ReadWriteState<double>));
                    types.Add(typeof(ReadWriteState<Valvaren.Hrs.Orientation>));
                    types.Add(typeof(ReadWriteState<Valvaren.Hrs.WindowLevel>));
                    types.Add(typeof(ReadWriteState<Valvaren.Hrs.DomainObjects.Lut>));
                    types.Add(typeof(ReadWriteState<Valvaren.Hrs.ProjectionMode>));
                    types.Add(typeof(ReadWriteState<Valvaren.Hrs.Zoom>));
                    types.Add(typeof(PrimaryState<Valvaren.Hrs.IntensityTransform>));
                    types.Add(typeof(ReadWriteState<Valvaren.Hrs.IntensityTransform>));
                    // This serializer is created with the two-argument constructor, so it uses
                    // DataContractSerializer's defaults rather than the settings Save passes.
                    SetSerializer(serializerSlot, new DataContractSerializer(typeof(DisplayProtocol), types));
                }
                object[] objArray1 = new object[] { GetSerializer(serializerSlot), stream };
                // Deserialization follows the same dispatcher rule as Save: it runs directly on
                // the dispatcher thread and otherwise through a blocking Invoke.
                if (Application.Current.Dispatcher.CheckAccess())
                {
                    protocol = bue(objArray1);
                }
                else
                {
                    protocol = (DisplayProtocol) Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Deserialize(bue), (object) objArray1);
                }
        }
        catch (Exception exception)
        {
            protocol = null;
            LogException(GetLogger((int*) ((byte*) e + 40)), exception);
        }
        return protocol;
    }

    /// <summary>
    /// Shaped for dispatcher invocation: params[0] must be a DisplayProtocol or null, and params[1]
    /// must be a boxed Guid, or the cast throws. A null protocol changes nothing.
    /// </summary>
    internal static void ApplyDisplayProtocol(object[] @params)
    {
        DisplayProtocol protocol = (DisplayProtocol) @params[0];
        Guid guid2 = (Guid) @params[1];
        if ((object) protocol != null)
        {
            // Scans the study contexts in enumeration order and assigns the protocol to the first
            // one whose Id equals the Guid, then stops. If no context matches, nothing is
            // assigned.
            IEnumerator<StudyContext> enumerator = Root.GetRoot().StudyContexts.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    StudyContext current = enumerator.Current;
                    Guid id = current.Id;
                    if (guid2 == id)
                    {
                        current.DisplayProtocol = protocol;
                        break;
                    }
                }
            }
            finally
            {
                // The enumerator is disposed even when a getter or the assignment throws.
                if (enumerator != null)
                {
                    enumerator.Dispose();
                }
            }
        }
    }
}
