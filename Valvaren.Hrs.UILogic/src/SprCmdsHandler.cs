/*
 * Registers routed command handlers that switch a viewport between a sequence view and a slab
 * (Spr) view, push zoom and pan values into Spr viewports, and forward three zoom/pan commands to
 * HrsCommandManager. Constructing an instance performs the registrations and subscribes to
 * active-view changes, while every handler and all state are static and shared. Entering slab mode
 * builds a new Spr view context from the "MprCompare" clinical app's socket group, copies
 * sequence, placement and either a lookup table or presentation values into it, and puts it in the
 * display area in place of the original; exiting swaps a new ViewContextSequence back in. After
 * either swap, viewports showing the same sequence may be joined into the display protocol's
 * linked views. A static dictionary keyed by view context id carries a recorded zoom from the
 * not-completed call of the MgROI update to its completed call, so that a finished load can shrink
 * the zoom.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Valvaren.Hrs.Configuration;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Input;
using Valvaren.Hrs.Policies;
using Valvaren.Hrs.PresentationModel;
using Valvaren.Hrs.UIIntegration;
using log4net;

namespace Valvaren.Hrs.UILogic
{
    public class SprCmdsHandler
    {
        /// <summary>
        /// The bindings are registered against the class given by
        /// CommandTargetProvider.GlobalTarget, so the static handlers below serve elements of that
        /// class rather than this object. Only ToggleSlabMode is given a CanExecute handler.
        /// </summary>
        public SprCmdsHandler()
        {
            CommandManager.RegisterClassCommandBinding(
                CommandTargetProvider.GlobalTarget,
                new CommandBinding(SprCommands.ToggleSlabMode, ExecuteToggleSlabMode, CanExecuteToggleSlabMode));

            CommandManager.RegisterClassCommandBinding(
                CommandTargetProvider.GlobalTarget,
                new CommandBinding(SprCommands.ApplyMatchROIVisibleSpr, ApplyMatchROIVisibleSpr));

            CommandManager.RegisterClassCommandBinding(
                CommandTargetProvider.GlobalTarget,
                new CommandBinding(SprCommands.ApplyWorstCaseZoomToFitAnatomyVisibleSpr, ApplyWorstCaseZoomToFitAnatomyVisibleSpr));
            
            CommandManager.RegisterClassCommandBinding(
                CommandTargetProvider.GlobalTarget,
                new CommandBinding(SprCommands.ResetZoomToFitAnatomyVisibleSpr, ResetZoomToFitAnatomyVisibleSpr));

            CommandManager.RegisterClassCommandBinding(
                CommandTargetProvider.GlobalTarget,
                new CommandBinding(ZoomPanCommands.MatchMGTissueROISelected, ExecuteMatchMGTissueROISelected));

            CommandManager.RegisterClassCommandBinding(
                CommandTargetProvider.GlobalTarget,
                new CommandBinding(ZoomPanCommands.MatchMGTissueROIVisible, ExecuteMatchMGTissueROIVisible));

            CommandManager.RegisterClassCommandBinding(
                CommandTargetProvider.GlobalTarget,
                new CommandBinding(ZoomPanCommands.ResetZoomtoFitAnatomy, ExecuteResetZoomtoFitAnatomy));

            CommandManager.RegisterClassCommandBinding(
                CommandTargetProvider.GlobalTarget,
                new CommandBinding(SprCommands.UpdateMgROI, ExecuteUpdateMgROI));

            // Keeps UpdateUI attached to the projection mode and slab thickness of whichever Spr
            // context is currently active.
            ActiveViewProvider.ActiveViewChanged += HandleActiveViewChange;
        }

        /// <summary>
        /// The Spr context whose two PropertyChanged handlers are currently attached, remembered so
        /// HandleActiveViewChange can detach them before attaching to the next active context.
        /// </summary>
        private static IContextSpr _prevContextSpr;

        /// <summary>
        /// Held in fields so that HandleActiveViewChange removes the very delegate instances it
        /// added; each change in either property ends in UpdateUI.
        /// </summary>
        private static PropertyChangedEventHandler _projectionModeChanged = (s, e) => UpdateUI();
        private static PropertyChangedEventHandler _slabThicknessChanged = (s, e) => UpdateUI();

        // This white list is to keep track of the ZoomPan param from TIP, when the active viewport changed (view activated),
        // they are not available in the CollectionChanged event.  However, the process is sequential; we could put the set here
        // to keep track of the one(s) that we started zoom-to-fit anatomy for so far.  When each views' stack loading completed, 
        // we will find the initial zoom to see if the current zoom differs.  If it does, something has changed it to zoomed-to-fit-screen
        // or some other zoom factor.  Under this situation, we should start another zoom to fit anatomy.
        static Dictionary<Guid, ZoomPanParam> _initialZooms = new Dictionary<Guid, ZoomPanParam>();

        static readonly ILog _Log = LogManager.GetLogger(typeof(SprCmdsHandler));

        /// <summary>
        /// Resolves the target view context from the parameter, then enters or leaves slab mode.
        /// The parameter may be an object[] with the view context at [0] and presentation values at
        /// [1] to [8], or an IViewContext; otherwise the active view is used. Handled starts false,
        /// so contexts that are neither kind stay unhandled.
        /// </summary>
        private static void ExecuteToggleSlabMode(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled = false;

            IViewContext viewContext = null;
            object[] initialPresentations = null;
            if (e.Parameter is object[])
            {
                initialPresentations = (object[])e.Parameter;
                // An array shorter than 9 is still passed on as initialPresentations, but the view
                // context then comes from the active view, and EnterSlabMode repeats the length
                // check and treats such an array as absent.
                if (initialPresentations.Length >= 9)
                {
                    viewContext = (IViewContext)initialPresentations[0];
                }
            }
            else if (e.Parameter is IViewContext)
            {
                viewContext = (e.Parameter as IViewContext);
            }
            if (viewContext == null)
            {
                viewContext = ActiveViewProvider.ActiveViewContext;
            }

            var vcSequence = viewContext as IViewContextSequence;
            var vcSpr = viewContext as IViewContextSpr;
            var sequenceContext = viewContext as IContextSequence;
            ISequence sequence = null;
            if (sequenceContext != null)
            {
                sequence = sequenceContext.Sequence.Value;
            }
            
            // Sequence views enter slab mode only when their sequence IsDbt, and Spr views leave
            // it. A sequence view holding a non-Dbt sequence leaves Handled false.
            if (vcSequence != null)
            {
                if (sequence != null && sequence.IsDbt)
                {
                    e.Handled = EnterSlabMode(vcSequence, initialPresentations);
                }
            }
            else if (vcSpr != null)
            {
                e.Handled = ExitSlabMode(vcSpr);
            }

            // After EnterSlabMode, SprViewContext is linked to the SequenceViewContext.  Check to see if we should link the viewports here.
            // Need to set IsLinked for DRCS approach onLoadComplete.
            if (e.Handled && sequence != null && ShouldLinkViewports(sequence.Id))
            {
                LinkViewports(sequence.Id);
            }
        }

        /// <summary>
        /// Parameter, when present, must itself be an IViewContextSpr; any other non-null parameter
        /// makes the cast yield null and nothing runs, with no fallback to the active view. Handled
        /// is set true either way. The matching view host's Visual is the target of
        /// ApplyZoomToFitAnatomySpr.
        /// </summary>
        private static void ExecuteZoomToFitAnatomyInScope(object sender, ExecutedRoutedEventArgs e)
        {
            var viewContext = (e.Parameter ?? ActiveViewProvider.ActiveViewContext) as IViewContextSpr;
            e.Handled = true;
            if (viewContext != null)
            {
                var viewHost = AllViewHosts.ViewHosts.FirstOrDefault(viewHost1 => viewHost1.ViewContext.Id == viewContext.Id);
                if (viewHost != null)
                {
                    SprCommands.ApplyZoomToFitAnatomySpr.Execute(viewContext, viewHost.Visual);
                }
            }
        }

        /// <summary>
        /// Re-runs ApplyZoomToFitAnatomySpr for every Spr view host on the active stage. With no
        /// active display protocol or stage nothing happens and Handled is left unset.
        /// </summary>
        private static void ResetZoomToFitAnatomyVisibleSpr(object sender, ExecutedRoutedEventArgs e)
        {
            Stage activeStage = null;
            if (Root.GetRoot().ActiveDisplayProtocol != null)
            {
                activeStage = Root.GetRoot().ActiveDisplayProtocol.ActiveStage;
            }

            if (activeStage != null)
            {
                // ToList takes a snapshot of the matching hosts, so the loop walks that list while
                // the commands it executes run.
                var activeSprs = (from viewHost in AllViewHosts.ViewHosts
                                  where viewHost.ViewContext as ViewContextSpr != null
                                  where viewHost.ViewContext.DisplayArea != null
                                  where viewHost.ViewContext.DisplayArea.Stage != null
                                  where viewHost.ViewContext.DisplayArea.Stage == activeStage
                                  select viewHost).ToList();

                RoutedHrsCommand applyZoomToFitAnatomySpr = SprCommands.ApplyZoomToFitAnatomySpr;
                foreach (var sprViewHost in activeSprs)
                {
                    applyZoomToFitAnatomySpr.Execute(sprViewHost.ViewContext, sprViewHost.Visual);
                }
            }
        }

        /// <summary>
        /// These three handlers mark the event handled and hand the same command object to
        /// HrsCommandManager.SendCommandToHrs without looking at the parameter.
        /// </summary>
        private static void ExecuteMatchMGTissueROISelected(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled = true;
            HrsCommandManager.SendCommandToHrs(ZoomPanCommands.MatchMGTissueROISelected);
        }

        private static void ExecuteMatchMGTissueROIVisible(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled = true;
            HrsCommandManager.SendCommandToHrs(ZoomPanCommands.MatchMGTissueROIVisible);
        }

        private static void ExecuteResetZoomtoFitAnatomy(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled = true;
            HrsCommandManager.SendCommandToHrs(ZoomPanCommands.ResetZoomtoFitAnatomy);
        }

        // This command API is to reset viewport with the zoom[] from TIP
        private static void ApplyMatchROIVisibleSpr(object sender, ExecutedRoutedEventArgs e)
        {
            // The parameter is a flat array read in groups of four: view context Guid, zoom
            // factor, pan X, pan Y. For example {idA, 2.0, 0.4, 0.6, idB, 1.5, 0.5, 0.5} sets idA
            // to factor 2.0 centred at (0.4, 0.6) and idB to 1.5 at (0.5, 0.5). The casts unbox,
            // so each value must be boxed as exactly Guid or double, and the length must be a
            // multiple of four.
            if (e.Parameter != null)
            {
                var values = e.Parameter as object[];
                for (int i = 0; i < values.Length; i += 4)
                {
                    Guid viewContextId = (Guid)values[i];
                    double zoomFactor = (double)values[i + 1];
                    double panX = (double)values[i + 2];
                    double panY = (double)values[i + 3];
                    Vector2 zoomCenter = new Vector2(panX, panY);
                    var viewHost = AllViewHosts.ViewHosts.FirstOrDefault(viewHost1 => viewHost1.ViewContext.Id == viewContextId);
                    // Ids with no matching host, and hosts whose Visual is not an IMatchROI, are
                    // skipped without error.
                    if (viewHost != null)
                    {
                        IMatchROI mrSprViewHost = viewHost.Visual as IMatchROI;
                        if (mrSprViewHost != null)
                        {
                            mrSprViewHost.SetZoomFactorAndZoomCentre(zoomFactor, zoomCenter);
                        }
                    }
                }
                // Handled is set for any non-null parameter, even when no id matched a host.
                e.Handled = true;
            }
        }

        // This command API is to reset viewport with the zoom[] from TIP for ZoomToFitAnatomy
        private static void ApplyWorstCaseZoomToFitAnatomyVisibleSpr(object sender, ExecutedRoutedEventArgs e)
        {
            // One zoom factor from [0] is applied to every Spr on the active stage, but each
            // viewport gets its own centre: the centre of its sequence's worst-case MG anatomy
            // bounds, divided by the first image's size. For example, an image of 2000 by 3000
            // with the anatomy centred at (500, 1500) gets centre (0.25, 0.5).
            if (e.Parameter != null)
            {
                var values = e.Parameter as object[];
                double zoomFactor = (double)values[0];

                Stage activeStage = null;
                if (Root.GetRoot().ActiveDisplayProtocol != null)
                {
                    activeStage = Root.GetRoot().ActiveDisplayProtocol.ActiveStage;
                }

                if (activeStage != null)
                {
                    var activeSprs = (from viewHost in AllViewHosts.ViewHosts
                                      where viewHost.ViewContext as ViewContextSpr != null
                                      where viewHost.ViewContext.DisplayArea != null
                                      where viewHost.ViewContext.DisplayArea.Stage != null
                                      where viewHost.ViewContext.DisplayArea.Stage == activeStage
                                      select viewHost).ToList();

                    foreach (var activeSprViewHost in activeSprs)
                    {
                        // The query kept only hosts whose context is a ViewContextSpr, so this
                        // cast matches every host in the list.
                        var seq = (activeSprViewHost.ViewContext as ViewContextSpr).Sequence.Value;
                        if (seq != null)
                        {
                            var image = seq.Images[0];
                            if (image != null)
                            {
                                var size = image.Size;
                                // A zero width or height would make the divisions below give
                                // infinity or NaN, so such images are skipped.
                                if (size.Height > 0 && size.Width > 0)
                                {
                                    Bounds2 anatomyRoi;
                                    seq.TryGetWorstCaseMGAnatomy(out anatomyRoi);
                                    var center = anatomyRoi.Center;
                                    Vector2 zoomCenter = new Vector2(center.X / size.Width, anatomyRoi.Center.Y / size.Height);

                                    IMatchROI mrSprViewHost = activeSprViewHost.Visual as IMatchROI;
                                    if (mrSprViewHost != null)
                                    {
                                        mrSprViewHost.SetZoomFactorAndZoomCentre(zoomFactor, zoomCenter);
                                    }
                                }
                            }
                        }
                    }
                }
                // Handled is set whenever a parameter was given, including when there is no active
                // stage.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Resolves the view context the same way ExecuteToggleSlabMode does, except that any
        /// object[] has its [0] read whatever its length. It enables the command for a concrete
        /// ViewContextSpr or ViewContextSequence only. Execute also requires a Dbt sequence, so a
        /// non-Dbt sequence view is enabled here but left unhandled there.
        /// </summary>
        public static void CanExecuteToggleSlabMode(object sender, CanExecuteRoutedEventArgs e)
        {
            IViewContext viewContext = null;
            if (e.Parameter as object[] != null)
            {
                viewContext = (IViewContext)((object[])e.Parameter)[0];
            }
            else if (e.Parameter as IViewContext != null)
            {
                viewContext = e.Parameter as IViewContext;
            }

            if (viewContext == null)
            {
                viewContext = ActiveViewProvider.ActiveViewContext;
            }

            e.CanExecute = (viewContext as ViewContextSpr != null) ||
                           (viewContext as ViewContextSequence != null);
            e.Handled = true;
        }

        /// <summary>
        /// Expects an object[] of at least two items: the view context and a bool telling whether
        /// loading has completed. It marks the event handled before either gate, so a disabled
        /// feature or an unfinished volume refresh still consumes the command. Contexts that are
        /// not IViewContextSpr reach UpdateMgRoi as null and are ignored there.
        /// </summary>
        private static void ExecuteUpdateMgROI(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled = true;
            if (ContextApplication.Instance.EnableZoomToFitAnatomy.Value == false)
            {
                // If user turns off enable ZoomPan or zoomToFit feature, return
                return;
            }
            if (!ApplicationSettings.Instance.RefreshZTFAVolumeComplete)
            {
                return;
            }

            var parameters = e.Parameter as object[];
            if (parameters != null && parameters.Length >= 2)
            {
                var viewContext = parameters[0] as IViewContext;
                var completed = (bool)parameters[1];
                if (viewContext != null)
                {
                    UpdateMgRoi(viewContext as IViewContextSpr, completed);
                }
            }
        }

        /// <summary>
        /// Works in two phases per view context id. A not-completed call records the current zoom
        /// factor and pan in _initialZooms. A completed call compares the viewport against that
        /// record and, if nothing has moved it, applies a freshly calculated zoom-to-fit-anatomy
        /// when it is smaller. Each early return leaves _initialZooms untouched.
        /// </summary>
        private static void UpdateMgRoi(IViewContextSpr viewContext, bool completed)
        {
            if (viewContext == null)
            {
                return;
            }
            if (AllViewHosts.ViewHosts == null || AllViewHosts.ViewHosts.Count() == 0)
            {
                return;
            }
            var id = viewContext.Id;
            var viewHost = AllViewHosts.ViewHosts.FirstOrDefault(viewHost1 => viewHost1.ViewContext.Id == id);
            if (viewHost == null)
            {
                return;
            }
            var mSpr = viewHost.Visual as IMatchROI;// Find the corresponding MatchROI in the same scope
            if (mSpr == null)
            {
                return;
            }

            var contextViewport = viewContext as IContextViewport;
            if (contextViewport == null)
            {
                return;
            }
            if (!completed)
            {
                // When ZoomToFit anatomy is done, zoom is 0, Pan = {0, 0}
                var zoom = contextViewport.Zoom.Value;
                var pan = contextViewport.ImagePan.Value;
                // Both pan components must be non-zero, so a pan such as (0, 0.3) records nothing,
                // and neither does any zoom mode other than RelativeToView.
                if (zoom.Mode == ZoomMode.RelativeToView && pan.X != 0 && pan.Y != 0)
                {
                    if (_initialZooms.ContainsKey(id))
                    {
                        // The old entry has to go before the Add below, since Dictionary.Add
                        // throws on a key already present.
                        _initialZooms.Remove(id); // Recalculate the initial zoom-to-fit
                    }
                    double zoomFactor; Vector2 zoomCenter;
                    // Save the initial value, start storing after the zoom, pan values are written into hp.xml
                    if (mSpr.GetZoomFactorAndZoomCentre(out zoomFactor, out zoomCenter))
                    {
                        // Set the zoom with the existing zoom-to-fit zoom
                        mSpr.SetZoomFactorAndZoomCentre(zoomFactor, zoomCenter);

                        // We can start to store the initial here
                        var panf = contextViewport.ImagePan.Value; // Get the finalized pan
                        // The record is stored with ZoomMode.Absolute, and its pan is read after
                        // the Set call. The completed phase compares only the factor and the pan's
                        // X and Y.
                        _Log.DebugFormat("Added initial zoom: factor {0}, center ({1}, {2})", zoomFactor, zoomCenter.X, zoomCenter.Y);
                        _initialZooms.Add(id, new ZoomPanParam(new Zoom(zoomFactor, ZoomMode.Absolute), panf));
                    }
                }
            }
            else
            {
                if (_initialZooms.ContainsKey(id))
                {
                    //Check zoom status after refresh
                    var initialZoom = _initialZooms[id].Zoom.Factor;
                    var initialPan = _initialZooms[id].Pan;

                    double zoomFactor; Vector2 zoomCenter;
                    // Verify the stored initial value
                    if (mSpr.GetZoomFactorAndZoomCentre(out zoomFactor, out zoomCenter))
                    {
                        var panf = contextViewport.ImagePan.Value; // Get the finalized pan
                        // Check if the stored initial pan/zoom is re-calc at each new loading completion
                        if (zoomFactor == initialZoom && panf.X == initialPan.X && panf.Y == initialPan.Y)
                        {
                            // When each new load completed, the zoom factor will be recalc
                            double zoomFactor1; Vector2 zoomCenter1;
                            // Reached only when the factor and pan still equal the record exactly
                            // (double equality), so any zoom or pan change since the record was
                            // made skips the refresh.
                            if (mSpr.GetZoomToFitAnatomyZoomFactorAndZoomCentre(out zoomFactor1, out zoomCenter1))
                            {
                                // The recalculated zoom is applied only when it is smaller. For
                                // example, with a recorded and current factor of 1.8, a
                                // recalculation of 1.5 is applied, while 2.0 leaves the viewport
                                // at 1.8.
                                if (zoomFactor1 < zoomFactor)
                                {
                                    // Upon new zoom calculation, if the recalculated zoom factor is different, push the calculated zoom factor and center to image
                                    _Log.DebugFormat("Calculated zoom {0} smaller than current zoom {1}.  Refresh Zoom-to-fit anatomy", zoomFactor1, zoomFactor);
                                    mSpr.SetZoomFactorAndZoomCentre(zoomFactor1, zoomCenter1);
                                }
                            }
                        }
                    }
                    // The record is dropped whatever the outcome, so each record serves one
                    // completed call. A later completed call with no new not-completed call finds
                    // nothing and does nothing.
                    _initialZooms.Remove(id);
                }
            }
        }

        /// <summary>
        /// Writes the same Zoom to every IViewContextSpr on the active stage. It reaches the stage
        /// through ActiveStudyContext.DisplayProtocol, not through ActiveDisplayProtocol as the
        /// other methods here do.
        /// </summary>
        private static void ApplyZoomToAllSprViews(Zoom newZoom)
        {
            var sprVCs = (from vc in Root.GetRoot().ActiveStudyContext.DisplayProtocol.ActiveStage.ViewContexts
                          where vc as IViewContextSpr != null
                          select vc as IContextViewport).ToList();

            foreach(var sprVC in sprVCs)
            {
                sprVC.Zoom.Value = newZoom;
            }
        }

        /// <summary>
        /// Acts only when viewContext is both a ViewContext and a ViewContextSequence. It looks up
        /// the lookup table for that context's id in its sequence's study and writes it to the new
        /// context's IContextIp.Lut. When the lookup fails, the new context keeps the Lut it had.
        /// </summary>
        private static void SetLut(IViewContext viewContext, IViewContext newViewContext)
        {
            ViewContext vc = viewContext as ViewContext;
            ViewContextSequence seqVC = viewContext as ViewContextSequence;
            Lut lut = null;

            if (vc != null && seqVC != null)
            {
                if (UIHelpers.TryGetLut(seqVC.Sequence.Value.Study, vc.Id, out lut))
                {
                    (newViewContext as IContextIp).Lut.Value = lut;
                }
            }
        }

        /// <summary>
        /// Same lookup as SetLut but hands the table back; lut stays null when the context is not
        /// of both types or nothing is found.
        /// </summary>
        private static void GetLut(IViewContext viewContext, out Lut lut)
        {
            ViewContext vc = viewContext as ViewContext;
            ViewContextSequence seqVC = viewContext as ViewContextSequence;
            lut = null;

            if (vc != null && seqVC != null)
            {
                UIHelpers.TryGetLut(seqVC.Sequence.Value.Study, vc.Id, out lut);
            }
        }

        /// <summary>
        /// Returns false only for a null context. Every other failure along the way throws
        /// InvalidOperationException after HRS coordination has already been broken. On success the
        /// new Spr context has taken the old context's place in its display area, and the method
        /// returns true.
        /// </summary>
        private static bool EnterSlabMode(IViewContextSequence viewContext, object[] initialPresentations)
        {
            if (viewContext != null)
            {
                UIHelpers.BreakHrsCoordination();

                IClinicalLogic clinicalApp = null;
                ClinicalAppProvider.TryGetClinicalApp("MprCompare", out clinicalApp);
                if (clinicalApp == null)
                {
                    throw new InvalidOperationException("Could not get the Clinical App.");
                }

                var vcSeq = viewContext as IContextSequence;
                if (vcSeq == null)
                {
                    throw new InvalidOperationException("Invalid sequence for view context");
                }

                // A socket group holding only the Spr view type is created, and its first Spr
                // socket supplies the context type. Plugging binds the new context to that socket.
                var sprSocketGroup = clinicalApp.CreateSocketGroup(new ViewType[] { ViewTypes.Spr });

                var socket = sprSocketGroup.GetSockets(ViewTypes.Spr).FirstOrDefault();
                if (socket == null)
                {
                    throw new InvalidOperationException("Invalid socket group");
                }

                var newViewContext = ViewContextCreator.Create(socket.ContextType);
                ViewContextSocketPlugger.FromSocket(socket).Plug(newViewContext);
                var sprVC = newViewContext;
                if (sprVC == null)
                {
                    throw new InvalidOperationException("Invalid view context.");
                }

                var displayArea = ((IViewContext)viewContext).DisplayArea;
                if (displayArea == null)
                {
                    throw new InvalidOperationException("ViewContext does not have a valid DisplayArea.");
                }

                // mprToClinical is set when a full presentation array was given, and the values
                // are then copied by the Copy2DPresentationValues policy. initialZoomMatchDone is
                // cleared in that case so SetLut below is skipped, because the policy already
                // receives the Lut.
                var mprToClinical = false;
                var initialZoomMatchDone = true;
                if (initialPresentations != null &&
                    initialPresentations.Length >= 9)
                {
                    if (displayArea.MonitorInformation.Value != null &&
                        !displayArea.MonitorInformation.Value.Floating)
                    {
                        // When mpr go in clinical compare, do not update monitor information
                        // When mpr is in full screen, displayArea.MonitorInformation.Value is not null,
                        // but Floating is set to true
                        var linkedViews = clinicalApp.DisplayProtocolContext.LinkedViews.Value;
                        clinicalApp.DisplayProtocolContext.LinkedViews.Value = linkedViews.AddSocketGroup(sprSocketGroup);
                    }
                    mprToClinical = true;
                }
                else
                {
                    // With no presentation array, values are copied from the active view, which
                    // need not be the context being replaced, and only when it has a 3D volume and
                    // the CopyToGroup policy exists.
                    var activeViewContext = ActiveViewProvider.ActiveViewContext;
                    var activeViewContextIp = activeViewContext as IContextCommon;
                    if (activeViewContextIp != null && activeViewContextIp.Volume3d.Value != null)
                    {
                        var copyPolicy = clinicalApp.GetPolicy(PolicyId.CopyToGroup) as ICopyToGroupPolicy;
                        if (copyPolicy != null)
                        {
                            copyPolicy.Apply(activeViewContext, sprSocketGroup);
                            mprToClinical = false;
                        }
                    }
                }

                if (mprToClinical)
                {
                    var copy2DPresentationValuesPolicy = clinicalApp.GetPolicy(PolicyId.Copy2DPresentationValues) as ICopy2DPresentationValuesPolicy;
                    // Array layout: [0] view context, [1] refreshFunnel bool, [2] reRender bool,
                    // [3] window factor, [4] ZoomMode, [5] zoom factor, [6] to [8] image pan X, Y,
                    // Z. The casts unbox, so each item must be boxed as exactly that type.
                    var refreshFunnel = (bool) initialPresentations[1];
                    var reRender = (bool) initialPresentations[2];
                    var windowFactors = (double) initialPresentations[3];
                    var zoomMode = (ZoomMode) initialPresentations[4];
                    var zoomFactors = (double) initialPresentations[5];
                    var imagePanX = (double) initialPresentations[6];
                    var imagePanY = (double) initialPresentations[7];
                    var imagePanZ = (double) initialPresentations[8];
                    var zoom = new Zoom(zoomFactors, zoomMode);
                    var imagePan = new Vector3(imagePanX, imagePanY, imagePanZ);
                    Lut lut = null;
                    GetLut(viewContext, out lut);
                    copy2DPresentationValuesPolicy.Apply(refreshFunnel, reRender, windowFactors, zoom, imagePan, lut, sprSocketGroup);

                    // No initial zoom is set, no need for another refresh zoom-to-fit
                    // Done through Copy2DPresentationValuesPolicy.Apply()
                    initialZoomMatchDone = false;
                }

                // Selection is read from the old context before the swap so the new context can be
                // selected in its place afterwards.
                bool isSelected = false;
                Selectable vcSelectable = viewContext as Selectable;
                if (vcSelectable != null && ((vcSelectable.SelectionState & SelectionState.Selected) != 0))
                {
                    isSelected = true;
                }

                sprVC.PlacementDescription = viewContext.PlacementDescription;
                var contextSeq = sprVC as IContextSequence;
                if (vcSeq != null && contextSeq != null)
                {
                    contextSeq.Sequence.Value = vcSeq.Sequence.Value;
                    contextSeq.SequenceDescription = vcSeq.SequenceDescription;
                }

                if (initialZoomMatchDone)
                {
                    SetLut(viewContext, sprVC); //Workaround for copy2DPresentationValues in EnterSlabMode scenario.
                }

                // Remove followed by Add puts the new context at the end of ViewContexts, unlike
                // ExitSlabMode, which replaces at the same index.
                displayArea.ViewContexts.Remove(viewContext);
                displayArea.ViewContexts.Add(sprVC);

                if (isSelected && sprVC is Selectable)
                {
                    displayArea.Stage.Selection.Select(sprVC as Selectable);
                }

                // Once the Spr context is in place, the left-drag command is restored and
                // background air suppression is applied to the new context.
                LeftDragManager.RestoreCommand();

                BackgroundAirSuppression.ApplyTo(sprVC);

                return true;
            }
            return false;
        }

        /// <summary>
        /// Whether the Spr context was among the protocol's linked views is read before the swap
        /// and carried over as IsLinked on the new ViewContextSequence. Only the sequence and
        /// placement description are copied across.
        /// </summary>
        private static bool ExitSlabMode(IViewContextSpr viewContext)
        {
            var seqContext = (IContextSequence)viewContext;
            var displayProtocol = Root.GetRoot().ActiveDisplayProtocol;
            var isLinked = displayProtocol.LinkedViews.Value.LinkedViews.Contains(viewContext);
            if (viewContext != null && seqContext != null)
            {
                var newViewContext = new ViewContextSequence();                
                ((IContextSequence)newViewContext).Sequence.Value = seqContext.Sequence.Value;
                newViewContext.PlacementDescription = viewContext.PlacementDescription;
                                
                //set viewContext IsLinked property
                var vcSeq = newViewContext as ViewContextSequence;
                if (vcSeq != null)
                {
                    vcSeq.IsLinked = isLinked;
                }

                var displayArea = viewContext.DisplayArea;
                // The new context takes the old one's index when it is found, and is appended
                // otherwise.
                var index = displayArea.ViewContexts.IndexOf(viewContext);
                if (index >= 0)
                {
                    displayArea.ViewContexts[index] = newViewContext;
                }
                else
                {
                    displayArea.ViewContexts.Add(newViewContext);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Moves the two PropertyChanged handlers from the previous Spr context to the newly active
        /// one. When the new active view is not an IContextSpr, the handlers end up attached
        /// nowhere and _prevContextSpr becomes null.
        /// </summary>
        private static void HandleActiveViewChange()
        {
            var activeSprViewContext = ActiveViewProvider.ActiveViewContext as IContextSpr;

            if (_prevContextSpr != null)
            {
                _prevContextSpr.ProjectionMode.PropertyChanged -= _projectionModeChanged;
                _prevContextSpr.SlabThicknessMm.PropertyChanged -= _slabThicknessChanged;
            }
            if (activeSprViewContext != null)
            {
                activeSprViewContext.ProjectionMode.PropertyChanged += _projectionModeChanged;
                activeSprViewContext.SlabThicknessMm.PropertyChanged += _slabThicknessChanged;
            }
            _prevContextSpr = activeSprViewContext;
        }

        /// <summary>
        /// Any projection mode or slab thickness change on the active Spr context ends here and
        /// sends the display protocol refresh command.
        /// </summary>
        private static void UpdateUI()
        {
            HrsCommandManager.SendCommandToHrs(IndexViewportCommands.RefreshDisplayProtocolafterapplyingaPreset);
        }

        /// <summary>
        /// True when the active stage has at least two view contexts showing this sequence id, with
        /// at least one IViewContextSpr and at least one IViewContextSequence among them. For
        /// example, a sequence view plus an Spr view of the same sequence gives true, while two Spr
        /// views give false.
        /// </summary>
        private static bool ShouldLinkViewports(Guid sequenceId)
        {
            var stage = Root.GetRoot().ActiveDisplayProtocol != null ? Root.GetRoot().ActiveDisplayProtocol.ActiveStage : null;
            if (stage != null)
            {
                var viewPorts = (from viewContext in stage.ViewContexts
                                 where viewContext as IContextSequence != null
                                 where (viewContext as IContextSequence).Sequence != null
                                 where (viewContext as IContextSequence).Sequence.Value != null
                                 where (viewContext as IContextSequence).Sequence.Value.Id == sequenceId
                                 select viewContext).ToList();

                if (viewPorts == null || viewPorts.Count() < 2)
                {
                    return false;
                }

                bool hasSpr = false;
                bool hasSeq = false;
                foreach (var viewPort in viewPorts)
                {
                    // A context implementing both interfaces sets both flags by itself, but the
                    // count check above still demands two contexts.
                    if (viewPort is IViewContextSpr)
                    {
                        hasSpr = true;
                    }
                    if (viewPort is IViewContextSequence)
                    {
                        hasSeq = true;
                    }
                    if (hasSpr && hasSeq)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Applies the same sequence-id match as ShouldLinkViewports. It marks each matching
        /// concrete ViewContextSequence as IsLinked and adds each matching Spr context that is not
        /// yet in the protocol's linked views.
        /// </summary>
        private static void LinkViewports(Guid sequenceId)
        {
            var displayProtocol = Root.GetRoot().ActiveDisplayProtocol;
            if (displayProtocol == null)
            {
                return;
            }

            var stage = displayProtocol.ActiveStage;
            if (stage != null)
            {
                var viewPorts = (from viewContext in stage.ViewContexts
                                 where viewContext as IContextSequence != null
                                 where (viewContext as IContextSequence).Sequence != null
                                 where (viewContext as IContextSequence).Sequence.Value != null
                                 where (viewContext as IContextSequence).Sequence.Value.Id == sequenceId
                                 select viewContext).ToList();

                if (viewPorts == null || viewPorts.Count() < 2)
                {
                    return;
                }

                var linkedViews = displayProtocol.LinkedViews.Value;
                // Works on a copy of the current linked list, and a new LinkedViewsCollection is
                // assigned only when at least one Spr context was added; otherwise LinkedViews is
                // left as it was.
                var newLinkedViews = new List<IViewContext>(linkedViews.LinkedViews);
                var changed = false;
                foreach (var viewPort in viewPorts)
                {
                    if (viewPort is ViewContextSequence)
                    {
                        ((ViewContextSequence)viewPort).IsLinked = true;
                    }

                    if (viewPort is IViewContextSpr && !linkedViews.LinkedViews.Contains(viewPort))
                    {
                        newLinkedViews.Add(viewPort);
                        changed = true;
                    }
                }

                if (changed)
                {
                    displayProtocol.LinkedViews.Value = new LinkedViewsCollection(newLinkedViews);
                }
            }
        }
    }
}
