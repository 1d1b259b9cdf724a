/*
 * Shows a layout-picker view and applies the chosen clinical layout to the active display area.
 * The constructor reads a catalog of clinical layouts from ClinicalLayouts.xml next to the
 * assembly. Execute runs the view and applies a picked layout at once. ExecuteUI only stores the
 * result in _selection, and ChangeLayout() applies it later, so ExecuteUI must come first.
 * Position, or the floating-mode flag and Guid, chooses which display area is rebuilt. Missing
 * view contexts are created from a Spring XML context in ViewContexts.xml. After Preload drops the
 * view, Execute returns an empty pair and ExecuteUI leaves an empty selection.
 */
#define CODE_ANALYSIS
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.DomainObjects.IP;
using Valvaren.Hrs.Policies;
using Valvaren.Hrs.PresentationModel;
using Valvaren.Hrs.UIIntegration;
using Spring.Context;
using Spring.Context.Support;
using Application = System.Windows.Application;
namespace Valvaren.Hrs.UILogic.Presenters
{
    /// <summary>
    /// Presenter behind IPresenterLayout. Before each run, the view is handed this instance through
    /// Initialize so it can read the catalog, the flags and CanDoMpr.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces")]
    public class Layout : IPresenterLayout
    {
        /// <summary>
        /// Set by the constructor and cleared by Preload. Every method that runs the view checks it
        /// for null first.
        /// </summary>
        private IViewLayout _viewInterface;
        /// <summary>
        /// Filled once by the constructor from the XML catalog, so a missing or malformed file
        /// makes construction throw.
        /// </summary>
        private LayoutCatalog _layoutCatalog;
        /// <summary>
        /// Only stored and returned here. Nothing in this class reads it.
        /// </summary>
        private IList<Pair<int>> _defaultLayouts;
        private bool _viewportMode;
        private bool _floatingDisplayAreaMode;
        private Guid _floatingDisplayAreaGuid;
        /// <summary>
        /// Result of the last ExecuteUI. It is replaced at the start of ExecuteUI and reset after
        /// ChangeLayout(), so LayoutSize, LayoutSelected and StretchToNextSelected read defaults
        /// except between those two calls.
        /// </summary>
        private PanelSelection _selection = new PanelSelection();
        /// <summary>
        /// Screen point used by CurrentDisplayAreaGuid to find the display area whose layout is
        /// changed when not in floating mode.
        /// </summary>
        private Point _position;
        /// <summary>
        /// Built on the first LoadLayoutCatalog call. Its known types let it read ClinicalLayouts,
        /// ClinicalLayout and ViewDescription objects inside the catalog graph.
        /// </summary>
        private DataContractSerializer _cachedSearializer;


        /// <summary>
        /// Loads the catalog right away, so FileStream or serializer exceptions surface here. By
        /// default stretch-to-next is off and clinical layouts are on.
        /// </summary>
        public Layout(IViewLayout viewInterface)
        {
            _viewInterface = viewInterface;
            LoadLayoutCatalog();
            StretchToNextEnabled = false;
            ClinicalLayoutsEnabled = true;
        }

        public void Preload()
        {
            // Initialize and Terminate run once back to back. The view is then dropped, which
            // turns Execute, ExecuteUI and Preload itself into no-ops or a null dereference
            // afterwards.
            _viewInterface.Initialize(this);
            _viewInterface.Terminate();
            _viewInterface = null;
        }

        /// <summary>
        /// Returns a non-default pair only when the user picked a plain grid size. Cancel and
        /// stretch-to-next give a default pair. A picked clinical layout is applied here and also
        /// gives a default pair, so callers cannot tell those cases apart from the return value.
        /// </summary>
        public Pair<int> Execute()
        {
            if (_viewInterface != null)
            {
                _viewInterface.Initialize(this);
                PanelSelection selection = _viewInterface.Execute();
                // Cancel and stretch-to-next are tested before LayoutSelected, so a selection with
                // both flags set never changes the layout.
                if (selection.Canceled || selection.StretchToNextSelected)
                {
                    return new Pair<int>();
                }
                else if (selection.LayoutSelected)
                {
                    ChangeLayout(selection.ClinicalLayoutWithId);
                    return new Pair<int>();
                }
                return selection.LayoutSize;
            }
            return new Pair<int>();
        }

        public void ExecuteUI()
        {
            // Resetting before the null check means a dropped view leaves a default selection
            // rather than the previous one.
            _selection = new PanelSelection();
            if (_viewInterface != null)
            {
                _viewInterface.Initialize(this);
                _selection = _viewInterface.Execute();
            }
        }

        /// <summary>
        /// Applies the clinical layout stored by ExecuteUI, if any, then clears the selection so a
        /// second call does nothing.
        /// </summary>
        public void ChangeLayout()
        {
            if (_selection.LayoutSelected)
            {
                ChangeLayout(_selection.ClinicalLayoutWithId);
            }
            // Cleared even when no layout was selected, so size or stretch results from ExecuteUI
            // are also discarded here.
            _selection = new PanelSelection();
        }

        [SuppressMessage("Microsoft.Design", "CA1007:UseGenericsWhereAppropriate")]
        public bool TryCreateAdvancedUI(string id, out object advancedUI)
        {
            advancedUI = null;
            if (UIFactory.Contains(id))
            {
                IPresenterAdvancedUI presenterAdvancedUI = (IPresenterAdvancedUI)UIFactory.Get(id);
                if (presenterAdvancedUI != null)
                {
                    presenterAdvancedUI.ClinicalAppId = id;
                    presenterAdvancedUI.PresenterParent = this;
                    advancedUI = presenterAdvancedUI.ViewInterface;
                    return true;
                }
            }
            return false;
        }

        public Pair<int> LayoutSize
        {
            get
            {
                return _selection.LayoutSize;
            }
        }

        public bool LayoutSelected
        {
            get
            {
                return _selection.LayoutSelected;
            }
        }

        public bool StretchToNextSelected
        {
            get
            {
                return _selection.StretchToNextSelected;
            }
        }

        /// <summary>
        /// Checks run in order. An MPR stage, disabled clinical layouts or an SPR view context give
        /// false. For a sequence view context with full study data, the answer is whether the
        /// modality is in the CT/MR list. With no active view context, the answer is true if any
        /// active study is CT/MR, or if there is no study list at all. Anything else gives true.
        /// </summary>
        public bool CanDoMpr
        {
            get
            {
                if (UIHelpers.CurrentStageType == StageType.Mpr)
                {
                    return false;
                }

                if (ClinicalLayoutsEnabled == false)
                {
                    return false;
                }
                
                
                // The cast is to IViewContextSequence, so other IContextSequence implementations
                // leave seqCommon null and skip the modality test.
                IContextSequence seqCommon = ActiveViewProvider.ActiveViewContext as IViewContextSequence;
                if ((ActiveViewProvider.ActiveViewContext as IViewContextSpr) != null)
                {
                    return false;
                }
                else
                {
                    // Example: an active sequence view whose study modality matches an entry of
                    // CTMRStudyModalities returns true. Any other modality returns false. A
                    // missing study or modality falls through to the checks below.
                    if (seqCommon != null && seqCommon.Sequence != null && seqCommon.Sequence.Value != null && seqCommon.Sequence.Value.Study != null && seqCommon.Sequence.Value.Study.Modality != null)
                    {                        
                        return Modalities.CTMRStudyModalities.Any(m => seqCommon.Sequence.Value.Study.Modality.Equals(m));
                    }
                }
                
                if (ActiveViewProvider.ActiveViewContext == null)
                {
                    // A missing root, study context or study list gives true, not false.
                    if (Root.GetRoot() != null && Root.GetRoot().ActiveStudyContext != null && Root.GetRoot().ActiveStudyContext.Studies != null)
                    {
                        foreach (Study study in Root.GetRoot().ActiveStudyContext.Studies)
                        {
                            if (study.Modality != null && Modalities.CTMRStudyModalities.Any(m => study.Modality.Equals(m)))
                            {
                                return true;
                            }
                        }
                        return false;                        
                    }
                    else
                    {
                        return true;
                    }
                }

                return true;
            }
        }
            
        public IViewLayout ViewInterface
        {
            get
            {
                return _viewInterface;
            }
        }

        public LayoutCatalog LayoutCatalog
        {
            get
            {
                return _layoutCatalog;
            }
        }

        /// <summary>
        /// Uses whatever the helper writes to its out parameter. The helper's success result is
        /// ignored.
        /// </summary>
        public Guid CurrentDisplayAreaGuid
        {
            get
            {
                Guid retGuid = Guid.Empty;
                UIHelpers.TryGetDisplayAreaGuidFromPoint(Position, out retGuid);
                return retGuid;
            }
        }

        public IList<Pair<int>> DefaultLayouts
        {
            get
            {
                return _defaultLayouts;
            }
            set
            {
                _defaultLayouts = value;
            }
        }

        public bool ViewportMode
        {
            get
            {
                return _viewportMode;
            }
            set
            {
                _viewportMode = value;
            }
        }

        public bool FloatingDisplayAreaMode
        {
            get
            {
                return _floatingDisplayAreaMode;
            }
            set
            {
                _floatingDisplayAreaMode = value;
            }
        }

        public Guid FloatingDisplayAreaGuid
        {
            get
            {
                return _floatingDisplayAreaGuid;
            }
            set
            {
                _floatingDisplayAreaGuid = value;
            }
        }

        public bool StretchToNextEnabled { get; set; }

        public bool ClinicalLayoutsEnabled { get; set; }

        public Point Position
        {
            get
            {
                return _position;
            }
            set
            {
                _position = value;
            }
        }

        /// <summary>
        /// The file path is the assembly folder joined with a backslash and the file name. The
        /// stream is disposed even when deserialization throws.
        /// </summary>
        private void LoadLayoutCatalog()
        {
            if (_cachedSearializer == null)
            {
                var knownTypes = new List<Type> { typeof(ClinicalLayouts), typeof(ClinicalLayout), typeof(ViewDescription) };
                _cachedSearializer = new DataContractSerializer(typeof(LayoutCatalog), knownTypes);                
            }

            var inputFile = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\ClinicalLayouts.xml";
            using (var s = new FileStream(inputFile, FileMode.Open, FileAccess.Read))
            {
                _layoutCatalog = (LayoutCatalog)_cachedSearializer.ReadObject(s);
            }

        }

        /// <summary>
        /// Takes the first selected item of the stage. Returns true whenever at least one item is
        /// selected, even if that item is not an IContextSequence and the output is null.
        /// </summary>
        private static bool TryGetActiveContextSequence(Stage activeStage, out IContextSequence activeSeqCommon)
        {
            activeSeqCommon = null;
            if (activeStage != null && activeStage.Selection != null &&
                activeStage.Selection.SelectedItems != null && activeStage.Selection.SelectedItems.Count > 0)
            {
                activeSeqCommon = activeStage.Selection.SelectedItems[0] as IContextSequence;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Rebuilds the display area to match the chosen clinical layout. It reuses the socket
        /// group holding the active view where possible and creates the rest, then carries the
        /// active sequence and LUT over and re-places every view. It returns early if there is no
        /// display protocol or no display area; the "ChangingLayout" flag is set just before the
        /// display area lookup and cleared on every exit after that.
        /// </summary>
        private void ChangeLayout(KeyValuePair<ClinicalLayout, string> clinicalLayoutWithId)
        {
            if (Root.GetRoot().ActiveStudyContext == null || Root.GetRoot().ActiveStudyContext.DisplayProtocol == null)
            {
                return;
            }

            var dp = Root.GetRoot().ActiveStudyContext.DisplayProtocol;

            // Stays true for the whole rebuild so other code can tell a layout change is in
            // progress. It is reset to false near the end, also after an early return or exception.
            Application.Current.Properties["ChangingLayout"] = true;
            try
            {
            IClinicalLogic clinicalApp;
            // The clinical app is found by the string half of the pair. The lookup's success
            // result is not checked.
            ClinicalAppProvider.TryGetClinicalApp(clinicalLayoutWithId.Value, out clinicalApp);

            DisplayArea displayArea;
            // Floating mode uses the stored Guid. Otherwise the display area under Position is
            // used.
            if (FloatingDisplayAreaMode)
            {
                displayArea = DisplayProtocolMapper.GetFloatingDisplayAreaFromActiveStudy(FloatingDisplayAreaGuid);
            }
            else
            {
                displayArea = DisplayProtocolMapper.GetDisplayAreaFromActiveStudy(CurrentDisplayAreaGuid);
            }

            if (displayArea == null)
            {
                // Returning inside the try still clears the ChangingLayout flag in finally, but
                // skips the RefreshTheUI command sent after it.
                return;
            }

            IContextSequence activeSeqCommon = null;
            TryGetActiveContextSequence(dp.ActiveStage, out activeSeqCommon);

            var activeVC = activeSeqCommon as ViewContext;
            ViewContextSequence activeVCS = activeSeqCommon as ViewContextSequence;

            // A sequence view context uses its own IsLinked flag. Any other active view is linked
            // if the protocol's linked views contain it. A sequence context that is not linked
            // stays false.
            bool activeVCSLinked = false;
            if (activeVCS != null && activeVCS.IsLinked == true)
            {
                activeVCSLinked = true;
            }
            else if (activeVCS == null)
            {
                activeVCSLinked = dp.LinkedViews.Value.LinkedViews.Contains(activeVC as IViewContext);
            }

            
            // LUT choice. A sequence view with a sequence regenerates user volumes, then looks up
            // the stored LUT by study and view id. A non-VR image context that has a LUT gets a
            // clone of it. A VR view borrows a clone from an MPR view in its socket group. Every
            // other case gets a default LUT.
            Lut lut = null;
            if (activeVC != null && activeVCS != null && activeVCS.Sequence != null && activeVCS.Sequence.Value != null)
            {
                activeVCS.GenerateUserDefinedVolumes();
                UIHelpers.TryGetLut(activeVCS.Sequence.Value.Study, activeVC.Id, out lut);               
            }            
            else
            {
                var ip = activeSeqCommon as IContextIp;
                if (!(activeVC is IContextVR) && ip != null && ip.Lut != null && ip.Lut.Value != null)
                {
                    lut = ip.Lut.Value.Clone();
                }
                else if (activeVC is IViewContextVR)
                {
                    if (TryGetLutForVRViewContext(clinicalApp, (activeVC as IViewContextVR), out lut))
                    {
                        if (lut == null)
                        {
                            lut = LutFactory.CreateDefaultLut(activeSeqCommon as IContextCommon);
                        }                        
                    }
                    else
                    {
                        lut = LutFactory.CreateDefaultLut(activeSeqCommon as IContextCommon);
                    }
                }
                else
                {
                    lut = LutFactory.CreateDefaultLut(activeSeqCommon as IContextCommon);
                }
            }

            var vds = clinicalLayoutWithId.Key.ViewDescriptions;
            // Maps each non-blank view description to the socket group chosen for its group
            // number. It later drives the sequence and LUT copy and the placement pass.
            IDictionary<ViewDescription, IViewContextSocketGroup> vdToVSocketGroup = new Dictionary<ViewDescription, IViewContextSocketGroup>();

            // Starts as every view context in the display area. Whatever is still in it after
            // matching is removed from the display area.
            IList<IViewContext> viewContextsCache = new List<IViewContext>(displayArea.ViewContexts);
            // Candidate groups are those whose sockets are all empty, detached or bound to this
            // display area, so groups shown in another display area are never reused.
            IList<IViewContextSocketGroup> viewContextSocketGroup = new List<IViewContextSocketGroup>(clinicalApp.SocketGroups.Where(sg => sg.Sockets.All(s => { var viewctx = s.ViewContext; return viewctx == null || viewctx.DisplayArea == null || viewctx.DisplayArea == displayArea; })));
            
            // Set once the group holding the active view is found. After that, each remaining
            // description group only gets the first-fit search.
            IViewContextSocketGroup vSockGroupToRemove = null;
            bool removeSelected = false;
            bool removePreselected = false;
            Selectable selectableToRemove = null;
            // Descriptions sharing a GroupNbr share one socket group. Example: group numbers 1, 1,
            // 2, 2 give two passes with two requested socket types each. Blank descriptions are
            // never mapped and get a placeholder later.
            foreach (var viewDescriptions in vds.Where(vd => !vd.IsBlank).GroupBy(vd => vd.GroupNbr))
            {
                List<ViewType> requestedSockets = viewDescriptions.Select(vd => vd.SocketViewType).Where(viewType => viewType != null).ToList();
                IViewContextSocketGroup socketGroup = null;
                if (vSockGroupToRemove == null)
                {
                    // First choice is the group that holds the active view and offers every
                    // requested socket type, so the active view can stay in place.
                    socketGroup = viewContextSocketGroup.FirstOrDefault(sg => sg.Sockets.Any(s => s.ViewContext == (activeSeqCommon as IViewContext)) && sg.ContainsSockets(requestedSockets));
                    if (socketGroup != null) //do this here to lose unused viewcontexts early on
                    {
                        vSockGroupToRemove = socketGroup;
                        foreach (ViewType viewType in requestedSockets)
                        {
                            IViewContextSocket socket = null;
                            // A socket of each requested type must exist here, since
                            // ContainsSockets was true for this group.
                            socket = socketGroup.GetSockets(viewType).FirstOrDefault();
                            if (socket == null)
                            {
                                throw new InvalidOperationException("a socket for viewDescription is not contained in socketGroup");
                            }
                            
                            IViewContext vCnt = socket.ViewContext;                
                            // Only the requested sockets' view contexts are kept. Other view
                            // contexts of the active group stay in the cache and are removed from
                            // the display area.
                            if (vCnt != null && vCnt.DisplayArea != null)
                            {
                                viewContextsCache.Remove(vCnt);     
                            }
                        }
                    }
                }

                if (socketGroup == null)
                {
                    // Fallback: the first candidate that offers every requested socket type.
                    socketGroup = viewContextSocketGroup.FirstOrDefault(sg => sg.ContainsSockets(requestedSockets));
                }
                
                if (socketGroup != null)
                {
                    // Removing the group from the candidates keeps two description groups from
                    // sharing one socket group.
                    viewContextSocketGroup.Remove(socketGroup);
                }

                bool needToCopyToGroup = false;
                if (socketGroup == null)
                {
                    // A new group uses the view types of the first CT/MR modality. The flag marks
                    // it as fresh, which controls linking in CreateViewports and skips the link
                    // sync below.
                    socketGroup = clinicalApp.CreateSocketGroup(ModalityViewTypes.GetViewTypesForModality(Modalities.CTMRStudyModalities.First()));
                    needToCopyToGroup = true;
                }

                if (socketGroup == null)
                {
                    throw new InvalidOperationException("PresenterLayout.ChangeLayout : Could not get a socket group form the clinicalApp");
                }

                foreach (var viewDescription in viewDescriptions)
                {
                    vdToVSocketGroup[viewDescription] = socketGroup;
                }
                CreateViewports(socketGroup, clinicalApp, (activeVCSLinked && needToCopyToGroup));

                // Reused groups get their link state synced with the active view. With no active
                // view, the group counts as linked if any of its views is linked. That result
                // carries over into later passes too.
                if (needToCopyToGroup == false &&
                    clinicalApp.DisplayProtocolContext != null &&
                    clinicalApp.DisplayProtocolContext.LinkedViews != null &&
                    clinicalApp.DisplayProtocolContext.LinkedViews.Value != null)
                {
                    var linkedViews = clinicalApp.DisplayProtocolContext.LinkedViews.Value;
                    if (activeSeqCommon == null)
                    {
                        activeVCSLinked = false;
                        foreach (var socket in socketGroup.Sockets.Where(s => s.ViewContext != null))
                        {
                            if (linkedViews.LinkedViews.Contains(socket.ViewContext))
                            {
                                activeVCSLinked = true;
                                break;
                            }
                        }
                    }

                    if (activeVCSLinked == true)
                    {
                        clinicalApp.DisplayProtocolContext.LinkedViews.Value = linkedViews.AddSocketGroup(socketGroup);
                    }
                    else
                    {
                        clinicalApp.DisplayProtocolContext.LinkedViews.Value = linkedViews.RemoveSocketGroup(socketGroup);
                    }
                }

                // The policy id depends on floating mode. Both are applied with the active view,
                // which may be null.
                if (FloatingDisplayAreaMode == false)
                {
                    var copyToGroupPolicy = clinicalApp.GetPolicy(PolicyId.Layout) as ICopyToGroupPolicy;
                    if (copyToGroupPolicy != null)
                    {
                        copyToGroupPolicy.Apply(activeSeqCommon as IViewContext, socketGroup);
                    }
                }
                else
                {
                    var copyToGroupPolicy = clinicalApp.GetPolicy(PolicyId.FloatingDisplayAreaLayout) as ICopyToGroupPolicy;
                    if (copyToGroupPolicy != null)
                    {
                        copyToGroupPolicy.Apply(activeSeqCommon as IViewContext, socketGroup);
                    }
                }
            }

            foreach (IViewContext unsedvc in viewContextsCache)
            {
                // Once per rebuild, an MPR or VR view being removed is deselected, but only if it
                // is the active view, is selected, and its first selected item is in a drag state.
                if (removeSelected == false && ((unsedvc is IViewContextMpr) || (unsedvc is IViewContextVR)))
                {
                    if (unsedvc is Selectable)
                    {
                        selectableToRemove = unsedvc as Selectable;
                        if (selectableToRemove != null && selectableToRemove.Selection.SelectedItems != null && selectableToRemove.Selection.SelectedItems.Contains(selectableToRemove) == true && selectableToRemove.Selection.SelectedItems[0] != null && (selectableToRemove.Selection.SelectedItems[0].SelectionState & SelectionState.Drag) != 0 && unsedvc.Equals(activeVC))
                        {
                            selectableToRemove.Selection.Remove(selectableToRemove);
                            removeSelected = true;
                        }
                    }
                }

                displayArea.ViewContexts.Remove(unsedvc);
            }

            // Distinct keeps a group mapped by several descriptions from being processed twice.
            // Every image context receives the same LUT instance.
            foreach (var vSock in vdToVSocketGroup.Values.Distinct().SelectMany(sg => sg.Sockets))
            {
                CopySequence(vSock.ViewContext, activeSeqCommon);
                
                IContextIp ip = vSock.ViewContext as IContextIp;
                if (ip != null && ip.Lut != null)
                {
                    ip.Lut.Value = lut;
                }
            }

            int tabIdx = 0;
            // Tab order follows reading order. Example: placements at (top 0, left 0), (0, 1) and
            // (1, 0) get tab indices 0, 1 and 2.
            foreach (var vd in vds.OrderBy(vd => vd.Placement.Top).ThenBy(vd => vd.Placement.Left))
            {
                IViewContextSocketGroup socketGrp = null;
                IViewContextSocket viewcontextSocket = null;

                // A description with no mapped group, such as a blank one, or with no socket of
                // its type gets a new empty ViewContextSequence at its placement.
                if (vdToVSocketGroup.TryGetValue(vd, out socketGrp) == true && (viewcontextSocket = socketGrp.GetSockets(vd.SocketViewType).FirstOrDefault()) != null)
                {
                    AddViewContextToDisplayArea(vd, viewcontextSocket.ViewContext, displayArea, tabIdx);                    
                    // After a dragged view was deselected, the first view placed from a socket is
                    // remembered so it can be selected at the end.
                    if (removeSelected == true)
                    {
                        selectableToRemove = viewcontextSocket.ViewContext as Selectable;
                        removeSelected = false;
                        removePreselected = true;
                    }
                }
                else
                {                    
                    IViewContext newVC = new ViewContextSequence();
                    newVC.PlacementDescription = new PlacementDescription(vd.Placement, tabIdx);

                    displayArea.ViewContexts.Add(newVC);
                }

                tabIdx++;
            }
            
            // Runs after all views are placed, so the restored drag command and air suppression
            // see the final socket groups.
            LeftDragManager.RestoreCommand();
            BackgroundAirSuppression.ApplyTo(vdToVSocketGroup.Values.Distinct());

            if (removePreselected == true)
            {
                selectableToRemove.Selection.Select(selectableToRemove);
            }
            }
            finally
            {
                // Cleared on every exit after the flag was set, including the early return and
                // exceptions.
                Application.Current.Properties["ChangingLayout"] = false;
            }
            // Reached only when the rebuild completed or the protocol checks returned early before
            // the try.
            HrsCommandManager.SendCommandToHrs(Valvaren.Hrs.Input.ManagedWindowLevelCommands.RefreshTheUI, null);
        }
        
        /// <summary>
        /// Finds the socket group holding the VR view, then the first MPR socket in it whose LUT
        /// has a value, and returns a clone of that LUT. Returns false for a null app or view, no
        /// owning group, or no such MPR socket, so a true result always comes with a non-null LUT.
        /// </summary>
        private static bool TryGetLutForVRViewContext(IClinicalLogic clinicalApp, IViewContextVR activeVC, out Lut lut)
        {
            lut = null;
            if (clinicalApp == null || activeVC == null)
            {
                return false;
            }

            var activeSocketGroup = clinicalApp.SocketGroups.FirstOrDefault(sg => sg.Sockets.Any(s => { var viewctx = s.ViewContext; return viewctx != null && activeVC.Equals(s.ViewContext); })); ;
            if (activeSocketGroup == null || activeSocketGroup.Sockets == null)
            {
                return false;
            }

            var mprSocket = activeSocketGroup.Sockets.FirstOrDefault(s =>
            {
                var mprViewContext = s.ViewContext as IViewContextMpr;
                bool hasLutValue = false;
                if (mprViewContext != null)
                {
                    IContextIp contextIp = mprViewContext as IContextIp;
                    if (contextIp != null && contextIp.Lut != null && contextIp.Lut.Value != null)
                    {
                        hasLutValue = true;
                    }
                }
                return hasLutValue;
            });
            if (mprSocket != null)
            {
                var contextIp = mprSocket.ViewContext as IContextIp;
                lut = contextIp.Lut.Value.Clone();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Does nothing when the target is not a sequence context, when the source is null, or when
        /// both Sequence values are already equal by !=. Otherwise the value and its description
        /// are copied together.
        /// </summary>
        private static void CopySequence(IViewContext viewContext, IContextSequence seqCommon)
        {
            IContextSequence contextSequence = viewContext as IContextSequence;

            if (contextSequence != null && seqCommon != null && contextSequence.Sequence.Value != seqCommon.Sequence.Value)
            {
                contextSequence.Sequence.Value = seqCommon.Sequence.Value;
                contextSequence.SequenceDescription = seqCommon.SequenceDescription;
            }
        }

        /// <summary>
        /// Collects each empty socket with a new view context built from its ContextType. Index i
        /// pairs a socket with its view context. When asked, the new contexts join the linked views
        /// before being plugged in, so linking happens before the sockets hold them.
        /// </summary>
        private static void CreateViewports(IViewContextSocketGroup socketGroup, IClinicalLogic clinicalApp, bool shouldLink)
        {
            var viewContextSockets = new List<IViewContextSocket>();
            var viewContextsToCreate = new List<IViewContext>();

            foreach (var viewContextSocket in socketGroup.Sockets.Where(s => s.ViewContext == null))
            {
                if (viewContextSocket == null)
                {
                    throw new ArgumentNullException("viewContextSocket");
                }

                viewContextSockets.Add(viewContextSocket);
                var newViewContext = CreateViewContextFromXML(viewContextSocket.ContextType);
                viewContextsToCreate.Add(newViewContext);
            }

            if (shouldLink == true)
            {
                var oldLinkedViews = clinicalApp.DisplayProtocolContext.LinkedViews.Value;
                // The union keeps existing linked views and adds each new context once.
                clinicalApp.DisplayProtocolContext.LinkedViews.Value = new LinkedViewsCollection(oldLinkedViews.LinkedViews.Union(viewContextsToCreate));
            }

            for (int i = 0; i < viewContextSockets.Count(); i++)
            {
                ViewContextSocketPlugger.FromSocket(viewContextSockets[i]).Plug(viewContextsToCreate[i]);
            }
        }

        /// <summary>
        /// Always updates placement and tab index. A view context already in a display area keeps
        /// that membership and is not added again.
        /// </summary>
        private static void AddViewContextToDisplayArea(ViewDescription viewDescription, IViewContext viewContext, DisplayArea displayArea, long tabIdx)
        {
            viewContext.PlacementDescription = new PlacementDescription(viewDescription.Placement, tabIdx);

            if (viewContext.DisplayArea == null)
            {
                displayArea.ViewContexts.Add(viewContext);
            }
        }

        /// <summary>
        /// Builds a fresh Spring context from ViewContexts.xml on every call, so each empty socket
        /// parses the file once. The object is looked up by the type's full name, and the result is
        /// null if it is not an IViewContext.
        /// </summary>
        private static IViewContext CreateViewContextFromXML(Type viewContextType)
        {
            var spring = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\ViewContexts.xml";
            var applicationContext = new XmlApplicationContext(true, new[] { spring });
            return applicationContext.GetObject(viewContextType.FullName) as IViewContext;
        }
    }
}
