/*
 * Adapts native tool callbacks and merges display protocol stages. The explorer-tool callbacks
 * return fixed status codes (0 or 1) and empty or null outputs, while the editor-tool callbacks
 * send each command to ProcessEditorCommandState with a different pair of flags. The stage merge
 * has two parts: MergeStagesOnUiThread packs its arguments into an array, and
 * MergeDisplayProtocolStages runs synchronously on the application thread, where it rebuilds the
 * target's stage list and carries over the socket groups that refer to the merged stage.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using System.Windows.Threading;
using Valvaren.Hrs.CliUtils;
using Valvaren.Hrs.PresentationModel;
using Valvaren.Hrs.GeneralAdministrationNS;

internal partial class Module1
{
    /// <summary>
    /// Status codes in the usual COM sense: 0 means success and 1 means success with nothing to
    /// give back.
    /// </summary>
    private const int HResultOk = 0;
    private const int HResultFalse = 1;

    #region ValvaRenDisplayProtocolExplorerTool

    internal static unsafe int GetExplorerStatusZero(CValvaRenDisplayProtocolExplorerTool* tool)
    {
        return HResultOk;
    }

    internal static unsafe void ExplorerToolStartup(CValvaRenDisplayProtocolExplorerTool* tool)
    {
    }

    internal static unsafe void ExplorerToolShutdown(CValvaRenDisplayProtocolExplorerTool* tool)
    {
    }

    /// <summary>
    /// Reports zero mapping entries and returns success; the caller must pass a writable count
    /// pointer, since it is written without a null check.
    /// </summary>
    internal static unsafe int GetMappingEntryCount(CValvaRenDisplayProtocolExplorerTool* tool, uint* opnMappingSize, tagSValvaRenMappingEntry** oppMapEntry)
    {
        *opnMappingSize = 0;
        return HResultOk;
    }

    internal static unsafe int GetPermanentActiveFlag(CValvaRenDisplayProtocolExplorerTool* tool, byte* opbIsPermanentActive)
    {
        *opbIsPermanentActive = 0;
        return HResultOk;
    }

    internal static unsafe int GetToolMenuInfo(CValvaRenDisplayProtocolExplorerTool* tool, IUnknown* ipInterfaceCommand, SValvaRenMenuInfo** ppstToolMenuInfo)
    {
        // The out pointer is checked first, so a null ppstToolMenuInfo is accepted and the call
        // still returns 1.
        if (ppstToolMenuInfo != null)
        {
            *ppstToolMenuInfo = null;
        }
        return HResultFalse;
    }

    /// <summary>
    /// Both out pointers are written without null checks, so callers must supply valid storage for
    /// each.
    /// </summary>
    internal static unsafe int GetPropertyPageGuids(CValvaRenDisplayProtocolExplorerTool* tool, int* opnCount, _GUID** oppstPropertyPagesGUIDArray)
    {
        *opnCount = 0;
        *oppstPropertyPagesGUIDArray = null;
        return HResultFalse;
    }

    internal static unsafe int GetToolMenuEntry(CValvaRenDisplayProtocolExplorerTool* tool, tagEValvaRenInvokedBy eInvokedBy, tagSValvaRenToolMenuEntry** ppstToolMenuEntry)
    {
        if (ppstToolMenuEntry != null)
        {
            *ppstToolMenuEntry = null;
        }
        return HResultFalse;
    }

    internal static unsafe int GetMenuItemInfo(CValvaRenDisplayProtocolExplorerTool* tool, tagEValvaRenInvokedBy eInvokedBy, IUnknown* ipInterfaceCommand, _GUID* iMenuEntryGuid, tag_SValvaRenMenuItemInfo** ppstMenuItemInfo)
    {
        if (ppstMenuItemInfo != null)
        {
            *ppstMenuItemInfo = null;
        }
        return HResultFalse;
    }

    #endregion

    #region ValvaRenDisplayProtocolEditorTool

    /// <summary>
    /// Handles the execution of the Edit Display Protocol command.
    /// </summary>
    internal static unsafe int ExecuteEditorCommand(CValvaRenDisplayProtocolEditorTool* tool, IValvarenCommand* ipCommand)
    {
        int iRetVal;

        if (IsDisplayProtocolOpenAndValidToBeEdited(tool, ipCommand))
        {
            // Display protocol is open. So trigger display protocol edit via the Image Manager.
            iRetVal = TriggerDisplayProtEditFromImageManager(tool, ipCommand);
        }
        else
        {
            // Edit display protocol directly via this tool.
            iRetVal = DirectlyExecDisplProtEdit(tool, ipCommand, null);
        }

        return iRetVal;
    }

    internal static unsafe int TryEnableEditorCommand(CValvaRenDisplayProtocolEditorTool* tool, IValvarenCommand* ipCommand)
    {
        // The third argument is true here and false in TryDisableEditorCommand; only these two Try
        // methods report a negative result, as the query methods below just pass the value on.
        int iRetVal = ProcessEditorCommandState(tool, ipCommand, true, false);
        if (iRetVal < 0)
        {
            ReportEditorCommandFailure(tool, ipCommand);
        }
        return iRetVal;
    }

    internal static unsafe int TryDisableEditorCommand(CValvaRenDisplayProtocolEditorTool* tool, IValvarenCommand* ipCommand)
    {
        int iRetVal = ProcessEditorCommandState(tool, ipCommand, false, false);
        if (iRetVal < 0)
        {
            ReportEditorCommandFailure(tool, ipCommand);
        }
        return iRetVal;
    }

    internal static unsafe int IsEditorCommandEnabled(CValvaRenDisplayProtocolEditorTool* tool, IValvarenCommand* ipCommand)
    {
        // Passes true as the fourth argument, as QueryEditorCommandState does, and returns the
        // result without reporting a failure.
        return ProcessEditorCommandState(tool, ipCommand, true, true);
    }

    internal static unsafe int QueryEditorCommandState(CValvaRenDisplayProtocolEditorTool* tool, IValvarenCommand* ipCommand)
    {
        return ProcessEditorCommandState(tool, ipCommand, false, true);
    }

    #endregion

    #region Helpers

    internal static unsafe CValvaRenEmElapsedTime* StartElapsedTimer(CValvaRenEmElapsedTime* timer, [MarshalAs(UnmanagedType.U1)] bool ibBeginTiming)
    {
        // The frequency goes into the timer at byte offset 8, and the call's nonzero-on-success
        // result goes into the int at offset 0.
        int hasFrequency = QueryPerformanceFrequency((_LARGE_INTEGER*)((byte*)timer + 8));
        *(int*)timer = hasFrequency;
        // The start counter, at byte offset 16, is read only when timing was asked for and a
        // frequency is available.
        if (ibBeginTiming && hasFrequency != 0)
        {
            QueryPerformanceCounter((_LARGE_INTEGER*)((byte*)timer + 16));
        }
        return timer;
    }

    /// <summary>
    /// Returns true if the bytes of the left GUID order before those of the right GUID.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CompareGuidBytes(_GUID* left, _GUID* right)
    {
        byte* leftBytes = (byte*)left;
        byte* rightBytes = (byte*)right;
        // The bytes are compared in memory order, so the first byte that differs decides the
        // result: if the first difference is 0x10 on the left and 0x20 on the right, the method
        // returns true.
        for (int i = 0; i < 16; i++)
        {
            if (leftBytes[i] != rightBytes[i])
            {
                return leftBytes[i] < rightBytes[i];
            }
        }
        // Identical GUIDs are not less than each other, so the method gives a strict ordering.
        return false;
    }

    internal static unsafe void ConditionalReadSeqId(SeqVGroupUnionId* groupUnionId, ATL.SeqIdReadPtr* spIdRead)
    {
        // The pointer-sized values at both addresses must be nonzero; otherwise ReadSeqId is
        // skipped and nothing happens.
        if (*(IntPtr*)spIdRead != IntPtr.Zero && *(IntPtr*)groupUnionId != IntPtr.Zero)
        {
            ReadSeqId(groupUnionId, spIdRead);
        }
    }

    #endregion

    #region Display protocol stage merging

    /// <summary>
    /// Merges a stage of one display protocol into another, synchronously on the application thread.
    /// </summary>
    internal static void MergeStagesOnUiThread(DisplayProtocol fromDP, DisplayProtocol toDP, Collection<Guid> stageIds, Guid stageIdToBeMerged)
    {
        // The slot order here must match the casts in MergeDisplayProtocolStages, which reads
        // slots 0 to 3 by position.
        object[] args = new object[4];
        args[0] = fromDP;
        args[1] = toDP;
        args[2] = stageIds;
        args[3] = stageIdToBeMerged;
        ApplicationThread.FunctionInvoke function = new ApplicationThread.FunctionInvoke(MergeDisplayProtocolStages);
        // Because the call is synchronous, the merge has finished by the time this method returns.
        ApplicationThread.Execute(ApplicationThread.InvocationMode.Synchronous, DispatcherPriority.Normal, function, args);
    }

    internal static void MergeDisplayProtocolStages(object[] args)
    {
        DisplayProtocol fromDP = (DisplayProtocol)args[0];
        DisplayProtocol toDP = (DisplayProtocol)args[1];
        Collection<Guid> stageIds = (Collection<Guid>)args[2];
        Guid stageIdToBeMerged = (Guid)args[3];

        // A missing protocol, or a merged stage that is not in fromDP, makes the merge do nothing.
        if (fromDP == null || toDP == null)
        {
            return;
        }

        Stage stageToBeMerged = GeneralAdministration.GetStage(fromDP, stageIdToBeMerged);
        if (stageToBeMerged == null)
        {
            return;
        }

        // Rebuild the stages of the target protocol in the requested order, taking the merged stage from the source protocol.
        ObservableCollection<Stage> orderedStages = new ObservableCollection<Stage>();
        // stageIds sets the final order; for example, with ids [A, M, B] and M being merged, the
        // result is A from toDP, M from fromDP, then B from toDP. Ids that match no stage are
        // dropped, and a repeated id adds its stage again.
        foreach (Guid stageId in stageIds)
        {
            Stage stage;
            if (stageId == stageIdToBeMerged)
            {
                stage = stageToBeMerged;
            }
            else
            {
                stage = GeneralAdministration.GetStage(toDP, stageId);
            }
            if (stage != null)
            {
                orderedStages.Add(stage);
            }
        }

        // The ordered list was built before this clear, because the lookups in toDP need its old
        // stages; any stage of toDP not named in stageIds is removed here.
        toDP.Stages.Clear();
        foreach (Stage stage in orderedStages)
        {
            toDP.Stages.Add(stage);
        }

        // Carry over the socket groups of the clinical applications that refer to view contexts of the merged stage.
        foreach (IClinicalLogic clinicalLogic in fromDP.ClinicalApplications)
        {
            Collection<IViewContextSocketGroup> socketGroups = new Collection<IViewContextSocketGroup>();
            foreach (IViewContextSocketGroup socketGroup in clinicalLogic.SocketGroups)
            {
                bool found = false;
                // A socket group is taken if any of its sockets refers to a view context of the
                // merged stage; the flag and breaks stop at the first match, so each group is
                // added at most once.
                foreach (IViewContextSocket socket in socketGroup.Sockets)
                {
                    if (socket != null && socket.ViewContext != null)
                    {
                        Guid viewContextId = socket.ViewContext.Id;
                        foreach (IViewContext viewContext in stageToBeMerged.ViewContexts)
                        {
                            if (viewContext != null && viewContext.Id == viewContextId)
                            {
                                socketGroups.Add(socketGroup);
                                found = true;
                                break;
                            }
                        }
                        if (found)
                        {
                            break;
                        }
                    }
                }
            }

            // The ids of the merged stage's view contexts are gathered again for each clinical
            // application and passed along with the matched groups.
            List<Guid> viewContextIds = new List<Guid>();
            foreach (IViewContext viewContext in stageToBeMerged.ViewContexts)
            {
                if (viewContext != null)
                {
                    viewContextIds.Add(viewContext.Id);
                }
            }

            // Only clinical applications with at least one matching socket group are merged, and
            // their runtime type tells GeneralAdministration which logic to merge.
            if (socketGroups.Count > 0)
            {
                GeneralAdministration.MergeClinicalLogicIntoDpOnSingleStage(fromDP, toDP, clinicalLogic.GetType(), socketGroups, viewContextIds);
            }
        }
    }

    #endregion
}
